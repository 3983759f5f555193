using System.Collections.Generic;
using System.Data;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3.Interfaces;
using PelreLia.Revit.BID.LorroZo.Common.Openings;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// The initialisers of the openings and interference browsers: each keeps its data for the
    /// browser's users and shows the table as Init does.
    /// </summary>
    public partial class BidBrowserModify2
    {
        /// <summary>
        /// The openings shown by the openings browser.
        /// </summary>
        public List<OpeningInfo> allOpenings;

        /// <summary>
        /// The interference check that filled the table.
        /// </summary>
        public InterferenceCheck.WithTable.I_InterferenceRun InterferenceRunManagerTable;

        /// <summary>
        /// The linked documents whose elements the table shows.
        /// </summary>
        public List<LinkedDocumentInformation> LinkedDocumentInformation;

        /// <summary>
        /// As Init with the elements and documents, keeping the elements found by the
        /// interference check, the spaces of the elements and the check itself.
        /// </summary>
        public void Init(ExternalCommandData commandData, DataTable dataTable, List<string> selectedParameters, BidBrowserControler controler, List<ElementInfoCS> elements,
            Dictionary<Element, List<Element>> elementsDictionary, List<Document> documents, Dictionary<int, int> elementSpaceDictionary, InterferenceCheck.WithTable.I_InterferenceRun interferenceRun)
        {
            ElementsDictionary = elementsDictionary;
            this.elementSpaceDictionary = elementSpaceDictionary;
            InterferenceRunManagerTable = interferenceRun;
            Init(commandData, dataTable, selectedParameters, controler, elements, documents);
        }

        /// <summary>
        /// Shows the table of an interference check, its tree built by the tree controller when
        /// one is given.
        /// </summary>
        public void InitIntersection(ExternalCommandData commandData, DataTable dataTable, List<string> selectedParameters, BidBrowserControler controler, Document document,
            List<LinkedDocumentInformation> linkedDocumentInformation, Dictionary<Element, List<Element>> elementsDictionary, Dictionary<int, int> elementSpaceDictionary,
            InterferenceCheck.WithTable.I_InterferenceRun interferenceRun, ITreeViewController treeViewController)
        {
            LinkedDocumentInformation = linkedDocumentInformation;
            ElementsDictionary = elementsDictionary;
            this.elementSpaceDictionary = elementSpaceDictionary;
            InterferenceRunManagerTable = interferenceRun;
            this.treeViewController = treeViewController;
            Init(commandData, dataTable, selectedParameters, controler);
        }

        /// <summary>
        /// Shows the table of the openings (allOpenings is set by the caller).
        /// </summary>
        public void InitOpenings(ExternalCommandData commandData, DataTable dataTable, List<string> selectedParameters, BidBrowserControler controler, Document document,
            List<LinkedDocumentInformation> linkedDocumentInformation)
        {
            LinkedDocumentInformation = linkedDocumentInformation;
            Init(commandData, dataTable, selectedParameters, controler);
        }

        /// <summary>
        /// Shows the table of the cut openings.
        /// </summary>
        public void InitCutOpening(ExternalCommandData commandData, DataTable dataTable, List<string> selectedParameters, BidBrowserControler controler, Document document)
        {
            Init(commandData, dataTable, selectedParameters, controler);
        }
    }
}
