/*
 * Shows a dialog that edits a sort-and-mark configuration held in `config`. The constructor stores
 * the inputs and drops the Marks and SubNumbering tabs when the configuration disables them. Load
 * fills every parameter collector and configurator from `config` and `@params`, then puts the
 * window near the mouse or at its saved place. After that, any change in a parameter collector
 * recomputes the mark configurator's used parameters, and the checkboxes write straight into
 * `config`. OK copies the sort tolerance into `config` before closing, and closing always saves
 * the form's placement.
 */
using Ac.Mui;

using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config;
using PelreLia.Revit.BID.LorroZo.Common.FormSettings;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Forms;

internal partial class FormSortMark : global::System.Windows.Forms.Form, F1Help
{
    /// <summary>
    /// When true, Load places the form by the mouse pointer instead of restoring the saved
    /// placement.
    /// </summary>
    public bool SetFormLocationByMouse = false;

    /// <summary>
    /// Becomes true only as the last step of Load, after all controls are filled.
    /// </summary>
    public bool isLoaded = false;

    public SMConfig config;
    private SMParameters @params;
    private int elementCount;

    /// <summary>
    /// When true, the elements label shows the localized "all" text instead of `elementCount`.
    /// </summary>
    private bool globalMode = true;

    public FormSortMark(SMParameters @params, ref SMConfig config, bool globalMode, int elementCount)
    {
        InitializeComponent();
        this.@params = @params;
        this.config = config;
        this.globalMode = globalMode;
        this.elementCount = elementCount;
        // Tabs are removed before Load runs, but their controls still exist, so Load and
        // SetMultiLanguage can set them without checks.
        if (!this.config.EnableEnums)
            TabControl1.TabPages.Remove(TabPageMarks);
        if (!this.config.EnableSubNumbering)
            TabControl1.TabPages.Remove(TabPageSubNumbering);
    }

    private void FormSortAndMark_Load(object sender, global::System.EventArgs e)
    {
        SetMultiLanguage();

        LabelSortMarkCategory.Text = config.CategoryName;
        LabelSortMarkParameter.Text = config.PredefinedParameters.ParameterSortMark.InternalName;
        // For example, with `globalMode` false and `elementCount` 12, the label reads "12".
        LabelSortMarkElements.Text = globalMode ? Localization.GetString("FormSortMark_LabelSortMarkElements_All") : elementCount.ToString();

        SmParameterCollectorGroupBy.AllParameters = config.AvailableParametersForGroupBy(@params);
        SmParameterCollectorGroupBy.SelectedParameters = config.ParamsGroupBy;
        SmParameterCollectorNumberBy.AllParameters = config.AvailableParametersForNumberBy(@params);
        SmParameterCollectorNumberBy.SelectedParameters = config.ParamsNumberBy;
        SmParameterCollectorSubNumberBy.AllParameters = config.AvailableParametersForNumberBy(@params);
        SmParameterCollectorSubNumberBy.SelectedParameters = config.ParamsSubNumberBy;
        SmParameterCollectorSortBy.HaveToleration = true;
        SmParameterCollectorSortBy.AllParameters = config.AvailableParametersForSortBy(@params);
        SmParameterCollectorSortBy.SelectedParameters = config.ParamsSortBy;
        // The tolerance text is set only after `HaveToleration` is turned on and the sort lists
        // are filled.
        config.SetTolerationText(ref SmParameterCollectorSortBy);

        SmEnumsConfiguratorMarks.Params = config.GetBuildInParameters();
        SmEnumsConfiguratorMarks.Enums = config.Enums;
        SmMarkConfiguratorSortMark.Mark = config.Mark;
        SmMarkConfiguratorSortMark.Parameter = config.PredefinedParameters.ParameterSortMark;
        // `new bool()` is false. This call fills the full list, while RefreshSMParameters passes
        // true for the used list.
        SmMarkConfiguratorSortMark.AllParameters = config.AvailableParametersForMark(@params, new bool());

        // Setting `Checked` here can raise CheckedChanged, which writes the same value back into
        // `config`.
        CheckBoxDoNotNumberTheOnlyItemInGroup.Checked = config.DoNotNumberTheOnlyItemInGroup;
        CheckBoxDoNotSubNumberTheOnlyItemInGroup.Checked = config.DoNotSubNumberTheOnlyItemInGroup;

        // Runs after every collector is filled, so the used parameters match the loaded selection.
        RefreshSMParameters();

        // If the stored value is false, the box stays unchecked and no CheckedChanged fires. The
        // explicit RefreshNonCompact call below covers that case.
        CheckBoxNonCompact.Checked = config.NonCompactSorting;
        RefreshNonCompact();

        if (SetFormLocationByMouse)
            MyGUI.SetFormLocationByMouse(this);
        else
            FormSettingsManager.LoadFormData(this);
        isLoaded = true;
    }

    private void FormSortAndMark_FormClosed(object sender, global::System.Windows.Forms.FormClosedEventArgs e)
    {
        // Runs on every close, whether OK, Cancel or the title-bar button ended the dialog.
        FormSettingsManager.SaveFormData(this);
    }

    public void RefreshSMParameters()
    {
        // Called from Load and from each collector's ParametersChanged event, so the Sort Mark tab
        // follows the other tabs.
        SmMarkConfiguratorSortMark.UsedParameters = config.AvailableParametersForMark(@params, true);
    }

