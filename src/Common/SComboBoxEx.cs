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
