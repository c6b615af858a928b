/*
 * An on-screen keyboard control whose keys are Labels. Each key's Click, MouseDown, MouseUp and
 * MouseLeave events go to one shared handler per event, and that handler tells the keys apart by
 * sender and its Text. A click first focuses InputText when one is set. It then turns the key into
 * SendKeys input, clears a text box, or presses the enclosing form's cancel button. MouseDown
 * paints the key in a darker shade of the control's background and sets isClick. MouseUp, or
 * MouseLeave while isClick is set, restores the flat look.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Obneza.Generic;

namespace Obneza.Meal
{
    public partial class MealSoftKeybord : UserControl
    {
        #region 变量定义
        private Color m_NumColor;
        private Color m_CharColor;
        public string SFrmName = "";
        private Color mBackColor = Color.White;
        /// <summary>
        /// White means the pressed shade is not computed yet. GetDarkerColor never returns white,
        /// because each channel is at most 156, so the shade is computed on the first press only.
        /// BackColor changes made after that press do not change it.
        /// </summary>
        private Color mNewBackColor = Color.White;
        private bool mUpDownVisible;
        private STextBoxEx mInputText;
        private Form mTheParentForm; // 当前子窗体所处的父窗体
        /// <summary>
        /// Shared by all keys: MouseDown sets it, and MouseUp or MouseLeave clears it. MouseLeave
        /// therefore restores only a key that is being held.
        /// </summary>
        private bool isClick;
        #endregion

        public MealSoftKeybord()
        {
            InitializeComponent();
        }

        #region 属性设置
        /// <summary>
        ///  数字部分的颜色
        /// </summary>
        [Description("数字部分的颜色")]
        public Color NumColor
        {
            get { return m_NumColor; }
            set { m_NumColor = value; }
        }

        /// <summary>
        /// 字母部分的颜色
        /// </summary>
        [Description("字母部分的颜色")]
        public Color CharColor
        {
            get { return m_CharColor; }
            set
            {
                m_CharColor = value;
                // Keys are transparent, so this colour shows through them. It also feeds the
                // pressed shade, but only if set before the first key press.
                this.BackColor = m_CharColor;
            }
        }

        public bool UpDownVisible
        {
            get { return mUpDownVisible; }
            set { mUpDownVisible = value; }
        }

        public STextBoxEx InputText
        {
            get { return mInputText; }
            set { mInputText = value; }
        }

        public Form TheParentForm
        {
            get { return mTheParentForm; }
            set { mTheParentForm = value; }
        }
        #endregion

        #region 事件处理
        private void miniKey_Click(object sender, EventArgs e)
        {
            // SendKeys types into whichever control has focus, so the target box must get focus
            // before anything is sent.
            if (this.mInputText != null)
                this.mInputText.Focus();
            Label btn = sender as Label;
            clsIme.SetIme(this);
            // Special keys are matched by trimmed label text. Editing a label's Text in the
            // designer therefore changes what the key does. 清除 and 退出 never reach SendKeys.
            if (btn.Text.Trim() == "空格键")
                SendKeys.Send(" ");
            else if (btn.Text.Trim() == "回退")
                SendKeys.Send("{BACKSPACE}");
            else if (btn.Text.Contains("←┘"))
                SendKeys.Send("{ENTER}");
            else if (btn.Text.Contains("输入法"))
                SendKeys.Send("+^");
            else if (btn.Text.Trim() == "↑")
                SendKeys.Send("{UP}");
            else if (btn.Text.Trim() == "↓")
                SendKeys.Send("{DOWN}");
            else if (btn.Text.Trim() == "←")
                SendKeys.Send("{LEFT}");
            else if (btn.Text.Trim() == "→")
                SendKeys.Send("{RIGHT}");
            else if (btn.Text.Trim() == "PageUp")
                SendKeys.Send("{PGUP}");
            else if (btn.Text.Trim() == "PageDown")
                SendKeys.Send("{PGDN}");
            else if (btn.Text.Trim() == "Shift")
                SendKeys.Send("+");
            else if (btn.Text.Trim() == "清除")
            {
                if (this.mInputText != null)
                {
                    this.mInputText.Text = "";
                }
                else if (mTheParentForm != null)
                {
                    // Without an InputText, the focused text box is searched for across the parent
                    // form.
                    ClearText();
                }
            }
            else if (btn.Text.Trim() == "退出")
            {
                // Esc cancels the dialog the keyboard sits in: its cancel button is pressed, as Esc
                // presses it. Mono's SendKeys has no X key for {ESC}: it sent an empty key, on
                // which the X input method could crash.
                Form form = FindForm();
                if (form != null && form.CancelButton != null)
                    form.CancelButton.PerformClick();
            }
            else
            {
                // Letter and digit keys end up here: the label text itself is sent, for example
                // "q". SendWait returns only after the keys have been processed.
                SendKeys.SendWait(btn.Text);
            }
        }

       
        #endregion

        #region Label方法

        void btn_MouseDown(object sender, MouseEventArgs e)
        {
            Label lb = sender as Label;
            lb.BackColor = Color.FromArgb(255, 232, 203);
            if (this.mNewBackColor == Color.White)
            {
                this.mBackColor = this.BackColor;
                this.mNewBackColor = GetDarkerColor(this.mBackColor);
            }
            // Replaces the colour set just above with the cached darker shade. Fixed3D gives the
            // sunken look that MouseUp and MouseLeave undo.
            lb.BackColor = this.mNewBackColor;
            lb.BorderStyle = BorderStyle.Fixed3D;

            isClick = true;
        }

        void btn_MouseUp(object sender, MouseEventArgs e)
        {
            isClick = false;

            

            Label lb = sender as Label;
            lb.BackColor = Color.Transparent;
            lb.BorderStyle = BorderStyle.FixedSingle;
        }

        #endregion

        /// <summary>
        /// A negative factor scales each channel by 1+factor, and a positive one moves it toward
        /// 255. With R=200: a factor of -0.25 gives 150, and 0.5 gives 227.5, which truncates to
        /// 227. The clamps cover factors outside -1..1, and alpha is kept.
        /// </summary>
        public Color ChangeColor(Color color, float correctionFactor)
        {
            float red = (float)color.R;
            float green = (float)color.G;
            float blue = (float)color.B;

            if (correctionFactor < 0)
            {
                correctionFactor = 1 + correctionFactor;
                red *= correctionFactor;
                green *= correctionFactor;
                blue *= correctionFactor;
            }
            else
            {
                red = (255 - red) * correctionFactor + red;
                green = (255 - green) * correctionFactor + green;
                blue = (255 - blue) * correctionFactor + blue;
            }
            if (red < 0)
            {
                red = 0;
            }
            if (red > 255)
            {
                red = 255;
            }
            if (green < 0)
            {
                green = 0;
            }
            if (green > 255)
            {
                green = 255;
            }
            if (blue < 0)
            {
                blue = 0;
            }
            if (blue > 255)
            {
                blue = 255;
            }
            return Color.FromArgb(color.A, (int)red, (int)green, (int)blue);
        }

        public Color GetDarkerColor(Color color)
        {
            int diff = 99;
            // Subtracts 99 per channel. R=255 gives 156. R=40 gives -59, which Abs turns into 59,
            // so dark channels fold back upward instead of stopping at 0. The result is opaque.
            int red = Math.Abs(Math.Min(color.R - diff, 255));
            int green = Math.Abs(Math.Min(color.G - diff, 255));
            int blue = Math.Abs(Math.Min(color.B - diff, 255));

            return Color.FromArgb(red, green, blue);
        }

        private void btnU_MouseLeave(object sender, EventArgs e)
        {
            if (isClick == true)
            {
                isClick = false;
                Label lb = sender as Label;
                lb.BackColor = Color.Transparent;
                lb.BorderStyle = BorderStyle.FixedSingle;
            }
        }

        #region ClearText

        private void ClearText()
        {
            GetChildControl(TheParentForm);
        }

        /// <summary>
        /// Depth-first walk. Only leaf controls are tested for focus, and a container with children
        /// is only searched, never cleared itself.
        /// </summary>
        private void GetChildControl(Control mControl)
        {
            foreach (Control tempControl in mControl.Controls)
            {
                if (tempControl.HasChildren)
                {
                    GetChildControl(tempControl);
                }
                else
                {
                    if (tempControl.Focused)
                    {
                        if (tempControl is TextBox && tempControl.Visible == true && tempControl.Enabled == true)
                        {
                            tempControl.Text = string.Empty;
                            // break ends only the current level's loop, so outer levels keep
                            // walking.
                            break;
                        }
                        if (tempControl is STextBoxEx && tempControl.Visible == true && tempControl.Enabled == true)
                        {
                            tempControl.Text = string.Empty;
                            break;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
