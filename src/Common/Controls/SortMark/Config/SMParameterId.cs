using System;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config
{
    /// <summary>
    /// The identity of an SMParameter (see SMParameter.ID). Two ids are equal when their values
    /// are, so an id built again for the same parameter finds the same entry (SMEnums, hashing).
    /// </summary>
    [Serializable]
    public class SMParameterId
    {
        public string Value;

        public SMParameterId()
        {
        }

        public SMParameterId(string value)
        {
            Value = value;
        }

        public override bool Equals(object obj)
        {
            SMParameterId other = obj as SMParameterId;
            return other != null && other.Value == this.Value;
        }

        public override int GetHashCode()
        {
            return Value == null ? 0 : Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
