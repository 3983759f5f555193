/*
 * Shows a grid of family symbols and inserts instances of the chosen ones next to elements picked
 * in a second browser. InitControls must run first, because InitData calls Init on the management
 * control that InitControls creates. InitData builds one FamilySymbolController, stores it in both
 * controler and controler4FamilySymbol, and loads the table through Init. SetData links the
 * related-elements browser and trims the UI, and SetRowData attaches the first matching insert
 * rule to each symbol row. GenericButton_Click then passes each selected row and the related
 * elements to RulesMain, which reads the rule that SetRowData stored.
 */
using System.Data;
using System.Text;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Controls.DataSerializations;
using PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory.Rules;
using PelreLia.Revit.BID.LorroZo.Utilities;
using Autodesk.Revit.UI;
using Ac.Gui.Forms;
using System.Windows.Forms;
using Common = PelreLia.Revit.BID.LorroZo.Common;
using FamilyInstance = Autodesk.Revit.DB.FamilyInstance;
using Level = Autodesk.Revit.DB.Level;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory
{
    public class ElementBrowser4Symbols : ElementBrowserModify2
    {

        /// <summary>
        /// Null until InitControls creates it. InitData and the selection handler both use it, so
        /// InitControls has to run before either of them.
        /// </summary>
        FamilySymbolManagementControl familySymbolManagementControl1 = null;

        public ElementBrowser4Symbols()
        {

        }

        /// <summary>
        /// InitData assigns it the same instance as the base controler field. SetData and
        /// SetRowData call through it, so InitData has to run before them.
        /// </summary>
        public FamilySymbolController controler4FamilySymbol = null;
            
        /// <summary>
        /// Puts the management control in cell (0, 0) of the browser's table layout and subscribes
        /// the grid handlers. Calling it a second time adds another control and subscribes each
        /// handler twice.
        /// </summary>
        public void InitControls()
        {
            familySymbolManagementControl1 = new FamilySymbolManagementControl();

            familySymbolManagementControl1.Location = new System.Drawing.Point(0, 0);
            familySymbolManagementControl1.Name = "familySymbolManagementControl1";
            familySymbolManagementControl1.Size = new System.Drawing.Size(104, 187);
            familySymbolManagementControl1.TabIndex = 0;

            bidBrowser.tableLayoutPanel1.Controls.Add(
                this.familySymbolManagementControl1, 0, 0);

            bidBrowser.dataGridView.SelectionChanged += dataGridView_SelectionChanged;
            bidBrowser.dataGridView.DoubleClick += dataGridView_DoubleClick;
        }

        /// <summary>
        /// Inserts elements for each selected symbol row against the rows selected in the related
        /// browser. With no related elements it shows the no-related-elements warning, and with no
        /// selected symbols it shows the no-rules warning. The first RulesMain that returns false
        /// stops the loop, so later symbols are not processed. Any exception is logged and ends the
        /// click; this includes calling before SetData has linked a related browser.
        /// </summary>
        public override void GenericButton_Click(object sender, EventArgs e)
        {
            try
            {
                
                var relatedElements = this._elementBrowser4RelatedElements.
                    GetSelectedElementInfoCSList(true);
                if (relatedElements == null || relatedElements.Count <= 0)
                {
                    MessageBoxUtilities.ShowMessage("messageNoRelatedElements",
                        MessageBoxIcon.Warning);
                    return;
                }

            var selectedElementInfoList =
                GetSelectedElementInfoCSList();
            if (selectedElementInfoList != null && selectedElementInfoList.Count > 0)
            {
                foreach (var selectedElementInfo in selectedElementInfoList)
                {
                    // Each symbol row gets its own RulesMain, which reads the rule that SetRowData
                    // stored on that row's element info.
                    var rulesMain = new RulesMain(selectedElementInfo, relatedElements);
                 var ret=  rulesMain.InsertElements();
                    if (!ret)
                    {
                        return;
                    }
                }
            }
            else
            {
                MessageBoxUtilities.ShowMessage("messageNoRules",
                   MessageBoxIcon.Warning);
                return;
            }
            }
            catch (System.Exception e1)
            {
                DebugUtilities.WriteLine(" aaaa  ", e1);
            }
        }

    void dataGridView_DoubleClick(object sender, EventArgs e)
        {
            try
            {
        var currentGridView = sender as DataGridView;
        if (currentGridView != null)
        {
            // CurrentCell is null when no cell is current. The exception from reading its column
            // is caught and logged.
            var currentCell = currentGridView.CurrentCell;
            if (currentCell.OwningColumn.Name ==
              FamilySymbolController.InsertRule_ParameterName)
            {
                
            }

        }
            }
            catch (System.Exception e1)
            {
                DebugUtilities.WriteLine(" aaaa  ", e1);
            }
          }
    
        /// <summary>
        /// Shows an 88 by 88 preview of the type in the current row. A row whose element is not an
        /// ElementType leaves the previous image in place. A null cell or missing element info
        /// throws, and the empty catch drops the exception without logging it.
        /// </summary>
        void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
        var currentGridView = sender as DataGridView;
        if (currentGridView != null)
        {
            DataGridViewRow currentCell = currentGridView.CurrentCell.OwningRow;
            var elementInfo =
                currentCell.Cells[GlobalConstantsBid.BidBrowserField_ZALTEZAElementHid].Value as ElementInfoCS;
            var symbol = elementInfo.Element as ElementType;
            if (symbol != null)
            {
              
                var bitmap = symbol.GetPreviewImage(new System.Drawing.Size(88, 88));

                familySymbolManagementControl1.pictureBoxPicture.Image = bitmap;
            }

        }
            }
            catch (System.Exception e1)
            {
            }
        }
    
       

        /// <summary>
        /// Returns false only when BuildTable yields null. Exceptions are not caught here and go to
        /// the caller.
        /// </summary>
        public override bool Init(ExternalCommandData commandData,
                   List<Document> allDocuments,
                   List<ElementInfoCS> elements,
                   HashSet<ElementInfoCS> selectedElements,
                   HashSet<int> categoryIds,
                   bool temp,
                   ref string selectedCategory,
                   bool useModlessBem = false)
        {
            
            _selectedCategories = new List<Category>();
            _allElements = elements; 
            _allDocuments = allDocuments;
            this.commandData = commandData;
            this.selectedElements = selectedElements;
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            // Copies allParameters, which was emptied just above, so commonParameters also starts
            // empty before BuildTable fills both by reference.
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            groupingParameters = new Dictionary<string, ParameterInfo>();
            var elementsToDataTable = new ElementsToDataTable4Symbols(true);
            if (Progress.IsShown)
            {
                Progress.Hide();
            }
            // A category is selected only when there is exactly one id, looked up in the active
            // document's settings. A null id set, as InitData passes, or several ids leave the
            // list empty.
            if (categoryIds != null && categoryIds.Count == 1)
            {
                var myId = categoryIds.FirstOrDefault();
                this._selectedCategories = new List<Category>();
                this._selectedCategories.Add(
                    commandData.Application.ActiveUIDocument.Document.Settings.Categories[(BuiltInCategory)myId]);
            }
            bidBrowser._controler = controler;

            var selectedGroups = bidBrowser.GetSelectedGroups();
            
          
            // When no saved column list exists, the defaults are built and saved at once, so the
            // next load finds them. In both branches selectedParameters holds only the column
            // names.
            SelectedParametersInfoList = LoadSelectedParameters();
            
            if (SelectedParametersInfoList != null)
            {
                selectedParameters = new List<string>(SelectedParametersInfoList.Select(x => x.Name));

            }
            else
            {
                SelectedParametersInfoList = DefaultColumnsInitialization(SelectedParametersInfoList);
                SaveSelectedParameters(SelectedParametersInfoList);
                 selectedParameters = new List<string>(SelectedParametersInfoList.Select(x => x.Name));
            }
          
        
            AddSpecialColumns();
            _dataTable = elementsToDataTable.BuildTable(elements, hiddenColumns,
                 ref allParameters, ref commonParameters, allDocuments, false, true,
                ref groupingParameters);

            if (_dataTable == null)
            {
                return false;
            }

            bidBrowser.Init(commandData, _dataTable, selectedParameters,controler,elements,  allDocuments);
              
                // Each call of Init adds one more subscription of FillMoreElementInfoIfNeeded.
                bidBrowser.AfterConfigure += bidBrowser.FillMoreElementInfoIfNeeded;
             // Selects the first tree node by calling the handler directly. The tree must have at
             // least one node, or the indexer throws.
             TreeViewEventArgs treeViewEventArgs = new TreeViewEventArgs(bidBrowser.treeView.Nodes[0]);
             bidBrowser.treeView_AfterSelect(null, treeViewEventArgs);

            // The element manager is created once; with the modeless option and none existing, no
            // manager is created here and selection setup is skipped.
            if (_bem == null)
            {
                if (!useModlessBem)
                {
                    _bem = new BidBrowserElementManagerModify2(bidBrowser, GlobalConstantsBid.ZALTEZAElementHid_ParameterName,
                       commandData,
                        this.pnDynamicSection);
                }
                if (_bem != null)
                {
                    _bem.GenerateElementSelectionFunction();
                }
            }
            return true;
        }

        /// <summary>
        /// Creates the controller and reads the category XML file name and its grouping file, which
        /// uses the grouping_ prefix. It then runs the full Init with the active document only, an
        /// empty element list, no category ids and the non-modeless option. Because of that option,
        /// an element manager is created if none exists yet.
        /// </summary>
        public void InitData(ExternalCommandData commandData)
        {
            this.commandData = commandData;
            familySymbolManagementControl1.Init(commandData, this);
            string initialSelectedCategory = "";
            var controler = new FamilySymbolController();
            this.controler = controler;
            
            // Both fields hold one instance, so RelatedCategory set through this field in SetData
            // is also seen through controler.
            controler4FamilySymbol = controler;
            
            var xmlFileName = controler.GetCategorySelectedParameterXmlFile(null, null, ref initialSelectedCategory);
            controler.GetAgregattedGroups(xmlFileName, false, controler, "grouping_");
            controler.Init("grouping_"+ xmlFileName, xmlFileName);

            Common.Controls.DataSerializations.ElementFilter elementFilter;
            ElementFilterSelected elementFilterSelected;
            controler.GetFilter(out elementFilter, out elementFilterSelected);
            var selectedCategory = xmlFileName;
            this.Init(selectedCategory);
         
            // This handler is detached before the Init below selects the first tree node.
            bidBrowser.TreeAfterSelect -= bidBrowser_TreeAfterSelect;
            var allDocuments = new List<Document>();
            allDocuments.Add(commandData.Application.ActiveUIDocument.Document);
            var elements = new List<ElementInfoCS>();
            HashSet<int> categoryIds = null;
            Init(commandData, allDocuments, elements,
               selectedElements, categoryIds, true, ref initialSelectedCategory,false);
        }

        private Common.Controls.ElementBrowserModify2 _elementBrowser4RelatedElements=null;



 /// <summary>
 /// Links the browser whose selected rows become the related elements, then reduces this browser to
 /// a flat grid and relabels its main button for inserting. If anything throws, such as a missing
 /// insert-rule column, the exception is logged and the remaining steps are skipped.
 /// </summary>
 public void SetData(Common.Controls.ElementBrowserModify2 elementBrowser4RelatedElements)
        {
            try
            {
                var categories  = elementBrowser4RelatedElements.GetAllElementsCategories();
                this._elementBrowser4RelatedElements = elementBrowser4RelatedElements;
        // RelatedCategory is set only when the related browser holds exactly one category;
        // otherwise it keeps its previous value.
        if(categories!=null&& categories.Count==1)
        {
            this.controler4FamilySymbol.RelatedCategory = categories.FirstOrDefault().Value;
        }
            pnDynamicSection123.Visible = false;
            this.bidBrowser.treeView.Visible = false;
            this.bidBrowser.tableLayoutPanelGrouping.Visible = false;
            this.bidBrowser.dataGridView.ContextMenuStrip = null;
            this.bidBrowser.buttonExport2Excel.Visible = false;
            this.bidBrowser.buttonDrawTable.Visible = false;
            this.bidBrowser.btGeneric1.Visible = false;
 this.bidBrowser.dataGridView.Columns[FamilySymbolController.InsertRule_ParameterName].Width=350;
            this.bidBrowser.btGeneric.Text = Ac.Mui.Localization.GetString("buttonInsert2Model");
            }
            catch (System.Exception e1)
            {
                DebugUtilities.WriteLine(" aaaaaa  ", e1, this);
            }
        }

    
        /// <summary>
        /// Builds a row for this table from a source row. For a FamilySymbol, the hosting behaviour
        /// and the first rule are written into the source row and stored on the element info. A
        /// symbol with no matching rule returns null. Rows without a symbol are copied without a
        /// rule. The new row only takes the table's schema and is not added to the table here.
        /// </summary>
        public DataRow SetRowData(DataRow row)
        {
            try
            {
        var newRow = this._dataTable.NewRow();
        var elem = row[GlobalConstantsBid.ZALTEZAElementHid_ParameterName] as ElementInfoCS;
        if (elem != null)
        {
        var se = elem.Element as FamilySymbol;
        if (se != null)
        {
            var f = ElementInfoCS.GetFamilyHostingBehavior(se);
            elem.AddOrRefreshAdditionalProperty
                 (GlobalConstantsBid.FamilyHostingBehavior_ParameterName, f);
            // Written into the source row before the copy loop, so it reaches the new row when the
            // table has this column.
            row[FamilySymbolController.HostType_ParameterName] = f.ToString();
            
            this.controler4FamilySymbol.SetRulesConfiguration(ref elem, f);
            var list = elem.AdditionalProperties.GetValue(
                FamilySymbolController.ConfigurationRulesList_ParameterName)
                as List<RulesConfiguration.RulesConfigurationItem>;
            if (list != null && list.Count > 0)
            {
                // Only the first configured rule is used. It becomes the rule shown in the row,
                // and RulesMain later reads this same item to pick the rule object.
                row[FamilySymbolController.InsertRule_ParameterName] = list[0].RuleName;
                elem.AddOrRefreshAdditionalProperty
                    (FamilySymbolController.SelectedConfigurationRule_ParameterName, list[0]);
            }
            else
            {
                return null;
            }
        }
        }
        // Copies by column name. A column missing from the source row throws, is skipped, and
        // leaves that cell at its default.
        foreach (DataColumn x in this._dataTable.Columns)
        {
            try
            {
                newRow[x.ColumnName] = row[x.ColumnName];
            }
            catch
            {
            }
        }
        return newRow;
            }
            catch (System.Exception e1)
            {
                DebugUtilities.WriteLine(" aaaaaa  ", e1, this);
            }
            return null;
        }

        /// <summary>
        /// Shows only the rows whose element info is in selectedElementsFromCurrentGridView. A null
        /// or empty set leaves every row shown. A failure inside FilterRows is ignored.
        /// </summary>
        protected override void bidBrowser_AfterConfigure(object sender, EventArgs e)
        {
           
            if (selectedElementsFromCurrentGridView != null &&
            selectedElementsFromCurrentGridView.Count > 0)
            {
                // Each row arrives as object, so the lambda casts it to DataRow and casts the
                // hidden column value to ElementInfoCS.
                BidBrowserModify2.ShowRow<object> lambda =
                    a =>
            selectedElementsFromCurrentGridView.Contains(
            (ElementInfoCS)((DataRow)a)[GlobalConstantsBid.ZALTEZAElementHid_ParameterName]);

                    try
                    {
                        this.bidBrowser.FilterRows(lambda);
                    }
                    catch (System.Exception e1)
                    {

                    }
            }
        }

    }
}
