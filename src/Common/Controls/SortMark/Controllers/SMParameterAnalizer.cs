using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controllers
{
    /// <summary>
    /// Finds the parameters the elements offer for sorting and marking.
    /// </summary>
    public static class SMParameterAnalizer
    {
        /// <summary>
        /// The configuration's built-in parameters, the room parameters (and the from/to rooms of
        /// family instances), then the parameters of the elements and of their types, each name
        /// once; the mark parameter itself is left out. Sets whether the mark parameter exists on
        /// the elements.
        /// </summary>
        public static SMParameters CollectParameters(SMConfig config, List<Element> elements)
        {
            SMPredefinedParameters predefined = config.PredefinedParameters;
            SMParameters o = new SMParameters();
            o.AddRangeIfNotContains(config.GetBuildInParameters());
            o.Add(predefined.ParameterRoomName);
            o.Add(predefined.ParameterRoomNumber);
            if (elements.Any(e => e is FamilyInstance))
            {
                o.Add(predefined.ParameterFromRoomName);
                o.Add(predefined.ParameterFromRoomNumber);
                o.Add(predefined.ParameterToRoomName);
                o.Add(predefined.ParameterToRoomNumber);
            }

            string markName = predefined.ParameterSortMark.InternalName;
            foreach (Element element in elements)
            {
                AddParameters(o, element, SMParameter.ParameterSource.Instance, markName);
                Element type = ElementInfoCS.GetObjectTypeAsElement(element);
                if (type != null)
                {
                    AddParameters(o, type, SMParameter.ParameterSource.Type, markName);
                }
            }

            predefined.ParameterSortMark.Exists = elements.Any(e => e.get_Parameter(markName) != null);
            return o;
        }

        private static void AddParameters(SMParameters o, Element holder, SMParameter.ParameterSource source, string markName)
        {
            foreach (Parameter p in holder.Parameters)
            {
                string name = p.Definition.Name;
                if (name == markName || o.Any(item => item.DisplayName == name))
                {
                    continue;
                }
                SMParameter.ParameterStorageType storageType;
                SMParameter.ParameterStorageType displayType;
                switch (p.StorageType)
                {
                    case StorageType.Integer:
                        storageType = displayType = SMParameter.ParameterStorageType.Integer;
                        break;
                    case StorageType.Double:
                        storageType = displayType = SMParameter.ParameterStorageType.Double;
                        break;
                    case StorageType.String:
                        storageType = displayType = SMParameter.ParameterStorageType.String;
                        break;
                    case StorageType.ElementId:
                        // Read as the name of the element it refers to.
                        storageType = SMParameter.ParameterStorageType.ElementId;
                        displayType = SMParameter.ParameterStorageType.String;
                        break;
                    default:
                        continue;
                }
                o.Add(new SMParameter(SMParameter.ParameterType.Parameter, source, storageType, displayType, name, name, true));
            }
        }
    }
}
