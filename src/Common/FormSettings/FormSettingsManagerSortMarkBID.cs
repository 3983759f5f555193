using System;
using System.Drawing;
using System.Windows.Forms;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.FormSettings
{
    /// <summary>
    /// Keeps the place and size of the sort-mark dialog per form type in
    /// FormSettingsManagerSortMarkBID.xml, loaded once and written back by Dispose, which each
    /// save calls.
    /// </summary>
    class FormSettingsManagerSortMarkBID : IDisposable
    {
        private static FormSettingsManagerSortMarkBID _instance;
        private static FormSettingsManagerSortMarkBID Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FormSettingsManagerSortMarkBID();
                }
                return _instance;
            }
        }

        public SerializableDictionary<string, Rectangle> Items = new SerializableDictionary<string, Rectangle>();

        /// <summary>
        /// A missing or unreadable settings file gives an empty dictionary.
        /// </summary>
        private FormSettingsManagerSortMarkBID()
        {
            try
            {
                Items = ApplicationData.DeserializeXml(Items.GetType(), "FormSettingsManagerSortMarkBID.xml", true) as SerializableDictionary<string, Rectangle>;
            }
            catch { }
            if (Items == null)
            {
                Items = new SerializableDictionary<string, Rectangle>();
            }
        }

        public void Dispose()
        {
            try
            {
                ApplicationData.SerializeXml(Items, "FormSettingsManagerSortMarkBID.xml");
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" Dispose()  ", ex);
            }
        }

        /// <summary>
        /// Keyed by the form's full type name, so a later save replaces the earlier one.
        /// </summary>
        public static void SaveFormData(Form form)
        {
            try
            {
                Instance.Items[form.GetType().FullName] = form.Bounds;
                Instance.Dispose();
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" SaveFormData(System.Windows.Forms.Form form)  ", ex);
            }
        }

        /// <summary>
        /// A form type with no saved entry keeps its designer place and size.
        /// </summary>
        public static void LoadFormData(Form form)
        {
            try
            {
                if (Instance.Items.ContainsKey(form.GetType().FullName))
                {
                    form.StartPosition = FormStartPosition.Manual;
                    form.Bounds = Instance.Items[form.GetType().FullName];
                }
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" LoadFormData(System.Windows.Forms.Form form)  ", ex);
            }
        }
    }
}
