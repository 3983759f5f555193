/*
 * Holds one selected parameter as a built-in parameter id, a name and a value. setParameters
 * assigns all three at once and also returns the name and value as a list, while each property can
 * be read or set on its own.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common.Openings.Serialization
{
    public class CORvtSelectedGroupParameters
    {
        #region System.Property.Group.Id.BuiltIn.Serialize
        private BuiltInParameter builtInParameter;
        public BuiltInParameter oBuiltInParameter { get { return builtInParameter; } set { builtInParameter = value; } }
        #endregion //System.Property.Group.Id.BuiltIn.Serialize

        #region System.Property.Group.Id.BuiltIn.Serialize
        /// <summary>
        /// The string fields start as empty strings rather than null.
        /// </summary>
        private string parameterName = string.Empty;
        public string ParameterName { get { return parameterName; } set { parameterName = value; } }
        #endregion //System.Property.Group.Id.BuiltIn.Serialize

        #region System.Property.Group.Id.BuiltIn.Serialize
        private string parameterValue = string.Empty;
        public string ParameterValue { get { return parameterValue; } set { parameterValue = value; } }
        #endregion //System.Property.Group.Id.BuiltIn.Serialize
        
        #region System.Method.Group.Id.BuiltIn.Serialize
        /// <summary>
        /// The returned list is new on each call and holds only the name and the value, not the
        /// built-in id. For example, setParameters("Mark", "A1", p) stores all three and returns
        /// ["Mark", "A1"].
        /// </summary>
        public List<string> setParameters(string parameterName, string parameterValue, BuiltInParameter builtInParameter)
        {
            List<string> selectedParameter = new List<string>();

            // The arguments share the fields' names, so this. is needed; without it each line
            // would assign the argument to itself and leave the fields unchanged.
            this.builtInParameter = builtInParameter;
            this.parameterName = parameterName;
            this.parameterValue = parameterValue;
            selectedParameter.Add(parameterName);
            selectedParameter.Add(parameterValue);

            return selectedParameter;
        }
        #endregion System.Method.Group.Id.BuiltIn.Serialize
    }
}
