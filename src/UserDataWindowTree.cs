/*
 * User control stacking a DataWindow, a tree view and a red label; a key pressed while it has
 * focus moves focus to its parent.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Obneza.Meal
{
    public partial class UserDataWindowTree : UserControl
    {
        public UserDataWindowTree()
        {
            InitializeComponent();
        }

        private void UserDataWindowTree_KeyDown(object sender, KeyEventArgs e)
        {
            this.Parent.Focus();
        }

    }
}
