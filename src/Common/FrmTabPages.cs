using System;
using System.Drawing;
using System.Windows.Forms;

namespace Obneza.Common
{
    /// <summary>
    /// The settings window: it holds its pages (TabPageSettingsBase, TabPageEmpowerBase, ...) as MDI
    /// children, one tab each; a page that closes leaves its tab.
    /// </summary>
    public class FrmTabPages : Form
    {
        protected readonly TabControl tabs = new TabControl();

        public FrmTabPages(string text)
        {
            Text = text;
            IsMdiContainer = true;
            ClientSize = new Size(660, 620);
            StartPosition = FormStartPosition.CenterParent;
            tabs.Dock = DockStyle.Top;
            tabs.Height = 24;
            tabs.SelectedIndexChanged += delegate
            {
                if (tabs.SelectedTab != null)
                {
                    ((Form)tabs.SelectedTab.Tag).Activate();
                }
            };
            Controls.Add(tabs);
        }

        public Form[] Pages
        {
            get { return MdiChildren; }
        }

        /// <summary>
        /// Opens the page in the window under its own tab.
        /// </summary>
        public void AddPage(string title, Form page)
        {
            TabPage tab = new TabPage(title);
            tab.Tag = page;
            page.MdiParent = this;
            page.FormClosed += delegate { tabs.TabPages.Remove(tab); };
            tabs.TabPages.Add(tab);
            page.Show();
            page.WindowState = FormWindowState.Maximized;
            tabs.SelectedTab = tab;
        }

        /// <summary>
        /// Closes every page.
        /// </summary>
        public void ClosePages()
        {
            foreach (Form page in MdiChildren)
            {
                page.Close();
            }
        }
    }
}
