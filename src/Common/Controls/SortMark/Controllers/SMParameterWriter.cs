/*
 * Writes one value into a named parameter of a Revit element, falling back to the element's type
 * when the instance has no such parameter, and converts the value to the parameter's storage type
 * before setting it.
 */
using System;
using Ac.Gui;
using Ac.Gui.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.HellperClasses;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Forms;
using Microsoft.VisualBasic;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controllers
{
    public class SMParameterWriter
    {
        /// <summary>
        /// Looks the parameter up by param.InternalName on the instance first, then on the element
        /// returned by ElementInfoCS.GetObjectTypeAsElement; if neither has it, nothing is written.
        /// Storage types other than String, Double and Integer are left unchanged.
        /// </summary>
        public static void SetParameterValueFromDBValue(Element element, SMParameter param, object value)
        {
            Parameter p = element.get_Parameter(param.InternalName);

            if (p == null)
            {
                try
                {
                    // Any exception from the type lookup is swallowed, which leaves p null so the
                    // method returns without writing.
                    p = ElementInfoCS.GetObjectTypeAsElement(element, null).get_Parameter(param.InternalName);
                } catch { }
            }

            if (p != null)
            {
                switch (p.StorageType)
                {
                    case StorageType.String:
                        // A DBNull value becomes null here, and Convert.ToString turns a null
                        // object into an empty string, so the parameter is cleared rather than set
                        // to the text of DBNull.
                        p.Set(Convert.ToString(Interaction.IIf(Information.IsDBNull(value), null, value)));
                        break;


                    case StorageType.Double:
                        p.Set(Convert.ToDouble(value));
                        break;


                    case StorageType.Integer:
                        p.Set(Convert.ToInt32(value));
                        break;

                }
            }
        }
    }
}
