/*
 * Small modal dialog that asks the user for one value of a given .NET type and hands it back as
 * text in ReturnValue. The type-taking constructors choose the editor: a check box for
 * System.Boolean, and a label plus text box for the string and numeric names they list. On OK,
 * CheckFields validates the text box with a MyGUI range or string check chosen by type. Only if
 * that check passes is ReturnValue set and the dialog closed with DialogResult.OK. Leaving the
 * text box runs the same check without forcing the error display. The window opens at the mouse
 * position, and F1 opens the application help.
 */
using PelreLia.Revit.BID.LorroZo.Utilities;
using System;
using System.Windows.Forms;


namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    public class FormGetValue : Form, F1Help
    {
        /// <summary>
        /// Range passed to MyGUI.CheckNumber for System.Double input; the integer type names use
        /// -1e8 to 1e8 instead.
        /// </summary>
        private const double DOUBLE_MIN_VALUE = -1e18;
        private const double DOUBLE_MAX_VALUE = 1e18;


        System.ComponentModel.IContainer components;
        internal System.Windows.Forms.CheckBox checkBoxValue;
        internal System.Windows.Forms.TextBox tbValue;
        internal System.Windows.Forms.Label labelValue;
        private TableLayoutPanel tableLayoutPanel1;
        private Button buttonOK;
        private Button buttonCancel;
        /// <summary>
        /// Starts as an empty string and keeps that value on Cancel. After OK it holds the text box
        /// text, or "True"/"False" for booleans.
        /// </summary>
        public string ReturnValue;

        /// <summary>
        /// _typeString holds the full type name, for example "System.Int32", and every switch in
        /// the form is keyed on it.
        /// </summary>
        private Type _type;
        private string _typeString;
        /// <summary>
        /// Set only by the cell constructor that takes the flag; when true, string input is checked
        /// with MyGUI.CheckString.
        /// </summary>
        private bool _checkForFractional;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.checkBoxValue = new System.Windows.Forms.CheckBox();
            this.tbValue = new System.Windows.Forms.TextBox();
            this.labelValue = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxValue
            // 
            this.checkBoxValue.AutoSize = true;
            this.checkBoxValue.Location = new System.Drawing.Point(16, 33);
            this.checkBoxValue.Name = "checkBoxValue";
            this.checkBoxValue.Size = new System.Drawing.Size(81, 17);
            this.checkBoxValue.TabIndex = 6;
            this.checkBoxValue.Text = "CheckBox1";
            this.checkBoxValue.UseVisualStyleBackColor = true;
            this.checkBoxValue.Visible = false;
            // 
            // tbValue
            // 
            this.tbValue.Location = new System.Drawing.Point(14, 32);
            this.tbValue.Name = "tbValue";
            this.tbValue.Size = new System.Drawing.Size(171, 20);
            this.tbValue.TabIndex = 8;
            this.tbValue.Visible = false;
            this.tbValue.Leave += new System.EventHandler(this.tbValue_Leave);
            // 
            // labelValue
            // 
            this.labelValue.Location = new System.Drawing.Point(12, 9);
            this.labelValue.Name = "labelValue";
            this.labelValue.Size = new System.Drawing.Size(192, 20);
            this.labelValue.TabIndex = 7;
            this.labelValue.Text = "Label1";
            this.labelValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelValue.Visible = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.buttonOK, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(112, 62);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(152, 29);
            this.tableLayoutPanel1.TabIndex = 9;
            // 
            // buttonOK
            // 
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new System.Drawing.Point(3, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(70, 23);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(70, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCancel.Location = new System.Drawing.Point(79, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(70, 23);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(70, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // FormGetValue
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(276, 103);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.checkBoxValue);
            this.Controls.Add(this.tbValue);
            this.Controls.Add(this.labelValue);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "FormGetValue";
            this.ShowIcon = false;
            this.Text = "FormGetValue";
            this.Load += new System.EventHandler(this.FormGetValue_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OpenHelp);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        //Конструктор

        public FormGetValue()
        {
            ReturnValue = "";
            InitializeComponent();
            if (!this.DesignMode)
            {
                // Localization replaces the control texts, so designer captions such as "Label1"
                // are only fallbacks.
                Ac.Mui.Localization.SetControlsText(this);
                this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OpenHelp);
            }
        }

        /// <summary>
        /// Chains to the two-argument constructor first, so labelCaption overrides whatever text
        /// localization gave the label.
        /// </summary>
        public FormGetValue(string formCaption, Type valueType, string labelCaption)
            : this(formCaption, valueType)
        {
            labelValue.Text = labelCaption;
        }

        public FormGetValue(string formCaption, Type valueType)
            : this()
        {
            _type = valueType;
            // Matching is by full type name. An unlisted type such as System.Decimal leaves every
            // editor hidden; CheckField then passes because the text box is invisible, and OK
            // returns an empty string.
            _typeString = _type.ToString();
            switch (_typeString)
            {
                case "System.Boolean":
                    {
                        checkBoxValue.Visible = true;
                        checkBoxValue.Focus();
                        checkBoxValue.Select();
                        break;
                    }
                case "System.String":
                case "System.Double":
                case "System.Int32":
                case "System.Int16":
                case "System.Integer":
                    {
                        labelValue.Visible = true;
                        tbValue.Visible = true;
                        tbValue.Focus();
                        tbValue.Select();
                        break;
                    }
            }
            Text = formCaption;
        }

        //Перегрузка конструктора
        public FormGetValue(string formCaption, DataGridViewCell oCell1)
            : this(formCaption, oCell1.ValueType)
        {

        }

        //Перегрузка конструктора
        public FormGetValue(string formCaption, DataGridViewCell oCell1, bool checkStringForFractional)
            : this(formCaption, oCell1.ValueType)
        {
            // The flag is stored after the chained constructors have already chosen the editor, so
            // it affects validation only.
            _checkForFractional = checkStringForFractional;
        }

        private void buttonOK_Click(System.Object sender, System.EventArgs e)
        {
            // A failed check leaves the dialog open and ReturnValue unchanged.
            if (!CheckFields(true))
                return;
            switch (_typeString)
            {
                case "System.Boolean":
                    {
                        // bool.ToString yields "True" or "False".
                        ReturnValue = checkBoxValue.Checked.ToString();
                        break;
                    }
                case "System.String":
                    {
                        ReturnValue = tbValue.Text;
                        break;
                    }
                case "System.Double":
                    {
                        ReturnValue = tbValue.Text;
                        break;
                    }
                case "System.Int32":
                    {
                        ReturnValue = tbValue.Text;
                        break;
                    }
                case "System.Int16":
                    {
                        ReturnValue = tbValue.Text;
                        break;
                    }
                case "System.Integer":
                    {
                        ReturnValue = tbValue.Text;
                        break;
                    }
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(System.Object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private bool CheckFields(bool showError)
        {
            bool retval = true;
            // Results are combined with a non-short-circuit &, so further fields could be added to
            // the same chain.
            retval = retval & CheckField(tbValue, showError);
            return retval;
        }

        private bool CheckField(TextBox ctrl, bool showError)
        {
            bool mustDialog = false;
            // A hidden text box, as for booleans and unlisted types, always passes.
            if (!ctrl.Visible)
            {
                return true;
            }
            // display becomes True when showError is set (OK click) and stays UseDefault otherwise
            // (leaving the box); it is passed on to the MyGUI checks.
            Microsoft.VisualBasic.TriState display = Microsoft.VisualBasic.TriState.UseDefault;
            if (mustDialog)
            {
                display = Microsoft.VisualBasic.TriState.False;
            }
            if (showError)
            {
                display = Microsoft.VisualBasic.TriState.True;
            }
            switch (ctrl.Name)
            {
                case "tbValue":
                    switch (_typeString)
                    {
                        case "System.Double":
                            // Doubles are checked between -1e18 and 1e18 with a last argument of
                            // 2, while the integer names get -1e8 to 1e8 with 0.
                            return MyGUI.CheckNumber(ref ctrl, DOUBLE_MIN_VALUE, DOUBLE_MAX_VALUE, display, 2);
                        case "System.Int32":
                        case "System.Int16":
                        case "System.Integer":
                            return MyGUI.CheckNumber(ref ctrl, -1e8, 1e8, display, 0);
                        case "System.String":
                            if (_checkForFractional)
                            {
                                return MyGUI.CheckString(ref ctrl, display);
                            }
                            else
                            {
                                return true;
                            }
                        default:
                            return true;
                    }
                default:
                    // Only tbValue is handled; any other control name shows a message box and
                    // fails the check.
                    Microsoft.VisualBasic.Interaction.MsgBox("Error: CheckField: field '" + ctrl.Name + "' not supported", Microsoft.VisualBasic.MsgBoxStyle.Exclamation, "CheckFieldError");
                    return false;
            }
        }

        private void tbValue_Leave(object sender, System.EventArgs e)
        {
            TextBox cb = sender as TextBox;
            // The result is discarded, so leaving the box never blocks the focus change.
            CheckField(cb, false);
        }

        //Event after form loading
        private void FormGetValue_Load(object sender, System.EventArgs e)
        {
            // Places the dialog at the mouse position once it has loaded.
            MyGUI.SetFormLocationByMouse(this);

        }
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }

    }
}
