/*
 * Lets the user pick a calculation-standard folder from a normatives library and stores the choice
 * as the text parameter "Calculation Standard" on the document's Project Information.
 * GetNormativeLibraryPath builds the normatives folder path under a library root. GetDirectory
 * reads any stored value and can return it at once; otherwise it lists the folder's subfolders in
 * a FormShowData dialog and can write the pick back as a shared parameter. SetDirectory always
 * asks and always writes. The static _defaultNormative is shared state: GetDirectory sets it
 * before the dialog opens, and the after-shown handler reads it to put the cursor on the stored
 * folder.
 */
using System;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Utilities;
using PelreLia.Revit.BID.LorroZo.Common.Forms;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace PelreLia.Revit.BID.LorroZo.Common.Normatives
{
    public class CalculationStandard
    {
        /// <summary>
        /// Name of the normatives subfolder under a library root, taken from GlobalConstantsBid.
        /// </summary>
        static string _subFolder = GlobalConstantsBid.Global_Normatives;
        public static string CalculationStandard_ParameterName = "Calculation Standard";

        /// <summary>
        /// Last value read from the project parameter, or null when there is none. Each
        /// GetDirectory call resets it first.
        /// </summary>
        static string _defaultNormative = null;

        public static string GetNormativeLibraryPath(string libraryPath)
        {
            try {
                // Path.Combine throws on a null argument. The catch then logs the error and
                // returns null instead of a path.
                string libraryPathNormatives = Path.Combine(libraryPath, _subFolder);
                return libraryPathNormatives;
            }
            catch (Exception ex) {
                DebugUtilities.WriteLine(@" GetNormativeLibraryPath(Document document, string libraryPath)  ", ex);
                return null;
            }
        }

        public static bool SetDirectory(Document document, string libraryPathNormatives)
        {
            try {
                //Get definition or return null
                string definition = GetDirectory(document, libraryPathNormatives, false, true);
                // Null covers a cancelled dialog, a selection other than one row, and any caught
                // failure, and all of these report false.
                if ( definition != null ) {
                    return true;
                }
            }
            catch ( Exception ex ) {
                DebugUtilities.WriteLine(@" SetDirectory(Document document, string libraryPathNormatives)  ", ex);
                return false;
            }
            return false;
        }

        public static string GetDirectory(Document document, string libraryPathNormatives, bool returnProjectInformation, bool writeProjectInformation)
        {
            // This overload passes getOnlyExisting false, so it can go on to open the dialog.
            return GetDirectory(document, libraryPathNormatives, returnProjectInformation, writeProjectInformation, false);
        }

        public static string GetDirectory(Document document, string libraryPathNormatives, bool returnProjectInformation, bool writeProjectInformation, bool getOnlyExisting)
        {
            try {
                //Remove old settings
                _defaultNormative = null;

                //Seek for CalculationStandard in Project Information
                Parameter parameterNormative = ElementInfoCS.GetParameter(document.ProjectInformation, CalculationStandard_ParameterName);
                // The parameter is absent until a first write creates it, and then the stored
                // default stays null.
                if ( parameterNormative != null ) {
                    _defaultNormative = parameterNormative.AsString();
                }

                //Return default value
                if ( returnProjectInformation && _defaultNormative != null ) {
                    // With returnProjectInformation set, a stored value skips the dialog and is
                    // returned as it is.
                    return _defaultNormative;
                }

                //getOnlyExisting, return empty
                if ( getOnlyExisting ) {
                    // Reached when nothing is stored or returnProjectInformation is off; both
                    // cases give null here without listing folders.
                    return null;
                }

                //Open the Normatives Directory
                string[] directories = Directory.GetDirectories(libraryPathNormatives);
                DataTable sourceTable = new DataTable();
                sourceTable.Columns.Add("Directories");
                foreach ( var directory in directories ) {
                    string fileName = Path.GetFileName(directory);
                    // Subfolders whose names start with an underscore are left out of the list:
                    // "_Old" is hidden while "Main" is shown.
                    if ( fileName[0] != '_' ) {
                        sourceTable.Rows.Add(fileName);
                    }
                }

                //Sort
                sourceTable.DefaultView.Sort = "Directories";

                GC.Collect();

                //Create Form
                FormShowData form = new FormShowData(
                    sourceTable.DefaultView /*dataSource*/,
                    "Project Data - Get Folder" /*Caption*/,
                    DataGridViewSelectionMode.FullRowSelect,
                    new bool[] { true },
                    new int[] { 250 },
                    new string[] { "Directories" },
                    1,
                    new System.Drawing.Size(350, 300),
                    null);
                //Add Form AfterShow
                form.ShowDataAfterShown += GetDirectory_FormAfterShown;
                //Get Form Result
                form.ShowDialog();
                //Write DataGrid Result
                if ( form.DialogResult == DialogResult.OK ) {
                    // Only an OK close is honoured, and the selection must be exactly one row.
                    DataGridViewSelectedRowCollection selectedRows = form.dataGrid.SelectedRows;
                    if ( selectedRows != null && selectedRows.Count == 1 ) {
                        // This is the folder name only, not its full path, because the table holds
                        // Path.GetFileName results.
                        string value = selectedRows[0].Cells["Directories"].Value.ToString();

                        //Write To Project Information
                        if ( writeProjectInformation == true ) {
                            try {
                                // Builds a one-entry definition map: a text parameter named
                                // CalculationStandard_ParameterName, bound to the Project
                                // Information category, which is then passed to
                                // SharedParameters.CreateSharedParametersNew.
                                Dictionary<string, SharedParameters.Definition> parameterDefinitions = new Dictionary<string, SharedParameters.Definition>();
                                CategorySet categories = new CategorySet();
                                categories.Insert(document.Settings.Categories[BuiltInCategory.OST_ProjectInformation]);
                                SharedParameters.Definition definITionCalculationStandards = new SharedParameters.Definition(CalculationStandard_ParameterName, ParameterType.Text, categories, true);
                                parameterDefinitions.Add(CalculationStandard_ParameterName, definITionCalculationStandards);

                                //Create SharedParameters
                                SharedParameters.CreateSharedParametersNew(document, "CalculationStandard.txt", "CalculationStandard", parameterDefinitions, true, false);

                                //Assign Parameters
                                Utilities.Utilities.RegenerateDocument(document);
                                //Set Parameter Value to Project Information
                                ElementInfoCS.SetParameterValue(document.ProjectInformation, CalculationStandard_ParameterName, value);
                                // The document is regenerated after the parameter is created and
                                // again after its value is set. The value is set by name through
                                // ElementInfoCS, so the parameter must already exist at that
                                // point.
                                Utilities.Utilities.RegenerateDocument(document);
                            }
                            catch { }
                        }
                        // The empty catch above swallows any error during the write, so the chosen
                        // name is returned even if it was not stored.
                        return value;
                    }
                    else {
                        return null;
                    }
                }
                else {
                    return null;
                }
            }
            catch ( Exception ex ) {
                // Any other failure is logged and reported as null, for example a library folder
                // that Directory.GetDirectories cannot open.
                DebugUtilities.WriteLine(@" GetDirectory()  ", ex);
                return null;
            }
        }

        /// <summary>
        /// Runs once the dialog is visible. When a default is stored, it scans the rows and makes
        /// the first cell whose text equals that default the current cell, so the stored folder
        /// starts out highlighted. The inner catch skips rows whose cell cannot be read.
        /// </summary>
        static void GetDirectory_FormAfterShown(object sender, EventArgs e)
        {
            try {
                if ( _defaultNormative != null ) {
                    FormShowData formShowData = sender as FormShowData;
                    if ( formShowData != null ) {
                        foreach ( DataGridViewRow row in formShowData.dataGrid.Rows ) {
                            try {
                                string value = row.Cells["Directories"].Value.ToString();
                                // Exact, case-sensitive comparison with the stored parameter text.
                                if ( value == _defaultNormative ) {
                                    formShowData.dataGrid.CurrentCell = row.Cells["Directories"];
                                    break;
                                }
                            }
                            catch {
                            }
                        }
                    }
                }
            }
            catch ( Exception ex ) {
                DebugUtilities.WriteLine(@" GetDirectory_FormAfterShown(object sender, EventArgs e)  ", ex);
            }
        }
    }
}
