using PelreLia.Revit.BID.LorroZo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// A public class exists to compare two columns by default indexes.
    /// </summary>
    public class ListViewItemSorterForDefaultIndexes : IComparer<ListViewFieldsOrderListClass>
    {
        // This method is inherited from the IComparer interface.
        // It compares the two objects passed using the attribute value from xml as default for each column.
        public int Compare(ListViewFieldsOrderListClass index1, ListViewFieldsOrderListClass index2)
        {
            return index1.defaultIndex.CompareTo(index2.defaultIndex);
        }
    }

}
