using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Obneza.Generic
{
    /// <summary>
    /// A panel of buttons laid out in flp, of which one is the selected one.
    /// </summary>
    public class UserPagePanel : UserControl
    {
        public FlowLayoutPanel flp = new FlowLayoutPanel();

        public UserPagePanel()
        {
            flp.Dock = DockStyle.Fill;
            flp.FlowDirection = FlowDirection.TopDown;
            flp.WrapContents = false;
            flp.AutoScroll = true;
            Controls.Add(flp);
        }

        /// <summary>
        /// The look the designers set (the page buttons and the selected colour); the panel
        /// scrolls instead of paging, so it keeps them only.
        /// </summary>
        public enum EnumControlBackColor
        {
            Custom
        }

        public EnumControlBackColor ControlBackColor { get; set; }

        public int CtlHeight { get; set; }

        public SelectMode MultiSelect { get; set; }

        public DockStyle PageButtonDock { get; set; }

        public Padding PageButtonPadding { get; set; }

        public Padding PageButtonDownPadding { get; set; }

        public Orientation PageButtonOrientation { get; set; }

        public Color SelectedColor { get; set; }

        /// <summary>
        /// The buttons, in order.
        /// </summary>
        public Control.ControlCollection Items
        {
            get { return flp.Controls; }
        }

        public void Add(Control control)
        {
            flp.Controls.Add(control);
        }

        public void Remove(Control control)
        {
            flp.Controls.Remove(control);
        }

        public void Clear()
        {
            flp.Controls.Clear();
        }

        /// <summary>
        /// Holds the layout off while many buttons are added (false), and lays them out (true).
        /// </summary>
        public void SetRedraw(bool redraw)
        {
            if (redraw)
            {
                flp.ResumeLayout();
            }
            else
            {
                flp.SuspendLayout();
            }
        }

        /// <summary>
        /// The selected buttons.
        /// </summary>
        public List<Control> GetSelectedItems()
        {
            List<Control> selected = new List<Control>();
            foreach (Control control in flp.Controls)
            {
                SButtonEx button = control as SButtonEx;
                if (button != null && button.Selected)
                {
                    selected.Add(button);
                }
            }
            return selected;
        }

        public void SelectItem(Control control, bool selected)
        {
            SelectItem((SButtonEx)control, selected);
        }

        /// <summary>
        /// Marks the button selected (or not); selecting one unselects the others.
        /// </summary>
        public void SelectItem(SButtonEx button, bool selected)
        {
            if (selected)
            {
                foreach (Control control in flp.Controls)
                {
                    SButtonEx other = control as SButtonEx;
                    if (other != null)
                    {
                        other.Selected = false;
                    }
                }
            }
            button.Selected = selected;
        }
    }

    /// <summary>
    /// How many buttons of a UserPagePanel can be selected at once.
    /// </summary>
    public enum SelectMode
    {
        Single
    }
}
