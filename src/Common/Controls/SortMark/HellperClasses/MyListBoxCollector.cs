using System;
using System.Windows.Forms;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.HellperClasses
{
    /// <summary>
    /// Two lists of MyListBoxItem: the items still available on the left and the items collected
    /// on the right. Add and Remove move the selected items across (double-click does too); Up
    /// and Down reorder the collected items when the lists are not sorted.
    /// </summary>
    public partial class MyListBoxCollector : UserControl
    {
        /// <summary>
        /// Raised after the collected items changed (moved across or reordered).
        /// </summary>
        public event EventHandler ItemsChanged;

        public MyListBoxCollector()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sorts both lists by their text; the order of the collected items then does not count,
        /// so Up and Down are disabled.
        /// </summary>
        public bool Sorted
        {
            get { return listBoxSelected.Sorted; }
            set
            {
                listBoxAll.Sorted = value;
                listBoxSelected.Sorted = value;
                buttonUp.Enabled = !value;
                buttonDown.Enabled = !value;
            }
        }

        /// <summary>
        /// Fills the lists: the collected items on the right and the other items on the left.
        /// </summary>
        public void SetItems(MyListBoxItems allItems, MyListBoxItems selectedItems)
        {
            listBoxAll.Items.Clear();
            listBoxSelected.Items.Clear();
            foreach (MyListBoxItem item in selectedItems)
            {
                listBoxSelected.Items.Add(item);
            }
            foreach (MyListBoxItem item in allItems)
            {
                if (!selectedItems.Contains(item))
                {
                    listBoxAll.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// The collected items in their order.
        /// </summary>
        public MyListBoxItems SelectedItems
        {
            get { return new MyListBoxItems(listBoxSelected.Items); }
        }

        private void Move(ListBox from, ListBox to)
        {
            if (from.SelectedItems.Count == 0)
            {
                return;
            }
            MyListBoxItems moved = new MyListBoxItems(from.SelectedItems);
            foreach (MyListBoxItem item in moved)
            {
                from.Items.Remove(item);
                to.Items.Add(item);
            }
            OnItemsChanged();
        }

        private void MoveSelected(int step)
        {
            int index = listBoxSelected.SelectedIndex;
            int newIndex = index + step;
            if (index < 0 || newIndex < 0 || newIndex >= listBoxSelected.Items.Count)
            {
                return;
            }
            object item = listBoxSelected.Items[index];
            listBoxSelected.Items.RemoveAt(index);
            listBoxSelected.Items.Insert(newIndex, item);
            listBoxSelected.SelectedIndex = newIndex;
            OnItemsChanged();
        }

        private void OnItemsChanged()
        {
            if (ItemsChanged != null)
            {
                ItemsChanged(this, EventArgs.Empty);
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            Move(listBoxAll, listBoxSelected);
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            Move(listBoxSelected, listBoxAll);
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            MoveSelected(-1);
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            MoveSelected(1);
        }
    }
}
