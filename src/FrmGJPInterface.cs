using System;
using System.Drawing;
using System.Windows.Forms;
using Obneza.Generic;

namespace Obneza.Meal
{
    /// <summary>
    /// The accounting-package (管家婆) interface's setup, opened from the settings page's finance
    /// interface: the interface chosen and the package's database connection (FrmConnectionString).
    /// </summary>
    public class FrmGJPInterface : Form
    {
        private SLabelEx lbInterface = new SLabelEx();
        private SButtonEx btnConnectionString = new SButtonEx();
        private SButtonEx btnExit = new SButtonEx();

        public FrmGJPInterface()
        {
            Text = "财务接口设置";
            ClientSize = new Size(300, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            lbInterface.Location = new Point(15, 20);
            lbInterface.AutoSize = true;
            btnConnectionString.Text = "账套数据库连接";
            btnConnectionString.Location = new Point(15, 60);
            btnConnectionString.Size = new Size(120, 28);
            btnConnectionString.Click += delegate { new FrmConnectionString().ShowDialog(this); };
            btnExit.Text = "退出(Esc)";
            btnExit.Location = new Point(200, 60);
            btnExit.Size = new Size(80, 28);
            btnExit.DialogResult = DialogResult.Cancel;
            CancelButton = btnExit;
            Controls.AddRange(new Control[] { lbInterface, btnConnectionString, btnExit });
            Load += delegate { lbInterface.Text = "财务接口：" + MealEnvironment.MealFinanceInterface; };
        }
    }
}
