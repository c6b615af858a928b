// Stand-in for Sybase DataWindow .NET's DataWindowControl, the control that shows data laid out on
// a PowerBuilder template (.psr, or an object of a .pbl library). There is no engine and no
// template here: the control shows the rows it is given in a plain grid (a column for each item
// name set), and the texts set on the template's objects ("name.text") in a box above it. Asked
// for a template object's layout, it answers with its own: visible, its font, its width.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Sybase.DataWindow
{
    public enum DataWindowScrollBars
    {
        None,
        Horizontal,
        Vertical,
        Both
    }

    public class DataWindowControl : UserControl
    {
        private readonly DataTable rows = new DataTable();
        private readonly DataGridView grid = new DataGridView();
        private readonly Label texts = new Label();
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private DataWindowScrollBars scrollBars = DataWindowScrollBars.Both;

        public DataWindowControl()
        {
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.RowHeadersVisible = false;
            grid.DataSource = rows;
            texts.Dock = DockStyle.Top;
            texts.AutoSize = true;
            Controls.Add(grid);
            Controls.Add(texts);
        }

        public string DataWindowObject { get; set; }

        public string LibraryList { get; set; }

        public Icon Icon { get; set; }

        public DataWindowScrollBars ScrollBars
        {
            get { return scrollBars; }
            set
            {
                scrollBars = value;
                grid.ScrollBars = (System.Windows.Forms.ScrollBars)(int)value;
            }
        }

        public void SetProperty(string propertyName, string propertyValue)
        {
            properties[propertyName] = propertyValue;
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, string> property in properties)
            {
                if (property.Key.EndsWith(".text", StringComparison.OrdinalIgnoreCase))
                {
                    text.AppendLine(property.Value);
                }
            }
            texts.Text = text.ToString();
        }

        /// <summary>
        /// The value set, else the stand-in's own layout for an object's visible, Font.Face,
        /// Font.Height (negative points) and Width; "!" (PowerBuilder's answer for an unknown
        /// property) for anything else.
        /// </summary>
        public string GetProperty(string propertyName)
        {
            string value;
            if (properties.TryGetValue(propertyName, out value))
            {
                return value;
            }
            string name = propertyName.Substring(propertyName.IndexOf('.') + 1);
            switch (name.ToLowerInvariant())
            {
                case "visible":
                    return "1";
                case "font.face":
                    return Font.Name;
                case "font.height":
                    return "-" + (int)Math.Round(Font.SizeInPoints);
                case "width":
                    return Width.ToString();
                case "text":
                    return string.Empty;
            }
            return "!";
        }

        public void Reset()
        {
            rows.Rows.Clear();
        }

        /// <summary>
        /// Inserts an empty row before the row given (1-based; 0 appends) and returns its number.
        /// </summary>
        public int InsertRow(int row)
        {
            DataRow newRow = rows.NewRow();
            if (row <= 0 || row > rows.Rows.Count)
            {
                rows.Rows.Add(newRow);
                return rows.Rows.Count;
            }
            rows.Rows.InsertAt(newRow, row - 1);
            return row;
        }

        public int SetItemString(int row, string column, string value)
        {
            return SetItem(row, column, value);
        }

        public int SetItemDecimal(int row, string column, decimal value)
        {
            return SetItem(row, column, value);
        }

        private int SetItem(int row, string column, object value)
        {
            if (!rows.Columns.Contains(column))
            {
                rows.Columns.Add(column, typeof(object));
                grid.DataSource = null;
                grid.DataSource = rows;
            }
            rows.Rows[row - 1][column] = value;
            return 1;
        }

        /// <summary>
        /// Sorts by the template's sort criteria; without a template there are none, so the rows
        /// keep their order.
        /// </summary>
        public int Sort()
        {
            return 1;
        }

        public void SetRedrawOff()
        {
            SuspendLayout();
        }

        public void SetRedrawOn()
        {
            ResumeLayout();
        }
    }
}
