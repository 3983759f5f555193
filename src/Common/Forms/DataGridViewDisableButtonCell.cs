using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace PelreLia.Revit.BID.LorroZo.Common.Forms
{
    /// <summary>
    /// Button cell that can be switched off: while Enabled is false it is drawn as a greyed button
    /// that does not show presses. Clicks still reach the grid's events, so handlers must ignore
    /// disabled cells themselves.
    /// </summary>
    public class DataGridViewDisableButtonCell : DataGridViewButtonCell
    {
        private bool enabledValue;

        public DataGridViewDisableButtonCell()
        {
            this.enabledValue = true;
        }

        public bool Enabled
        {
            get
            {
                return this.enabledValue;
            }
            set
            {
                this.enabledValue = value;
                // A shared cell (RowIndex -1) cannot be invalidated on its own.
                if (this.DataGridView != null && this.RowIndex >= 0)
                {
                    this.DataGridView.InvalidateCell(this);
                }
            }
        }

        /// <summary>
        /// The grid copies cells through Clone (row templates, shared rows), so Enabled is copied
        /// with them.
        /// </summary>
        public override object Clone()
        {
            DataGridViewDisableButtonCell cell = (DataGridViewDisableButtonCell)base.Clone();
            cell.enabledValue = this.enabledValue;
            return cell;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (this.enabledValue)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }

            if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
            {
                using (SolidBrush cellBackground = new SolidBrush(cellStyle.BackColor))
                {
                    graphics.FillRectangle(cellBackground, cellBounds);
                }
            }

            if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
            {
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            }

            // The button fills the cell inside its borders, as the enabled button does.
            Rectangle buttonArea = cellBounds;
            Rectangle buttonAdjustment = BorderWidths(advancedBorderStyle);
            buttonArea.X += buttonAdjustment.X;
            buttonArea.Y += buttonAdjustment.Y;
            buttonArea.Height -= buttonAdjustment.Height;
            buttonArea.Width -= buttonAdjustment.Width;

            ButtonRenderer.DrawButton(graphics, buttonArea, PushButtonState.Disabled);

            string text = formattedValue as string;
            if (!string.IsNullOrEmpty(text))
            {
                TextRenderer.DrawText(graphics, text, cellStyle.Font, buttonArea, SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }
    }
}
