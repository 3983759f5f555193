/*
 * Runs interactive sort-mark numbering for one category and parameter of the active Revit
 * document. It collects the category's elements and resolves a configuration: first from data
 * stored on the project information element, then from a configuration file, then a new default.
 * The configuration is adapted to the parameters the elements actually have and shown in
 * FormSortMark for editing. On OK it is written back both to the project information element and
 * through configuration.Save(), and SMNumbering then processes the elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Gui;
using Ac.Gui.Forms;
using Ac.Mui;
using Microsoft.VisualBasic;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Forms;
using PelreLia.Revit.BID.LorroZo.ElementsFilter;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.ElementData;
using Autodesk.Revit.DB.Structure;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controllers;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.HellperClasses;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark
{
    public class SortMark
    {

        /// <summary>
        /// Overload that discards the sorted result list; the return rules and flow are those of
        /// the overload below.
        /// </summary>
        public static bool Sort(ExternalCommandData commandData, Category category, string parameterName, ref List<Element> sortElements, string defaultConfigurationPath = null, bool setFormLocationByMouse = false, bool setSortByLines = false)
        {
            List<Element> sorted;

            return Sort(commandData, category, parameterName, ref sortElements, out sorted, defaultConfigurationPath, setFormLocationByMouse,setSortByLines);
        }


        /// <summary>
        /// Returns false when the category has no elements, when the sort-mark parameter is missing
        /// after configuration, or when the dialog is not closed with OK. Returns true only after
        /// SMNumbering has run. A null sortElements is replaced by every element of the category,
        /// and because it is passed by ref the caller sees that list afterwards.
        /// </summary>
        public static bool Sort(ExternalCommandData commandData, Category category, string parameterName, ref List<Element> sortElements, out List<Element> sortedElements, string defaultConfigurationPath = null, bool setFormLocationByMouse = false, bool setSortByLines = false)
        {
            sortedElements = new List<Element>();

            // Closes any progress window still open, including one left running by an earlier call
            // that returned early after Start.
            FormProgressThread.Finish();

            FormProgressThread.Start(ConfigAppDomain.GetComponentDisplayName());

            FormProgressThread.ProgressStatus(Localization.GetString("messageReadingProject"));

            List<Element> elements = SortMarkCommon.GetElementsByCategory(commandData.Application.ActiveUIDocument.Document, category);

            if (elements.Count == 0)
            {
                Interaction.MsgBox("Elements not found.", MsgBoxStyle.OkOnly);

                return false;
            }

            SMConfig configuration = null;

            // Stored configurations are kept per category and parameter under the key from
            // SMConfig.GetName, so several setups can share one project information element.
            SMElementData smElementData = SMElementData.Load(commandData.Application.ActiveUIDocument.Document.ProjectInformation, SMConfig.ElementDataParameterName);
            string name = SMConfig.GetName(category.Name, parameterName);

            if (smElementData != null && smElementData.ContainsKey(name))
            {
                configuration = SMConfig.DeSerialize(smElementData[name], parameterName);
            }

            if (configuration == null)
            {
                configuration = SMConfig.Load(category.Name, parameterName, defaultConfigurationPath);
            }

            if(configuration == null)
            {
                configuration = new SMConfig(category.Name, parameterName);
            }

            // Sub-numbering and enums are forced on only for structural framing and structural
            // columns, and forced off for every other category, whatever the loaded configuration
            // held.
            if (category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming || category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralColumns)
            {
                configuration.EnableSubNumbering = true;
                configuration.EnableEnums = true;
            } else
            {
                configuration.EnableSubNumbering = false;
                configuration.EnableEnums = false;
            }

            // Shared parameters are created before the elements' parameters are collected and
            // before the check that the sort-mark parameter exists.
            SortMarkCommon.CreateSharedParameters(configuration, commandData.Application);

            SMParameters parms = SMParameterAnalizer.CollectParameters(configuration, elements);

            configuration.SetSortByLines(setSortByLines);

            // Uses the parameter set collected from all elements of the category, not only
            // sortElements.
            configuration.FixAndRemoveNonAvailableParams(parms);
            
            
            if (!configuration.PredefinedParameters.ParameterSortMark.Exists)
            {
                Interaction.MsgBox("SortMark parameter '" + configuration.PredefinedParameters.ParameterSortMark.InternalName + "' does not exists!", MsgBoxStyle.OkOnly);

                return false;
             }
                        
            if(sortElements==null)
            {
                sortElements = elements;
            }

            configuration.SetData(commandData);

            FormProgressThread.Finish();
                    
            // The third argument tells the form whether the caller's selection covers the whole
            // category; only the counts are compared.
            FormSortMark form = new FormSortMark(parms, ref configuration, sortElements.Count == elements.Count, sortElements.Count);

            form.SetFormLocationByMouse = setFormLocationByMouse;

            form.ShowDialog();            

            if (form.DialogResult != DialogResult.OK)
            {
                return false;
            }

            form.Close();

            ProgressUtilities.Show(Localization.GetString("messgeUpdatingProject"));

            if (smElementData == null)
            {
                smElementData = new SMElementData();
            }

            // Replaces any earlier entry under the same key, then saves the whole element data
            // back to the project information element.
            smElementData[name] = configuration.Serialize();
            smElementData.Save(commandData.Application.ActiveUIDocument.Document.ProjectInformation, SMConfig.ElementDataParameterName);

            configuration.Save();

            // Processes only sortElements, not the whole category, and returns the resulting list
            // through sortedElements.
            SMNumbering.SortMarkElements(sortElements, configuration, out sortedElements);    

            Progress.Hide();

            return true;

        }
    }
}
