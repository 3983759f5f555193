using System;
using System.Windows.Forms;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.HellperClasses;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls
{
    /// <summary>
    /// Collects parameters of a configuration (group, number, sub-number or sort by): the
    /// parameters offered on the left, the chosen ones on the right, and for sorting the
    /// toleration below. The chosen parameters are written into the list given as
    /// SelectedParameters, which is the configuration's own list.
    /// </summary>
    public partial class SMParameterCollector : UserControl
    {
        public delegate void ParametersChangedEventHandler();

        /// <summary>
        /// Raised after the chosen parameters changed.
        /// </summary>
        public event ParametersChangedEventHandler ParametersChanged;

        private SMParameters _allParameters = new SMParameters();
        private SMParameters _selectedParameters = new SMParameters();
        private bool _haveToleration;

        public SMParameterCollector()
        {
            InitializeComponent();
        }

        public SMParameters AllParameters
        {
            get { return _allParameters; }
            set
            {
                _allParameters = value ?? new SMParameters();
                FillLists();
            }
        }

        public SMParameters SelectedParameters
        {
            get { return _selectedParameters; }
            set
            {
                _selectedParameters = value ?? new SMParameters();
                FillLists();
            }
        }

        /// <summary>
        /// Shows the toleration box (tbTolerance), in which numbers closer than it sort as equal.
        /// </summary>
        public bool HaveToleration
        {
            get { return _haveToleration; }
            set
            {
                _haveToleration = value;
                tlpTolerance.Visible = value;
            }
        }

        /// <summary>
        /// Lists the parameters by name; otherwise the chosen ones keep their order, which is the
        /// order of the sort keys.
        /// </summary>
        public bool Sorted
        {
            get { return myListBoxCollector.Sorted; }
            set { myListBoxCollector.Sorted = value; }
        }

        private void FillLists()
        {
            MyListBoxItems all = new MyListBoxItems();
            foreach (SMParameter param in _allParameters)
            {
                all.Add(param.ToListBoxItem());
            }
            MyListBoxItems selected = new MyListBoxItems();
            foreach (SMParameter param in _selectedParameters)
            {
                selected.Add(param.ToListBoxItem());
            }
            myListBoxCollector.SetItems(all, selected);
        }

        private void myListBoxCollector_ItemsChanged(object sender, EventArgs e)
        {
            _selectedParameters.Clear();
            foreach (MyListBoxItem item in myListBoxCollector.SelectedItems)
            {
                _selectedParameters.Add((SMParameter)item.Key);
            }
            if (ParametersChanged != null)
            {
                ParametersChanged();
            }
        }
    }
}
