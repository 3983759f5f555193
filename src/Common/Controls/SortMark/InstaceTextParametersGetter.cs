using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Common.Forms;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark
{
    public static class InstaceTextParametersGetter
    {
        /// <summary>
        /// Asks for a text parameter of the category's elements to write into: the writable text
        /// parameters of the elements, with the key name first (offered as a new parameter when
        /// the elements lack it). The caption titles the list (by default "select where to
        /// copy"), and a place other than 0, 0 puts it there. Null when cancelled.
        /// </summary>
        public static string GetTextParameter(Document document, Category category, string keyName, string caption, int x, int y)
        {
            List<string> names = SortMarkCommon.GetElementsByCategory(document, category)
                .SelectMany(e => e.Parameters.Cast<Parameter>())
                .Where(p => p.StorageType == StorageType.String && !p.IsReadOnly)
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
                form.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                form.Location = new System.Drawing.Point(x, y);
            }
            if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return null;
            }
            return form.SelectedId as string;
        }
    }
}
