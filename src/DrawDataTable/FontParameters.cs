/*
 * Holds ten numbers that the constructor copies unchanged into public fields; nothing here checks
 * or derives a value, so any range rule belongs to the code that builds the object. Each of the
 * three text types has a pair of coefficients, a plain one and an SW one.
 */
namespace PelreLia.Revit.BID.LorroZo.DrawDataTable
{
    /// <summary>
    /// The text sizes of the table's three text types and the cell offsets that grow with them.
    /// </summary>
    class FontParameters
    {
        public double cellTxtSize;
        public double headerTxtSize;
        public double footerTxtSize;
        public double headerCoefficient;
        public double headerCoefficientSW;
        public double cellCoefficient;
        public double cellCoefficientSW;
        public double footerCoefficient;
        public double footerCoefficientSW;
        public double maximumCellOffsetСoefficient;

        /// <summary>
        /// The arguments follow the field order, with each SW coefficient right after its plain
        /// partner. All of them are doubles, so two swapped arguments still compile.
        /// </summary>
        public FontParameters(double cellTxtSize, double headerTxtSize, double footerTxtSize,
                              double headerCoefficient, double headerCoefficientSW,
                              double cellCoefficient, double cellCoefficientSW,
                              double footerCoefficient, double footerCoefficientSW, double maximumCellOffsetСoefficient)
        {
            this.cellTxtSize = cellTxtSize;
            this.headerTxtSize = headerTxtSize;
            this.footerTxtSize = footerTxtSize;
            this.headerCoefficient = headerCoefficient;
            this.headerCoefficientSW = headerCoefficientSW;
            this.cellCoefficient = cellCoefficient;
            this.cellCoefficientSW = cellCoefficientSW;
            this.footerCoefficient = footerCoefficient;
            this.footerCoefficientSW = footerCoefficientSW;
            this.maximumCellOffsetСoefficient = maximumCellOffsetСoefficient;
        }
    }
}
