using System;
using System.Drawing;
using System.Windows.Forms;
using Obneza.Generic;

namespace Obneza.Common
{
    /// <summary>
    /// A page of the settings window (FrmTabPages): its OK button saves (saveSettings) and its
    /// Cancel button is the page's to wire.
    /// </summary>
    public class TabPageSettingsBase : Form
    {
        protected Panel pButtons;
        protected SButtonEx btnOk;
        protected SButtonEx btnCancel;

        public TabPageSettingsBase()
        {
            pButtons = new Panel();
            btnOk = new SButtonEx();
            btnCancel = new SButtonEx();
            pButtons.SuspendLayout();
            SuspendLayout();
            btnOk.Name = "btnOk";
            btnOk.Text = "确定(&O)";
            btnOk.Size = new Size(75, 25);
            btnOk.Location = new Point(300, 5);
            btnOk.Click += new EventHandler(saveSettings);
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "取消(&C)";
            btnCancel.Size = new Size(75, 25);
            btnCancel.Location = new Point(380, 5);
            pButtons.Name = "pButtons";
            pButtons.Dock = DockStyle.Bottom;
            pButtons.Height = 35;
            pButtons.Controls.Add(btnOk);
            pButtons.Controls.Add(btnCancel);
            Controls.Add(pButtons);
            pButtons.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Saves the page's settings; each page writes its own.
        /// </summary>
        public virtual void saveSettings(object sender, EventArgs e)
        {
        }
    }
}
