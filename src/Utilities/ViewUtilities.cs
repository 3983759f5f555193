/*
 * Static helpers for Revit views, each of which swallows or logs its own exceptions instead of
 * passing them on. One makes the Rooms and MEP Spaces categories and their subcategories visible
 * in the active view. Another has views duplicated with detailing by sending the user's keyboard
 * shortcut to Revit a chosen number of times, while DuplicateWithDetailing does the same in a
 * single call through the API. The rest look up a view's assembly instance or a single view by
 * name and type, and return null when nothing fits.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Utilities;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using System;
using PelreLia.Revit.BID.LorroZo.Common.Serializations.KeyboardShortcuts;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using View = Autodesk.Revit.DB.View;

namespace PelreLia.Revit.BID.LorroZo.Utilities
{
    public class ViewUtilities
    {
        /// <summary>
        /// Works on the active view of the active document. Changes to a view need an open
        /// transaction in the Revit API, so without one the set calls throw and the view is left as
        /// it was.
        /// </summary>
        public static void SetFullVisibilityForCategory(ExternalCommandData commandData)
        {
            try
            {
                if ((commandData.Application.ActiveUIDocument.ActiveView.getVisibility(
                    commandData.Application.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OST_Rooms])) == false)
                {
                    // Each set call has its own try, so a category that cannot be changed does not
                    // stop the remaining categories and subcategories from being handled.
                    try
                    {
                        commandData.Application.ActiveUIDocument.ActiveView.setVisibility(
                                                                                           commandData
                                                                                              .Application
                                                                                              .ActiveUIDocument
                                                                                              .Document
                                                                                              .Settings
                                                                                              .Categories[
                                                                                                          BuiltInCategory.OST_Rooms],
                                                                                           true);
                    }
                    catch
                    {
                    }
                }

                if ((commandData.Application.ActiveUIDocument.ActiveView.getVisibility(
                    commandData.Application.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OST_MEPSpaces])) == false)
                {
                    try
                    {
                        commandData.Application.ActiveUIDocument.ActiveView.setVisibility(
                                                                                           commandData
                                                                                              .Application
                                                                                              .ActiveUIDocument
                                                                                              .Document
                                                                                              .Settings
                                                                                              .Categories[
                                                                                                          BuiltInCategory.OST_MEPSpaces],
                                                                                           true);
                    }
                    catch
                    {
                    }
                }

                Category cat = commandData.Application.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OST_Rooms];
                // Subcategories are handled on their own, because showing the parent category does
                // not switch on a subcategory that is hidden in the view.
                if (cat != null && cat.SubCategories != null && cat.SubCategories.Size > 0)
                {
                    foreach (Category item in cat.SubCategories)
                    {
                        if (item != null
                            && item.get_Visible(commandData.Application.ActiveUIDocument.ActiveView) == false)
                        {
                            try
                            {
                                item.set_Visible(commandData.Application.ActiveUIDocument.ActiveView, true);
                            }
                            catch
                            {
                            }
                        }
                    }
                }


                Category cat1 = commandData.Application.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OST_MEPSpaces];
                if (cat1 != null && cat1.SubCategories != null && cat1.SubCategories.Size > 0)
                {
                    foreach (Category item in cat1.SubCategories)
                    {
                        if (item != null
                            && item.get_Visible(commandData.Application.ActiveUIDocument.ActiveView) == false)
                        {
                            try
                            {
                                item.set_Visible(commandData.Application.ActiveUIDocument.ActiveView, true);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sheets are refused with a message. Otherwise the command is run through its keyboard
        /// shortcut, so no view is created if the user has assigned no shortcut to
        /// ID_DUPLICATE_WITH_DETAILING.
        /// </summary>
        public static void ViewDuplicateWithDetailing(UIApplication             uiApplication)
        {
            try
            {
                Autodesk.Revit.ApplicationServices.Application app   = uiApplication.Application;
                Document                                       doc   = uiApplication.ActiveUIDocument.Document;
                if (doc.ActiveView.ViewType == ViewType.DrawingSheet)
                {
                    Utilities.ShowText(Localization.GetString("message054"));
                    return;
                }
                

                RevitShortcuts shortcuts = RevitShortcuts.Init(app);
                if (shortcuts == null)
                {
                    string text = Localization.GetString("message053");
                    MessageBoxUtilities.ShowMessage1(text, MessageBoxIcon.Asterisk);
                    return;
                }
                // Only the first shortcut found is used; both a missing shortcut file and an empty
                // list lead to the same message.
                List<string>   resultShortcuts = shortcuts.GetShortcuts("ID_DUPLICATE_WITH_DETAILING");
                if (resultShortcuts.Count == 0)
                {
                    string text = Localization.GetString("message053");
                    MessageBoxUtilities.ShowMessage1(text, MessageBoxIcon.Asterisk);
                    return;
                }
                FormGetValue form = new FormGetValue(Localization.GetString("globalCaptionDuplicateWithDetailing"),
                                                     typeof (int),
                                                     Localization.GetString("globalCaptionNumberOfViews"));
                form.ShowDialog();
                if (form.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // Text that is not a number makes Convert throw, and the outer catch logs it.
                    // A count of zero or less sends nothing, and 3 sends the shortcut three times.
                    Int32 viewCount = Convert.ToInt32(form.tbValue.Text);
                    for (int i = 0; i < viewCount; i++)
                    {
                        SendKeys2Revit.Keys(resultShortcuts[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" ViewDuplicateWithDetailing(Autodesk.Revit.ApplicationServices.Application app) ", ex);
            }
        }

        /// <summary>
        /// Returns null for a null view, for a failed lookup, and when the element found is not an
        /// AssemblyInstance, since the as cast then gives null.
        /// </summary>
        public static AssemblyInstance GetAssemblyInstance(View view)
        {
            try
            {
                if (view == null) return null;
                Element element = ElementInfoCS.GetElement(view.Document, view.AssociatedAssemblyInstanceId);
                if (element != null)
                {
                    AssemblyInstance view1 = element as AssemblyInstance;
                    return view1;
                }
            }
            catch (Exception ex)
            {               
                DebugUtilities.WriteLine(" GetAssemblyInstance(View view)  ", ex);
            }

            return null;
        }

        /// <summary>
        /// Needs an open transaction, as it creates an element. The document is regenerated after
        /// duplicating so that the new view can be looked up by its id, and again after renaming.
        /// </summary>
        public static View DuplicateWithDetailing(View view,  string newName = null)
        {
            try
            {
                ElementId el         = view.Duplicate(ViewDuplicateOption.WithDetailing);
                DocumentManager.RegenerateDocument(view.Document);
          
                View       newView   = ElementInfoCS.GetElement(view.Document, el) as View;
                if (newName != null)
                {
                    // The rename has its own try, so a name Revit rejects, such as one already in
                    // use, leaves the duplicate under Revit's default name and it is still
                    // returned.
                    try
                    {
                        newView.Name = newName;
                    }
                    catch
                    {
                      
                    }
                }
                
                DocumentManager.RegenerateDocument(view.Document);

		        return newView;


            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" DuplicateWithDetailing(View view, string newName = null)  ", ex);
            }

            return null;
        }

        /// <summary>
        /// The view is returned only when exactly one view matches both type and name; none or
        /// several matches give null. Names are compared with ==, so the match is exact and
        /// case-sensitive.
        /// </summary>
        public static View GetView(Document document, string viewName, ViewType viewType)
        {
            try
            {
                List<Element> viewElms = FilteredElementCollectorUtilities.GetElementsOfClass(document, typeof(View));

                // Elements that are not views get ViewType.Undefined and a null name, so they can
                // only match a search for an Undefined type with a null name.
                var viewCollection = viewElms
                    .Select(item => new { item, v = item as View })
                    .Select(ps => new { ps, vt = ps.v != null ? ps.v.ViewType : ViewType.Undefined })
                    .Select(pst => new { pst, vn = pst.ps.v != null ? pst.ps.v.Name : null })
                    .Where(pstn => pstn.pst.vt == viewType && pstn.vn == viewName)
                    .Select(pstn => pstn.pst.ps.item)
                    .ToList();

                if (viewCollection.Count == 1)
                {
                    View workingView = viewCollection.FirstOrDefault() as View;

                    return workingView;
                }

            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" aaaa  ", ex);
            }

            return null;
        }
    }
}
