using System;
using System.Collections.Generic;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config
{
    /// <summary>
    /// The composed marks of a configuration, one SMConfigMark per parameter written.
    /// </summary>
    [Serializable]
    public class SMMark : List<SMConfigMark>
    {
        public SMMark()
        {
        }

        /// <summary>
        /// The mark composed for the parameter; a new empty one is added when there is none.
        /// </summary>
        public SMConfigMark GetMark(SMParameter param)
        {
            foreach (SMConfigMark mark in this)
            {
                if (param.Equals(mark.Parameter))
                {
                    return mark;
                }
            }
            SMConfigMark newMark = new SMConfigMark(param);
            this.Add(newMark);
            return newMark;
        }

        /// <summary>
        /// A parameter part whose parameter is not available loses its parameter (the part keeps
        /// its place, so the parts still pair with the controls); the others get the available
        /// instance of the same ID.
        /// </summary>
        public void FixAndRemoveNonAvailable(SMParameters available)
        {
            foreach (SMConfigMark mark in this)
            {
                foreach (SMConfigMarkPart part in mark)
                {
                    if (part.Type == SMConfigMarkPart.PartType.Parameter && part.Parameter != null)
                    {
                        int index = available.IndexOf(part.Parameter);
                        part.Parameter = index < 0 ? null : available[index];
                    }
                }
            }
        }
    }
}
