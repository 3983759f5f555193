/*
 * Holds MyListBoxItem objects in a serializable list that can be filled from, and copied back
 * into, WinForms ListBox and ComboBox item collections. The constructors read a control's items or
 * its selection into the list. The ToListBoxItems and ToComboBoxItems methods replace a control's
 * collection with the list's contents, in list order. Lookup by key is a linear scan.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.HellperClasses
{
    [Serializable]
    public class MyListBoxItems : List<MyListBoxItem>
    {
        public MyListBoxItems()
        {
        }

        /// <summary>
        /// Every item in the collection must be a MyListBoxItem; the foreach cast throws
        /// InvalidCastException on any other object.
        /// </summary>
        public MyListBoxItems(ListBox.ObjectCollection listBoxItems)
        {
            foreach (MyListBoxItem item in listBoxItems)
            {
                base.Add(item);
            }
        }

        /// <summary>
        /// Copies only the items that are currently selected, in the order the selection collection
        /// reports them.
        /// </summary>
        public MyListBoxItems(ListBox.SelectedObjectCollection listBoxItems)
        {
            foreach (MyListBoxItem item in listBoxItems)
            {
                base.Add(item);
            }
        }

        public void Add(object key, string value)
        {
            MyListBoxItem item = new MyListBoxItem(key, value);
            base.Add(item);
        }

        /// <summary>
        /// Clears the target first, so afterwards the control holds exactly this list. The ref and
        /// non-ref overloads have the same effect because the collection is a reference type.
        /// </summary>
        public void ToListBoxItems(ref ListBox.ObjectCollection listBoxItems)
        {
            listBoxItems.Clear();

            foreach (MyListBoxItem item in this)
            {
                listBoxItems.Add(item);
            }
        }

        public void ToListBoxItems(ListBox.ObjectCollection listBoxItems)
        {
            listBoxItems.Clear();

            foreach (MyListBoxItem item in this)
            {
                listBoxItems.Add(item);
            }
        }

        /// <summary>
        /// On a SelectedObjectCollection, Clear and Add change which items the owning ListBox has
        /// selected, not the items it contains.
        /// </summary>
        public void ToListBoxItems(ref ListBox.SelectedObjectCollection listBoxItems)
        {
            listBoxItems.Clear();

            foreach (MyListBoxItem item in this)
            {
                listBoxItems.Add(item);
            }
        }

        public void ToListBoxItems(ListBox.SelectedObjectCollection listBoxItems)
        {
            listBoxItems.Clear();

            foreach (MyListBoxItem item in this)
            {
                listBoxItems.Add(item);
            }
        }

        public void ToComboBoxItems(ref ComboBox.ObjectCollection comboBoxItems)
        {
            comboBoxItems.Clear();

            foreach (MyListBoxItem item in this)
            {
                comboBoxItems.Add(item);
            }
        }

        /// <summary>
        /// Compares keys with Key.Equals and returns the first match, or null when no item has that
        /// key.
        /// </summary>
        public MyListBoxItem GetItem(object key)
        {
            foreach (MyListBoxItem item in this)
            {
                if (item.Key.Equals(key))
                {
                    return item;
                }
            }

            return null;
        }

        public void SetItem(object key, object value)
        {
            bool found = false;

            foreach (MyListBoxItem item in this)
            {
                if (item.Key.Equals(key))
                {
                    found = true;
                }
            }
        }
    }
}
