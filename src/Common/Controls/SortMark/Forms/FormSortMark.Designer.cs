using Ac.Mui;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config;
using PelreLia.Revit.BID.LorroZo.Common.FormSettings;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Forms;

[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
internal partial class FormSortMark : global::System.Windows.Forms.Form
{

    // Form overrides dispose to clean up the component list.
    [global::System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    // Required by the Windows Form Designer
    private global::System.ComponentModel.IContainer components;

    // NOTE: The following procedure is required by the Windows Form Designer
    // It can be modified using the Windows Form Designer.  
    // Do not modify it using the code editor.
    [global::System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
            this.TableLayoutPanel1 = new global::System.Windows.Forms.TableLayoutPanel();
            this.ButtonOK = new global::System.Windows.Forms.Button();
            this.ButtonCancel = new global::System.Windows.Forms.Button();
            this.CheckBoxNonCompact = new global::System.Windows.Forms.CheckBox();
            this.TabControl1 = new global::System.Windows.Forms.TabControl();
            this.TabPageGrouping = new global::System.Windows.Forms.TabPage();
            this.GroupBoxGrouping = new global::System.Windows.Forms.GroupBox();
            this.TableLayoutPanel7 = new global::System.Windows.Forms.TableLayoutPanel();
            this.LabelDescGrouping = new global::System.Windows.Forms.Label();
            this.SmParameterCollectorGroupBy = new global::PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls.SMParameterCollector();
            this.TabPageNumbering = new global::System.Windows.Forms.TabPage();
            this.GroupBoxNumbering = new global::System.Windows.Forms.GroupBox();
            this.TableLayoutPanel5 = new global::System.Windows.Forms.TableLayoutPanel();
            this.CheckBoxDoNotNumberTheOnlyItemInGroup = new global::System.Windows.Forms.CheckBox();
            this.LabelDescNumbering = new global::System.Windows.Forms.Label();
            this.SmParameterCollectorNumberBy = new global::PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls.SMParameterCollector();
            this.TabPageSubNumbering = new global::System.Windows.Forms.TabPage();
            this.GroupBoxSubNumbering = new global::System.Windows.Forms.GroupBox();
            this.TableLayoutPanel3 = new global::System.Windows.Forms.TableLayoutPanel();
            this.LabelDescSubNumbering = new global::System.Windows.Forms.Label();
            this.SmParameterCollectorSubNumberBy = new global::PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls.SMParameterCollector();
            this.CheckBoxDoNotSubNumberTheOnlyItemInGroup = new global::System.Windows.Forms.CheckBox();
            this.TabPageSorting = new global::System.Windows.Forms.TabPage();
            this.GroupBoxSorting = new global::System.Windows.Forms.GroupBox();
            this.TableLayoutPanel8 = new global::System.Windows.Forms.TableLayoutPanel();
            this.LabelDescSorting = new global::System.Windows.Forms.Label();
            this.SmParameterCollectorSortBy = new global::PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls.SMParameterCollector();
            this.TabPageMarks = new global::System.Windows.Forms.TabPage();
            this.GroupBoxMarks = new global::System.Windows.Forms.GroupBox();
            this.TableLayoutPanel9 = new global::System.Windows.Forms.TableLayoutPanel();
            this.LabelDescMarks = new global::System.Windows.Forms.Label();
            this.SmEnumsConfiguratorMarks = new global::PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls.SMEnumsConfigurator();
            this.TabPageSortMark = new global::System.Windows.Forms.TabPage();
            this.GroupBoxSortMark = new global::System.Windows.Forms.GroupBox();
            this.TableLayoutPanel10 = new global::System.Windows.Forms.TableLayoutPanel();
            this.LabelDescSortMark = new global::System.Windows.Forms.Label();
            this.SmMarkConfiguratorSortMark = new global::PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls.SMMarkConfigurator();
            this.Label8 = new global::System.Windows.Forms.Label();
            this.TableLayoutPanel2 = new global::System.Windows.Forms.TableLayoutPanel();
            this.Panel1 = new global::System.Windows.Forms.Panel();
            this.TableLayoutPanel4 = new global::System.Windows.Forms.TableLayoutPanel();
            this.LabelCategory = new global::System.Windows.Forms.Label();
            this.LabelSortMarkCategory = new global::System.Windows.Forms.Label();
            this.LabelParameter = new global::System.Windows.Forms.Label();
            this.LabelSortMarkParameter = new global::System.Windows.Forms.Label();
            this.LabelElements = new global::System.Windows.Forms.Label();
            this.LabelSortMarkElements = new global::System.Windows.Forms.Label();
            this.MyListBoxCollector1 = new global::PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.HellperClasses.MyListBoxCollector();
            this.TableLayoutPanel1.SuspendLayout();
            this.TabControl1.SuspendLayout();
            this.TabPageGrouping.SuspendLayout();
            this.GroupBoxGrouping.SuspendLayout();
            this.TableLayoutPanel7.SuspendLayout();
            this.TabPageNumbering.SuspendLayout();
            this.GroupBoxNumbering.SuspendLayout();
            this.TableLayoutPanel5.SuspendLayout();
            this.TabPageSubNumbering.SuspendLayout();
            this.GroupBoxSubNumbering.SuspendLayout();
            this.TableLayoutPanel3.SuspendLayout();
            this.TabPageSorting.SuspendLayout();
            this.GroupBoxSorting.SuspendLayout();
            this.TableLayoutPanel8.SuspendLayout();
            this.TabPageMarks.SuspendLayout();
            this.GroupBoxMarks.SuspendLayout();
            this.TableLayoutPanel9.SuspendLayout();
            this.TabPageSortMark.SuspendLayout();
            this.GroupBoxSortMark.SuspendLayout();
            this.TableLayoutPanel10.SuspendLayout();
            this.TableLayoutPanel2.SuspendLayout();
            this.Panel1.SuspendLayout();
            this.TableLayoutPanel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableLayoutPanel1
            // 
            this.TableLayoutPanel1.ColumnCount = 3;
            this.TableLayoutPanel1.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 100.0f));
            this.TableLayoutPanel1.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanel1.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanel1.Controls.Add(this.ButtonOK, 1, 0);
            this.TableLayoutPanel1.Controls.Add(this.ButtonCancel, 2, 0);
            this.TableLayoutPanel1.Controls.Add(this.CheckBoxNonCompact, 0, 0);
            this.TableLayoutPanel1.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.TableLayoutPanel1.Location = new global::System.Drawing.Point(0, 344);
            this.TableLayoutPanel1.Margin = new global::System.Windows.Forms.Padding(0);
            this.TableLayoutPanel1.Name = "TableLayoutPanel1";
            this.TableLayoutPanel1.RowCount = 1;
            this.TableLayoutPanel1.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this.TableLayoutPanel1.Size = new global::System.Drawing.Size(692, 29);
            this.TableLayoutPanel1.TabIndex = 0;
            // 
            // ButtonOK
            // 
            this.ButtonOK.Anchor = global::System.Windows.Forms.AnchorStyles.None;
            this.ButtonOK.Location = new global::System.Drawing.Point(549, 3);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Size = new global::System.Drawing.Size(67, 23);
            this.ButtonOK.TabIndex = 0;
            this.ButtonOK.Text = "OK";
            this.ButtonOK.Click += new global::System.EventHandler(OK_Button_Click);
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.Anchor = global::System.Windows.Forms.AnchorStyles.None;
            this.ButtonCancel.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Location = new global::System.Drawing.Point(622, 3);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new global::System.Drawing.Size(67, 23);
            this.ButtonCancel.TabIndex = 1;
            this.ButtonCancel.Text = "Cancel";
            this.ButtonCancel.Click += new global::System.EventHandler(Cancel_Button_Click);
            // 
            // CheckBoxNonCompact
            // 
            this.CheckBoxNonCompact.Anchor = global::System.Windows.Forms.AnchorStyles.Left;
            this.CheckBoxNonCompact.AutoSize = true;
            this.CheckBoxNonCompact.Location = new global::System.Drawing.Point(3, 6);
            this.CheckBoxNonCompact.Name = "CheckBoxNonCompact";
            this.CheckBoxNonCompact.Size = new global::System.Drawing.Size(295, 17);
            this.CheckBoxNonCompact.TabIndex = 2;
            this.CheckBoxNonCompact.Text = "Enable non-compact numbering (preserve used numbers)";
            this.CheckBoxNonCompact.UseVisualStyleBackColor = true;
            this.CheckBoxNonCompact.CheckedChanged += new global::System.EventHandler(CheckBoxNonCompact_CheckedChanged);
            // 
            // TabControl1
            // 
            this.TabControl1.Controls.Add(this.TabPageGrouping);
            this.TabControl1.Controls.Add(this.TabPageNumbering);
            this.TabControl1.Controls.Add(this.TabPageSubNumbering);
            this.TabControl1.Controls.Add(this.TabPageSorting);
            this.TabControl1.Controls.Add(this.TabPageMarks);
            this.TabControl1.Controls.Add(this.TabPageSortMark);
            this.TabControl1.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.TabControl1.Location = new global::System.Drawing.Point(3, 28);
            this.TabControl1.Name = "TabControl1";
            this.TabControl1.SelectedIndex = 0;
            this.TabControl1.Size = new global::System.Drawing.Size(686, 313);
            this.TabControl1.TabIndex = 25;
            // 
            // TabPageGrouping
            // 
            this.TabPageGrouping.Controls.Add(this.GroupBoxGrouping);
            this.TabPageGrouping.Location = new global::System.Drawing.Point(4, 22);
            this.TabPageGrouping.Name = "TabPageGrouping";
            this.TabPageGrouping.Padding = new global::System.Windows.Forms.Padding(3);
            this.TabPageGrouping.Size = new global::System.Drawing.Size(678, 287);
            this.TabPageGrouping.TabIndex = 0;
            this.TabPageGrouping.Text = "Grouping";
            this.TabPageGrouping.UseVisualStyleBackColor = true;
            // 
            // GroupBoxGrouping
            // 
            this.GroupBoxGrouping.Controls.Add(this.TableLayoutPanel7);
            this.GroupBoxGrouping.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.GroupBoxGrouping.Location = new global::System.Drawing.Point(3, 3);
            this.GroupBoxGrouping.Name = "GroupBoxGrouping";
            this.GroupBoxGrouping.Size = new global::System.Drawing.Size(672, 281);
            this.GroupBoxGrouping.TabIndex = 3;
            this.GroupBoxGrouping.TabStop = false;
            this.GroupBoxGrouping.Text = "Configure Grouping of elements";
            // 
            // TableLayoutPanel7
            // 
            this.TableLayoutPanel7.ColumnCount = 1;
            this.TableLayoutPanel7.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 100.0f));
            this.TableLayoutPanel7.Controls.Add(this.LabelDescGrouping, 0, 0);
            this.TableLayoutPanel7.Controls.Add(this.SmParameterCollectorGroupBy, 0, 1);
            this.TableLayoutPanel7.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.TableLayoutPanel7.Location = new global::System.Drawing.Point(3, 16);
            this.TableLayoutPanel7.Name = "TableLayoutPanel7";
            this.TableLayoutPanel7.RowCount = 2;
            this.TableLayoutPanel7.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 40.0f));
            this.TableLayoutPanel7.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100.0f));
            this.TableLayoutPanel7.Size = new global::System.Drawing.Size(666, 262);
            this.TableLayoutPanel7.TabIndex = 4;
            // 
            // LabelDescGrouping
            // 
            this.LabelDescGrouping.AutoSize = true;
            this.LabelDescGrouping.Location = new global::System.Drawing.Point(3, 0);
            this.LabelDescGrouping.Name = "LabelDescGrouping";
            this.LabelDescGrouping.Size = new global::System.Drawing.Size(288, 26);
            this.LabelDescGrouping.TabIndex = 1;
            this.LabelDescGrouping.Text = "Select parameters to group elements and isolate numbering.\r\nDo not select any parameters for global element numbering.";
            // 
            // SmParameterCollectorGroupBy
            // 
            this.SmParameterCollectorGroupBy.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.SmParameterCollectorGroupBy.Location = new global::System.Drawing.Point(3, 43);
            this.SmParameterCollectorGroupBy.Name = "SmParameterCollectorGroupBy";
            this.SmParameterCollectorGroupBy.Size = new global::System.Drawing.Size(5, 5);
            this.SmParameterCollectorGroupBy.Sorted = true;
            this.SmParameterCollectorGroupBy.TabIndex = 3;
            this.SmParameterCollectorGroupBy.ParametersChanged += new global::PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls.SMParameterCollector.ParametersChangedEventHandler(SmParameterCollectorGroupBy_ParametersChanged);
            // 
            // TabPageNumbering
            // 
            this.TabPageNumbering.Controls.Add(this.GroupBoxNumbering);
            this.TabPageNumbering.Location = new global::System.Drawing.Point(4, 22);
            this.TabPageNumbering.Name = "TabPageNumbering";
            this.TabPageNumbering.Padding = new global::System.Windows.Forms.Padding(3);
            this.TabPageNumbering.Size = new global::System.Drawing.Size(678, 287);
            this.TabPageNumbering.TabIndex = 1;
            this.TabPageNumbering.Text = "Numbering";
            this.TabPageNumbering.UseVisualStyleBackColor = true;
            // 
            // GroupBoxNumbering
            // 
            this.GroupBoxNumbering.Controls.Add(this.TableLayoutPanel5);
            this.GroupBoxNumbering.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.GroupBoxNumbering.Location = new global::System.Drawing.Point(3, 3);
            this.GroupBoxNumbering.Name = "GroupBoxNumbering";
            this.GroupBoxNumbering.Size = new global::System.Drawing.Size(672, 281);
            this.GroupBoxNumbering.TabIndex = 4;
            this.GroupBoxNumbering.TabStop = false;
            this.GroupBoxNumbering.Text = "Configure Numbering";
            // 
            // TableLayoutPanel5
            // 
            this.TableLayoutPanel5.ColumnCount = 1;
            this.TableLayoutPanel5.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 100.0f));
            this.TableLayoutPanel5.Controls.Add(this.CheckBoxDoNotNumberTheOnlyItemInGroup, 0, 2);
            this.TableLayoutPanel5.Controls.Add(this.LabelDescNumbering, 0, 0);
            this.TableLayoutPanel5.Controls.Add(this.SmParameterCollectorNumberBy, 0, 1);
            this.TableLayoutPanel5.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.TableLayoutPanel5.Location = new global::System.Drawing.Point(3, 16);
            this.TableLayoutPanel5.Name = "TableLayoutPanel5";
            this.TableLayoutPanel5.RowCount = 3;
            this.TableLayoutPanel5.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 40.0f));
            this.TableLayoutPanel5.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100.0f));
            this.TableLayoutPanel5.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this.TableLayoutPanel5.Size = new global::System.Drawing.Size(666, 262);
            this.TableLayoutPanel5.TabIndex = 3;
            // 
            // CheckBoxDoNotNumberTheOnlyItemInGroup
            // 
            this.CheckBoxDoNotNumberTheOnlyItemInGroup.AutoSize = true;
            this.CheckBoxDoNotNumberTheOnlyItemInGroup.Location = new global::System.Drawing.Point(3, 242);
            this.CheckBoxDoNotNumberTheOnlyItemInGroup.Name = "CheckBoxDoNotNumberTheOnlyItemInGroup";
            this.CheckBoxDoNotNumberTheOnlyItemInGroup.Size = new global::System.Drawing.Size(212, 17);
            this.CheckBoxDoNotNumberTheOnlyItemInGroup.TabIndex = 5;
            this.CheckBoxDoNotNumberTheOnlyItemInGroup.Text = "Do not Number if only one item in group";
            this.CheckBoxDoNotNumberTheOnlyItemInGroup.UseVisualStyleBackColor = true;
            this.CheckBoxDoNotNumberTheOnlyItemInGroup.CheckedChanged += new global::System.EventHandler(CheckBoxDoNotNumberTheOnlyItemInGroup_CheckedChanged);
            // 
            // LabelDescNumbering
            // 
            this.LabelDescNumbering.AutoSize = true;
            this.LabelDescNumbering.Location = new global::System.Drawing.Point(3, 0);
            this.LabelDescNumbering.Name = "LabelDescNumbering";
            this.LabelDescNumbering.Size = new global::System.Drawing.Size(194, 13);
            this.LabelDescNumbering.TabIndex = 1;
            this.LabelDescNumbering.Text = "Select parameters to use for numbering.";
            // 
            // SmParameterCollectorNumberBy
            // 
            this.SmParameterCollectorNumberBy.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.SmParameterCollectorNumberBy.Location = new global::System.Drawing.Point(3, 43);
            this.SmParameterCollectorNumberBy.Name = "SmParameterCollectorNumberBy";
            this.SmParameterCollectorNumberBy.Size = new global::System.Drawing.Size(5, 5);
            this.SmParameterCollectorNumberBy.Sorted = true;
            this.SmParameterCollectorNumberBy.TabIndex = 2;
            this.SmParameterCollectorNumberBy.ParametersChanged += new global::PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls.SMParameterCollector.ParametersChangedEventHandler(SMParameterCollectorNumberBy_ParametersChanged);
            // 
            // TabPageSubNumbering
            // 
            this.TabPageSubNumbering.Controls.Add(this.GroupBoxSubNumbering);
            this.TabPageSubNumbering.Location = new global::System.Drawing.Point(4, 22);
            this.TabPageSubNumbering.Name = "TabPageSubNumbering";
            this.TabPageSubNumbering.Padding = new global::System.Windows.Forms.Padding(3);
            this.TabPageSubNumbering.Size = new global::System.Drawing.Size(678, 287);
            this.TabPageSubNumbering.TabIndex = 2;
            this.TabPageSubNumbering.Text = "SubNumbering";
            this.TabPageSubNumbering.UseVisualStyleBackColor = true;
            // 
            // GroupBoxSubNumbering
            // 
            this.GroupBoxSubNumbering.Controls.Add(this.TableLayoutPanel3);
            this.GroupBoxSubNumbering.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.GroupBoxSubNumbering.Location = new global::System.Drawing.Point(3, 3);
            this.GroupBoxSubNumbering.Name = "GroupBoxSubNumbering";
            this.GroupBoxSubNumbering.Size = new global::System.Drawing.Size(672, 281);
            this.GroupBoxSubNumbering.TabIndex = 5;
            this.GroupBoxSubNumbering.TabStop = false;
            this.GroupBoxSubNumbering.Text = "Configure SubNumbering";
            // 
            // TableLayoutPanel3
            // 
            this.TableLayoutPanel3.ColumnCount = 1;
            this.TableLayoutPanel3.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 100.0f));
            this.TableLayoutPanel3.Controls.Add(this.LabelDescSubNumbering, 0, 0);
            this.TableLayoutPanel3.Controls.Add(this.SmParameterCollectorSubNumberBy, 0, 1);
            this.TableLayoutPanel3.Controls.Add(this.CheckBoxDoNotSubNumberTheOnlyItemInGroup, 0, 2);
            this.TableLayoutPanel3.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.TableLayoutPanel3.Location = new global::System.Drawing.Point(3, 16);
            this.TableLayoutPanel3.Name = "TableLayoutPanel3";
            this.TableLayoutPanel3.RowCount = 3;
            this.TableLayoutPanel3.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 40.0f));
            this.TableLayoutPanel3.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100.0f));
            this.TableLayoutPanel3.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this.TableLayoutPanel3.Size = new global::System.Drawing.Size(666, 262);
            this.TableLayoutPanel3.TabIndex = 4;
            // 
            // LabelDescSubNumbering
            // 
            this.LabelDescSubNumbering.AutoSize = true;
            this.LabelDescSubNumbering.Location = new global::System.Drawing.Point(3, 0);
            this.LabelDescSubNumbering.Name = "LabelDescSubNumbering";
            this.LabelDescSubNumbering.Size = new global::System.Drawing.Size(211, 13);
            this.LabelDescSubNumbering.TabIndex = 1;
            this.LabelDescSubNumbering.Text = "Select parameters to use for subnumbering.";
            // 
            // SmParameterCollectorSubNumberBy
            // 
            this.SmParameterCollectorSubNumberBy.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.SmParameterCollectorSubNumberBy.Location = new global::System.Drawing.Point(3, 43);
            this.SmParameterCollectorSubNumberBy.Name = "SmParameterCollectorSubNumberBy";
            this.SmParameterCollectorSubNumberBy.Size = new global::System.Drawing.Size(5, 5);
            this.SmParameterCollectorSubNumberBy.Sorted = true;
            this.SmParameterCollectorSubNumberBy.TabIndex = 3;
            this.SmParameterCollectorSubNumberBy.ParametersChanged += new global::PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls.SMParameterCollector.ParametersChangedEventHandler(SmParameterCollectorSubNumberBy_ParametersChanged);
            // 
            // CheckBoxDoNotSubNumberTheOnlyItemInGroup
            // 
            this.CheckBoxDoNotSubNumberTheOnlyItemInGroup.AutoSize = true;
            this.CheckBoxDoNotSubNumberTheOnlyItemInGroup.Location = new global::System.Drawing.Point(3, 242);
            this.CheckBoxDoNotSubNumberTheOnlyItemInGroup.Name = "CheckBoxDoNotSubNumberTheOnlyItemInGroup";
            this.CheckBoxDoNotSubNumberTheOnlyItemInGroup.Size = new global::System.Drawing.Size(231, 17);
            this.CheckBoxDoNotSubNumberTheOnlyItemInGroup.TabIndex = 4;
            this.CheckBoxDoNotSubNumberTheOnlyItemInGroup.Text = "Do not SubNumber if only one item in group";
            this.CheckBoxDoNotSubNumberTheOnlyItemInGroup.UseVisualStyleBackColor = true;
            this.CheckBoxDoNotSubNumberTheOnlyItemInGroup.CheckedChanged += new global::System.EventHandler(CheckBoxDoNotSubNumberTheOnlyItemInGroup_CheckedChanged);
            // 
            // TabPageSorting
            // 
            this.TabPageSorting.Controls.Add(this.GroupBoxSorting);
            this.TabPageSorting.Location = new global::System.Drawing.Point(4, 22);
            this.TabPageSorting.Name = "TabPageSorting";
            this.TabPageSorting.Padding = new global::System.Windows.Forms.Padding(3);
            this.TabPageSorting.Size = new global::System.Drawing.Size(678, 287);
            this.TabPageSorting.TabIndex = 3;
            this.TabPageSorting.Text = "Sorting";
            this.TabPageSorting.UseVisualStyleBackColor = true;
            // 
            // GroupBoxSorting
            // 
            this.GroupBoxSorting.Controls.Add(this.TableLayoutPanel8);
            this.GroupBoxSorting.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.GroupBoxSorting.Location = new global::System.Drawing.Point(3, 3);
            this.GroupBoxSorting.Name = "GroupBoxSorting";
            this.GroupBoxSorting.Size = new global::System.Drawing.Size(672, 281);
            this.GroupBoxSorting.TabIndex = 6;
            this.GroupBoxSorting.TabStop = false;
            this.GroupBoxSorting.Text = "Configure Sorting";
            // 
            // TableLayoutPanel8
            // 
            this.TableLayoutPanel8.ColumnCount = 1;
            this.TableLayoutPanel8.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 100.0f));
            this.TableLayoutPanel8.Controls.Add(this.LabelDescSorting, 0, 0);
            this.TableLayoutPanel8.Controls.Add(this.SmParameterCollectorSortBy, 0, 1);
            this.TableLayoutPanel8.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.TableLayoutPanel8.Location = new global::System.Drawing.Point(3, 16);
            this.TableLayoutPanel8.Name = "TableLayoutPanel8";
            this.TableLayoutPanel8.RowCount = 2;
            this.TableLayoutPanel8.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 40.0f));
            this.TableLayoutPanel8.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100.0f));
            this.TableLayoutPanel8.Size = new global::System.Drawing.Size(666, 262);
            this.TableLayoutPanel8.TabIndex = 4;
            // 
            // LabelDescSorting
            // 
            this.LabelDescSorting.AutoSize = true;
            this.LabelDescSorting.Location = new global::System.Drawing.Point(3, 0);
            this.LabelDescSorting.Name = "LabelDescSorting";
            this.LabelDescSorting.Size = new global::System.Drawing.Size(306, 13);
            this.LabelDescSorting.TabIndex = 1;
            this.LabelDescSorting.Text = "Select parameters to use for sorting elements before numbering.";
            // 
            // SmParameterCollectorSortBy
            // 
            this.SmParameterCollectorSortBy.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.SmParameterCollectorSortBy.Location = new global::System.Drawing.Point(3, 43);
            this.SmParameterCollectorSortBy.Name = "SmParameterCollectorSortBy";
            this.SmParameterCollectorSortBy.Size = new global::System.Drawing.Size(5, 5);
            this.SmParameterCollectorSortBy.TabIndex = 3;
            this.SmParameterCollectorSortBy.ParametersChanged += new global::PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls.SMParameterCollector.ParametersChangedEventHandler(SmParameterCollectorSortBy_ParametersChanged);
            // 
            // TabPageMarks
            // 
            this.TabPageMarks.Controls.Add(this.GroupBoxMarks);
            this.TabPageMarks.Location = new global::System.Drawing.Point(4, 22);
            this.TabPageMarks.Name = "TabPageMarks";
            this.TabPageMarks.Padding = new global::System.Windows.Forms.Padding(3);
            this.TabPageMarks.Size = new global::System.Drawing.Size(678, 287);
            this.TabPageMarks.TabIndex = 4;
            this.TabPageMarks.Text = "Marks";
            this.TabPageMarks.UseVisualStyleBackColor = true;
            // 
            // GroupBoxMarks
            // 
            this.GroupBoxMarks.Controls.Add(this.TableLayoutPanel9);
            this.GroupBoxMarks.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.GroupBoxMarks.Location = new global::System.Drawing.Point(3, 3);
            this.GroupBoxMarks.Name = "GroupBoxMarks";
            this.GroupBoxMarks.Size = new global::System.Drawing.Size(672, 281);
            this.GroupBoxMarks.TabIndex = 7;
            this.GroupBoxMarks.TabStop = false;
            this.GroupBoxMarks.Text = "Configure Marks";
            // 
            // TableLayoutPanel9
            // 
            this.TableLayoutPanel9.ColumnCount = 1;
            this.TableLayoutPanel9.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 100.0f));
            this.TableLayoutPanel9.Controls.Add(this.LabelDescMarks, 0, 0);
            this.TableLayoutPanel9.Controls.Add(this.SmEnumsConfiguratorMarks, 0, 1);
            this.TableLayoutPanel9.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.TableLayoutPanel9.Location = new global::System.Drawing.Point(3, 16);
            this.TableLayoutPanel9.Name = "TableLayoutPanel9";
            this.TableLayoutPanel9.RowCount = 2;
            this.TableLayoutPanel9.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 40.0f));
            this.TableLayoutPanel9.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100.0f));
            this.TableLayoutPanel9.Size = new global::System.Drawing.Size(666, 262);
            this.TableLayoutPanel9.TabIndex = 3;
            // 
            // LabelDescMarks
            // 
            this.LabelDescMarks.AutoSize = true;
            this.LabelDescMarks.Location = new global::System.Drawing.Point(3, 0);
            this.LabelDescMarks.Name = "LabelDescMarks";
            this.LabelDescMarks.Size = new global::System.Drawing.Size(237, 13);
            this.LabelDescMarks.TabIndex = 1;
            this.LabelDescMarks.Text = "Fill marks to be used for configurable parameters.";
            // 
            // SmEnumsConfiguratorMarks
            // 
            this.SmEnumsConfiguratorMarks.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.SmEnumsConfiguratorMarks.Location = new global::System.Drawing.Point(3, 43);
            this.SmEnumsConfiguratorMarks.Name = "SmEnumsConfiguratorMarks";
            this.SmEnumsConfiguratorMarks.NonCompactNumbering = false;
            this.SmEnumsConfiguratorMarks.Size = new global::System.Drawing.Size(5, 5);
            this.SmEnumsConfiguratorMarks.TabIndex = 2;
            // 
            // TabPageSortMark
            // 
            this.TabPageSortMark.Controls.Add(this.GroupBoxSortMark);
            this.TabPageSortMark.Location = new global::System.Drawing.Point(4, 22);
            this.TabPageSortMark.Name = "TabPageSortMark";
            this.TabPageSortMark.Padding = new global::System.Windows.Forms.Padding(3);
            this.TabPageSortMark.Size = new global::System.Drawing.Size(678, 287);
            this.TabPageSortMark.TabIndex = 5;
            this.TabPageSortMark.Text = "Sort Mark";
            this.TabPageSortMark.UseVisualStyleBackColor = true;
            // 
            // GroupBoxSortMark
            // 
            this.GroupBoxSortMark.Controls.Add(this.TableLayoutPanel10);
            this.GroupBoxSortMark.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.GroupBoxSortMark.Location = new global::System.Drawing.Point(3, 3);
            this.GroupBoxSortMark.Name = "GroupBoxSortMark";
            this.GroupBoxSortMark.Size = new global::System.Drawing.Size(672, 281);
            this.GroupBoxSortMark.TabIndex = 8;
            this.GroupBoxSortMark.TabStop = false;
            this.GroupBoxSortMark.Text = "Configure Sort Mark";
            // 
            // TableLayoutPanel10
            // 
            this.TableLayoutPanel10.ColumnCount = 1;
            this.TableLayoutPanel10.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 100.0f));
            this.TableLayoutPanel10.Controls.Add(this.LabelDescSortMark, 0, 0);
            this.TableLayoutPanel10.Controls.Add(this.SmMarkConfiguratorSortMark, 0, 1);
            this.TableLayoutPanel10.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.TableLayoutPanel10.Location = new global::System.Drawing.Point(3, 16);
            this.TableLayoutPanel10.Name = "TableLayoutPanel10";
            this.TableLayoutPanel10.RowCount = 2;
            this.TableLayoutPanel10.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 40.0f));
            this.TableLayoutPanel10.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100.0f));
            this.TableLayoutPanel10.Size = new global::System.Drawing.Size(666, 262);
            this.TableLayoutPanel10.TabIndex = 22;
            // 
            // LabelDescSortMark
            // 
            this.LabelDescSortMark.AutoSize = true;
            this.LabelDescSortMark.Location = new global::System.Drawing.Point(3, 0);
            this.LabelDescSortMark.Name = "LabelDescSortMark";
            this.LabelDescSortMark.Size = new global::System.Drawing.Size(111, 13);
            this.LabelDescSortMark.TabIndex = 1;
            this.LabelDescSortMark.Text = "Build Sort Mark value.";
            // 
            // SmMarkConfiguratorSortMark
            // 
            this.SmMarkConfiguratorSortMark.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.SmMarkConfiguratorSortMark.Location = new global::System.Drawing.Point(3, 43);
            this.SmMarkConfiguratorSortMark.Name = "SmMarkConfiguratorSortMark";
            this.SmMarkConfiguratorSortMark.Size = new global::System.Drawing.Size(5, 5);
            this.SmMarkConfiguratorSortMark.TabIndex = 2;
            // 
            // Label8
            // 
            this.Label8.AutoSize = true;
            this.Label8.Location = new global::System.Drawing.Point(6, 16);
            this.Label8.Name = "Label8";
            this.Label8.Size = new global::System.Drawing.Size(194, 13);
            this.Label8.TabIndex = 1;
            this.Label8.Text = "Select parameters to use for numbering.";
            // 
            // TableLayoutPanel2
            // 
            this.TableLayoutPanel2.ColumnCount = 1;
            this.TableLayoutPanel2.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 100.0f));
            this.TableLayoutPanel2.Controls.Add(this.TableLayoutPanel1, 0, 2);
            this.TableLayoutPanel2.Controls.Add(this.TabControl1, 0, 1);
            this.TableLayoutPanel2.Controls.Add(this.Panel1, 0, 0);
            this.TableLayoutPanel2.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.TableLayoutPanel2.Location = new global::System.Drawing.Point(0, 0);
            this.TableLayoutPanel2.Name = "TableLayoutPanel2";
            this.TableLayoutPanel2.RowCount = 3;
            this.TableLayoutPanel2.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this.TableLayoutPanel2.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100.0f));
            this.TableLayoutPanel2.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this.TableLayoutPanel2.Size = new global::System.Drawing.Size(692, 373);
            this.TableLayoutPanel2.TabIndex = 26;
            // 
            // Panel1
            // 
            this.Panel1.AutoSize = true;
            this.Panel1.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Panel1.Controls.Add(this.TableLayoutPanel4);
            this.Panel1.Location = new global::System.Drawing.Point(3, 3);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new global::System.Drawing.Size(653, 19);
            this.Panel1.TabIndex = 26;
            // 
            // TableLayoutPanel4
            // 
            this.TableLayoutPanel4.AutoSize = true;
            this.TableLayoutPanel4.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.TableLayoutPanel4.ColumnCount = 8;
            this.TableLayoutPanel4.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanel4.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanel4.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Absolute, 20.0f));
            this.TableLayoutPanel4.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanel4.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanel4.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Absolute, 20.0f));
            this.TableLayoutPanel4.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanel4.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanel4.Controls.Add(this.LabelCategory, 0, 0);
            this.TableLayoutPanel4.Controls.Add(this.LabelSortMarkCategory, 1, 0);
            this.TableLayoutPanel4.Controls.Add(this.LabelParameter, 3, 0);
            this.TableLayoutPanel4.Controls.Add(this.LabelSortMarkParameter, 4, 0);
            this.TableLayoutPanel4.Controls.Add(this.LabelElements, 6, 0);
            this.TableLayoutPanel4.Controls.Add(this.LabelSortMarkElements, 7, 0);
            this.TableLayoutPanel4.Location = new global::System.Drawing.Point(3, 3);
            this.TableLayoutPanel4.Name = "TableLayoutPanel4";
            this.TableLayoutPanel4.RowCount = 1;
            this.TableLayoutPanel4.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this.TableLayoutPanel4.Size = new global::System.Drawing.Size(647, 13);
            this.TableLayoutPanel4.TabIndex = 0;
            // 
            // LabelCategory
            // 
            this.LabelCategory.AutoSize = true;
            this.LabelCategory.Location = new global::System.Drawing.Point(3, 0);
            this.LabelCategory.Margin = new global::System.Windows.Forms.Padding(3, 0, 0, 0);
            this.LabelCategory.Name = "LabelCategory";
            this.LabelCategory.Size = new global::System.Drawing.Size(52, 13);
            this.LabelCategory.TabIndex = 1;
            this.LabelCategory.Text = "Category:";
            // 
            // LabelSortMarkCategory
            // 
            this.LabelSortMarkCategory.AutoSize = true;
            this.LabelSortMarkCategory.Location = new global::System.Drawing.Point(55, 0);
            this.LabelSortMarkCategory.Margin = new global::System.Windows.Forms.Padding(0, 0, 3, 0);
            this.LabelSortMarkCategory.Name = "LabelSortMarkCategory";
            this.LabelSortMarkCategory.Size = new global::System.Drawing.Size(118, 13);
            this.LabelSortMarkCategory.TabIndex = 3;
            this.LabelSortMarkCategory.Text = "LabelSortMarkCategory";
            // 
            // LabelParameter
            // 
            this.LabelParameter.AutoSize = true;
            this.LabelParameter.Location = new global::System.Drawing.Point(199, 0);
            this.LabelParameter.Margin = new global::System.Windows.Forms.Padding(3, 0, 0, 0);
            this.LabelParameter.Name = "LabelParameter";
            this.LabelParameter.Size = new global::System.Drawing.Size(97, 13);
            this.LabelParameter.TabIndex = 2;
            this.LabelParameter.Text = "Write to parameter:";
            // 
            // LabelSortMarkParameter
            // 
            this.LabelSortMarkParameter.AutoSize = true;
            this.LabelSortMarkParameter.Location = new global::System.Drawing.Point(296, 0);
            this.LabelSortMarkParameter.Margin = new global::System.Windows.Forms.Padding(0, 0, 3, 0);
            this.LabelSortMarkParameter.Name = "LabelSortMarkParameter";
            this.LabelSortMarkParameter.Size = new global::System.Drawing.Size(124, 13);
            this.LabelSortMarkParameter.TabIndex = 4;
            this.LabelSortMarkParameter.Text = "LabelSortMarkParameter";
            // 
            // LabelElements
            // 
            this.LabelElements.AutoSize = true;
            this.LabelElements.Location = new global::System.Drawing.Point(446, 0);
            this.LabelElements.Margin = new global::System.Windows.Forms.Padding(3, 0, 0, 0);
            this.LabelElements.Name = "LabelElements";
            this.LabelElements.Size = new global::System.Drawing.Size(79, 13);
            this.LabelElements.TabIndex = 0;
            this.LabelElements.Text = "Mark elements:";
            // 
            // LabelSortMarkElements
            // 
            this.LabelSortMarkElements.AutoSize = true;
            this.LabelSortMarkElements.Location = new global::System.Drawing.Point(525, 0);
            this.LabelSortMarkElements.Margin = new global::System.Windows.Forms.Padding(0, 0, 3, 0);
            this.LabelSortMarkElements.Name = "LabelSortMarkElements";
            this.LabelSortMarkElements.Size = new global::System.Drawing.Size(119, 13);
            this.LabelSortMarkElements.TabIndex = 5;
            this.LabelSortMarkElements.Text = "LabelSortMarkElements";
            // 
            // MyListBoxCollector1
            // 
            this.MyListBoxCollector1.Location = new global::System.Drawing.Point(6, 70);
            this.MyListBoxCollector1.Name = "MyListBoxCollector1";
            this.MyListBoxCollector1.Size = new global::System.Drawing.Size(618, 258);
            this.MyListBoxCollector1.TabIndex = 2;
            // 
            // FormSortMark
            // 
            this.AcceptButton = this.ButtonOK;
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6.0f, 13.0f);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = ButtonCancel;
            this.ClientSize = new global::System.Drawing.Size(692, 373);
            this.Controls.Add(TableLayoutPanel2);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSortMark";
            this.ShowIcon = false;
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Sort and Mark Elements";
            this.FormClosed += new global::System.Windows.Forms.FormClosedEventHandler(FormSortAndMark_FormClosed);
            this.Load += new global::System.EventHandler(FormSortAndMark_Load);
            this.HelpRequested += OpenHelp;
            this.TableLayoutPanel1.ResumeLayout(false);
            this.TableLayoutPanel1.PerformLayout();
            this.TabControl1.ResumeLayout(false);
            this.TabPageGrouping.ResumeLayout(false);
            this.GroupBoxGrouping.ResumeLayout(false);
            this.TableLayoutPanel7.ResumeLayout(false);
            this.TableLayoutPanel7.PerformLayout();
            this.TabPageNumbering.ResumeLayout(false);
            this.GroupBoxNumbering.ResumeLayout(false);
            this.TableLayoutPanel5.ResumeLayout(false);
            this.TableLayoutPanel5.PerformLayout();
            this.TabPageSubNumbering.ResumeLayout(false);
            this.GroupBoxSubNumbering.ResumeLayout(false);
            this.TableLayoutPanel3.ResumeLayout(false);
            this.TableLayoutPanel3.PerformLayout();
            this.TabPageSorting.ResumeLayout(false);
            this.GroupBoxSorting.ResumeLayout(false);
            this.TableLayoutPanel8.ResumeLayout(false);
            this.TableLayoutPanel8.PerformLayout();
            this.TabPageMarks.ResumeLayout(false);
            this.GroupBoxMarks.ResumeLayout(false);
            this.TableLayoutPanel9.ResumeLayout(false);
            this.TableLayoutPanel9.PerformLayout();
            this.TabPageSortMark.ResumeLayout(false);
            this.GroupBoxSortMark.ResumeLayout(false);
            this.TableLayoutPanel10.ResumeLayout(false);
            this.TableLayoutPanel10.PerformLayout();
            this.TableLayoutPanel2.ResumeLayout(false);
            this.TableLayoutPanel2.PerformLayout();
            this.Panel1.ResumeLayout(false);
            this.Panel1.PerformLayout();
            this.TableLayoutPanel4.ResumeLayout(false);
            this.TableLayoutPanel4.PerformLayout();
            this.ResumeLayout(false);
    }

    internal global::System.Windows.Forms.TableLayoutPanel TableLayoutPanel1;
    internal global::System.Windows.Forms.Button ButtonOK;
    internal global::System.Windows.Forms.Button ButtonCancel;
    internal global::System.Windows.Forms.Label Label1;
    internal global::System.Windows.Forms.Button Button7;
    internal global::System.Windows.Forms.Button Button8;
    internal global::System.Windows.Forms.Button Button9;
    internal global::System.Windows.Forms.Button Button10;
    internal global::System.Windows.Forms.TabControl TabControl1;
    internal global::System.Windows.Forms.TabPage TabPageGrouping;
    internal global::System.Windows.Forms.TabPage TabPageNumbering;
    internal global::System.Windows.Forms.Label LabelDescGrouping;
    internal global::System.Windows.Forms.TabPage TabPageSubNumbering;
    internal global::System.Windows.Forms.TabPage TabPageSorting;
    internal global::System.Windows.Forms.TabPage TabPageMarks;
    internal global::System.Windows.Forms.TabPage TabPageSortMark;
    internal global::System.Windows.Forms.GroupBox GroupBoxGrouping;
    internal global::System.Windows.Forms.GroupBox GroupBoxNumbering;
    internal global::System.Windows.Forms.Label LabelDescNumbering;
    internal global::System.Windows.Forms.GroupBox GroupBoxSubNumbering;
    internal global::System.Windows.Forms.Label LabelDescSubNumbering;
    internal global::System.Windows.Forms.Label Label8;
    internal global::PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.HellperClasses.MyListBoxCollector MyListBoxCollector1;
    internal global::System.Windows.Forms.GroupBox GroupBoxSorting;
    internal global::System.Windows.Forms.Label LabelDescSorting;
    internal global::System.Windows.Forms.GroupBox GroupBoxMarks;
    internal global::System.Windows.Forms.Label LabelDescMarks;
    internal global::System.Windows.Forms.GroupBox GroupBoxSortMark;
    internal global::System.Windows.Forms.Label LabelDescSortMark;
    internal global::PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls.SMParameterCollector SmParameterCollectorNumberBy;
    internal global::PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls.SMParameterCollector SmParameterCollectorGroupBy;
    internal global::PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls.SMParameterCollector SmParameterCollectorSubNumberBy;
    internal global::PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls.SMParameterCollector SmParameterCollectorSortBy;
    internal global::PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls.SMEnumsConfigurator SmEnumsConfiguratorMarks;
    internal global::System.Windows.Forms.TableLayoutPanel TableLayoutPanel3;
    internal global::System.Windows.Forms.TableLayoutPanel TableLayoutPanel5;
    internal global::System.Windows.Forms.TableLayoutPanel TableLayoutPanel7;
    internal global::System.Windows.Forms.TableLayoutPanel TableLayoutPanel8;
    internal global::System.Windows.Forms.TableLayoutPanel TableLayoutPanel9;
    internal global::System.Windows.Forms.TableLayoutPanel TableLayoutPanel10;
    internal global::PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls.SMMarkConfigurator SmMarkConfiguratorSortMark;
    internal global::System.Windows.Forms.TableLayoutPanel TableLayoutPanel2;
    internal global::System.Windows.Forms.TableLayoutPanel TableLayoutPanel4;
    internal global::System.Windows.Forms.Label LabelCategory;
    internal global::System.Windows.Forms.Label LabelElements;
    internal global::System.Windows.Forms.Label LabelParameter;
    internal global::System.Windows.Forms.Label LabelSortMarkCategory;
    internal global::System.Windows.Forms.Label LabelSortMarkParameter;
    internal global::System.Windows.Forms.Label LabelSortMarkElements;
    internal global::System.Windows.Forms.Panel Panel1;
    internal global::System.Windows.Forms.CheckBox CheckBoxDoNotSubNumberTheOnlyItemInGroup;
    internal global::System.Windows.Forms.CheckBox CheckBoxDoNotNumberTheOnlyItemInGroup;
    internal global::System.Windows.Forms.CheckBox CheckBoxNonCompact;
}
