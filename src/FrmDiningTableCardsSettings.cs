/*
 * A modal dialog that edits the card number of one dining-table row. The caller must assign DTRow
 * before showing the form, because Load copies its number, name, card number and card password
 * into the controls without a null check. Confirming trims the card number, rejects an empty
 * value, and passes the row's Id, the number and the row itself to mTE.SetDiningTableCardNo. The
 * form closes with DialogResult.OK only when that call succeeds, and the trimmed number stays
 * readable in mCardNo. The cancel button has no handler and closes the form through its Cancel
 * DialogResult.
 */
#region

using System;
using System.ComponentModel;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.Generic;
using Obneza.HsHotelDAL.MealDAL;

#endregion

namespace Obneza.Meal
{
    /// <summary>
    /// 台位卡设置
    /// </summary>
    public class FrmDiningTableCardsSettings : Form
    {
        private TerminalEmployeeDataSet.View_DiningTableCardsRow mDTRow;

        public TerminalEmployeeDataSet.View_DiningTableCardsRow DTRow
        {
            set { mDTRow = value; }
            get { return mDTRow; }
        }
        
        /// <summary>
        /// This is set on every confirm attempt, even when validation or the save fails, so callers
        /// should read it only after DialogResult.OK.
        /// </summary>
        public string mCardNo = String.Empty;

        private IContainer components;
        private Panel panel1;
        private SButtonEx sButtonEx1;
        private SButtonEx btnCancel;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label lbTableNo;
        private Label lbTableName;
        private TextBox tbTableCardNo;
        private TextBox tbCardPwd;
        private GroupBox groupBox1;
        private readonly TerminalEmployee mTE = new TerminalEmployee();

        public FrmDiningTableCardsSettings()
        {
            InitializeComponent();
            Common.ColorPlan.SetFrmColor(this);

        }


        private void FrmDiningTableCardsSettings_Load(object sender, EventArgs e)
        {
            lbTableNo.Text = mDTRow.No;
            lbTableName.Text = mDTRow.DiningTableName;
            tbTableCardNo.Text = mDTRow.CardNo;
            // The password box and its label are hidden in the designer, so this value is loaded
            // but the user cannot edit it.
            tbCardPwd.Text = mDTRow.CardPWD;

            tbTableCardNo.Focus();
        }

