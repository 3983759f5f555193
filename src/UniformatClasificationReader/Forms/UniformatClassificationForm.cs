using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.UniformatClasificationReader.Forms
{
    /// <summary>
    /// Picks a code from a classification file: a tab-separated text file, one row a line, of the
    /// level (1 for the top), the code, the title and the host category name the row is for (empty
    /// for all); without a library location the file is read from the Library folder
    /// beside the add-in. The rows of the selected element category (or all, for the "all" name) are shown;
    /// the chosen row's code is codeValue, and with its parent rows it gives SelectedRowCodes, one
    /// "level title n" key per level.
    /// </summary>
    public partial class UniformatClassificationForm : System.Windows.Forms.Form
    {
        ExternalCommandData _commandData;
        List<string[]> _rows = new List<string[]>();

        public string LevelTitleString;
        public bool isFlat;
        public string Column_Code = GlobalParameters.Column_Code;
        public string SelectedElementCategoryName;
        public string codeValue;
        public List<KeyValuePair<string, Category>> OpenedFileCategories = new List<KeyValuePair<string, Category>>();
        public List<KeyValuePair<string, string>> SelectedRowCodes = new List<KeyValuePair<string, string>>();

        public UniformatClassificationForm(ExternalCommandData commandData, string libraryLocation, string fileName)
        {
            InitializeComponent();
            _commandData = commandData;

            string folder = string.IsNullOrEmpty(libraryLocation) ? Path.Combine(Path.GetDirectoryName(typeof(UniformatClassificationForm).Assembly.Location), "Library") : libraryLocation;
            string path = Path.Combine(folder, fileName);
            if (File.Exists(path))
            {
                _rows = File.ReadAllLines(path).Where(l => l.Trim().Length > 0).Select(l => l.Split('\t')).Where(r => r.Length >= 3).ToList();
            }

            foreach (Category category in commandData.Application.ActiveUIDocument.Document.Settings.Categories)
            {
                if (_rows.Any(r => r.Length > 3 && r[3] == category.Name))
                {
                    OpenedFileCategories.Add(new KeyValuePair<string, Category>(category.Name, category));
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            dataGridViewCodes.Columns.Add("Code", Column_Code);
            dataGridViewCodes.Columns.Add("Title", GlobalParameters.Column_Title);
            dataGridViewCodes.Columns.Add("Category", GlobalParameters.Column_Category);
            foreach (string[] row in _rows)
            {
                string category = row.Length > 3 ? row[3] : "";
                if (SelectedElementCategoryName == GlobalParameters.All_CategoryName || category == "" || category == SelectedElementCategoryName)
                {
                    int index = dataGridViewCodes.Rows.Add(row[1], new string(' ', 2 * Math.Max(0, Level(row) - 1)) + row[2], category);
                    dataGridViewCodes.Rows[index].Tag = row;
                }
            }
        }

        private static int Level(string[] row)
        {
            int level;
            return int.TryParse(row[0], out level) ? level : 1;
        }

        /// <summary>
        /// Takes the chosen row: its code, and for the hierarchical mode the codes of the row and
        /// the rows above it of lower levels, each under its level's title.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (dataGridViewCodes.CurrentRow == null)
                return;
            string[] chosen = (string[])dataGridViewCodes.CurrentRow.Tag;
            codeValue = chosen[1];
            SelectedRowCodes.Clear();
            if (!isFlat)
            {
                int level = Level(chosen);
                for (int i = _rows.IndexOf(chosen); i >= 0 && level > 0; i--)
                {
                    if (Level(_rows[i]) == level)
                    {
                        SelectedRowCodes.Insert(0, new KeyValuePair<string, string>(GlobalParameters.GetLevelNameTitle(LevelTitleString, level), _rows[i][1]));
                        level--;
                    }
                }
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
