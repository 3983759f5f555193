/*
 * Shows a RuleParameterSet as a grid of caption/value rows for placing a virtual grid, and hands
 * the edited table back to the set through ParameterSet.Refresh. BindData turns the set into a
 * DataTable and binds it. InitalizeGridLook then swaps Value cells for checkbox, data-source or
 * button cells and applies read-only styling, so the two run in that order each time the set is
 * rebuilt. Edits mark the row changed and enable Apply, and typed numbers are checked by a
 * function the caller supplies. Button rows either close the dialog with an ExitCode or
 * recalculate the grid through the virtual grid manager. Window position and size are kept in
 * static fields shared by all instances.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit.DB;

using PelreLia.Revit.BID.LorroZo.Common.Serializations.RuleParameters;
using PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Forms
{
	public partial class FormExtendedRuleParameters : Form, F1Help
	{
		/// <summary>
		/// Receives the Value cell's Tag (the parameter name) and the parsed number; returning
		/// false rejects the edit in dgData_CellValidating.
		/// </summary>
		private Func<string, double, bool> _checkValuesFunc;

		public RuleParameterSet ParameterSet;

		protected bool _isLoaded;

		private string format = "{0:0.##}";

		/// <summary>
		/// Table bound to dgData; BindData and PostAdjustView replace it, and RefreshParameterSet
		/// passes it to ParameterSet.Refresh.
		/// </summary>
		private DataTable _data;

		private Document _doc;

		/// <summary>
		/// Set before closing for a follow-up action (AdjustView, PickElement); these closes also
		/// use DialogResult.Cancel, so ExitCode is what tells them apart from a plain Cancel.
		/// </summary>
		public FormExitCodes ExitCode;

		/// <summary>
		/// Static geometry shared across instances: written in FormClosing and read by SetPosition;
		/// a locationX of 0 counts as nothing saved yet.
		/// </summary>
		private static int locationX;

		private static int locationY;

		private static int formHeight;

		private static int formWidth;

		private VirtualGridType gridType;

		/// <summary>
		/// Column and row of the last cell rejected by validation; -1 until the first rejection.
		/// </summary>
		private static int cValidating = -1;

		private static int rValidating = -1;

		/// <summary>
		/// Holds the lock state, the current grid info and the virtual grid; the lock button and
		/// the spacing recalculation both work through it.
		/// </summary>
		private IVirtualGridManager vgManager;

		/// <summary>
		/// False while the grid has edits that Apply has not yet acknowledged.
		/// </summary>
		public bool applyPerformed = true;

        /// <summary>
        /// Restores the geometry saved by an earlier instance; a window last closed at X = 0 is
        /// treated as unsaved and keeps the defaults from the Load handler.
        /// </summary>
        private void SetPosition()
        {
            if (FormExtendedRuleParameters.locationX != 0)
            {
                base.Location = new System.Drawing.Point(FormExtendedRuleParameters.locationX, FormExtendedRuleParameters.locationY);
                base.Size = new System.Drawing.Size(FormExtendedRuleParameters.formWidth, FormExtendedRuleParameters.formHeight);
            }
        }

        public FormExtendedRuleParameters()
		{
			this.InitializeComponent();
			// Localization and the F1 help hook are applied only at run time, not in the designer.
			if (!base.DesignMode)
			{
				Ac.Mui.Localization.SetControlsText(this);
				this.HelpRequested += this.OpenHelp;
			}
		}

		
		/// <summary>
		/// Saved column widths are used only when above 10 pixels; a missing column throws and the
		/// width is skipped. A null formText keeps the designer caption.
		/// </summary>
		public FormExtendedRuleParameters(RuleParameterSet oParameterSet, string formText, bool columnHeadersVisible, Document doc, Func<string, double, bool> checkValuesFunc, VirtualGridType gridType, IVirtualGridManager vgManager) 
			: this()
		{
			this.vgManager = vgManager;
			this.gridType = gridType;
			this._checkValuesFunc = checkValuesFunc;
			this._doc = doc;
			this.ParameterSet = oParameterSet;
			this.BindData(this.ParameterSet);
			this.dgData.ColumnHeadersVisible = columnHeadersVisible;
			if (oParameterSet.CaptionWidth > 10)
			{
				try
				{
					this.dgData.Columns["Caption"].Width = oParameterSet.CaptionWidth;
				}
				catch
				{
				}
			}
			if (oParameterSet.ValueWidth > 10)
			{
				try
				{
					this.dgData.Columns["Value"].Width = oParameterSet.ValueWidth;
				}
				catch
				{
				}
			}
			if (formText != null)
			{
				this.Text = formText;
			}
		}

        /// <summary>
        /// Stores the inverse of Calculate_Array_Distance before building the table: a stored
        /// "True" is shown as an unchecked box. dgData_CellValueChanged writes the inverse back, so
        /// every rebind keeps the box as the user left it.
        /// </summary>
        public void BindData(RuleParameterSet oParameterSet)
        {
            this.ParameterSet = oParameterSet;
            try
            {
                RuleParameter rp = ParameterSet.GetRuleParameter("Calculate_Array_Distance");
                if (rp != null)
                {
                    bool value = false;
                    if(Boolean.TryParse(rp.ValueString, out value))
                    {
                        value = !value;
                        rp.ValueString = value.ToString();
                    }
                }
            }
            catch
            {
                
            }
			this._data = this.ParameterSet.ToDataTable();
			// Hidden flag column that dgData_CellValueChanged sets to true when a Value cell
			// changes.
			this._data.Columns.Add("IsValueChanged", typeof(bool));
			this.dgData.DataSource = this._data;
			this.dgData.Columns["Name"].Visible = false;
			this.dgData.Columns["Name"].ReadOnly = true;
			this.dgData.Columns["RuleParameter"].Visible = false;
			this.dgData.Columns["RuleParameter"].ReadOnly = true;
			this.dgData.Columns["Caption"].ReadOnly = true;
			this.dgData.Columns["Value"].ReadOnly = false;
			this.dgData.Columns["Value"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.dgData.Columns["IsValueChanged"].Visible = false;
			// Added only if missing because BindData runs again after every rebuild;
			// InitalizeGridLook fills it per row and dgData_CellFormatting reads it.
			if (!this.dgData.Columns.Contains("Format"))
			{
				this.dgData.Columns.Add("Format", "FormatHeader");
				this.dgData.Columns["Format"].Visible = false;
			}
		}

		/// <summary>
		/// A checkbox edit not yet committed is dropped before closing.
		/// </summary>
		private void btCancel_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.dgData.IsCurrentCellDirty && this.dgData.CurrentCell is DataGridViewDisabledCheckBoxCell)
				{
					this.dgData.CancelEdit();
				}
			}
			catch
			{
			}
			base.DialogResult = DialogResult.Cancel;
			base.Close();
		}

		/// <summary>
		/// The table is copied into the set first so that Serialize writes the edited values;
		/// nothing is serialized when SerializationName is null or empty.
		/// </summary>
		private void btOK_Click(object sender, EventArgs e)
		{
			this.RefreshParameterSet();
			if (this.ParameterSet.SerializationName != null && !string.IsNullOrEmpty(this.ParameterSet.SerializationName))
			{
				this.ParameterSet.Serialize(this.ParameterSet.SerializationName);
			}
			base.DialogResult = DialogResult.OK;
			base.Close();
		}

		public void RefreshParameterSet()
		{
			this.ParameterSet.Refresh(this._data);
		}

		/// <summary>
		/// Focuses the first Value cell, builds the cell types, then sizes the window. New width =
		/// grid width + border (Bounds width minus ClientSize width) + 33; for example a 345-pixel
		/// grid with a 2-pixel border gives 380. The default location (150, 150) and height of 627
		/// are replaced by SetPosition when an earlier instance saved its geometry.
		/// </summary>
		private void FormRuleParameters_Load(object sender, EventArgs e)
		{
			if (this.dgData.Rows.Count > 0)
			{
				try
				{
					this.dgData.CurrentCell = this.dgData.Rows[0].Cells["Value"];
				}
				catch
				{
				}
			}
			this.InitalizeGridLook();
			base.Location = new System.Drawing.Point(150, 150);
			base.Height = 627;
			int captionWidth = this.dgData.Columns["Caption"].Width;
			int valueWidth = this.dgData.Columns["Value"].Width;
			int borderWidth = 0;
			int newWidth;
			System.Drawing.Rectangle bounds = this.dgData.Bounds;
			int width = bounds.Width;
			System.Drawing.Size clientSize = this.dgData.ClientSize;
			borderWidth = width - clientSize.Width;

			newWidth = this.dgData.Width + borderWidth + 33;
			this.Width = newWidth;
			this.SetPosition();
			this._isLoaded = true;
		}

		/// <summary>
		/// Rebuilds the table straight from the set; unlike BindData it neither inverts
		/// Calculate_Array_Distance nor adds or hides columns.
		/// </summary>
		public void PostAdjustView()
		{
			this._data = this.ParameterSet.ToDataTable();
			this.dgData.DataSource = this._data;
			this.InitalizeGridLook();
		}

		/// <summary>
		/// Grid rows and RuleParameters are matched by index, so the table's row order must follow
		/// RuleParameters. The whole loop is inside one try: an exception stops styling the
		/// remaining rows, skips the lock handling and still leaves Apply disabled.
		/// </summary>
		public void InitalizeGridLook()
		{
			try
			{
				for (int i = 0; i <= this.ParameterSet.RuleParameters.Count - 1; i++)
				{
					this.dgData.Rows[i].Cells["Format"].Value = this.ParameterSet.RuleParameters[i].Format;
					this.dgData.Rows[i].Cells["Value"].Tag = this.ParameterSet.RuleParameters[i].Name;
					this.dgData.Rows[i].Height = 20;
					// Bool parameters get a checkbox cell tagged with the parameter name, which
					// dgData_CellValueChanged reads.
					if (this.ParameterSet.RuleParameters[i].DataType.Equals(typeof(bool)))
					{
						DataGridViewDisabledCheckBoxCell checkBox = new DataGridViewDisabledCheckBoxCell();
						checkBox.Tag = this.ParameterSet.RuleParameters[i].Name;
						this.dgData.Rows[i].Cells["Value"] = checkBox;
					}
					else if (this.ParameterSet.RuleParameters[i].KeyValues != null)
					{
						if (this.ParameterSet.RuleParameters[i].KeyValues.Count > 0)
						{
							DataGridViewCell cell = this.dgData.Rows[i].Cells["Value"];
							this.ParameterSet.RuleParameters[i].SetDataSource(ref cell);
							this.dgData.Rows[i].Cells["Value"] = cell;
						}
					}
					else
					{
						// A data-source cell with no value yet (DBNull) gets the first row of the
						// source's default view for its ValueName column; an empty view throws and
						// the cell stays blank.
						if (this.ParameterSet.RuleParameters[i].DataSource != null)
						{
							DataGridViewCell cell2 = this.dgData.Rows[i].Cells["Value"];
							this.ParameterSet.RuleParameters[i].SetDataSource1(ref cell2);
							this.dgData.Rows[i].Cells["Value"] = cell2;
                            try
                            {
                                if (dgData.Rows[i].Cells["Value"].Value is System.DBNull)
                                {
                                    dgData.Rows[i].Cells["Value"].Value = ParameterSet.RuleParameters[i].DataSource.DataTable.DefaultView[0][ParameterSet.RuleParameters[i].DataSource.ValueName];
                                }
                            }
                            catch
                            { 
                            }
						}
						else
						{
							// Button parameters get row Tag 15 (spacing recalculation) or 10 (pick
							// element); dgData_CellMouseClick acts on these codes.
							if (this.ParameterSet.RuleParameters[i].DataType.Equals(typeof(DataGridViewButtonCell)))
							{
								DataGridViewDisableButtonCell buttonCell = new DataGridViewDisableButtonCell();
								if (this.ParameterSet.RuleParameters[i].ReadOnly)
								{
									buttonCell.Enabled = false;
								}
								this.dgData.Rows[i].Cells["Value"] = buttonCell;
								buttonCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
								if (this.ParameterSet.RuleParameters[i].Name == "calculateBySpacingButton")
								{
									this.dgData.Rows[i].Tag = 15;
								}
								else
								{
									this.dgData.Rows[i].Tag = 10;
								}
							}
						}
					}
					// Read-only rows skip the calculated-count handling below. Separators are bold
					// on light gray and get row Tag "True", which dgData_CellPainting uses to
					// merge the caption into the value cell; other read-only rows get gray text.
					if (this.ParameterSet.RuleParameters[i].ReadOnly)
					{
						this.dgData.Rows[i].ReadOnly = true;
						if (this.ParameterSet.RuleParameters[i].Separtator)
						{
							DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
							dataGridViewCellStyle.BackColor = System.Drawing.Color.LightGray;
							dataGridViewCellStyle.SelectionBackColor = System.Drawing.Color.LightGray;
							dataGridViewCellStyle.SelectionForeColor = System.Drawing.Color.Black;
							dataGridViewCellStyle.Font = new System.Drawing.Font(this.dgData.Font, System.Drawing.FontStyle.Bold);
							this.dgData.Rows[i].DefaultCellStyle = dataGridViewCellStyle;
							this.dgData.Rows[i].Tag = true.ToString();
							this.dgData.Rows[i].Height = 22;
						}
						else
						{
							DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
							dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Gray;
							this.dgData.Rows[i].DefaultCellStyle = dataGridViewCellStyle2;
						}
						foreach (DataGridViewCell cells in this.dgData.Rows[i].Cells)
						{
							cells.ReadOnly = true;
						}
						continue;
					}
					// The calculated X and Y counts are gray and read-only even in an editable
					// row.
					if (this.ParameterSet.RuleParameters[i].Name == "Calculater_Nr_Of_X" || this.ParameterSet.RuleParameters[i].Name == "Calculater_Nr_Of_Y")
					{
						this.dgData.Rows[i].Cells["Value"].ReadOnly = true;
						this.dgData.Rows[i].Cells["Value"].Style.ForeColor = System.Drawing.Color.Gray;
					}
				}
				// The manager's lock state is applied after the cells exist, because Lock disables
				// the button and checkbox cells created above.
				if (this.vgManager.IsLocked)
				{
					this.Lock();
					this.buttonLock.BackgroundImage = Properties.Resources.LockIcon24x24;
				}
				else
				{
					this.buttonLock.BackgroundImage = Properties.Resources.UnLockIcon24x30;
				}
			}
			catch
			{
			}
			this.buttonApply.Enabled = false;
		}


		public void OpenHelp(object sender, HelpEventArgs hlpevent)
		{
			ConfigAppDomain.ShowHelp();
		}

		/// <summary>
		/// Closes with Cancel and ExitCode AdjustView so the caller can tell this apart from a
		/// plain Cancel.
		/// </summary>
		private void buttonAdjustView_Click(object sender, EventArgs e)
		{
			this.ExitCode = FormExitCodes.AdjustView;
			base.DialogResult = DialogResult.Cancel;
			base.Close();
		}

		/// <summary>
		/// Only resets the pending-change state; no values are copied into ParameterSet here.
		/// </summary>
		private void buttonApply_Click(object sender, EventArgs e)
		{
			this.buttonApply.Enabled = false;
			this.applyPerformed = true;
		}

		/// <summary>
		/// For separator rows (Tag "True") the caption cell is painted without its right border, so
		/// the header reads across the row. Button rows carry numeric tags, which fail
		/// bool.TryParse and paint normally.
		/// </summary>
		private void dgData_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (e.RowIndex >= 0 && e.ColumnIndex == this.dgData.Columns["Caption"].Index && this.dgData.Rows[e.RowIndex].Tag != null)
			{
				try
				{
					bool isHeader = false;
					if (bool.TryParse(this.dgData.Rows[e.RowIndex].Tag.ToString(), out isHeader) && isHeader)
					{
						e.AdvancedBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.None;
						e.Paint(e.CellBounds, DataGridViewPaintParts.All);
						e.Handled = true;
					}
				}
				catch
				{
				}
			}
		}

		private void dgData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
		{
		}

		private void FormExtendedRuleParameters_FormClosing(object sender, FormClosingEventArgs e)
		{
			FormExtendedRuleParameters.locationX = base.Location.X;
			FormExtendedRuleParameters.locationY = base.Location.Y;
			FormExtendedRuleParameters.formHeight = this.Height;
			FormExtendedRuleParameters.formWidth = this.Width;
		}

		/// <summary>
		/// Handles clicks in the Value column of editable rows with a numeric Tag. Code 10 closes
		/// the dialog with PickElement. Code 15 copies the edits into the set and builds a
		/// temporary VirtualGridInfo with Use_Predefined_Number off and the manager's origin and
		/// axes, and passes it to VGrid.SetInfo. The resulting X_Number_True and Y_Number_True are
		/// then fixed in the manager's info as predefined numbers. The set is regenerated and
		/// rebound, and Apply is enabled.
		/// </summary>
		private void dgData_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.RowIndex >= 0 && e.ColumnIndex == this.dgData.Columns["Value"].Index && this.dgData.Rows[e.RowIndex].Tag != null)
			{
				try
				{
					int code = 0;
					if (int.TryParse(this.dgData.Rows[e.RowIndex].Tag.ToString(), out code) && !this.dgData.Rows[e.RowIndex].ReadOnly)
					{
						if (code == 10)
						{
							this.ExitCode = FormExitCodes.PickElement;
							base.DialogResult = DialogResult.Cancel;
							base.Close();
						}
						else if (code == 15)
						{
							this.RefreshParameterSet();
							VirtualGridInfo gridInfo = new VirtualGridInfo();
							gridInfo.GridType = this.gridType;
							gridInfo.UpdateFromRuleParameters(this._doc, this.ParameterSet);
							// Read from the temporary info and written back after the manager's
							// info is reloaded from the parameters.
							bool manualArrayDistance = gridInfo.Calculate_Array_Distance;
							gridInfo.Use_Predefined_Number = false;
							gridInfo.Origin = this.vgManager.GridInfo.Origin;
							gridInfo.XVec = this.vgManager.GridInfo.XVec;
							gridInfo.YVec = this.vgManager.GridInfo.YVec;
							this.vgManager.VGrid.SetInfo(gridInfo);
							this.vgManager.GridInfo.UpdateFromRuleParameters(this._doc, this.ParameterSet);
							this.vgManager.GridInfo.Use_Predefined_Number = true;
							this.vgManager.GridInfo.Number_X = this.vgManager.VGrid.GridInfo.X_Number_True;
							this.vgManager.GridInfo.Number_Y = this.vgManager.VGrid.GridInfo.Y_Number_True;
							this.vgManager.GridInfo.Calculate_Array_Distance = manualArrayDistance;
							RuleParameterSet ruleParameterSet = this.vgManager.GridInfo.CreateRuleParameterSet(this._doc, this.vgManager.Space, this.vgManager);
							this.BindData(ruleParameterSet);
							this.InitalizeGridLook();
							this.applyPerformed = false;
							this.buttonApply.Enabled = true;
						}
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// When the Calculate_Array_Distance box is checked, the stored value becomes "False" and
		/// Distance_X/Distance_Y become editable; unchecking stores "True" and makes them
		/// read-only. Rebinding makes the new read-only states visible, and BindData's inversion
		/// keeps the box showing the user's choice.
		/// </summary>
		private void dgData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (this.dgData.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewDisabledCheckBoxCell)
			{
				DataGridViewDisabledCheckBoxCell cell = this.dgData.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewDisabledCheckBoxCell;
				bool value = false;
				string text = cell.Tag.ToString();
				string parameterName = text;
				if (parameterName != null && parameterName == "Calculate_Array_Distance")
				{
					if (bool.TryParse(cell.Value.ToString(), out value))
					{
						this.RefreshParameterSet();
						if (value)
						{
							RuleParameter rp = this.ParameterSet.GetRuleParameter("Calculate_Array_Distance");
							if (rp != null)
							{
								rp.ValueString = false.ToString();
							}
							RuleParameter rp2 = this.ParameterSet.GetRuleParameter("Distance_X");
							if (rp2 != null)
							{
								rp2.ReadOnly = false;
							}
							RuleParameter rp3 = this.ParameterSet.GetRuleParameter("Distance_Y");
							if (rp3 != null)
							{
								rp3.ReadOnly = false;
							}
						}
						else
						{
							RuleParameter rp4 = this.ParameterSet.GetRuleParameter("Calculate_Array_Distance");
							if (rp4 != null)
							{
								rp4.ValueString = true.ToString();
							}
							RuleParameter rp5 = this.ParameterSet.GetRuleParameter("Distance_X");
							if (rp5 != null)
							{
								rp5.ReadOnly = true;
							}
							RuleParameter rp6 = this.ParameterSet.GetRuleParameter("Distance_Y");
							if (rp6 != null)
							{
								rp6.ReadOnly = true;
							}
						}
					}
					this.BindData(this.ParameterSet);
					this.InitalizeGridLook();
				}
			}
			// Any change to a Value cell marks its row as changed; every change enables Apply.
			try
			{
				if (e.ColumnIndex == this.dgData.Columns["Value"].Index)
				{
					this.dgData.Rows[e.RowIndex].Cells["IsValueChanged"].Value = true;
				}
			}
			catch
			{
			}
			this.buttonApply.Enabled = true;
			this.applyPerformed = false;
		}

		/// <summary>
		/// Commits checkbox clicks at once, so dgData_CellValueChanged fires on the click rather
		/// than when the cell loses focus.
		/// </summary>
		private void dgData_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			try
			{
				if (this.dgData.IsCurrentCellDirty && this.dgData.CurrentCell is DataGridViewDisabledCheckBoxCell)
				{
					this.dgData.CommitEdit(DataGridViewDataErrorContexts.Commit);
				}
			}
			catch
			{
			}
		}

		private void dgData_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
		}

		/// <summary>
		/// Checks only tagged cells that are in edit mode. Numbers go to _checkValuesFunc, and a
		/// rejection there shows no message. Non-numbers pass only if they parse as a bool, for
		/// example "true"; text such as "abc", or a blank entry, shows the positive-number message.
		/// A rejection keeps focus in the cell, reverts a dirty edit and colours the editor red.
		/// </summary>
		private void dgData_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			try
			{
				if (this.dgData.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag != null)
				{
					string code = this.dgData.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag.ToString();
					double value = 0.0;
					if (!this.dgData.Rows[e.RowIndex].IsNewRow)
					{
						if (this.dgData[e.ColumnIndex, e.RowIndex].IsInEditMode)
						{
							if (!string.IsNullOrWhiteSpace(e.FormattedValue.ToString()))
							{
								if (double.TryParse(e.FormattedValue.ToString(), out value))
								{
									if (!this._checkValuesFunc(code, value))
									{
										FormExtendedRuleParameters.cValidating = e.ColumnIndex;
										FormExtendedRuleParameters.rValidating = e.RowIndex;
										e.Cancel = true;
										if (this.dgData.IsCurrentCellDirty)
										{
											this.dgData.CancelEdit();
										}
										try
										{
											this.dgData.EditingControl.BackColor = System.Drawing.Color.Red;
										}
										catch
										{
										}
									}
								}
								else
								{
									bool boolValue = false;
									if (!bool.TryParse(e.FormattedValue.ToString(), out boolValue))
									{
										MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageMustBePositiveNumber"), MessageBoxIcon.Exclamation);
										FormExtendedRuleParameters.cValidating = e.ColumnIndex;
										FormExtendedRuleParameters.rValidating = e.RowIndex;
										e.Cancel = true;
										if (this.dgData.IsCurrentCellDirty)
										{
											this.dgData.CancelEdit();
										}
										try
										{
											this.dgData.EditingControl.BackColor = System.Drawing.Color.Red;
										}
										catch
										{
										}
									}
								}
							}
							else
							{
                                MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageMustBePositiveNumber"), MessageBoxIcon.Exclamation);
								FormExtendedRuleParameters.cValidating = e.ColumnIndex;
								FormExtendedRuleParameters.rValidating = e.RowIndex;
								e.Cancel = true;
								if (this.dgData.IsCurrentCellDirty)
								{
									this.dgData.CancelEdit();
								}
								try
								{
									this.dgData.EditingControl.BackColor = System.Drawing.Color.Red;
								}
								catch
								{
								}
							}
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Numeric Value cells are shown with their row's Format string; for example "{0:0.00}"
		/// with 1.5 displays "1.50". Non-numeric values, or a row with no Format, display
		/// unchanged.
		/// </summary>
		private void dgData_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.ColumnIndex == this.dgData.Columns["Value"].Index)
			{
				double value;
				if (e.RowIndex != this.dgData.NewRowIndex)
				{
					if (e.Value != null)
					{
						if (double.TryParse(e.Value.ToString(), out value))
						{
							try
							{
								string text = this.dgData.Rows[e.RowIndex].Cells["Format"].Value.ToString();
								e.Value = string.Format(text, value);
								e.FormattingApplied = true;
							}
							catch
							{
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Focus moves to Cancel first so that an edit in progress ends before the lock state
		/// changes. Locking presses Apply first, then locks.
		/// </summary>
		private void buttonLock_Click(object sender, EventArgs e)
		{
			this.buttonCancel.Focus();
			if (this.vgManager.IsLocked)
			{
				this.UnLock();
				return;
			}
			this.buttonApply.PerformClick();
			this.Lock();
		}

		/// <summary>
		/// Makes the grid read-only and gray, disables button cells and makes checkbox cells
		/// read-only, then leaves Apply disabled.
		/// </summary>
		private void Lock()
		{
			this.vgManager.IsLocked = true;
			this.dgData.ReadOnly = true;
			this.dgData.ForeColor = System.Drawing.Color.Gray;
			this.DisableButtonAndCheckboxCells(false);
			this.applyPerformed = false;
			this.buttonApply.Enabled = false;
			this.buttonLock.BackgroundImage = Properties.Resources.LockIcon24x24;
		}

		/// <summary>
		/// After the grid-wide read-only flag is cleared, InitalizeGridLook rebuilds the cell types
		/// and the per-row read-only styling.
		/// </summary>
		private void UnLock()
		{
			this.vgManager.IsLocked = false;
			this.dgData.ReadOnly = false;
			this.applyPerformed = false;
			this.buttonApply.Enabled = true;
			this.dgData.ForeColor = System.Drawing.SystemColors.ControlText;
			this.DisableButtonAndCheckboxCells(true);
			this.InitalizeGridLook();
			this.buttonLock.BackgroundImage = Properties.Resources.UnLockIcon24x30;
		}

		/// <summary>
		/// enable = true turns button cells on and makes checkbox cells editable; false does the
		/// reverse. Other cell types are left as they are.
		/// </summary>
		public void DisableButtonAndCheckboxCells(bool enable)
		{
			foreach (DataGridViewRow row in this.dgData.Rows)
			{
				if (row.Cells["Value"] is DataGridViewDisableButtonCell)
				{
					DataGridViewDisableButtonCell cell = row.Cells["Value"] as DataGridViewDisableButtonCell;
					cell.Enabled = enable;
					continue;
				}
				if (row.Cells["Value"] is DataGridViewDisabledCheckBoxCell)
				{
					DataGridViewDisabledCheckBoxCell cell2 = row.Cells["Value"] as DataGridViewDisabledCheckBoxCell;
					cell2.ReadOnly = !enable;
				}
			}
		}

		/// <summary>
		/// The tooltip names the action that a click will perform in the current lock state.
		/// </summary>
		private void buttonLock_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.vgManager.IsLocked)
			{
				this.toolTip.SetToolTip(sender as Control, "Unlock Placement Parameters");
				return;
			}
			this.toolTip.SetToolTip(sender as Control, "Lock Placement Parameters");
		}

		private void dgData_CellValidated(object sender, DataGridViewCellEventArgs e)
		{
			string mark = Convert.ToString(this.dgData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
			string.IsNullOrWhiteSpace(mark);
		}
	}
}