        /// <summary>
        /// 确定操作
        /// </summary>
        private void sButtonEx1_Click(object sender, EventArgs e)
        {
            //表卡号
            mCardNo = tbTableCardNo.Text.Trim();
            //错误信息
            string Message = string.Empty;

            if (mCardNo == string.Empty)
            {
                HshotelMessage.CheckInformationMessage("请录入卡号！");
                return;
            }

            try
            {
                // Failure comes back either as false with Message filled in or as an exception;
                // both paths show the text and keep the dialog open.
                bool boolean = mTE.SetDiningTableCardNo(mDTRow.Id, mCardNo, mDTRow, out Message);

                if (!boolean)
                {

                    HshotelMessage.CheckInformationMessage(Message);
                    return;
                }
                else
                {
                    HshotelMessage.CheckInformationMessage("设置成功");
                
                }
            }
            catch (Exception exp)
            {
                HshotelMessage.CheckInformationMessage(exp.Message);
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        //清除所有资源
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        ///<summary>
        ///设计器支持所需的方法 - 不要
        ///使用代码编辑器修改此方法的内容。
        ///</summary>
        private void InitializeComponent()
        {
            panel1 = new Panel();
            sButtonEx1 = new SButtonEx();
            btnCancel = new SButtonEx();
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            lbTableNo = new Label();
            lbTableName = new Label();
            tbTableCardNo = new TextBox();
            tbCardPwd = new TextBox();
            groupBox1 = new GroupBox();
            panel1.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(sButtonEx1);
            panel1.Controls.Add(btnCancel);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new System.Drawing.Point(0, 165);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(311, 45);
            panel1.TabIndex = 1;
            // 
            // sButtonEx1
            // 
            sButtonEx1.Cursor = Cursors.Default;
            sButtonEx1.FlatStyle = FlatStyle.Popup;
            sButtonEx1.ForeColor = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
            sButtonEx1.GlowColor = System.Drawing.Color.Empty;
            sButtonEx1.InnerBorderColor = System.Drawing.Color.Empty;
            sButtonEx1.LeftOrRight = false;
            sButtonEx1.Location = new System.Drawing.Point(105, 5);
            sButtonEx1.Name = "sButtonEx1";
            sButtonEx1.OuterBorderColor = System.Drawing.Color.Empty;
            sButtonEx1.PaintImg = false;
            sButtonEx1.Selected = false;
            sButtonEx1.ShineColor = System.Drawing.Color.Empty;
            sButtonEx1.Size = new System.Drawing.Size(100, 34);
            sButtonEx1.TabIndex = 0;
            sButtonEx1.Tabno1 = "1";
            sButtonEx1.Text = "确定(&O)";
            sButtonEx1.UseVisualStyleBackColor = false;
            sButtonEx1.Click += sButtonEx1_Click;
            // 
            // btnCancel
            // 
            btnCancel.Cursor = Cursors.Default;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.FlatStyle = FlatStyle.Popup;
            btnCancel.ForeColor = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
            btnCancel.GlowColor = System.Drawing.Color.Empty;
            btnCancel.InnerBorderColor = System.Drawing.Color.Empty;
            btnCancel.LeftOrRight = false;
            btnCancel.Location = new System.Drawing.Point(208, 5);
            btnCancel.Name = "btnCancel";
            btnCancel.OuterBorderColor = System.Drawing.Color.Empty;
            btnCancel.PaintImg = false;
            btnCancel.Selected = false;
            btnCancel.ShineColor = System.Drawing.Color.Empty;
            btnCancel.Size = new System.Drawing.Size(100, 34);
            btnCancel.TabIndex = 1;
            btnCancel.Tabno1 = "1";
            btnCancel.Text = "退出(Esc)";
            btnCancel.UseVisualStyleBackColor = false;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            label1.Location = new System.Drawing.Point(15, 17);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(77, 14);
            label1.TabIndex = 2;
            label1.Text = "台位编号：";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            label2.Location = new System.Drawing.Point(15, 55);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(77, 14);
            label2.TabIndex = 4;
            label2.Text = "台位名称：";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            label3.Location = new System.Drawing.Point(15, 101);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(77, 14);
            label3.TabIndex = 6;
            label3.Text = "台位卡号：";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            label4.Location = new System.Drawing.Point(24, 155);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(77, 14);
            label4.TabIndex = 7;
            label4.Text = "    密码：";
            label4.Visible = false;
            // 
            // lbTableNo
            // 
            lbTableNo.AutoSize = true;
            lbTableNo.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            lbTableNo.Location = new System.Drawing.Point(98, 17);
            lbTableNo.Name = "lbTableNo";
            lbTableNo.Size = new System.Drawing.Size(28, 14);
            lbTableNo.TabIndex = 3;
            lbTableNo.Text = "001";
            // 
            // lbTableName
            // 
            lbTableName.AutoSize = true;
            lbTableName.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            lbTableName.Location = new System.Drawing.Point(98, 55);
            lbTableName.Name = "lbTableName";
            lbTableName.Size = new System.Drawing.Size(49, 14);
            lbTableName.TabIndex = 5;
            lbTableName.Text = "趵突泉";
            // 
            // tbTableCardNo
            // 
            tbTableCardNo.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            tbTableCardNo.Location = new System.Drawing.Point(98, 97);
            tbTableCardNo.MaxLength = 20;
            tbTableCardNo.Name = "tbTableCardNo";
            tbTableCardNo.Size = new System.Drawing.Size(189, 23);
            tbTableCardNo.TabIndex = 0;
            // 
            // tbCardPwd
            // 
            tbCardPwd.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            tbCardPwd.Location = new System.Drawing.Point(107, 150);
            tbCardPwd.MaxLength = 20;
            tbCardPwd.Name = "tbCardPwd";
            tbCardPwd.Size = new System.Drawing.Size(189, 23);
            tbCardPwd.TabIndex = 1;
            tbCardPwd.Visible = false;
            // 
            // groupBox1
            // 
            groupBox1.BackColor = System.Drawing.Color.Transparent;
            groupBox1.Controls.Add(lbTableName);
            groupBox1.Controls.Add(tbCardPwd);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(tbTableCardNo);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(lbTableNo);
            groupBox1.Location = new System.Drawing.Point(5, 1);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(296, 158);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            // 
            // FrmDiningTableCardsSettings
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.FromArgb(((byte)(234)), ((byte)(242)), ((byte)(253)));
            ClientSize = new System.Drawing.Size(311, 210);
            Controls.Add(groupBox1);
            Controls.Add(panel1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmDiningTableCardsSettings";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "台位卡设置";
            Load += FrmDiningTableCardsSettings_Load;
            panel1.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);

        }

        #endregion
    }
}
