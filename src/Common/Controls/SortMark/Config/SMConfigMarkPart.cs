using System;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config
{
    /// <summary>
    /// One part of a composed mark: a fixed text, or the value of a parameter (the number, the
    /// sub-number, or a parameter of the element).
    /// </summary>
    [Serializable]
    public class SMConfigMarkPart
    {
        public enum PartType
        {
            Text = 0,
            Parameter = 1,
        }

        public PartType Type;
        public string Text;
        public SMParameter Parameter;

        public SMConfigMarkPart()
        {
        }

        public SMConfigMarkPart(string text)
        {
            Type = PartType.Text;
            Text = text;
        }

        public SMConfigMarkPart(SMParameter parameter)
        {
            Type = PartType.Parameter;
            Parameter = parameter;
        }
    }
}
