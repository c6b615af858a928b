using System.Drawing;
using System.Windows.Forms;

namespace Obneza.Generic
{
    /// <summary>
    /// A DataGridView that paints the selected rows in SelectBackColor and can number its rows.
    /// </summary>
    public class SDataGridViewEx : DataGridView
    {
        public int ColumnDeep { get; set; }

        public TreeView[] ColumnTreeView { get; set; }

        public bool DisplayRowNumber { get; set; }

        public Color SelectBackColor
        {
            get { return DefaultCellStyle.SelectionBackColor; }
            set { DefaultCellStyle.SelectionBackColor = value; }
        }

        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            base.OnRowPostPaint(e);
            if (DisplayRowNumber)
            {
                TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(), RowHeadersDefaultCellStyle.Font ?? Font,
                    new Rectangle(e.RowBounds.Left, e.RowBounds.Top, RowHeadersWidth, e.RowBounds.Height), ForeColor);
            }
        }
    }
}
