using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Revit.UI;

using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortGrids
{
    /// <summary>
    /// Grid renumbering from the settings dialog: the stored settings are edited, saved, applied
    /// to the grids of the active document, and the automatic sorting is switched on or off.
    /// </summary>
    public static class SortGrids
    {
        /// <summary>
        /// Returns false when the dialog is cancelled. The name is shown as the dialog's caption.
        /// </summary>
        public static bool Sort(ExternalCommandData commandData, string name)
        {
            SortGridsXmlObject xmlSettings = ApplicationData.DeserializeXml(typeof(SortGridsXmlObject), FormSortGrids.XmlFileName, true) as SortGridsXmlObject;
            if (xmlSettings == null)
            {
                xmlSettings = new SortGridsXmlObject();
                xmlSettings.previouslySelectedSettings = "A";
            }

            FormSortGrids form = new FormSortGrids(xmlSettings);
            form.Text = name;
            if (form.ShowDialog() != DialogResult.OK)
            {
                return false;
            }

            ApplicationData.SerializeXml(xmlSettings, FormSortGrids.XmlFileName);

            AutoSortGrids.AutomaticSort(commandData.Application.ActiveUIDocument.Document, new List<string> { xmlSettings.previouslySelectedSettings });

            AutoSortGrids.EnableDisableAutoSortGridsTrigger(commandData.Application.ActiveAddInId);

            return true;
        }
    }
}
