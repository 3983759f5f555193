/*
 * Replaces the configuration row of the element browser with a file-browse row and a set of
 * opening checkboxes placed in the browser's top panel. InitController must be called after
 * construction: it stores the browser, registers this object as the browser's
 * FormMultiConfigurationController, and builds the controls through RefreshControls. The Browse
 * button gets a path from PromptToOpenFile, which uses the promptForFile delegate if one is set
 * and otherwise an XML file dialog. A non-blank path is then passed to buttonBrowseClick.
 * CloseDataRefresh reloads data through refreshCallback instead of the browser's RefreshAllData.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Ac;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Utilities;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers.ModifyModlessFormControls;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common.Openings
{
    public class BrowseForFileControl : Modless_MulticonfigurationController
    {
        private TableLayoutPanel _tlpBrowseForFile;
        private Label _lblBrowse;
        public Button _buttonBrowse;
        public TextBox _tbBrowse;

        /// <summary>
        /// These instances exist before RefreshControls runs. RefreshControls replaces the
        /// lock-cut-offset, face-based and lock-shape boxes with new ones, but keeps this
        /// _checkBoxShowHideHost, so references taken earlier to the other three point at boxes no
        /// longer shown.
        /// </summary>
        public CheckBox _checkBoxLockCutOffset = new CheckBox();
        public CheckBox _checkBoxFaceBasedOpening = new CheckBox();
        public CheckBox _checkBoxShowHideHost = new CheckBox();
        public CheckBox _checkBoxLockOpeningShape = new CheckBox();
        /// <summary>
        /// Receives the chosen file path; buttonBrowse_Click ignores the returned bool.
        /// </summary>
        public Func<string, bool> buttonBrowseClick;
        /// <summary>
        /// Called by CloseDataRefresh with an empty string.
        /// </summary>
        public Func<string, bool> refreshCallback;
        /// <summary>
        /// When set, it replaces the built-in OpenFileDialog in PromptToOpenFile.
        /// </summary>
        public Func<string> promptForFile;

        public BrowseForFileControl(string ConfigurationFolder) : base(ConfigurationFolder)
        {
            try
            {
                // Any exception, such as SortFilterController being null during construction, is
                // ignored.
                SortFilterController.FromSelection = false;
            }
            catch {}
        }

        /// <summary>
        /// The ref parameter is only read and stored. RefreshControls and CloseDataRefresh both use
        /// _elementBrowser, so this must run before either of them.
        /// </summary>
        public void InitController(ref ElementBrowserModify2 elementBrowser)
        {
            _elementBrowser = elementBrowser;

            try
            {
                SortFilterController.FromSelection = false;
            }
            catch {}
             
            // After this, the browser's FormMultiConfigurationController is this object, so
            // CloseDataRefresh reapplies this object's own sort filter.
            _elementBrowser.FormMultiConfigurationController = this;

            RefreshControls();
        }


        /// <summary>
        /// Refresh the data we need
        /// </summary>
        public override void CloseDataRefresh()
        {
            if (SortFilterController != null)
            {
                SortFilterController.FromSelection = false;
            }

            try
            { 
                // Without refreshCallback no data is reloaded; only the sort filter is reapplied.
                if (refreshCallback != null)
                { 
                    refreshCallback("");                     
                }

                if (_elementBrowser.FormMultiConfigurationController != null && _elementBrowser.FormMultiConfigurationController.SortFilterController != null)
                {
                    _elementBrowser.FormMultiConfigurationController.SetSortFilter();
                }
            }
            catch
            {}
        }

        /// <summary>
        /// The base class builds its controls first. The configuration panel named by
        /// panelTableLayoutControlName is then hidden so that the browse row takes its place.
        /// </summary>
        public override void RefreshControls()
        {
            base.RefreshControls();

            //Check our controls 
            try
            { 
                // If the top panel is not found by name, no browse row is built and IsLoaded is
                // not set. The catch below also drops any exception raised while building.
                TableLayoutPanel tableLayoutPanelTop = Utilities.FormsUtilities.GetControlByName(_elementBrowser, "tableLayoutPanelTopControls") as TableLayoutPanel;

                //Hide any configuration control that are already in the top controls
                TableLayoutPanel existingMultiConfigurationControl = Utilities.FormsUtilities.GetControlByName(_elementBrowser, panelTableLayoutControlName) as TableLayoutPanel;

                if (existingMultiConfigurationControl != null)
                {
                    existingMultiConfigurationControl.Visible = false;
                }
                 
                if (tableLayoutPanelTop != null)
                { 
                    tableLayoutPanelTop.Margin = new Padding(0, 0, 0, 0); 
                    tableLayoutPanelTop.Padding = new Padding(0,  0,  0,  0);

                    // Row 0 holds the browse row spanning all columns, and the show-host checkbox
                    // goes into the next free cell.
                    tableLayoutPanelTop.RowCount = 2;

                    // 
                    // tlpBrowseForFile
                    // 
                    _tlpBrowseForFile = new TableLayoutPanel();
                    this._tlpBrowseForFile = new System.Windows.Forms.TableLayoutPanel();
                    this._lblBrowse = new System.Windows.Forms.Label();
                    this._tbBrowse = new System.Windows.Forms.TextBox();
                    this._buttonBrowse = new System.Windows.Forms.Button();
                    this._checkBoxLockCutOffset = new System.Windows.Forms.CheckBox();
                    this._checkBoxFaceBasedOpening = new System.Windows.Forms.CheckBox();
                    this._checkBoxLockOpeningShape = new System.Windows.Forms.CheckBox();
                    this._tlpBrowseForFile.SuspendLayout();

                    InitalizeBrowseControls();
                     
                    // 
                    // tlpBrowseForFile
                    // 
                    this._tlpBrowseForFile.AutoSize = true;
                    this._tlpBrowseForFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
                    // Seven columns are declared; columns 0 to 5 are filled in row 0 and column 6
                    // stays empty. The show-host checkbox is placed in the top panel, not here.
                    this._tlpBrowseForFile.ColumnCount = 7;
                    this._tlpBrowseForFile.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle()); 
                    this._tlpBrowseForFile.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
                    this._tlpBrowseForFile.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
                    this._tlpBrowseForFile.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
                    this._tlpBrowseForFile.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
                    this._tlpBrowseForFile.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
                    this._tlpBrowseForFile.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
                    this._tlpBrowseForFile.Controls.Add(this._lblBrowse, 0, 0);
                    this._tlpBrowseForFile.Controls.Add(this._tbBrowse, 1, 0);
                    this._tlpBrowseForFile.Controls.Add(this._buttonBrowse, 2, 0);
                    this._tlpBrowseForFile.Controls.Add(this._checkBoxLockCutOffset, 3, 0);
                    this._tlpBrowseForFile.Controls.Add(this._checkBoxFaceBasedOpening, 4, 0);
                    this._tlpBrowseForFile.Controls.Add(this._checkBoxLockOpeningShape, 5, 0);
                    this._tlpBrowseForFile.Location = new System.Drawing.Point(12, 12);
                    this._tlpBrowseForFile.Name = "_tlpBrowseForFile";
                    this._tlpBrowseForFile.RowCount = 1;
                    this._tlpBrowseForFile.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
                    this._tlpBrowseForFile.Size = new System.Drawing.Size(749, 29);
                    this._tlpBrowseForFile.TabIndex = 0;
                    tableLayoutPanelTop.Controls.Add(this._tlpBrowseForFile, 0, 0);                    
                    // Spanning every column of the top panel keeps the browse row from being
                    // squeezed into a single cell.
                    tableLayoutPanelTop.SetColumnSpan(this._tlpBrowseForFile, tableLayoutPanelTop.ColumnCount);
                    // Added without a cell position, so TableLayoutPanel places it in the next
                    // free cell.
                    tableLayoutPanelTop.Controls.Add(this._checkBoxShowHideHost);

                    this._tlpBrowseForFile.ResumeLayout(false);
                    this._tlpBrowseForFile.PerformLayout();
                                        
                    tableLayoutPanelTop.ResumeLayout(false);
                    tableLayoutPanelTop.PerformLayout();

                    SetSavedConfiguration();
                    SetConfigurationControls();
                    IsLoaded = true; 
                }
            }
            catch (System.Exception)
            {
                
            }
        }

        /// <summary>
        /// Sets the layout properties of the browse controls and wires the Browse click. It must
        /// run after RefreshControls has created the new instances, because it uses them.
        /// </summary>
        private void InitalizeBrowseControls()
        {
            // 
            // lblBrowse
            // 
            this._lblBrowse.Anchor = AnchorStyles.Left;
            this._lblBrowse.AutoSize = true;
            this._lblBrowse.Location = new System.Drawing.Point(3, 8);
            this._lblBrowse.Name = "_lblBrowse";
            this._lblBrowse.Size = new System.Drawing.Size(26, 13);
            this._lblBrowse.TabIndex = 0;
            this._lblBrowse.Text = "File:";
            
            // 
            // tbBrowse
            // 
            this._tbBrowse.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this._tbBrowse.Location = new System.Drawing.Point(35, 6);
            this._tbBrowse.Name = "_tbBrowse";
            this._tbBrowse.Size = new System.Drawing.Size(258, 20);
            this._tbBrowse.TabIndex = 1;              
            
            // 
            // buttonBrowse
            // 
            this._buttonBrowse.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this._buttonBrowse.Location = new System.Drawing.Point(299, 3);
            this._buttonBrowse.Name = "_buttonBrowse";
            this._buttonBrowse.Size = new System.Drawing.Size(75, 23);
            this._buttonBrowse.TabIndex = 2;
            this._buttonBrowse.Text = "Browse...";
            this._buttonBrowse.UseVisualStyleBackColor = true;
            // The handler is attached to the button just created, so each RefreshControls call
            // produces one subscription on one new button.
            this._buttonBrowse.Click += new EventHandler(buttonBrowse_Click);
            
            // 
            // checkBoxLockCutOffset
            // 
            this._checkBoxLockCutOffset.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this._checkBoxLockCutOffset.AutoSize = true;
            this._checkBoxLockCutOffset.Location = new System.Drawing.Point(380, 9);
            this._checkBoxLockCutOffset.Name = "checkBoxLockCutOffset";
            this._checkBoxLockCutOffset.Size = new System.Drawing.Size(100, 17);
            this._checkBoxLockCutOffset.TabIndex = 3;
            this._checkBoxLockCutOffset.Text = "Lock Cut Offset";
            this._checkBoxLockCutOffset.UseVisualStyleBackColor = true;            
            

            // 
            // checkBoxFaceBasedOpening
            // 
            this._checkBoxFaceBasedOpening.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this._checkBoxFaceBasedOpening.AutoSize = true;
            this._checkBoxFaceBasedOpening.Location = new System.Drawing.Point(486, 9);
            this._checkBoxFaceBasedOpening.Name = "checkBoxFaceBasedOpening";
            this._checkBoxFaceBasedOpening.Size = new System.Drawing.Size(126, 17);
            this._checkBoxFaceBasedOpening.TabIndex = 3;
            this._checkBoxFaceBasedOpening.Text = "Face Based Opening";
            this._checkBoxFaceBasedOpening.UseVisualStyleBackColor = true;

            // 
            // checkBoxShowHideHost
            // 
            this._checkBoxShowHideHost.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this._checkBoxShowHideHost.AutoSize = true;
            this._checkBoxShowHideHost.Location = new System.Drawing.Point(618, 9);
            this._checkBoxShowHideHost.Name = "checkBoxShowHideHost";
            this._checkBoxShowHideHost.Size = new System.Drawing.Size(128, 17);
            this._checkBoxShowHideHost.TabIndex = 4;
            this._checkBoxShowHideHost.Text = "Show Opening's Host";
            this._checkBoxShowHideHost.UseVisualStyleBackColor = true;
            // Only the left margin is changed, to 35; the other three sides keep their current
            // values.
            _checkBoxShowHideHost.Margin = new Padding(35, _checkBoxShowHideHost.Margin.Top, _checkBoxShowHideHost.Margin.Right, _checkBoxShowHideHost.Margin.Bottom);
            // 
            // checkBoxLockOpeningShape
            // 
            this._checkBoxLockOpeningShape.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this._checkBoxLockOpeningShape.AutoSize = true;
            this._checkBoxLockOpeningShape.Location = new System.Drawing.Point(136, 3);
            this._checkBoxLockOpeningShape.Name = "checkBoxLockOpeningShape";
            this._checkBoxLockOpeningShape.Size = new System.Drawing.Size(100, 17);
            this._checkBoxLockOpeningShape.TabIndex = 217;
            this._checkBoxLockOpeningShape.Text = "Lock Opening Shape";
            this._checkBoxLockOpeningShape.UseVisualStyleBackColor = true;

        }



        /// <summary>
        /// Returns "" when the built-in dialog is cancelled. When promptForFile is set, its result
        /// is returned unchanged, and it may be null.
        /// </summary>
        public String PromptToOpenFile() 
        {            
            if(promptForFile == null)
            {
                string fileForCutting = "";

                OpenFileDialog ofd = new OpenFileDialog();
                // Only .xml files are offered.
                ofd.Filter = "XML Files (*.xml)|*.xml";

                DialogResult dr = ofd.ShowDialog();

                if(dr == DialogResult.OK)
                {
                    fileForCutting = ofd.FileName;
                }

                return fileForCutting; 
            } 
            else
            { 
                return promptForFile();
            }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        { 
            string fileForCutting = PromptToOpenFile();
          
            // The whitespace check catches the "" returned on cancel and a null returned by
            // promptForFile, so buttonBrowseClick only ever receives a non-blank path.
            if (!string.IsNullOrWhiteSpace(fileForCutting))
            {
                if (buttonBrowseClick != null)
                    buttonBrowseClick(fileForCutting);
            }
        }
    }

     
}
