using System;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    /// <summary>
    /// Conversions between the API's internal units (feet, square feet, ...) and display units,
    /// either given or taken from the project's units.
    /// </summary>
    public static class MyUnit
    {
        public static double CovertFromAPI(DisplayUnitType displayUnitType, double value)
        {
            return UnitUtils.ConvertFromInternalUnits(value, displayUnitType);
        }

        public static double CovertFromAPI(Document document, UnitType unitType, double value)
        {
            return CovertFromAPI(document.ProjectUnit.get_FormatOptions(unitType).Units, value);
        }

        public static double CovertToAPI(double value, DisplayUnitType displayUnitType)
        {
            return UnitUtils.ConvertToInternalUnits(value, displayUnitType);
        }

        public static double CovertToAPI(double value, Document document, UnitType unitType)
        {
            return CovertToAPI(value, document.ProjectUnit.get_FormatOptions(unitType).Units);
        }

        /// <summary>
        /// The number of decimals of the project's rounding for the unit type, e.g. 2 for 0.01.
        /// </summary>
        public static int GetDispalyUnitRounding(UnitType unitType, Document document)
        {
            double rounding = document.ProjectUnit.get_FormatOptions(unitType).Rounding;
            return rounding <= 0 || rounding >= 1 ? 0 : (int)Math.Round(-Math.Log10(rounding));
        }

        /// <summary>
        /// The value in the display unit, rounded as the project rounds the unit type.
        /// </summary>
        public static double ConvertFromApiWithRounding(double value, DisplayUnitType displayUnitType, UnitType unitType, Document document)
        {
            return Math.Round(CovertFromAPI(displayUnitType, value), GetDispalyUnitRounding(unitType, document));
        }

        /// <summary>
        /// The parameter's number in its display unit, rounded as the project rounds its unit type.
        /// </summary>
        public static object CovertFromApiWithRounding(Parameter parameter)
        {
            UnitType unitType = UnitType.UT_Number;
            switch (parameter.Definition.ParameterType)
            {
                case ParameterType.Length: unitType = UnitType.UT_Length; break;
                case ParameterType.Area: unitType = UnitType.UT_Area; break;
                case ParameterType.Volume: unitType = UnitType.UT_Volume; break;
            }
            return ConvertFromApiWithRounding(parameter.AsDouble(), parameter.DisplayUnitType, unitType, parameter.Element.Document);
        }

        /// <summary>
        /// The value in the project's display unit for the unit type as text: with its fractional
        /// part rounded to accuracy decimals when fractional, else rounded to a whole number.
        /// </summary>
        public static string CovertFromAPI_Fractional(this Document document, UnitType unitType, double value, bool fractional, int accuracy)
        {
            double converted = CovertFromAPI(document, unitType, value);
            return Math.Round(converted, fractional ? accuracy : 0).ToString();
        }
    }
}
