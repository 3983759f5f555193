using System;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Ac.Mui;
using Microsoft.VisualBasic;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    /// <summary>
    /// Helpers for the dialogs: placing a form at the mouse and checking typed values.
    /// </summary>
    public static class MyGUI
    {
        /// <summary>
        /// Puts the form's top left corner at the mouse, kept inside the screen's working area.
        /// </summary>
        public static void SetFormLocationByMouse(Form form)
        {
            Rectangle area = Screen.FromPoint(Cursor.Position).WorkingArea;
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(
                Math.Max(area.Left, Math.Min(Cursor.Position.X, area.Right - form.Width)),
                Math.Max(area.Top, Math.Min(Cursor.Position.Y, area.Bottom - form.Height)));
        }

        /// <summary>
        /// True when the text box holds a number from min to max with at most that many decimals;
        /// otherwise, when display is True, says why and puts the focus back in the box.
        /// </summary>
        public static bool CheckNumber(ref TextBox textBox, double min, double max, TriState display, int decimals)
        {
            double value;
            string message = null;
            if (!double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
            {
                message = Localization.GetString("messageValueIsNotNumber");
            }
            else if (value < min || value > max)
            {
                message = Localization.GetString("messageValueOutOfRange", min, max);
            }
            else if (Math.Round(value, decimals) != value)
            {
                message = Localization.GetString("messageTooManyDecimals", decimals);
            }
            return Report(textBox, message, display);
        }

        /// <summary>
        /// True when the text box holds a number written with a fraction, such as 1 1/2, 3/4 or
        /// 2.5; otherwise, when display is True, says why and puts the focus back in the box.
        /// </summary>
        public static bool CheckString(ref TextBox textBox, TriState display)
        {
            bool valid = Regex.IsMatch(textBox.Text, @"^\s*-?(\d+([.,]\d+)?(\s+\d+/[1-9]\d*)?|\d+/[1-9]\d*)\s*$");
            return Report(textBox, valid ? null : Localization.GetString("messageValueIsNotNumber"), display);
        }

        private static bool Report(TextBox textBox, string message, TriState display)
        {
            if (message == null)
            {
                return true;
            }
            if (display == TriState.True)
            {
                MessageBoxUtilities.ShowText(message);
                textBox.Focus();
                textBox.SelectAll();
            }
            return false;
        }
    }
}
