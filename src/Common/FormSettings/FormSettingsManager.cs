/*
 * Persists per-form window settings in one XML file, keyed by the form type's full name. A lazily
 * created single instance reads the whole dictionary from FormSettingsManager.xml on first access
 * and keeps it in memory. SaveFormData replaces one form's entry and immediately rewrites the file
 * through Dispose. LoadFormData applies a stored entry back to a form. Dispose releases nothing;
 * it only serializes, so repeated calls are harmless.
 */
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers.ModifyModlessFormControls;
using PelreLia.Revit.BID.LorroZo.Utilities;
using System;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace PelreLia.Revit.BID.LorroZo.Common.FormSettings
{
    /// <summary>
    /// Keeps window settings per form type in FormSettingsManager.xml. They are read once on first
    /// use and written back by Dispose, which each save calls.
    /// </summary>
    public class FormSettingsManager : IDisposable
    {
        // singleton
        private static FormSettingsManager _instance = null;
        /// <summary>
        /// Created without locking on first use by any of the static methods, which triggers the
        /// file read.
        /// </summary>
        private static FormSettingsManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FormSettingsManager();
                }
                return _instance;
            }
        }

        public SerializableDictionary<string, FormData> Items = new SerializableDictionary<string, FormData>();

        private FormSettingsManager()
        {            
            try
            {
                // If deserializing throws, Items keeps its initial empty dictionary; if it returns
                // null or another type, the as-cast gives null, which the check below replaces.
                this.Items = ApplicationData.DeserializeXml(this.Items.GetType(), "FormSettingsManager.xml") as SerializableDictionary<string, FormData>;
            }
            catch {
            }

            if (Items == null)
            {
                Items = new SerializableDictionary<string, FormData>();
            }

        }

        public void Dispose()
        {
            try {
                ApplicationData.SerializeXml(this.Items, "FormSettingsManager.xml");
            }
            catch(System.Exception Error) // handle errors
            {
                DebugUtilities.WriteLine(" Dispose()  ",Error);
            }
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="form"></param>
        public static void SaveFormData(Form form)
        {
            try
            {
                // Entries are keyed by type, so two instances of the same form class share one
                // entry and the last save wins.
                Instance.Items[form.GetType().FullName] = new FormData(form);
                Instance.Dispose();
            }
            catch(System.Exception Error) // handle errors
            {
                DebugUtilities.WriteLine(" SaveFormData(System.Windows.Forms.Form form)  " , Error);
            }
        }

        public static void LoadFormData(Form form)
        {
            try
            {
                // Forms with no saved entry, or a null one, keep their current layout.
                if (Instance.Items.ContainsKey(form.GetType().FullName))
                {
                    FormData fd = Instance.Items[form.GetType().FullName];
                    if (fd != null)
                    {
                        fd.SetData(form);
                    }
                }
            }
            catch(System.Exception Error) // handle errors
            {
                DebugUtilities.WriteLine(" LoadFormData(System.Windows.Forms.Form form)  ", Error);
            }
        }



        /// <summary>
        /// Forwards to the public Dispose, so disposing through the interface also writes the file.
        /// </summary>
        void IDisposable.Dispose()
        {
            try{


                Dispose();


        
            }catch(System.Exception Error) // handle errors
            {
                  DebugUtilities.WriteLine(" IDisposable.Dispose()  " , Error);
            }
        }
    }
}
