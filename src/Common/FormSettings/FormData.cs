/*
 * Holds a form's position, size, splitter distance and form-specific settings in public fields so
 * they can be stored and restored. The constructor that takes a Form captures these values.
 * SetData writes them back, first moving the stored position so the form fits on the primary
 * screen. Both directions find the splitter through GetSplitter, and they exchange extra settings
 * only with forms that implement ISettingsProvider.
 */
using Autodesk.Revit.UI;
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace PelreLia.Revit.BID.LorroZo.Common.FormSettings
{
	public class FormData
	{
	    public int X,Y;
		public int Height, Width, SplitterDistance;
        /// <summary>
        /// Filled only for forms that implement ISettingsProvider; otherwise it stays null.
        /// </summary>
        public SerializableDictionary<string, object> FormSpecificSettings;
		/// <summary>
		/// The empty constructor lets a serializer such as XmlSerializer create the object before
		/// it fills the fields.
		/// </summary>
		public FormData()
		{ 
		}
		public FormData(Form form)
		{
			X = form.Location.X;
			Y = form.Location.Y;
			Height = form.Height;
			Width = form.Width;

            SplitContainer sp = GetSplitter(form);
            if (sp != null)
            {            
			    // The distance stays 0 when the form has no splitter, and SetData skips a distance
			    // of 0.
			    SplitterDistance = sp.SplitterDistance;
            }

		    var settingsFormProvider = form as ISettingsProvider;
		    if (settingsFormProvider != null)
		    {
		        FormSpecificSettings = settingsFormProvider.Settings;
		    }
        }

        /// <summary>
        /// Returns the first SplitContainer among the form's direct children. Otherwise it returns
        /// a SplitContainer that is a direct child of a BidBrowser sitting two levels inside an
        /// ElementBrowser. Errors are logged and give null.
        /// </summary>
        private SplitContainer GetSplitter( Form form)
        {
            try
            {
                foreach (Control ctrl in form.Controls)
                {
                    if (ctrl is SplitContainer)
                    {
                        return ctrl as SplitContainer;
                    }
                    if (ctrl is PelreLia.Revit.BID.LorroZo.Common.Controls.ElementBrowser)
                    {
                        foreach (Control ctrl1 in ctrl.Controls)
                        {
                            foreach (Control ctrl2 in ctrl1.Controls)
                            {
                                if (ctrl2 is PelreLia.Revit.BID.LorroZo.Common.Controls.BidBrowser)
                                {
                                    foreach (Control ctrl3 in (ctrl2 as PelreLia.Revit.BID.LorroZo.Common.Controls.BidBrowser).Controls)
                                    {
                                        if (ctrl3 is SplitContainer)
                                        {
                                            return ctrl3 as SplitContainer;
                                        }
                                    }
                                }
                            }
                        }
                    }
               
                }
            }
            catch (Exception ex)
            {
                Utilities.DebugUtilities.WriteLine(" GetSplitter(System.Windows.Forms.Form form)  ", ex);
            }

            return null;
        }

		public void SetData(Form form)
		{
            // Negative coordinates are reset to 0 before the screen-edge check.
            if (X < 0)
            {
                X = 0;
            }

            if (Y < 0)
            {
                Y = 0;
            }


            int primaryScreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            int primaryScreenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            // Moves the form left or up so its right and bottom edges fit the primary screen: X =
            // 1800 with Width = 400 on a screen 1920 wide gives X = 1520.
            if (X + Width > primaryScreenWidth)
            {
                X = primaryScreenWidth - Width;
            }

            if (Y + Height > primaryScreenHeight)
            {
                Y = primaryScreenHeight - Height;
            }

			// Layout is suspended so the size, location and splitter changes are applied together.
			form.SuspendLayout();
            form.Size = new System.Drawing.Size(Width, Height);
            form.Location = new System.Drawing.Point(X, Y);
            SplitContainer sp = GetSplitter(form);
            if (sp != null && SplitterDistance > 0)
            {
                sp.SplitterDistance = SplitterDistance;
            }
            
            var settingsFormProvider = form as ISettingsProvider;
            if (settingsFormProvider != null)
            {
                // Assigned even when FormSpecificSettings is null.
                settingsFormProvider.Settings = FormSpecificSettings;
            }
			form.ResumeLayout();
		}
	}
}
