using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.DataReader
{
    /// <summary>
    /// The parameter dialog as a wizard over several normative data files: the steps (one per
    /// file, "WizzardStep: Files") on the left, the parameters of the chosen one on the right. OK
    /// creates and fills the parameters of every step.
    /// </summary>
    public partial class GeneralParameterCreatorFormWithWizzard : Form
    {
        public DataReaderData dataReader;
        /// <summary>
        /// Centre the dialog on the screen.
        /// </summary>
        public bool CenterForm;
        public bool CreateProjectParametersRun;

        private Document _document;
        private List<Element> _elements;
        private DataTable _files;
        /// <summary>
        /// The parameters of each step by its file, read when the step is first shown.
        /// </summary>
        private Dictionary<string, DataTable> _steps = new Dictionary<string, DataTable>();

        /// <param name="files">The files of the steps: columns FullPath, Files and WizzardStep.</param>
        public GeneralParameterCreatorFormWithWizzard(ExternalCommandData commandData, string caption, DataTable files)
        {
            InitializeComponent();
            Localization.SetControlsText(this);
            _document = commandData.Application.ActiveUIDocument.Document;
            dataReader = new DataReaderData(_document);
            _files = files;
            Text = caption;
        }

        public GeneralParameterCreatorFormWithWizzard(ExternalCommandData commandData, string caption, List<Element> elements, DataTable files)
            : this(commandData, caption, files)
        {
            _elements = elements;
        }

        private void GeneralParameterCreatorFormWithWizzard_Load(object sender, EventArgs e)
        {
            if (CenterForm)
            {
                StartPosition = FormStartPosition.CenterScreen;
                CenterToScreen();
            }
            int initial = 0;
            foreach (DataRowView row in _files.DefaultView)
            {
                int index = listBoxSteps.Items.Add(new Step((string)row["FullPath"], row["WizzardStep"] + ": " + row["Files"]));
                if ((string)row["FullPath"] == dataReader.InitialFilePath)
                {
                    initial = index;
                }
            }
            if (listBoxSteps.Items.Count > 0)
            {
                listBoxSteps.SelectedIndex = initial;
            }
        }

        private DataTable GetStep(string filePath)
        {
            DataTable table;
            if (!_steps.TryGetValue(filePath, out table))
            {
                table = GeneralParameterCreatorForm.CreateParametersTable();
                GeneralParameterCreatorForm.FillParametersTable(table, _document, dataReader, filePath);
                _steps[filePath] = table;
            }
            return table;
        }

        private void listBoxSteps_SelectedIndexChanged(object sender, EventArgs e)
        {
            Step step = listBoxSteps.SelectedItem as Step;
            if (step != null)
            {
                dataGridViewParameters.EndEdit();
                dataGridViewParameters.DataSource = GetStep(step.FilePath);
            }
        }

        private void dataGridViewParameters_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            GeneralParameterCreatorForm.MarkYellowFields(dataGridViewParameters, dataReader);
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            if (listBoxSteps.SelectedIndex < listBoxSteps.Items.Count - 1)
            {
                listBoxSteps.SelectedIndex++;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            dataGridViewParameters.EndEdit();
            foreach (Step step in listBoxSteps.Items)
            {
                if (GeneralParameterCreatorForm.ApplyParameters(_document, _elements, GetStep(step.FilePath), true))
                {
                    CreateProjectParametersRun = true;
                }
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// A step of the list: its file and the text shown.
        /// </summary>
        private class Step
        {
            public string FilePath;
            private string _text;

            public Step(string filePath, string text)
            {
                FilePath = filePath;
                _text = text;
            }

            public override string ToString()
            {
                return _text;
            }
        }
    }
}
