using System.Collections.Generic;
using System.Data;
using System.IO;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// The configurations shipped for a category: column files (NAME.xml) with their grouping
    /// files (grouping_NAME.xml) beside them, in the tools folder under
    /// DefaultConfigurations\&lt;category id&gt;.
    /// </summary>
    public class DefaultConfigurations
    {
        private int? _categoryId;

        /// <summary>
        /// A single category has default configurations; several have none.
        /// </summary>
        public void SetCategoryData(HashSet<ElementId> categories)
        {
            _categoryId = null;
            if (categories != null && categories.Count == 1)
            {
                foreach (ElementId id in categories)
                {
                    _categoryId = id.IntegerValue;
                }
            }
        }

        public void SetCategoryData(int categoryId)
        {
            _categoryId = categoryId;
        }

        /// <summary>
        /// Adds a row per default configuration: FullPath the column file, Files its name, Value
        /// empty, IsDefault true.
        /// </summary>
        public void AddDefaultConfigurations(ref DataTable configurations)
        {
            if (_categoryId == null)
            {
                return;
            }
            string folder = Path.Combine(ApplicationData.GetFileNameInToolsFolder("DefaultConfigurations", false), _categoryId.Value.ToString());
            if (!Directory.Exists(folder))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(folder, "*.xml"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                if (!name.StartsWith("grouping_"))
                {
                    configurations.Rows.Add(file, name, "", true);
                }
            }
        }
    }
}
