using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace PelreLia.Revit.BID.LorroZo.Common.Forms
{
    /// <summary>
    /// Checkbox cell drawn greyed while it is read-only, whether the cell, its row, its column or
    /// the whole grid is read-only. The grid already refuses edits of read-only cells.
    /// </summary>
    public class DataGridViewDisabledCheckBoxCell : DataGridViewCheckBoxCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // elementState carries the read-only state the grid works out for the cell, so it
            // also serves for shared rows.
            if ((elementState & DataGridViewElementStates.ReadOnly) == 0)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }

            // Background, border, selection and focus as usual; only the box itself is replaced.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle,
                paintParts & ~DataGridViewPaintParts.ContentForeground);

            if ((paintParts & DataGridViewPaintParts.ContentForeground) == 0)
            {
                return;
            }

            CheckState checkState = CheckState.Unchecked;
            if (formattedValue is CheckState)
            {
                checkState = (CheckState)formattedValue;
            }
            else if (formattedValue is bool && (bool)formattedValue)
            {
                checkState = CheckState.Checked;
            }

            CheckBoxState boxState = CheckBoxState.UncheckedDisabled;
            if (checkState == CheckState.Checked)
            {
                boxState = CheckBoxState.CheckedDisabled;
            }
            else if (checkState == CheckState.Indeterminate)
            {
                boxState = CheckBoxState.MixedDisabled;
            }

            // The box goes where the enabled cell would draw it; content bounds are relative to
            // the cell.
            Rectangle contentBounds = GetContentBounds(graphics, cellStyle, rowIndex);
            Point location = new Point(cellBounds.X + contentBounds.X, cellBounds.Y + contentBounds.Y);
            CheckBoxRenderer.DrawCheckBox(graphics, location, boxState);
        }
    }
}
