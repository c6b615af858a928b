/*
 * Two modal dialogs used when a settled bill is reopened. FrmReverseApprover checks a second
 * employee's number, password and permission. FrmReverseBill collects a reason that isn't empty.
 * The approver dialog logs the employee in through Operator.Login and approves number 001 or
 * anyone whose Empower actions include ReverseApprover, then exposes that employee in Approver.
 * Each dialog closes with OK only when its check passes; a failed check shows a message and keeps
 * the dialog open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.Empowerment;
using Obneza.HsHotelDAL;
using Obneza.Generic;

namespace Obneza.Meal
{
    /// <summary>
    /// The approval to reopen a settled bill (ReturnSale's 返位): an employee who holds the
    /// ReverseApprover permit (or 001) enters his number and password; OK when he may.
    /// </summary>
    public class FrmReverseApprover : Form
    {
        private TextBox txtNo = new TextBox();
        private TextBox txtPassword = new TextBox();
        private Button btnOk = new Button();
        private Button btnCancel = new Button();

        /// <summary>
        /// The employee who approved.
        /// </summary>
        public EmployeeDataSet.EmployeesRow Approver;

        public FrmReverseApprover()
        {
            Text = "返位批准";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(260, 120);
            Controls.Add(new Label { Text = "批准人", Location = new Point(20, 20), AutoSize = true });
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
            EmployeeDataSet.EmployeesRow employee = null;
            // Login fills employee through ref; when it returns false, the message is shown and
            // employee is not read.
            if (!new Operator().Login(txtNo.Text.Trim(), txtPassword.Text, ref employee))
            {
                HshotelMessage.CheckInformationMessage("工号或密码错误");
                return;
            }
            // Employee 001 is approved whatever actions are stored for it.
            bool permitted = employee.EmployeeNo == "001";
            // The loop ORs the match of every action and doesn't stop early, so a single
            // ReverseApprover action anywhere in the list is enough. With an empty list, only the
            // 001 rule can approve.
            foreach (EmpowermentDataSet.ActionsRow action in new Empower().GetActions(employee.EmployeeNo))
            {
                permitted |= action.ControlName == "ReverseApprover";
            }
            if (!permitted)
            {
                HshotelMessage.CheckInformationMessage(employee.EmployeeName + "没有批准返位的权限");
                return;
            }
            // Approver is set only here, so it stays null after a cancel or a refused approval.
            Approver = employee;
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// Why a settled bill is reopened (ReturnSale's 返位): a reason must be given; OK returns it
    /// in Reason.
    /// </summary>
    public class FrmReverseBill : Form
    {
        private TextBox txtReason = new TextBox();
        private Button btnOk = new Button();
        private Button btnCancel = new Button();

        /// <summary>
        /// Trimmed on each read, so a reason made only of spaces or line breaks counts as empty.
        /// </summary>
        public string Reason
        {
            get { return txtReason.Text.Trim(); }
        }

        public FrmReverseBill()
        {
            Text = "返位原因";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(300, 140);
            Controls.Add(new Label { Text = "返位原因", Location = new Point(15, 12), AutoSize = true });
            txtReason.Multiline = true;
            txtReason.SetBounds(15, 32, 270, 60);
            btnOk.Text = "确定";
            btnOk.SetBounds(125, 102, 75, 26);
            btnOk.Click += delegate
            {
                // An empty reason keeps the dialog open until text is entered or the dialog is
                // cancelled.
                if (Reason == string.Empty)
                {
                    HshotelMessage.CheckInformationMessage("请输入返位原因");
                    return;
                }
                DialogResult = DialogResult.OK;
            };
            btnCancel.Text = "取消";
            btnCancel.SetBounds(210, 102, 75, 26);
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { txtReason, btnOk, btnCancel });
            CancelButton = btnCancel;
        }
    }
}
