using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.DrawDataTable
{
    /// <summary>
    /// The text note types of the table's header row, body rows and footer (last) row.
    /// </summary>
    class TableTextTypes
    {
        public TextNoteType headerType;
        public TextNoteType textType;
        public TextNoteType footerType;

        public TableTextTypes(TextNoteType headerType, TextNoteType textType, TextNoteType footerType)
        {
            this.headerType = headerType;
            this.textType = textType;
            this.footerType = footerType;
        }
    }
}
