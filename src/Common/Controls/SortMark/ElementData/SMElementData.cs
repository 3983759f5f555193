using System;
using System.IO;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.ElementData
{
    /// <summary>
    /// The sort-mark configurations kept in the project: serialized configurations by their name
    /// (SMConfig.GetName), stored as XML in a text parameter of the project information.
    /// </summary>
    [Serializable]
    public class SMElementData : SerializableDictionary<string, string>
    {
        public SMElementData()
        {
        }

        /// <summary>
        /// The data stored in the parameter; null when the project information lacks the
        /// parameter, the parameter is empty or its text cannot be read.
        /// </summary>
        public static SMElementData Load(ProjectInfo projectInfo, string parameterName)
        {
            try
            {
                Parameter parameter = projectInfo.get_Parameter(parameterName);
                if (parameter == null || string.IsNullOrEmpty(parameter.AsString()))
                {
                    return null;
                }
                XmlSerializer s = new XmlSerializer(typeof(SMElementData));
                return s.Deserialize(new StringReader(parameter.AsString())) as SMElementData;
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" SMElementData.Load  ", ex);
            }
            return null;
        }

        /// <summary>
        /// Writes the data into the parameter; nothing is written when the project information
        /// lacks it (SortMarkCommon.CreateSharedParameters creates it).
        /// </summary>
        public void Save(ProjectInfo projectInfo, string parameterName)
        {
            Parameter parameter = projectInfo.get_Parameter(parameterName);
            if (parameter == null)
            {
                DebugUtilities.WriteLine(" SMElementData.Save: no parameter " + parameterName);
                return;
            }
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");
            XmlSerializer s = new XmlSerializer(typeof(SMElementData));
            StringWriter w = new StringWriter();
            s.Serialize(w, this, ns);
            parameter.Set(w.ToString());
        }
    }
}
