namespace PelreLia.Revit.BID.LorroZo.DrawDataTable
{
    /// <summary>
    /// How one column of the grid goes into the table: hidden or not, its header, the alignment of
    /// its header and of its text ("Left", "Center", "Right") and whether text and header may wrap.
    /// </summary>
    class DataFormattingSettings
    {
        public bool hidden;
        public string columnHeaderName;
        public string alignment;
        public string alignmentText;
        public bool wrapText;
        public bool wrapHeaderName;
    }
}
