using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    /// <summary>
    /// The element helpers of ElementInfoCS written as extension methods.
    /// </summary>
    public static class ElementExtensions
    {
        public static Level GetLevel(this Element element)
        {
            return ElementInfoCS.GetLevel(element);
        }

        public static double GetParameterValueAsDoubleNotNullable(this Element element, BuiltInParameter builtInParameter)
        {
            return ElementInfoCS.GetParameterValueAsDoubleNotNullable(element, builtInParameter);
        }

        /// <summary>
        /// Sets the built-in parameter to the value in internal units; false when the element lacks
        /// it or it is read-only.
        /// </summary>
        public static bool SetParameterValue(this Element element, BuiltInParameter builtInParameter, double value)
        {
            Parameter parameter = element.get_Parameter(builtInParameter);
            if (parameter == null || parameter.IsReadOnly)
            {
                return false;
            }
            return parameter.Set(value);
        }
    }
}
