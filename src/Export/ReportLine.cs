/*
 * Plain data holder for one report row: keynote, amount and mark.
 */
using Autodesk.Revit.DB;
using System.Windows.Forms;

namespace PelreLia.Revit.BID.LorroZo.Export
{
    public class ReportLine
    {
        public string Keynote;
        public double Amount;
        public string Mark;
    }
}
