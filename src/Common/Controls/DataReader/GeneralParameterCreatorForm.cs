using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.DataReader
{
    /// <summary>
    /// Shows the parameters of a normative data file (name, type, value; the values the file
    /// leaves empty in yellow), or lets the user enter parameters when there is no file, and on OK
    /// creates the missing ones as shared parameters and fills them on the elements, or on the
    /// project information when there are none.
    /// </summary>
    public partial class GeneralParameterCreatorForm : Form
    {
        public DataReaderData dataReader;
        /// <summary>
        /// True when OK created parameters in the project.
        /// </summary>
        public bool CreateProjectParametersRun;

        private ExternalCommandData _commandData;
        private Document _document;
        private List<Element> _elements;
        private bool _instanceParameters = true;

        public GeneralParameterCreatorForm(ExternalCommandData commandData, string caption)
        {
            InitializeComponent();
            Localization.SetControlsText(this);
            _commandData = commandData;
            _document = commandData.Application.ActiveUIDocument.Document;
            dataReader = new DataReaderData(_document);
            Text = caption;
        }

        public GeneralParameterCreatorForm(ExternalCommandData commandData, string caption, List<Element> elements)
            : this(commandData, caption)
        {
            _elements = elements;
        }

        /// <param name="instanceParameters">False binds new parameters to the elements' types.</param>
        public GeneralParameterCreatorForm(ExternalCommandData commandData, string caption, List<Element> elements, bool instanceParameters)
            : this(commandData, caption, elements)
        {
            _instanceParameters = instanceParameters;
        }

        private void GeneralParameterCreatorForm_Load(object sender, EventArgs e)
        {
            DataTable table = CreateParametersTable();
            if (!string.IsNullOrEmpty(dataReader.InitialFilePath))
            {
                labelFileValue.Text = System.IO.Path.GetFileName(dataReader.InitialFilePath);
                FillParametersTable(table, _document, dataReader, dataReader.InitialFilePath);
                dataGridViewParameters.AllowUserToAddRows = false;
            }
            dataGridViewParameters.DataSource = table;
        }

        private void dataGridViewParameters_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            MarkYellowFields(dataGridViewParameters, dataReader);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            dataGridViewParameters.EndEdit();
            BindingContext[dataGridViewParameters.DataSource].EndCurrentEdit();
            CreateProjectParametersRun = ApplyParameters(_document, _elements, (DataTable)dataGridViewParameters.DataSource, _instanceParameters);
            DialogResult = DialogResult.OK;
            Close();
        }

        #region Shared with the wizard

        /// <summary>
        /// The table the dialogs edit: Name, Type (a ParameterType name), Value (as the file writes
        /// it) and Yellow (the file leaves the value empty).
        /// </summary>
        internal static DataTable CreateParametersTable()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Type", typeof(string));
            table.Columns.Add("Value", typeof(string));
            table.Columns.Add("Yellow", typeof(bool));
            return table;
        }

        /// <summary>
        /// Adds the file's parameters with the values of its first row; with the project
        /// information filter, of its first row whose values agree with those the project
        /// information has for the same parameters.
        /// </summary>
        internal static void FillParametersTable(DataTable table, Document document, DataReaderData settings, string filePath)
        {
            DataReaderData reader = new DataReaderData(document, filePath);
            if (!reader.goodFormat || reader.Rows.Count == 0)
            {
                MessageBox.Show(string.Format(Localization.GetString("messageFileFormatNotValid"), filePath), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            string[] row = reader.Rows[0];
            if (settings.UseProjectInfoFilter && document.ProjectInformation != null)
            {
                row = reader.Rows.FirstOrDefault(r => MatchesProjectInformation(document.ProjectInformation, reader, r)) ?? row;
            }
            for (int i = 0; i < reader.Names.Count; i++)
            {
                table.Rows.Add(reader.Names[i], reader.Types[i].ToString(), row[i], string.IsNullOrEmpty(row[i]));
            }
        }

        private static bool MatchesProjectInformation(Element projectInformation, DataReaderData reader, string[] row)
        {
            for (int i = 0; i < reader.Names.Count; i++)
            {
                Parameter parameter = projectInformation.get_Parameter(reader.Names[i]);
                if (parameter != null && parameter.StorageType == StorageType.String && !string.IsNullOrEmpty(parameter.AsString()) && parameter.AsString() != row[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Yellow for the values to give; with InsertOnlyYellowFieldsToConfigure the others are
        /// read-only. Name, Type and Yellow of a file's rows are read-only too.
        /// </summary>
        internal static void MarkYellowFields(DataGridView grid, DataReaderData settings)
        {
            if (grid.Columns.Contains("Yellow"))
            {
                grid.Columns["Yellow"].Visible = false;
            }
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow)
                {
                    continue;
                }
                DataRowView view = row.DataBoundItem as DataRowView;
                bool yellow = view != null && view["Yellow"] is bool && (bool)view["Yellow"];
                if (!grid.AllowUserToAddRows)
                {
                    row.Cells["Name"].ReadOnly = true;
                    row.Cells["Type"].ReadOnly = true;
                }
                if (yellow)
                {
                    row.Cells["Value"].Style.BackColor = Color.Yellow;
                }
                else if (settings.InsertOnlyYellowFieldsToConfigure && !grid.AllowUserToAddRows)
                {
                    row.Cells["Value"].ReadOnly = true;
                }
            }
        }

        /// <summary>
        /// Creates the parameters the targets (the elements, else the project information) lack,
        /// as shared parameters bound to the targets' categories, and writes the values given.
        /// True when parameters were created.
        /// </summary>
        internal static bool ApplyParameters(Document document, List<Element> elements, DataTable table, bool instanceParameters)
        {
            List<Element> targets = elements != null && elements.Count > 0 ? elements : new List<Element> { document.ProjectInformation };
            CategorySet categories = new CategorySet();
            foreach (Element target in targets)
            {
                if (target.Category != null)
                {
                    categories.Insert(target.Category);
                }
            }

            // Rows without a name or with a type that is no ParameterType name are left out.
            ParameterType parsed;
            List<DataRow> rows = table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && !string.IsNullOrEmpty(r["Name"] as string)
                && Enum.TryParse(r["Type"] as string, out parsed)).ToList();
            Dictionary<string, SharedParameters.Definition> definitions = new Dictionary<string, SharedParameters.Definition>();
            foreach (DataRow row in rows)
            {
                string name = (string)row["Name"];
                Element holder = instanceParameters ? targets[0] : ElementInfoCS.GetObjectTypeAsElement(targets[0]) ?? targets[0];
                if (holder.get_Parameter(name) == null && !definitions.ContainsKey(name))
                {
                    ParameterType type = (ParameterType)Enum.Parse(typeof(ParameterType), (string)row["Type"]);
                    definitions.Add(name, new SharedParameters.Definition(name, type, categories, BuiltInParameterGroup.PG_GENERAL, true, !instanceParameters));
                }
            }
            if (definitions.Count > 0)
            {
                SharedParameters.CreateSharedParametersNew(document, "GeneralParameters.txt", "BID", definitions, false);
                Utilities.Utilities.RegenerateDocument(document);
            }

            foreach (DataRow row in rows)
            {
                object value = DataReaderData.ToInternal((ParameterType)Enum.Parse(typeof(ParameterType), (string)row["Type"]), row["Value"] as string);
                if (value == null)
                {
                    continue;
                }
                foreach (Element target in targets)
                {
                    Element holder = instanceParameters ? target : ElementInfoCS.GetObjectTypeAsElement(target) ?? target;
                    Parameter parameter = holder.get_Parameter((string)row["Name"]);
                    if (parameter == null || parameter.IsReadOnly)
                    {
                        continue;
                    }
                    if (value is string)
                    {
                        parameter.Set((string)value);
                    }
                    else if (value is int)
                    {
                        parameter.Set((int)value);
                    }
                    else
                    {
                        parameter.Set((double)value);
                    }
                }
            }
            return definitions.Count > 0;
        }

        #endregion
    }
}
