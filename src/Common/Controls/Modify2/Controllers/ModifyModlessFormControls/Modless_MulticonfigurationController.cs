/*
 * Manages named configurations for a modeless element browser: saving, save-as, renaming and
 * deleting them. Each configuration name maps through GetFiles to a pair of files, a selection
 * file and a listing file. Saving fills that pair with copies of the currently open parameter and
 * grouping files from ApplicationData, then serializes the sort/filter state under the same name.
 * Rename and delete also pass the change to SortFilterController when singleCategory is set. After
 * a change, SetSavedConfiguration and SetConfigurationControls rebuild the saved-configuration
 * combo box, and most failures are only written to DebugUtilities.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Utilities;
using System.Xml.Serialization;
using System.IO;
using Ac;
using Ac.Mui;
using PelreLia.Revit.BID.LorroZo.Common.Controls.DataSerializations;
 

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers.ModifyModlessFormControls
{
    public class Modless_MulticonfigurationController : MultiConfigurationController2
    { 

        public Modless_MulticonfigurationController(string ConfigurationFolder) : base(ConfigurationFolder )
        {         

        }        
              
        /// <summary>
        /// Refresh the data we need
        /// </summary>
        public override void CloseDataRefresh()
        {
            // The null check is needed because SortFilterController may be unset. FromSelection is
            // cleared before any data is reloaded.
            if (SortFilterController != null)
            { 
                SortFilterController.FromSelection = false;
            }

            try
            {
                // The browser reloads its data, then the sort filter is reapplied through
                // whichever controller the browser currently holds, which need not be this one.
                // The empty catch drops any failure without a message.
                _elementBrowser.RefreshAllData(false);

                if (_elementBrowser.FormMultiConfigurationController != null && _elementBrowser.FormMultiConfigurationController.SortFilterController != null)
                {
                    _elementBrowser.FormMultiConfigurationController.SetSortFilter();
                }
            }
            catch {}
        }
         
        public override void SaveFileAs()
        { 
            // fileName stays null when the dialog is cancelled, so the IsNullOrEmpty test below
            // ends the method without touching any file. An OK with empty text ends it the same
            // way.
            string fileName = null;            

            FormGetValue getValure = new FormGetValue(_buttonSaveAs.Text, typeof(string),  Localization.GetString("messageEnterConfigurationName"));

            if (getValure.ShowDialog() == DialogResult.OK)
            {
                fileName = getValure.ReturnValue;
            }

            if (!string.IsNullOrEmpty(fileName))
            {
                string fullSelection = null;
                string fullListing = null;
                GetFiles(fileName, out fullSelection, out fullListing);

                // Only the selection file is tested. An existing name is reported to the user and
                // nothing is written.
                if (System.IO.File.Exists(fullSelection))
                {
                    Utilities.Utilities.ShowText(Localization.GetString("messageConfiguration001", new object[] { fileName }));
                    return;
                }
                //we have to get a copy of the already open settings..
                string currentParameterFile = ApplicationData.GetFileName(_selectedParametersFileName, ApplicationData.FileExistsAction.None);

                string currentGroupingFile = ApplicationData.GetFileName(_groupingFileName, ApplicationData.FileExistsAction.None);

                //set the new name in the current configuration
                ElementFilterSelected.SetConfigurationName(currentGroupingFile, fileName);
                _elementFilterSelected.ConfigurationName = fileName;

                InputOutputUtilities.CopyFile(currentParameterFile, fullSelection);

                InputOutputUtilities.CopyFile(currentGroupingFile, fullListing);

                // The sort/filter state is stored separately from the two copied files, keyed by
                // the configuration name.
                SerializeSortFilterController(fileName);

                if (SortFilterController != null)
                {
                    SortFilterController.FromSelection = false;
                }

                //select the saved configuration 
                _comboBoxSavedConfiguration.SelectedIndexChanged -= new EventHandler(comboBoxSavedConfiguration_SelectedIndexChanged);                

                SetSavedConfiguration(); 

                SetConfigurationControls();

                _comboBoxSavedConfiguration.SelectedIndexChanged += new EventHandler(comboBoxSavedConfiguration_SelectedIndexChanged);                
            }
        }
              

        /// <summary>
        /// Overwrites the selected configuration in place. With fewer than two entries in the list,
        /// or when the selected row's Value is DBNull, there is no named configuration to
        /// overwrite, so the call turns into SaveFileAs. For example, a list holding one entry
        /// gives Count 1, which leads to SaveFileAs.
        /// </summary>
        public override void SaveClick()
        {
            try
            {
                //what configuration is set
                if (_comboBoxSavedConfiguration.Items.Count < 2)
                {
                    SaveFileAs();
                    return;
                }

                // If the selected item is not a DataRowView, nothing is saved and the user sees no
                // message.
                DataRowView dataRowView = _comboBoxSavedConfiguration.SelectedItem as DataRowView;

                if (dataRowView != null)
                {
                    if (dataRowView["Value"] is DBNull)
                    {
                        SaveFileAs();
                        return;
                    }

                    string currentConfigurationFileName = dataRowView["Value"].ToString();

                    string fullSelection = null;
                    string fullListing = null;
                    GetFiles(currentConfigurationFileName, out fullSelection, out fullListing);

                    //clear out the to be used files
                    InputOutputUtilities.DeleteFile(fullSelection);
                    InputOutputUtilities.DeleteFile(fullListing);

                    //we have to get a copy of the already open settings..
                    string currentParameterFile = ApplicationData.GetFileName(_selectedParametersFileName, ApplicationData.FileExistsAction.None);
                    string currentGroupingFile = ApplicationData.GetFileName(_groupingFileName, ApplicationData.FileExistsAction.None);
                    //set the new name in the current configuration
                    ElementFilterSelected.SetConfigurationName(currentGroupingFile, currentConfigurationFileName);
                    InputOutputUtilities.CopyFile(currentParameterFile, fullSelection);
                    InputOutputUtilities.CopyFile(currentGroupingFile, fullListing);

                    // The key used here is the combo box's SelectedValue, while the file names
                    // come from the row's Value column.
                    SerializeSortFilterController(_comboBoxSavedConfiguration.SelectedValue.ToString());
                }

            }
            catch (Exception E)
            {
                DebugUtilities.WriteLine(" buttonSave_Click(object sender, EventArgs e)  ", E);
            }
        }
        

        /// <summary>
        /// Renaming writes fresh copies of the open settings under the new name and deletes the old
        /// pair; it does not move the old files. It returns early when the list has fewer than two
        /// entries or the selected row's Value is DBNull.
        /// </summary>
        public override void RenameClick()
        {
            try
            {
                if (_comboBoxSavedConfiguration.Items.Count < 2)
                {
                    return;
                }

                string currentConfigurationFileName = null;
                DataRowView dataRowView1 = _comboBoxSavedConfiguration.SelectedItem as DataRowView;

                if (dataRowView1["Value"] is DBNull)
                {
                    return;
                }

                currentConfigurationFileName = dataRowView1["Value"].ToString();

                string fileName = null;
                FormGetValue getValue = new FormGetValue(_buttonRename.Text, typeof(string), Localization.GetString("messageEnterConfigurationName"));

                if (getValue.ShowDialog() == DialogResult.OK)
                {
                    fileName = getValue.ReturnValue;
                }

                if (!string.IsNullOrEmpty(fileName))
                {
                    string fullSelection = null;
                    string fullListing = null;
                    GetFiles(fileName, out fullSelection, out fullListing);

                    // The duplicate check is skipped when the new name equals the old one ignoring
                    // case. For example, renaming "Walls" to "walls" goes ahead even though the
                    // selection file exists.
                    if (!string.Equals(fileName, currentConfigurationFileName, StringComparison.OrdinalIgnoreCase) && System.IO.File.Exists(fullSelection))
                    {
                        Utilities.Utilities.ShowText(Localization.GetString("messageConfiguration001", new object[] { fileName }));
                        return;
                    }

                    // GetFiles is called with the new name to check it is free, then with the old
                    // name to find the files to delete, then again with the new name for the copies.
                    GetFiles(currentConfigurationFileName, out fullSelection, out fullListing);

                    //clear out the to be used files
                    InputOutputUtilities.DeleteFile(fullSelection);
                    // The old pair is removed first. The new pair, resolved again below, then
                    // receives copies of the live parameter and grouping files.
                    InputOutputUtilities.DeleteFile(fullListing);

                    //we have to get a copy of the already open settings..
                    string currentParameterFile = ApplicationData.GetFileName(_selectedParametersFileName, ApplicationData.FileExistsAction.None);
                    string currentGroupingFile = ApplicationData.GetFileName(_groupingFileName, ApplicationData.FileExistsAction.None);
                    
                    //set the new name in the current configuration
                    ElementFilterSelected.SetConfigurationName(currentGroupingFile, fileName);

                    GetFiles(fileName, out fullSelection, out fullListing);
                    
                    InputOutputUtilities.CopyFile(currentParameterFile, fullSelection);
                    InputOutputUtilities.CopyFile(currentGroupingFile, fullListing);

                    // The sort/filter state is moved to the new name only when a single category
                    // is set.
                    if (SortFilterController != null && !string.IsNullOrEmpty(singleCategory))
                    {
                        SortFilterController.Rename(singleCategory, currentConfigurationFileName, fileName);
                    }

                    _elementFilterSelected.ConfigurationName = fileName;
 
                    //select the saved configuration 
                    _comboBoxSavedConfiguration.SelectedIndexChanged -= new EventHandler(comboBoxSavedConfiguration_SelectedIndexChanged);

                    //need to get this - after a move and rename there are issues                      
                    SetSavedConfiguration();
                    SetConfigurationControls();
                    _comboBoxSavedConfiguration.SelectedIndexChanged += new EventHandler(comboBoxSavedConfiguration_SelectedIndexChanged);
                }
            }
            catch (Exception E)
            {
                DebugUtilities.WriteLine(" buttonRename_Click(object sender, EventArgs e)  ", E);
            }
        }
        
        /// <summary>
        /// Returns when the selected row's Value is DBNull. If the selected item is not a
        /// DataRowView, deletion goes ahead using the combo text.
        /// </summary>
        public override void DeleteClick()
        {
            try
            {
                DataRowView dataRowView1 = _comboBoxSavedConfiguration.SelectedItem as DataRowView;

                if(dataRowView1 != null)
                { 
                if (dataRowView1["Value"] is DBNull)
                {
                    return;
                    }
                }

                int selectedIndex = _comboBoxSavedConfiguration.SelectedIndex;
                // The name is taken from the combo box's displayed text, not the Value column as
                // in SaveClick and RenameClick, so the files are found only if that text matches
                // the configuration name.
                string currentConfigurationFileName = _comboBoxSavedConfiguration.Text;

                string fullSelection = null;
                string fullListing = null;
                GetFiles(currentConfigurationFileName, out fullSelection, out fullListing);

                // Moving to the first entry happens before the files are deleted. The
                // SelectedIndexChanged handler is still attached in this method, so changing the
                // index raises it.
                _comboBoxSavedConfiguration.SelectedIndex = 0;

                //clear out the to be used files
                InputOutputUtilities.DeleteFile(fullSelection);
                InputOutputUtilities.DeleteFile(fullListing);


                if (SortFilterController != null && !string.IsNullOrEmpty(singleCategory))
                {
                    // The sort/filter entry for the deleted name is removed only when a single
                    // category is set.
                    SortFilterController.Delete(singleCategory, currentConfigurationFileName);
                }
                             
                
                SetSavedConfiguration();
                SetConfigurationControls();

                // After the list is rebuilt, the browser data is reloaded and the sort filter
                // reapplied.
                CloseDataRefresh();
            }
            catch (Exception E)
            {
                DebugUtilities.WriteLine(" buttonDelete_Click(object sender, EventArgs e)  ", E);
            }
        }
    }
}
