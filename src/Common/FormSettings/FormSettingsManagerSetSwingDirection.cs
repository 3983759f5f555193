/*
 * Remembers each dialog's saved window data, keyed by form type, in one XML file read and written
 * through ApplicationData. A lazily created single instance reads the file on first use of
 * SaveFormData or LoadFormData. Saving updates the in-memory dictionary and rewrites the whole
 * file, and loading applies a stored FormData to the form. Errors are logged through
 * DebugUtilities or ignored, never passed to the caller.
 */
using System;

using System.Windows.Forms;


using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.FormSettings
{
    /// <summary>
    /// Keeps dialog size and position per form type in one XML file, loaded once and written back
    /// by Dispose, which each save calls.
    /// </summary>
    class FormSettingsManagerSetSwingDirection : IDisposable
    {


        /// <summary>
        /// Created on the first call to SaveFormData or LoadFormData, so the file is read only once
        /// and later changes live in Items.
        /// </summary>
        private static FormSettingsManagerSetSwingDirection _instance;
        private static FormSettingsManagerSetSwingDirection Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FormSettingsManagerSetSwingDirection();
                }
                return _instance;
            }
        }

        public SerializableDictionary<string, FormData> Items = new SerializableDictionary<string, FormData>();



        private FormSettingsManagerSetSwingDirection()
        {
            try
            {
                // If deserializing throws, Items keeps the empty dictionary it was initialized
                // with.
                Items = ApplicationData.DeserializeXml(Items.GetType(), "FormSettingsManagerSetSwingDirection.xml") as SerializableDictionary<string, FormData>;
            }
            catch { }
            // The as cast or the deserializer can give null, and the null check keeps later
            // lookups and saves from failing on it.
            if (Items == null)
            {
                Items = new SerializableDictionary<string, FormData>();
            }
        }

        /// <summary>
        /// Nothing is released here; the instance stays usable afterwards, which lets SaveFormData
        /// call this on every save.
        /// </summary>
        public void Dispose()
        {
            try
            {
                ApplicationData.SerializeXml(Items, "FormSettingsManagerSetSwingDirection.xml");
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" Dispose()  ", ex);
            }
        }


        /// <summary>
        /// Keyed by the form's full type name, so each dialog class keeps exactly one entry and a
        /// later save overwrites the earlier one; Dispose then writes the file.
        /// </summary>
        public static void SaveFormData(Form form)
        {
            try
            {
                Instance.Items[form.GetType().FullName] = new FormData(form);
                // Writing at once keeps the saved settings even if the instance is never disposed.
                Instance.Dispose();
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" SaveFormData(System.Windows.Forms.Form form)  ", ex);
            }
        }

        public static void LoadFormData(Form form)
        {
            try
            {
                // A form with no saved entry is left unchanged.
                if (Instance.Items.ContainsKey(form.GetType().FullName))
                {
                    FormData formData = Instance.Items[form.GetType().FullName];
                    // A null entry can come from the file itself, so it is skipped.
                    if (formData != null)
                    {
                        formData.SetData(form);

                    }
                }
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" LoadFormData(System.Windows.Forms.Form form)  ", ex);
            }
        }
        /// <summary>
        /// Forwards to the public Dispose, which already catches its own errors.
        /// </summary>
        void IDisposable.Dispose()
        {
            try
            {
                Dispose();
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" IDisposable.Dispose()  ", ex);
            }
        }






    }

}
