using System;
using System.Collections.Generic;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config
{
    /// <summary>
    /// An ordered list of parameters: the parameters a configuration groups, numbers, sub-numbers
    /// and sorts by, or the parameters offered for them. The order of a sort list is the order of
    /// the sort keys.
    /// </summary>
    [Serializable]
    public class SMParameters : List<SMParameter>
    {
        public SMParameters()
        {
        }

        /// <summary>
        /// Appends the parameters that are not in the list yet (equal by ID), keeping their order.
        /// </summary>
        public void AddRangeIfNotContains(SMParameters parameters)
        {
            foreach (SMParameter param in parameters)
            {
                if (!this.Contains(param))
                {
                    this.Add(param);
                }
            }
        }

        /// <summary>
        /// Keeps only the parameters that are available, each replaced by the available instance
        /// of the same ID: a parameter read from a stored configuration then is the one the
        /// reader compares with (the predefined parameters are compared by reference) and has the
        /// current display name and existence.
        /// </summary>
        public void FixAndRemoveNonAvailable(SMParameters available)
        {
            for (int i = this.Count - 1; i >= 0; i--)
            {
                int index = available.IndexOf(this[i]);
                if (index < 0)
                {
                    this.RemoveAt(i);
                }
                else
                {
                    this[i] = available[index];
                }
            }
        }
    }
}
