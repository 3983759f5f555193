/*
 * Shares string settings through named data slots on the current AppDomain, so any code in that
 * domain can read them without passing objects around. SetValue and GetValue wrap SetData and
 * GetData and swallow failures. GetValue falls back to the caller's default when a slot is unset.
 * InitAppDomain seeds the language, help link, product and sub-product slots, hides the progress
 * cancel button and clears the active function. The other accessors read or change single slots,
 * and ShowHelp opens the stored help link.
 */
using System;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    public class ConfigAppDomain
    {


        /// <summary>
        /// Any exception is swallowed, so a failed write leaves the previous value (or none) in
        /// place with no signal to the caller.
        /// </summary>
        public static void SetValue(string code, string value)
        {
            try
            {
                AppDomain.CurrentDomain.SetData(code, value);
            }
            catch
            {


            }
        }
        /// <summary>
        /// Returns the slot's ToString(), so a non-string stored by other code comes back as text;
        /// an unset slot or an exception yields defaulValue, which may itself be null.
        /// </summary>
        public static string GetValue(string code, string defaulValue)
        {
            try
            {
                object obj = AppDomain.CurrentDomain.GetData(code);
                if (obj != null)
                {
                    return obj.ToString();
                }
                else
                {
                    return defaulValue;
                }
            }
            catch
            {
            }
            return defaulValue;
        }


        /// <summary>
        /// All steps share one try, so if one throws, the later ones (including clearing the active
        /// function) are skipped and only a debug line is written.
        /// </summary>
        public static void InitAppDomain(string LocalizationLanguage, string ApplicationData_Product, string ApplicationData_SubProduct, string HelpURL)
        {
            try
            {
                // langauge
                SetValue("PelreLiaRevitBidExtentions.LocalizationLanguage", LocalizationLanguage);

                // helplink
                SetValue("PelreLiaRevitBidExtentions.HelpURL", HelpURL);

                SetValue("ApplicationData_Product", ApplicationData_Product);
                SetValue("ApplicationData_SubProduct", ApplicationData_SubProduct);


                Ac.Gui.Forms.Progress.HideCancelButton();

                // actualfunction
                SetValue("PelreLiaRevitBidExtentions.ActiveFunction", "");

            }
            catch (System.Exception Error) // handle errors
            {
                Utilities.DebugUtilities.WriteLine(" InitAppDomain "  , Error);
            }
        }

        /// <summary>
        /// The display name is set even if the four-argument overload failed, because that overload
        /// never lets an exception escape.
        /// </summary>
        public static void InitAppDomain(string LocalizationLanguage, string ApplicationData_Product, string ApplicationData_SubProduct, string HelpURL, string ComponentDisplayName)
        {
            InitAppDomain(LocalizationLanguage,  ApplicationData_Product,  ApplicationData_SubProduct,  HelpURL);
            SetValue("PelreLiaRevitBidExtentions.ComponentDisplayName", ComponentDisplayName); 
        }

        public static void SetComponentName(string componentName)
        {
            SetValue("PelreLiaRevitBidExtentions.ComponentName", componentName);  

        }

        public static string GetComponentDisplayName()
        {
            return GetValue("PelreLiaRevitBidExtentions.ComponentDisplayName", "").ToString();
        }

        public static void SetActiveFunction(string value)
        {
            SetValue("PelreLiaRevitBidExtentions.ActiveFunction", value);
        }
        public static string GetActiveFunction()
        {
            return GetValue("PelreLiaRevitBidExtentions.ActiveFunction", "").ToString();
        }

        /// <summary>
        /// Callers get "tools4revit" when no component name has been set.
        /// </summary>
        public static string GetComponentName()
        {
            return GetValue("PelreLiaRevitBidExtentions.ComponentName", "tools4revit").ToString();
        }

        public static void ShowHelp()
        {
            try
            {

                //HelpURL
                string value = GetValue("PelreLiaRevitBidExtentions.HelpURL", null); 
                

                // A null default lets this check tell an unset link from an empty one; an empty
                // string is still passed to OpenLink.
                if (value != null)
                {
                    Ac.Gui.Controls.HttpLinkLauncher.OpenLink(value);
                }
                return;
            }
            catch (System.Exception Error) // handle errors
            {
                Utilities.DebugUtilities.WriteLine(" ShowHelp()  " , Error);
            }
        }


    }

}
