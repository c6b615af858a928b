/*
 * Checks an employee number and password at start-up. OK runs Operator.Login on the trimmed number
 * and the password as typed. On success, Login fills Employee through ref and the dialog closes
 * with OK, so callers should read Employee only after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.HsHotelDAL;

namespace Obneza.Meal
{
    /// <summary>
    /// The start's login: an employee number and password, checked by Operator.Login.
    /// </summary>
    public class FrmLogin : Form
    {
        public readonly TextBox txtNo = new TextBox();
        public readonly TextBox txtPassword = new TextBox();
        public readonly Button btnOk = new Button();

        /// <summary>
        /// Null until a successful login sets it.
        /// </summary>
        public EmployeeDataSet.EmployeesRow Employee;

        public FrmLogin()
        {
            Text = "登录";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(260, 120);
            Button btnCancel = new Button();
            Controls.Add(new Label { Text = "工号", Location = new Point(20, 20), AutoSize = true });
            Controls.Add(new Label { Text = "密码", Location = new Point(20, 50), AutoSize = true });
            txtNo.SetBounds(80, 17, 150, 23);
            txtPassword.SetBounds(80, 47, 150, 23);
            txtPassword.PasswordChar = '*';
            btnOk.Text = "确定";
            btnOk.SetBounds(70, 82, 75, 26);
            btnOk.Click += btnOk_Click;
            btnCancel.Text = "取消";
            btnCancel.SetBounds(155, 82, 75, 26);
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { txtNo, txtPassword, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (new Operator().Login(txtNo.Text.Trim(), txtPassword.Text, ref Employee))
                {
                    // Setting DialogResult closes the modal dialog, and the return skips the
                    // refocusing below.
                    DialogResult = DialogResult.OK;
                    return;
                }
                // A false result means a wrong number or password. An exception, such as a failed
                // database connection, gets its own message, and in both cases the dialog stays
                // open.
                MessageBox.Show(this, "工号或密码错误", Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "连接数据库失败：" + ex.Message, Text);
            }
            // Selects the password so the next keystrokes replace it.
            txtPassword.SelectAll();
            txtPassword.Focus();
        }
    }
}
