using System;
using System.Drawing;
using System.Windows.Forms;

namespace Obneza.Generic
{
    /// <summary>
    /// A TextBox whose background turns Getfocusbackcolor while it has the focus.
    /// </summary>
    public class STextBoxEx : TextBox
    {
        private Color leaveBackColor;

        public Color BorderColor { get; set; }

        public Color Getfocusbackcolor { get; set; }

        /// <summary>
        /// Lets the box take numbers only (NumeralTextBox).
        /// </summary>
        public void Numeralization()
        {
            NumeralTextBox.Numeralization(this);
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
