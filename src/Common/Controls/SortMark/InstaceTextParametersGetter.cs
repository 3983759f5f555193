using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Common.Forms;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark
{
    public static class InstaceTextParametersGetter
    {
        public static string tools4RevitSharedFile = PelreLia.Revit.BID.LorroZo.Utilities.SharedParameters.tools4RevitSharedFile;

        /// <summary>
        /// Asks for a text parameter of the category's elements to write into: the writable text
        /// parameters of the elements, with the key name first (offered as a new parameter when
        /// the elements lack it). The caption titles the list (by default "select where to
        /// copy"), and a place other than 0, 0 puts it there. Null when cancelled.
        /// </summary>
        public static string GetTextParameter(Document document, Category category, string keyName, string caption, int x, int y)
        {
            return GetParameter(document, category, keyName, ParameterType.Text, caption, x, y);
        }

        /// <summary>
        /// As GetTextParameter with the default caption, in the default place.
        /// </summary>
        public static string GetTextParameter(Document document, Category category, string keyName)
        {
            return GetTextParameter(document, category, keyName, null, 0, 0);
        }

        /// <summary>
        /// Asks for a writable parameter of the given type of the category's elements (for Text
        /// the text parameters), with the key name first; null when cancelled.
        /// </summary>
        public static string GetAllVisibleNotReadOnlyParameters(Document document, Category category, string keyName, ParameterType parameterType, string caption)
        {
            return GetParameter(document, category, keyName, parameterType, caption, 0, 0);
        }

        /// <summary>
        /// Asks for a writable parameter of the given type of the category's elements, with the
        /// key name first; a place other than 0, 0 puts the list there. Null when cancelled.
        /// </summary>
        public static string GetParameter(Document document, Category category, string keyName, ParameterType parameterType, string caption, int x, int y)
        {
            List<string> names = SortMarkCommon.GetElementsByCategory(document, category)
                .SelectMany(e => e.Parameters.Cast<Parameter>())
                .Where(p => !p.IsReadOnly && (parameterType == ParameterType.Text ? p.StorageType == StorageType.String : p.Definition.ParameterType == parameterType))
                .Select(p => p.Definition.Name)
                .Distinct().OrderBy(n => n).ToList();
            if (!string.IsNullOrEmpty(keyName))
            {
                names.Remove(keyName);
                names.Insert(0, keyName);
            }

            FormListSelector form = new FormListSelector(names.Select(n => new KeyValuePair<string, object>(n, n)).ToList());
            form.Text = string.IsNullOrEmpty(caption) ? Localization.GetString("globalCaptionSelectWhereToCopy") : caption;
            if (x != 0 || y != 0)
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Location = new System.Drawing.Point(x, y);
            }
            if (form.ShowDialog() != DialogResult.OK)
            {
                return null;
            }
            return form.SelectedId as string;
        }

        /// <summary>
        /// The parameters of the category's elements that hold values of the storage type, by
        /// name (the first element's parameter of each name); with the type parameters when
        /// includeTypeParameters is set.
        /// </summary>
        public static List<KeyValuePair<string, object>> GetAllVisibleInstanceParametersCalculateValue(Document document, Category category, StorageType storageType, bool includeTypeParameters)
        {
            List<Element> elements = SortMarkCommon.GetElementsByCategory(document, category);
            IEnumerable<Parameter> parameters = elements.SelectMany(e => e.Parameters.Cast<Parameter>());
            if (includeTypeParameters)
            {
                parameters = parameters.Concat(elements.Select(e => document.GetElement(e.GetTypeId())).Where(t => t != null)
                    .SelectMany(t => t.Parameters.Cast<Parameter>()));
            }
            return parameters.Where(p => p.StorageType == storageType)
                .GroupBy(p => p.Definition.Name)
                .OrderBy(g => g.Key)
                .Select(g => new KeyValuePair<string, object>(g.Key, g.First()))
                .ToList();
        }

        /// <summary>
        /// A double click in the parameter list selects the clicked row alone, which the form
        /// then accepts.
        /// </summary>
        public static void FormShowData_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView grid = sender as DataGridView;
            if (grid != null && e.RowIndex >= 0)
            {
                grid.ClearSelection();
                grid.Rows[e.RowIndex].Selected = true;
            }
        }
    }
}
