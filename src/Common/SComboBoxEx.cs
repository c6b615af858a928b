using System;
using System.Drawing;
using System.Windows.Forms;

namespace Obneza.Generic
{
    /// <summary>
    /// A ComboBox whose background turns Getfocusbackcolor while it has the focus.
    /// </summary>
    public class SComboBoxEx : ComboBox
    {
        private Color leaveBackColor;

        public Color BorderColor { get; set; }

        public Color Getfocusbackcolor { get; set; }

        /// <summary>
        /// Setting an item that is not in the list leaves the selection as it is, as Windows'
        /// ComboBox does (Mono's would clear it).
        /// </summary>
        public new object SelectedItem
        {
            get { return base.SelectedItem; }
            set
            {
                if (value == null || Items.IndexOf(value) >= 0)
                {
                    base.SelectedItem = value;
                }
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            leaveBackColor = BackColor;
            if (!Getfocusbackcolor.IsEmpty)
            {
                BackColor = Getfocusbackcolor;
            }
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            BackColor = leaveBackColor;
            base.OnLeave(e);
        }
    }
}
