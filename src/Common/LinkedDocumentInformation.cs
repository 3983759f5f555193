using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    /// <summary>
    /// A linked document and the link instance that places it in the host document.
    /// </summary>
    public class LinkedDocumentInformation
    {
        public Document document;
        public RevitLinkInstance instance;

        public LinkedDocumentInformation(Document document, RevitLinkInstance instance)
        {
            this.document = document;
            this.instance = instance;
        }
    }
}
