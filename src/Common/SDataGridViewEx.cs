using System;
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

        private BindingSource boundSource;

        /// <summary>
        /// Binds the columns again when the grid's BindingSource gets another list (the designers
        /// bind to a DataTable type and the form sets the table later): Mono's grid binds its
        /// columns only when its own DataSource is set.
        /// </summary>
        protected override void OnDataSourceChanged(EventArgs e)
        {
            base.OnDataSourceChanged(e);
            if (boundSource != null && boundSource != DataSource)
            {
                boundSource.DataSourceChanged -= BoundSourceChanged;
                boundSource = null;
            }
            if (boundSource == null && DataSource is BindingSource)
            {
                boundSource = (BindingSource)DataSource;
                boundSource.DataSourceChanged += BoundSourceChanged;
            }
        }

        private void BoundSourceChanged(object sender, EventArgs e)
        {
            BindingSource source = boundSource;
            DataSource = null;
            DataSource = source;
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
