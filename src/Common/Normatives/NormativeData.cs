/*
 * Finds normative data files in a library folder and lets the user apply them to the project
 * through parameter-creator forms, or reads one PV_A file as a table of monthly values. The
 * constructor combines the library root with a normatives subfolder, and CalculationStandard
 * chooses the directory inside it for the current document. ManageData lists files with a given
 * name prefix, optionally filtered by CategoryId, and opens a wizard form inside a SubTransaction.
 * That subtransaction is committed on OK and rolled back otherwise. Init_PV_A builds an instance
 * holding a one-row table, which GetMonthValue then reads, and most methods log exceptions and
 * return null or Result.Failed instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Ac.Mui;

using PelreLia.Revit.BID.LorroZo.Common.Controls.DataReader;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Forms;
using PelreLia.Revit.BID.LorroZo.Utilities;

using Microsoft.VisualBasic;



using System.Data;


using ConfigCollections=PelreLia.Revit.BID.LorroZo.Common;
using System.Drawing;

namespace PelreLia.Revit.BID.LorroZo.Common.Normatives
{
    public class NormativeData
    {

        #region Defines

        /// <summary>
        /// Optional elements handed to the forms; when null, the forms are built without an element
        /// list.
        /// </summary>
        public List<Element> Elements;

        private ExternalCommandData _commandData;
        private Autodesk.Revit.DB.Document _document;
        private string _libraryPath;
        private string _libraryPathNormatives;

        /// <summary>
        /// Name prefix selecting the files that Init_PV_A loads for GetMonthValue.
        /// </summary>
        public static string PV_A_FileNamePrefix = "PV_A_";
        
        public static string CP_FileNamePrefix = "CP_";

        /// <summary>
        /// The value -1 disables the category filter in GetNormativeFilesDataTable. Any other value
        /// keeps only files whose parsed FileNameInfoData category has this integer value.
        /// </summary>
        public int CategoryId = -1;

        private string _subFolder = GlobalConstantsBid.Global_Normatives;

        /// <summary>
        /// Filled only by Init_PV_A and read by GetMonthValue; _PV_A_ParameterName is the stem of
        /// the month column names.
        /// </summary>
        private DataTable _dt_PV_A;
        string _PV_A_ParameterName;

        #endregion

        #region Constructors

        public NormativeData(ExternalCommandData commandData, string libraryPath)
        {
            _commandData = commandData;
            _document = _commandData.Application.ActiveUIDocument.Document;
            _libraryPath = libraryPath;

            //Normative Library
            _libraryPathNormatives = Path.Combine(_libraryPath, _subFolder);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns Result.Failed when no directory is chosen, when ProceedFiles fails or is
        /// cancelled, or when any exception is thrown; the exception is only logged.
        /// </summary>
        public Result ManageData(string filePrefix,string formCaption)
        {
            try
            {
                string dirNorm= CalculationStandard.GetDirectory(_document, _libraryPathNormatives, true, true);
                if (dirNorm != null)
                {
                    return ProceedFiles(dirNorm, filePrefix, formCaption);
                }
            }
            catch (Exception ex) { DebugUtilities.WriteLine(" ManageData()  ", ex); }
            return Result.Failed;
        }

        /// <summary>
        /// Returns null when the folder has no files, or on an exception before the table exists.
        /// Otherwise it returns a table with full path, file name and wizard step columns, which
        /// may have no rows. A relative dirNorm is resolved under the normatives folder; per
        /// Path.Combine, an absolute one is used as it stands.
        /// </summary>
        public DataTable GetNormativeFilesDataTable(string dirNorm,string filePrefix)
        {
            DataTable dt = null;            
            try
            {
                string dir = Path.Combine(_libraryPathNormatives, dirNorm);
                string[] files = Directory.GetFiles(dir);

                if (files.Length==0)
                {
                    return null;
                }

                dt = new DataTable();
                dt.Columns.Add("FullPath");
                dt.Columns.Add("Files");
                dt.Columns.Add("WizzardStep",typeof(string));

                foreach (string file in files)
                {
                    try
                    {
                        string fileName = Path.GetFileName(file);
                        // A file name shorter than the prefix makes Substring throw. The per-file
                        // catch below skips that file, as it does for names FileNameInfoData
                        // cannot parse.
                        if (fileName.Substring(0, filePrefix.Length) == filePrefix)
                        {
                            if (this.CategoryId != -1)
                            {
                                PelreLia.Revit.BID.LorroZo.Common.Controls.DataReaderData.FileNameInfoData info = PelreLia.Revit.BID.LorroZo.Common.Controls.DataReaderData.FileNameInfoData.Init(fileName);
                                if ((int)info.Category == CategoryId)
                                { dt.Rows.Add(file, fileName,GetWizzardStepName(fileName)); }
                            }
                            else { dt.Rows.Add(file, fileName, GetWizzardStepName(fileName)); }                            
                        }
                    }
                    catch { }
                }

                // Only DefaultView is sorted by file name; dt.Rows keep the order
                // Directory.GetFiles returned, which is the order ProceedFiles reads.
                dt.DefaultView.Sort = "Files";

                GC.Collect();
            }
            catch (Exception ex) { DebugUtilities.WriteLine(" GetDataTable(string dirNorm, string filePrefix)  ", ex); }
            return dt;
        }

        /// <summary>
        /// Выбор и обработка файла
        /// </summary>
        private Result ProceedFiles(string dirNorm,string filePrefix, string formCaption)
        {
            try
            {
                DataTable _dt = GetNormativeFilesDataTable(dirNorm, filePrefix);

                if (_dt == null || (_dt != null && _dt.Rows.Count == 0))
                {
                    MessageBox.Show(string.Format(Localization.GetString("messageFilesForNormativeNotFound"), dirNorm), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);


                    return Result.Failed;
                }

                // A Revit SubTransaction can only start inside an open Transaction, so the caller
                // must have one running. Everything the form changes is committed or rolled back
                // as one unit.
                SubTransaction tr = new SubTransaction(_document);

                tr.Start();

                try
                {
                    GeneralParameterCreatorFormWithWizzard form = null;

                    if (this.Elements == null)
                    {
                        form = new GeneralParameterCreatorFormWithWizzard(_commandData, Localization.GetString("globalCaptionProjectData"), _dt);
                    }
                    else
                    {
                        form = new GeneralParameterCreatorFormWithWizzard(_commandData, Localization.GetString("globalCaptionProjectData"), Elements, _dt);
                    }

                    form.dataReader.UseProjectInfoFilter = true;
                    form.dataReader.InsertOnlyYellowFieldsToConfigure = true;
                    // The reader gets the library root _libraryPath, not the normatives subfolder
                    // used to list the files.
                    form.dataReader.LibraryDirectory = _libraryPath;

                    if (_dt != null && _dt.Rows.Count > 0)
                    { form.dataReader.InitialFilePath = _dt.Rows[0]["FullPath"].ToString(); }

                    if (!string.IsNullOrEmpty(formCaption))
                    { form.Text = formCaption; }

                    form.CenterForm = true;

                    // Any result other than OK, including Cancel or closing the window, rolls the
                    // subtransaction back.
                    DialogResult res = form.ShowDialog();

                    if (res == DialogResult.OK)
                    {
                        tr.Commit();

                        return Result.Succeeded;
                    }
                    else
                    {
                        tr.RollBack();

                        return Result.Failed;
                    }
                }
                catch
                {
                    tr.RollBack();

                    return Result.Failed;
                }
            }
            catch (Exception ex) { DebugUtilities.WriteLine(" ProceedFiles(string dirNorm)  ", ex); }
            return Result.Failed;
        }

        /// <summary>
        /// Splits the file name at dots and returns the segment just before the first one starting
        /// with SN_, compared case-insensitively. Example: "A.B.SN_1.txt" gives A, B, SN_1, txt;
        /// SN_ is found at index 2, so "B" is returned. When no segment starts with SN_, or only
        /// the first does, segment 0 is returned.
        /// </summary>
        private string GetWizzardStepName(string file)
        {
            if (!string.IsNullOrEmpty(file))
            {
                string[] strArrCollection = file.Split('.');

                int sNumberPosition = 0;
                for (int counter = 0; counter < strArrCollection.Length; counter++)
                {
                    if (strArrCollection[counter].ToLower().StartsWith("SN_".ToLower()))
                    {
                        sNumberPosition = counter;
                        break;
                    }
                }

                if (sNumberPosition != 0)
                { sNumberPosition = sNumberPosition - 1; }

                return strArrCollection[sNumberPosition];
            }
            else
            { return "Undefined Step"; }
        }

        /// <summary>
        /// Handles a cell double-click in a DataGridView that has a FullPath column by opening the
        /// parameter-creator form on the clicked row's file inside a SubTransaction. On OK the
        /// changes are committed and the document is regenerated. If the form ran project-parameter
        /// creation, the current cell is also coloured light green.
        /// </summary>
        void ProceedFiles_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataGridView gd = sender as DataGridView;

                if (gd != null)
                {
                    SubTransaction tr = new SubTransaction(_document);

                    tr.Start();

                    try
                    {
                        GeneralParameterCreatorForm form = null;

                        if (this.Elements == null)
                        {
                            form = new GeneralParameterCreatorForm(_commandData, Localization.GetString("globalCaptionProjectData"));
                        }
                        else
                        {
                            form = new GeneralParameterCreatorForm(_commandData, Localization.GetString("globalCaptionProjectData"), Elements);
                        }

                        form.dataReader.UseProjectInfoFilter = true;
                        form.dataReader.InsertOnlyYellowFieldsToConfigure = true;
                        form.dataReader.LibraryDirectory = _libraryPath;

                        // A header double-click gives RowIndex -1, so the indexer throws inside
                        // the inner try, which rolls the subtransaction back.
                        form.dataReader.InitialFilePath = gd.Rows[e.RowIndex].Cells["FullPath"].Value.ToString();

                        DialogResult res = form.ShowDialog();

                        if (res == DialogResult.OK)
                        {
                            tr.Commit();

                            PelreLia.Revit.BID.LorroZo.Utilities.Utilities.RegenerateDocument(_document);

                            if (form.CreateProjectParametersRun)
                            {
                                gd.CurrentCell.Style.BackColor = System.Drawing.Color.LightGreen;
                            }
                        }
                        else
                        {
                            tr.RollBack();
                        }
                    }
                    catch
                    {
                        tr.RollBack();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns null unless the PV_A file for parameterName is found, reads in a good format and
        /// yields exactly one row. Failures are logged or silent and are never thrown to the
        /// caller.
        /// </summary>
        public static NormativeData Init_PV_A(ExternalCommandData _commandData,string _libraryLocation,string parameterName)
        {
            try
            {
                NormativeData _nData = new NormativeData(_commandData, _libraryLocation);

                _nData._PV_A_ParameterName = parameterName;

                _nData._dt_PV_A = _nData.GetDataTableByCalculationParameterName(PV_A_FileNamePrefix, _nData._PV_A_ParameterName);

                if (_nData._dt_PV_A == null)
                    return null;

                if (_nData._dt_PV_A.Rows.Count != 1)
                    return null;

                return _nData;
            }
            catch (Exception ex) { DebugUtilities.WriteLine(" Init_PV_A  ", ex); }
            return null;
        }

        /// <summary>
        /// Reads the column named by the stem plus the two-digit month: with stem "T" and month 3
        /// the column is "T03". The month is not range-checked, and a missing column or a cell that
        /// is not a boxed double throws. Valid only on an instance from Init_PV_A; otherwise
        /// _dt_PV_A is null.
        /// </summary>
        public double GetMonthValue(int month)
        {
            string propertyName = _PV_A_ParameterName + string.Format("{0:00}", month);

            double value= (double)this._dt_PV_A.Rows[0][propertyName];

            return value;
        }

        /// <summary>
        /// Returns null when no file is found, when the reader reports a bad format, when the table
        /// has no rows, or on an exception.
        /// </summary>
        public DataTable GetDataTableByCalculationParameterName(string fileGroupPrefix, string parameterName)
        {
            try
            {
                string filePath = GetFileNameByCalculationParameterName(fileGroupPrefix, parameterName);

                if (filePath == null)
                    return null;

                DataTable _dt = null;

                DataReaderData reader = new DataReaderData(_document, filePath);

                if (reader.goodFormat)
                    _dt = reader.ToDataTable(_document);
                 else
                    return null;

                if (_dt.Rows.Count == 0)
                    return null;

                return _dt;
            }
            catch (Exception ex) { DebugUtilities.WriteLine(" GetDataTableByCalculationParameterName(string fileGroupPrefix, string parameterName)  ", ex); }
            return null;
        }

        public string GetFileNameByCalculationParameterName(string fileGroupPrefix, string parameterName)
        {
            try
            {
                // Unlike ManageData, the root comes from
                // CalculationStandard.GetNormativeLibraryPath rather than _libraryPathNormatives,
                // and GetDirectory is called with an extra flag.
                string rootDirName = CalculationStandard.GetNormativeLibraryPath(_libraryPath);

                string dirNorm = CalculationStandard.GetDirectory(_document, rootDirName, true, true,true);

                if (dirNorm == null)
                    return null;

                string dir = Path.Combine(rootDirName, dirNorm);

                // Searches only *.txt files in the chosen directory, matching by group prefix and
                // parameter name.
                string filePath = DataReaderData.FileNameInfoData.GetFileNameByCalculationParameterName(dir, "*.txt",fileGroupPrefix, parameterName);

                return filePath;
            }
            catch (Exception ex) { DebugUtilities.WriteLine(" GetFileNameByCalculationParameterName(string parameterName)  ", ex); }
            return null;
        }

        /// <summary>
        /// Lets the user pick a subfolder of the normatives folder from a grid, with folders whose
        /// names begin with an underscore hidden. Returns the folder name only when the dialog
        /// closes with OK and exactly one row is selected, otherwise null.
        /// </summary>
        private string GetDirectory_00()
        {
            try
            {
                string[] dirs = Directory.GetDirectories(_libraryPathNormatives);

                DataTable _dt = new DataTable();
                _dt.Columns.Add("Directories");

                foreach (string dir in dirs)
                {
                    string dirName = Path.GetFileName(dir);

                    if (dirName[0] != '_')
                        _dt.Rows.Add(dirName);
                }

                _dt.DefaultView.Sort = "Directories";

                GC.Collect();

                FormShowData formData = new FormShowData(_dt.DefaultView, "Project Data - Get Folder", DataGridViewSelectionMode.FullRowSelect, new bool[] { true }, new int[] { 250 }, new string[] { "Directories" }, 1, new System.Drawing.Size(350, 300));
                formData.ShowDialog();

                if (formData.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    DataGridViewSelectedRowCollection selectedRows = formData.dataGrid.SelectedRows;
                    if ((selectedRows != null) && (selectedRows.Count == 1))
                    {
                        string _Directory = selectedRows[0].Cells["Directories"].Value.ToString();

                        return _Directory;
                    }
                }
            }
            catch (Exception ex) { DebugUtilities.WriteLine(" GetDirectory()  ", ex); }
            return null;
        }

        #endregion   
    }
}