    private void RefreshNonCompact()
    {
        // Non-compact numbering locks grouping, numbering, subnumbering, sorting, marks and both
        // single-item checkboxes. Only the Sort Mark tab stays editable.
        SmParameterCollectorGroupBy.Enabled = !config.NonCompactSorting;
        SmParameterCollectorNumberBy.Enabled = !config.NonCompactSorting;
        SmParameterCollectorSubNumberBy.Enabled = !config.NonCompactSorting;
        SmParameterCollectorSortBy.Enabled = !config.NonCompactSorting;
        SmEnumsConfiguratorMarks.Enabled = !config.NonCompactSorting;
        CheckBoxDoNotNumberTheOnlyItemInGroup.Enabled = !config.NonCompactSorting;
        CheckBoxDoNotSubNumberTheOnlyItemInGroup.Enabled = !config.NonCompactSorting;
    }

    private void OK_Button_Click(object sender, global::System.EventArgs e)
    {
        // The tolerance is read from the text box only on OK, so Cancel leaves the stored
        // tolerance unchanged.
        config.SetToleration(SmParameterCollectorSortBy.tbTolerance);
        DialogResult = global::System.Windows.Forms.DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Cancel does not undo checkbox changes, which were already written into `config` as they were
    /// clicked.
    /// </summary>
    private void Cancel_Button_Click(object sender, global::System.EventArgs e)
    {
        DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
        Close();
    }

    private void SMParameterCollectorNumberBy_ParametersChanged()
    {
        RefreshSMParameters();
    }

    private void SmParameterCollectorGroupBy_ParametersChanged()
    {
        RefreshSMParameters();
    }

    private void SmParameterCollectorSubNumberBy_ParametersChanged()
    {
        RefreshSMParameters();
    }

    private void SmParameterCollectorSortBy_ParametersChanged()
    {
        RefreshSMParameters();
    }

    private void SetMultiLanguage()
    {
        // The designer texts are defaults that this method replaces. It also sets texts on tabs
        // the constructor removed.
        Text = Localization.GetString(nameof(FormSortMark));
        //labels
        LabelCategory.Text = Localization.GetString("FormSortMark_LabelCategory");
        LabelParameter.Text = Localization.GetString("FormSortMark_LabelParameter");
        LabelElements.Text = Localization.GetString("FormSortMark_LabelElements");
        //tabs
        TabPageGrouping.Text = Localization.GetString("FormSortMark_TabPageGrouping");
        TabPageNumbering.Text = Localization.GetString("FormSortMark_TabPageNumbering");
        TabPageSubNumbering.Text = Localization.GetString("FormSortMark_TabPageSubNumbering");
        TabPageSorting.Text = Localization.GetString("FormSortMark_TabPageSorting");
        TabPageMarks.Text = Localization.GetString("FormSortMark_TabPageMarks");
        TabPageSortMark.Text = Localization.GetString("FormSortMark_TabPageSortMark");
        //groupboxes
        GroupBoxGrouping.Text = Localization.GetString("FormSortMark_GroupBoxGrouping");
        GroupBoxNumbering.Text = Localization.GetString("FormSortMark_GroupBoxNumbering");
        GroupBoxSubNumbering.Text = Localization.GetString("FormSortMark_GroupBoxSubNumbering");
        GroupBoxSorting.Text = Localization.GetString("FormSortMark_GroupBoxSorting");
        GroupBoxMarks.Text = Localization.GetString("FormSortMark_GroupBoxMarks");
        GroupBoxSortMark.Text = Localization.GetString("FormSortMark_GroupBoxSortMark");
        //Description labels
        LabelDescGrouping.Text = Localization.GetString("FormSortMark_LabelDescGrouping");
        LabelDescNumbering.Text = Localization.GetString("FormSortMark_LabelDescNumbering");
        LabelDescSubNumbering.Text = Localization.GetString("FormSortMark_LabelDescSubNumbering");
        LabelDescSorting.Text = Localization.GetString("FormSortMark_LabelDescSorting");
        LabelDescMarks.Text = Localization.GetString("FormSortMark_LabelDescMarks");
        LabelDescSortMark.Text = Localization.GetString("FormSortMark_LabelDescSortMark");
        //Buttons
        ButtonOK.Text = Localization.GetString("buttonOK");
        ButtonCancel.Text = Localization.GetString("buttonCancel");
        //checkboxes
        CheckBoxNonCompact.Text = Localization.GetString("FormSortMark_checkBoxNonCompact");
        CheckBoxDoNotNumberTheOnlyItemInGroup.Text = Localization.GetString("FormSortMark_CheckBoxDoNotNumberTheOnlyItemInGroup");
        CheckBoxDoNotSubNumberTheOnlyItemInGroup.Text = Localization.GetString("FormSortMark_CheckBoxDoNotSubNumberTheOnlyItemInGroup");
    }

    private void CheckBoxDoNotNumberTheOnlyItemInGroup_CheckedChanged(object sender, global::System.EventArgs e)
    {
        // Writes immediately instead of waiting for OK.
        config.DoNotNumberTheOnlyItemInGroup = CheckBoxDoNotNumberTheOnlyItemInGroup.Checked;
    }

    private void CheckBoxDoNotSubNumberTheOnlyItemInGroup_CheckedChanged(object sender, global::System.EventArgs e)
    {
        config.DoNotSubNumberTheOnlyItemInGroup = CheckBoxDoNotSubNumberTheOnlyItemInGroup.Checked;
    }

    private void CheckBoxNonCompact_CheckedChanged(object sender, global::System.EventArgs e)
    {
        // Stores the flag first, because RefreshNonCompact reads it from `config`, not from the
        // checkbox.
        config.NonCompactSorting = CheckBoxNonCompact.Checked;
        RefreshNonCompact();
    }

    public void OpenHelp(object sender, global::System.Windows.Forms.HelpEventArgs hlpevent)
    {
        // Bound to HelpRequested, so F1 opens the same help whichever control has focus.
        ConfigAppDomain.ShowHelp();
    }
}
