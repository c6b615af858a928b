/*
 * Lays out a caption, a text box and an optional red asterisk in a single row, and exposes the
 * box's text, length, enabled, multiline and password settings as its own properties. The box
 * takes Getfocusbackcolor while it has focus and gets back its earlier colour when it loses focus.
 * Each setter that changes sizes or visibility calls PerformLayout, so OnLayout repositions the
 * three parts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Obneza.Generic
{
    /// <summary>
    /// A caption and a text box side by side; LableRightvisible shows a red "*" after the box to
    /// mark the field as required. The text box is public as textBox1.
    /// </summary>
    public class UserlabeltextboxEx : UserControl
    {
        public TextBox textBox1 = new TextBox();
        private readonly Label label1 = new Label();
        private readonly Label labelRight = new Label();
        /// <summary>
        /// The box's colour as it was on Enter, restored on Leave.
        /// </summary>
        private Color leaveBackColor;

        public UserlabeltextboxEx()
        {
            label1.AutoSize = true;
            label1.TextAlign = ContentAlignment.MiddleLeft;
            labelRight.Text = "*";
            labelRight.ForeColor = Color.Red;
            labelRight.AutoSize = true;
            labelRight.Visible = false;
            textBox1.Enter += delegate
            {
                // The colour is saved before it is changed, so Leave restores whatever colour the
                // box had, not a fixed default.
                leaveBackColor = textBox1.BackColor;
                if (!Getfocusbackcolor.IsEmpty)
                {
                    textBox1.BackColor = Getfocusbackcolor;
                }
            };
            textBox1.Leave += delegate { textBox1.BackColor = leaveBackColor; };
            Controls.AddRange(new Control[] { label1, textBox1, labelRight });
        }

        public string Labeltext
        {
            get { return label1.Text; }
            // The caption is auto-sized, so new text changes its width, and the box must move to
            // the right of it.
            set { label1.Text = value; PerformLayout(); }
        }

        public string Textbox
        {
            get { return textBox1.Text; }
            set { textBox1.Text = value; }
        }

        public int Maxlen
        {
            get { return textBox1.MaxLength; }
            set { textBox1.MaxLength = value; }
        }

        public bool Textboxenable
        {
            get { return textBox1.Enabled; }
            set { textBox1.Enabled = value; }
        }

        public bool Textboxmultiline
        {
            get { return textBox1.Multiline; }
            set { textBox1.Multiline = value; PerformLayout(); }
        }

        public bool Textboxpassword
        {
            get { return textBox1.UseSystemPasswordChar; }
            set { textBox1.UseSystemPasswordChar = value; }
        }

        public bool LableRightvisible
        {
            get { return labelRight.Visible; }
            set { labelRight.Visible = value; PerformLayout(); }
        }

        public Color Forecolor
        {
            get { return label1.ForeColor; }
            set { label1.ForeColor = value; }
        }

        public Color Getfocusbackcolor { get; set; }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // When the asterisk shows, 12 pixels on the right are kept for it and the box ends
            // before them.
            int right = labelRight.Visible ? 12 : 0;
            // Centres the caption against the single-line box height. For example, a box 21 high
            // and a caption 13 high give a top of (21 − 13) / 2 = 4. A caption taller than the box
            // is pinned at 0.
            label1.Location = new Point(0, Math.Max(0, (Math.Min(Height, textBox1.Height) - label1.Height) / 2));
            textBox1.Location = new Point(label1.Right + 3, 0);
            // The box starts 3 pixels after the caption and fills the rest of the width, but is
            // never narrower than 10 pixels.
            textBox1.Width = Math.Max(10, Width - textBox1.Left - right);
            if (textBox1.Multiline)
            {
                // Only a multiline box stretches to the control's full height; a single-line box
                // keeps its own height.
                textBox1.Height = Height;
            }
            // Puts the asterisk in the reserved strip, level with the caption.
            labelRight.Location = new Point(Width - right, label1.Top);
        }
    }
}
