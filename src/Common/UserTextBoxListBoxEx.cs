/*
 * The control shows a match list that it places in its own parent rather than inside itself, just
 * below its bottom edge, so the list can extend past the control's bounds. Typing rebuilds that
 * list from the rows of the bound DataTable. Enter, a click, or setting ReturnstringId all go
 * through Choose, which records the row and its id, writes the name into the box and raises
 * ValueChanged. The choosing flag stops Choose's own write to the box from reopening the list.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Obneza.Generic
{
    /// <summary>
    /// A text box that picks a row of its data source (Importdatasource): typing shows the rows
    /// whose Searchname, Searchno or Searchspell column contains the text in a list below it;
    /// choosing one shows its Searchname and raises ValueChanged. ReturnstringId is the chosen
    /// row's ReturnCol value; setting it chooses the row that has it (none when no row has it).
    /// </summary>
    public class UserTextBoxListBoxEx : UserControl
    {
        /// <summary>
        /// Public so forms can reach the inner box, for example to set focus or fonts.
        /// </summary>
        public TextBox textBox = new TextBox();
        private readonly ListBox listBox = new ListBox();
        private DataRow selectedRow;
        private string returnstringId;
        /// <summary>
        /// True only while Choose is writing the chosen name into textBox, so the TextChanged
        /// handler does not treat that write as typing.
        /// </summary>
        private bool choosing;

        public event EventHandler ValueChanged;

        public UserTextBoxListBoxEx()
        {
            textBox.Dock = DockStyle.Fill;
            listBox.Visible = false;
            listBox.DisplayMember = "Text";
            Controls.Add(textBox);
            // Only typing rebuilds the list; the text Choose writes is skipped because choosing is
            // set.
            textBox.TextChanged += delegate { if (!choosing) { ShowMatches(); } };
            textBox.KeyDown += delegate (object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Enter && listBox.Visible && listBox.Items.Count > 0)
                {
                    // Enter takes the highlighted item, or the first one when nothing is
                    // highlighted (SelectedIndex is -1), so typing a name and pressing Enter picks
                    // the top match.
                    Choose(((Item)listBox.Items[Math.Max(listBox.SelectedIndex, 0)]).Row);
                }
            };
            listBox.Click += delegate
            {
                if (listBox.SelectedItem != null)
                {
                    Choose(((Item)listBox.SelectedItem).Row);
                }
            };
        }

        public string BindingSourceFilterString { get; set; }

        public DataTable Datatablesearchbyall { get; set; }

        public bool Datavalidata { get; set; }

        public string DisplayText { get; set; }

        public bool DisplayTextAllTime { get; set; }

        public BindingSource Importdatasource { get; set; }

        public int Itemcount { get; set; }

        public bool Ontouchscreen { get; set; }

        public Color PlanColor { get; set; }

        public string ReturnCol { get; set; }

        public bool Searchbyall { get; set; }

        public string Searchname { get; set; }

        public string Searchno { get; set; }

        public string Searchspell { get; set; }

        public bool ShowList { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataRow SelectedRow
        {
            get { return selectedRow; }
        }

        public string ReturnstringId
        {
            get { return returnstringId; }
            set
            {
                // A null value, or one that no row's ReturnCol matches, leaves found null, so
                // Choose clears the box and the chosen row and still raises ValueChanged.
                DataRow found = null;
                foreach (DataRow row in Rows().Rows)
                {
                    if (value != null && Convert.ToString(row[ReturnCol]) == value)
                    {
                        found = row;
                        break;
                    }
                }
                Choose(found);
                // Runs after Choose, which set the id from the row (or null), so the getter
                // returns the value as given even when no row matched it.
                returnstringId = value;
            }
        }

        private DataTable Rows()
        {
            // With no data source, or a source that is not a DataTable, the result is an empty
            // table, so searching and setting ReturnstringId find nothing and do not fail.
            return (Importdatasource == null ? null : Importdatasource.DataSource) as DataTable ?? new DataTable();
        }

        private void ShowMatches()
        {
            string text = textBox.Text.Trim();
            listBox.Items.Clear();
            foreach (DataRow row in Rows().Rows)
            {
                // Rows marked deleted are never offered, and blank or whitespace-only text matches
                // nothing, so the list comes up empty and is hidden.
                if (row.RowState == DataRowState.Deleted || text.Length == 0)
                {
                    continue;
                }
                if (Contains(row, Searchname, text) || Contains(row, Searchno, text) || Contains(row, Searchspell, text))
                {
                    listBox.Items.Add(new Item(row, Convert.ToString(row[Searchname])));
                    // An Itemcount of 0 or less means no cap; otherwise the scan stops once that
                    // many matches are listed.
                    if (Itemcount > 0 && listBox.Items.Count >= Itemcount)
                    {
                        break;
                    }
                }
            }
            // The list is added to the parent the first time it is needed, because the parent is
            // not known when the constructor runs.
            if (listBox.Parent == null && Parent != null)
            {
                Parent.Controls.Add(listBox);
            }
            // The list shows between 1 and 8 rows before it scrolls, plus 4 pixels for the border.
            // For example, 13 matches with an ItemHeight of 15 give 8 × 15 + 4 = 124 pixels.
            listBox.SetBounds(Left, Bottom, Width, listBox.ItemHeight * Math.Max(1, Math.Min(listBox.Items.Count, 8)) + 4);
            listBox.Visible = listBox.Items.Count > 0;
            listBox.BringToFront();
        }

        private static bool Contains(DataRow row, string column, string text)
        {
            // A column name that is empty or missing from the table counts as no match, so any of
            // the three search columns can be left unset. The match is a case-insensitive
            // substring test.
            return !string.IsNullOrEmpty(column) && row.Table.Columns.Contains(column)
                && Convert.ToString(row[column]).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private void Choose(DataRow row)
        {
            choosing = true;
            selectedRow = row;
            returnstringId = row == null ? null : Convert.ToString(row[ReturnCol]);
            textBox.Text = row == null ? string.Empty : Convert.ToString(row[Searchname]);
            listBox.Visible = false;
            choosing = false;
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        private class Item
        {
            public Item(DataRow row, string text)
            {
                Row = row;
                Text = text;
            }

            public DataRow Row { get; private set; }

            public string Text { get; private set; }
        }
    }
}
