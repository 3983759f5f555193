/*
 * Stores and edits the settings for joining the end points of walls that are not joined: which end
 * to shorten and the gap distance. GetConfiguration reads the saved XML file and falls back to the
 * defaults (both ends, zero gap) when nothing is read. ShowConfigurationForm loads the same file
 * into a dialog that shows the gap in the project's length units. On OK it writes a new
 * configuration back to that file, with the gap converted to API units. The two methods share only
 * the XML file name, so values saved by the form are what GetConfiguration returns next.
 */
namespace PelreLia.Revit.BID.LorroZo.BID.WallJoins.Configuration
{
    #region Using directives

    using Autodesk.Revit.UI;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.Attributes;

    using PelreLia.Revit.BID.LorroZo.Common;
    using PelreLia.Revit.BID.LorroZo.Common.Controls;
    using PelreLia.Revit.BID.LorroZo.Utilities;

    using Ac.Mui;

    using System;
    using System.Data;
    using System.Windows.Forms;
    using PelreLia.Revit.BID.LorroZo.BID.WallJoins.Enums;

    #endregion

    /// <summary>
    /// Wall joins configuration. 
    /// Задает настройки точности сопряжения 
    /// конечных точек несопрягаемых стен.
    /// </summary>
    public class WallJoinsConfiguration
    {
        /// <summary>
        /// Both the reader and the form use this name, so settings saved under a different name
        /// would not be read.
        /// </summary>
        private const string XmlFileName = "WallJoinsConfiguration.xml";

        public WallShorteningType ShorteringType { get; set; }
        /// <summary>
        /// Held in API (internal) length units; the form converts to and from the project's display
        /// units.
        /// </summary>
        public double GapDistanceInFeet { get; set; }

        /// <summary>
        /// These defaults are also what GetConfiguration returns when nothing is read.
        /// </summary>
        public WallJoinsConfiguration()
        {
            ShorteringType = WallShorteningType.AtBothEnds;
            GapDistanceInFeet = 0;
        }

        /// <summary>
        /// Returns configuration. 
        /// </summary>
        public static WallJoinsConfiguration GetConfiguration()
        {
            WallJoinsConfiguration configuration = 
                ApplicationData.DeserializeXml(typeof(WallJoinsConfiguration), XmlFileName, true) as WallJoinsConfiguration;
            // When the read gives null or an object of another type, the cast yields null, so
            // callers get the defaults instead of null.
            if (configuration == null)
                configuration = new WallJoinsConfiguration();
            return configuration;
        }

        /// <summary>
        /// Показывает форму с настройками сопряжений конечных точек несопрягаемых стен.
        /// </summary>
        public static void ShowConfigurationForm(ExternalCommandData commandData, string formCaption = "")
        {
            if (string.IsNullOrWhiteSpace(formCaption))
                formCaption = Localization.GetString("menuItemWallJoinsConfiguration");

            FormGetValueComboBoxEPP formGetValue = new FormGetValueComboBoxEPP(formCaption, typeof(double));
            // The combo box binds to the enum values in the ShorteningType column, so
            // SelectedValue is set and read below as a WallShorteningType.
            formGetValue.comboBoxValues.DataSource = GetShorteningTypesDt().DefaultView;
            formGetValue.comboBoxValues.DisplayMember = "Name";
            formGetValue.comboBoxValues.ValueMember = "ShorteningType";
            formGetValue.Width = 300;
            formGetValue.FormBorderStyle = FormBorderStyle.FixedSingle;
            formGetValue.labelValue.Text = Localization.GetString("globalCaptionGapDistance") + ":";
            formGetValue.labelValueSelectComboBox.Text = "";

            WallJoinsConfiguration configuration = 
                ApplicationData.DeserializeXml(typeof(WallJoinsConfiguration), XmlFileName, true) as WallJoinsConfiguration;
            FormatOptions lengthFormat = commandData.Application.ActiveUIDocument.Document.ProjectUnit.get_FormatOptions(UnitType.UT_Length);
            if (configuration != null)
            {
                // Shown in project units and rounded to three decimals, e.g. a stored 0.5 ft in a
                // millimetre project shows 152.4.
                formGetValue.tbValue.Text = Math.Round(MyUnit.CovertFromAPI(lengthFormat.Units, configuration.GapDistanceInFeet), 3).ToString();
                formGetValue.comboBoxValues.SelectedValue = configuration.ShorteringType;
            }
            else
            {
                formGetValue.tbValue.Text = "0";
                formGetValue.comboBoxValues.SelectedValue = WallShorteningType.AtBothEnds;
            }

            if (formGetValue.ShowDialog() == DialogResult.OK)
            {
                WallShorteningType shorteningType = (WallShorteningType)formGetValue.comboBoxValues.SelectedValue;
                double gapDistanceInFeet = 0;
                // If the text does not parse, TryParse sets the value to 0, so an invalid entry
                // saves a zero gap.
                double.TryParse(formGetValue.ReturnValue, out gapDistanceInFeet);

                // A fresh object is written, so only the two fields set here end up in the file.
                WallJoinsConfiguration wallJoinsConfiguration = new WallJoinsConfiguration();
                wallJoinsConfiguration.ShorteringType = shorteningType;
                // The entry is in project units and goes back to API units before saving, so
                // readers of GapDistanceInFeet get API units.
                wallJoinsConfiguration.GapDistanceInFeet = MyUnit.CovertToAPI(gapDistanceInFeet, lengthFormat.Units);
                ApplicationData.SerializeXml(wallJoinsConfiguration, XmlFileName);
            }
        }

        private static DataTable GetShorteningTypesDt()
        {
            DataTable dt = new DataTable();
            // An object column keeps the enum values; a column of the enum type keeps the underlying
            // ints, which SelectedValue would not match.
            dt.Columns.Add("ShorteningType", typeof(object));
            dt.Columns.Add("Name", typeof(string));
            dt.Rows.Add(WallShorteningType.AtStartPoint, Localization.GetString("globalCaptionStartPoint"));
            dt.Rows.Add(WallShorteningType.AtEndPoint,   Localization.GetString("globalCaptionEndPoint"));
            dt.Rows.Add(WallShorteningType.AtBothEnds,   Localization.GetString("globalCaptionBothEnds"));

            return dt;
        }
    }
}
