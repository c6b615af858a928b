/*
 * Tints a DateTimePicker while it has the focus: OnEnter saves the current background and applies
 * Getfocusbackcolor, and OnLeave restores the saved one. The two must pair up, or OnLeave restores
 * a stale colour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Obneza.Generic
{
    /// <summary>
    /// A DateTimePicker whose background turns Getfocusbackcolor while it has the focus.
    /// </summary>
    public class SDateTimerPickerUserEx : DateTimePicker
    {
        private Color leaveBackColor;

        public Color Getfocusbackcolor { get; set; }

        protected override void OnEnter(EventArgs e)
        {
            leaveBackColor = BackColor;
            // An unset (empty) colour leaves the background as it was.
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
