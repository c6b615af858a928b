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

        public void Add(Control control)
        {
            flp.Controls.Add(control);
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
}
