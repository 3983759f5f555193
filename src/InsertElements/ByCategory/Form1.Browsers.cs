/*
 * Builds the insert-by-rule window's two stacked browsers and fills them. Init first creates the
 * browsers through InitializeBrowsers. It then loads the related elements into the lower browser,
 * using a controller whose column and grouping files come from those elements' categories, and
 * hands that browser to the type browser. Next it turns the model's family types into a table and
 * merges that table's columns into the type browser's table. Each row passes through SetRowData,
 * only the rows it returns are added, and the tree is refreshed once at the end.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory
{
    /// <summary>
    /// Insert by rule: the family types that have a rule for the related elements above, the
    /// related elements (windows) below; "Insert to model" runs the chosen types' rules.
    /// </summary>
    public partial class Form1
    {
        /// <summary>
        /// The split container stacks the type browser in its upper panel above the related browser
        /// in its lower panel; InitializeBrowsers creates all three, so Init must call it before
        /// touching any of them.
        /// </summary>
        private SplitContainer splitContainerBrowsers;
        private ElementBrowser4Symbols elementBrowser4Symbols;
        private ElementBrowserModify2 elementBrowserRelated;

        /// <summary>
        /// Fills the related browser with the elements, then the type browser with the model's
        /// family types that get a rule for them.
        /// </summary>
        public void Init(ExternalCommandData commandData, List<ElementInfoCS> relatedElements)
        {
            Document document = commandData.Application.ActiveUIDocument.Document;
            // The browsers take a list of documents, but only the active document is used here.
            List<Document> allDocuments = new List<Document> { document };
            InitializeBrowsers();

            string categoryName = "";
            string error = "";
            // Elements without a category are skipped, and the set drops repeats, so three windows
            // give a single id.
            HashSet<int> categoryIds = new HashSet<int>(relatedElements.Where(e => e.Element.Category != null).Select(e => e.Element.Category.Id.IntegerValue));
            ElementInfoControlerModify2 controler = new ElementInfoControlerModify2();
            // The column file is chosen from the category ids, with no selection passed;
            // categoryName and error are filled by reference.
            string xmlFileName = controler.GetCategorySelectedParameterXmlFile(new HashSet<ElementId>(categoryIds.Select(id => new ElementId(id))), null, ref categoryName, ref error, commandData, categoryIds);
            // The grouping file name is the column file name with the "grouping_" prefix.
            controler.Init("grouping_" + xmlFileName, xmlFileName);
            elementBrowserRelated.Init(xmlFileName);
            elementBrowserRelated.controler = controler;
            elementBrowserRelated.Init(commandData, allDocuments, relatedElements, new HashSet<ElementInfoCS>(), categoryIds, true, ref categoryName, false);

            elementBrowser4Symbols.InitControls();
            elementBrowser4Symbols.InitData(commandData);
            // The type browser gets the related browser before any type rows are built by
            // SetRowData below.
            elementBrowser4Symbols.SetData(elementBrowserRelated);
            familySymbolManagementControl1.Init(commandData, elementBrowser4Symbols);

            // Every FamilySymbol in the active document is collected, whatever its category.
            List<ElementInfoCS> symbols = new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).Select(e => new ElementInfoCS(e, false)).ToList();
            HashSet<string> hiddenColumns = new HashSet<string>();
            Dictionary<string, ParameterInfo> allParameters = new Dictionary<string, ParameterInfo>();
            Dictionary<string, ParameterInfo> commonParameters = new Dictionary<string, ParameterInfo>();
            Dictionary<string, ParameterInfo> groupingFields = new Dictionary<string, ParameterInfo>();
            // No columns are hidden; the parameter dictionaries are filled by reference but not
            // read again in this method.
            DataTable symbolsTable = new ElementsToDataTable4Symbols(false).BuildTable(symbols, hiddenColumns, ref allParameters, ref commonParameters, allDocuments, false, true, ref groupingFields);
            // Columns the browser's table lacks are added with the source column's type, so it
            // holds every column of the type table; columns it already has keep their own type.
            foreach (DataColumn column in symbolsTable.Columns)
            {
                if (!elementBrowser4Symbols._dataTable.Columns.Contains(column.ColumnName))
                {
                    elementBrowser4Symbols._dataTable.Columns.Add(column.ColumnName, column.DataType);
                }
            }
            foreach (DataRow row in symbolsTable.Rows)
            {
                DataRow newRow = elementBrowser4Symbols.SetRowData(row);
                // A null row from SetRowData leaves that type out of the browser.
                if (newRow != null)
                {
                    elementBrowser4Symbols._dataTable.Rows.Add(newRow);
                }
            }
            // The tree is rebuilt once, after all rows are in.
            elementBrowser4Symbols.bidBrowser.UpdateTree();
        }

        private void InitializeBrowsers()
        {
            this.splitContainerBrowsers = new System.Windows.Forms.SplitContainer();
            this.elementBrowser4Symbols = new PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory.ElementBrowser4Symbols();
            this.elementBrowserRelated = new PelreLia.Revit.BID.LorroZo.Common.Controls.ElementBrowserModify2();
            // Layout stays suspended on both panels, the container and the form until every
            // control is set up, then it resumes at the end.
            this.splitContainerBrowsers.Panel1.SuspendLayout();
            this.splitContainerBrowsers.Panel2.SuspendLayout();
            this.splitContainerBrowsers.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerBrowsers
            // 
            this.splitContainerBrowsers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainerBrowsers.Location = new System.Drawing.Point(122, 12);
            this.splitContainerBrowsers.Name = "splitContainerBrowsers";
            this.splitContainerBrowsers.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerBrowsers.Panel1.Controls.Add(this.elementBrowser4Symbols);
            this.splitContainerBrowsers.Panel2.Controls.Add(this.elementBrowserRelated);
            this.splitContainerBrowsers.Size = new System.Drawing.Size(866, 576);
            // A splitter distance of 288 in a 576-high container gives each browser half the
            // height.
            this.splitContainerBrowsers.SplitterDistance = 288;
            this.splitContainerBrowsers.TabIndex = 1;
            // 
            // elementBrowser4Symbols
            // 
            this.elementBrowser4Symbols.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementBrowser4Symbols.Name = "elementBrowser4Symbols";
            this.elementBrowser4Symbols.TabIndex = 0;
            // 
            // elementBrowserRelated
            // 
            this.elementBrowserRelated.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementBrowserRelated.Name = "elementBrowserRelated";
            this.elementBrowserRelated.TabIndex = 0;
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(1000, 600);
            this.Controls.Add(this.splitContainerBrowsers);
            this.Text = Ac.Mui.Localization.GetString("globalCaptionInsertByRule");
            this.splitContainerBrowsers.Panel1.ResumeLayout(false);
            this.splitContainerBrowsers.Panel2.ResumeLayout(false);
            this.splitContainerBrowsers.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
