using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using PelreLia.Revit.BID.LorroZo.Common.Serializations;
using appData = PelreLia.Revit.BID.LorroZo.Utilities.ApplicationData;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers
{
    /// <summary>
    /// Keeps the browser's sort, tree filter and grid filter per category and configuration, as
    /// the XML file FOLDER\CATEGORY\CONFIGURATION.xml in the product's folder.
    /// </summary>
    public class SortFilterController2
    {
        /// <summary>
        /// True while the browser shows a selection: the stored sort and filter are not applied.
        /// </summary>
        public bool FromSelection { get; set; }

        protected string _folder;
        private List<KeyValue> _rowFilter = new List<KeyValue>();

        public SortFilterController2(string folder)
        {
            _folder = folder;
        }

        /// <summary>
        /// The browser's SetRowFilterEvent handler: keeps the filter of the chosen tree node
        /// (its fields and values up to the root), which Serialize stores.
        /// </summary>
        public void SetRowFilter(TreeNode node)
        {
            _rowFilter = new List<KeyValue>();
            for (TreeNode n = node; n != null; n = n.Parent)
            {
                BidBrowserTreeViewTag tag = n.Tag as BidBrowserTreeViewTag;
                if (tag != null)
                {
                    _rowFilter.Insert(0, new KeyValue(tag.FieldName, tag.FieldValue == null ? string.Empty : tag.FieldValue.ToString()));
                }
            }
        }

        /// <summary>
        /// Applies the stored sort and filter of the configuration to the browser: the node of the
        /// stored tree filter is selected and its rows are shown sorted and filtered. Nothing
        /// changes when none is stored.
        /// </summary>
        public void SetSortAndFilter(ref BidBrowserModify2 bidBrowser, string category, string file)
        {
            string fileName = GetFileName(category, file);
            if (!File.Exists(appData.GetFileName(fileName)))
            {
                return;
            }
            SortFilterData data = appData.DeserializeXml(typeof(SortFilterData), fileName) as SortFilterData;
            if (data == null)
            {
                return;
            }
            bidBrowser.RowFilter = data.RowFilter ?? new List<KeyValue>();
            bidBrowser.RowFilterGrid = data.RowFilterGrid ?? new List<KeyValue>();
            bidBrowser.Sort = data.Sort ?? new List<string>();
            _rowFilter = bidBrowser.RowFilter;
            bidBrowser.CollectUiData();
            bidBrowser.SetUiData();
        }

        /// <summary>
        /// Stores the browser's sort and grid filter with the kept tree filter.
        /// </summary>
        public void Serialize(string category, string file, BidBrowserModify2 bidBrowser)
        {
            SortFilterData data = new SortFilterData();
            data.RowFilter = _rowFilter;
            data.RowFilterGrid = bidBrowser.RowFilterGrid;
            data.Sort = bidBrowser.Sort;
            Directory.CreateDirectory(Path.GetDirectoryName(appData.GetFileName(GetFileName(category, file))));
            appData.SerializeXml(data, GetFileName(category, file));
        }

        /// <summary>
        /// Renames the stored sort and filter of a renamed configuration.
        /// </summary>
        public void Rename(string category, string oldName, string newName)
        {
            string oldFile = appData.GetFileName(GetFileName(category, oldName + ".xml"));
            string newFile = appData.GetFileName(GetFileName(category, newName + ".xml"), true);
            if (File.Exists(oldFile))
            {
                File.Move(oldFile, newFile);
            }
        }

        /// <summary>
        /// Deletes the stored sort and filter of a deleted configuration.
        /// </summary>
        public void Delete(string category, string name)
        {
            appData.GetFileName(GetFileName(category, name + ".xml"), true);
        }

        private string GetFileName(string category, string file)
        {
            return Path.Combine(_folder, category ?? string.Empty, file);
        }

        /// <summary>
        /// The stored sort and filter.
        /// </summary>
        public class SortFilterData
        {
            public List<KeyValue> RowFilter;
            public List<KeyValue> RowFilterGrid;
            public List<string> Sort;
        }
    }
}
