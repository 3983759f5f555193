/*
 * Holds one named value along with its source, file name, optional built-in parameter and
 * calculation unit information. The copy constructor and Clone both produce a field-by-field copy.
 */
using System;
using PelreLia.Revit.BID.LorroZo.Utilities;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common.FormulaCalculator
{
    public class NormativeDataItem
    {
        public string Name;
        public double? Value;
        public NormativeDataItemSource Source;
        public string FileName;
        public BuiltInParameter? BuiltInParameter;
        public DisplayUnitType? CalculationDisplayUnitType;
        public String CalculationUnit;

        public NormativeDataItem()
        {
        }

        /// <summary>
        /// Copies the same seven fields as Clone. A field added to the class has to be added to
        /// both methods, or copies made one way will lose it.
        /// </summary>
        public NormativeDataItem(NormativeDataItem item)
        {
            this.Name = item.Name;
            this.Value = item.Value;
            this.Source = item.Source;
            this.FileName = item.FileName;
            this.CalculationUnit = item.CalculationUnit;
            this.BuiltInParameter = item.BuiltInParameter;
            this.CalculationDisplayUnitType = item.CalculationDisplayUnitType;
        }

        /// <summary>
        /// All fields are strings, nullable value types or the Source value, so assigning them
        /// gives the clone its own Name, Value and other fields.
        /// </summary>
        public NormativeDataItem Clone()
        {
            NormativeDataItem clone = new NormativeDataItem();

            clone.Name = this.Name;
            clone.Value = this.Value;
            clone.Source = this.Source;
            clone.FileName = this.FileName;
            clone.CalculationUnit = this.CalculationUnit;
            clone.BuiltInParameter = this.BuiltInParameter;
            clone.CalculationDisplayUnitType = this.CalculationDisplayUnitType;

          return clone;
        }
    }
}
