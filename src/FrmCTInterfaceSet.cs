using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Obneza.Common;


namespace Obneza.Meal
{
    /// <summary>
    /// FrmCTInterfaceSet 的摘要说明。
    /// </summary>
    public class FrmCTInterfaceSet : System.Windows.Forms.Form
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;
        private Obneza.Generic.UserlabeltextboxEx txtPassWord;
        private Obneza.Generic.UserlabeltextboxEx txtUserName;
        private Obneza.Generic.SButtonEx OKButton;
        private System.Windows.Forms.Panel sPanelEx1;
        private Obneza.Generic.SButtonEx ExitButton;
        private Obneza.Generic.UserlabeltextboxEx txtFTPService;
        private Obneza.Generic.UserlabeltextboxEx txtPosNo;
        private Obneza.Generic.UserlabeltextboxEx txtStoreNo;
        private Obneza.Generic.SButtonEx btnInterfaceSet;
        /// <summary>
        /// Disabled in the designer, so in this form its text is set only by the Load handler and
        /// btnInterfaceSet_Click.
        /// </summary>
        private Obneza.Generic.UserlabeltextboxEx txtOutPath;
        private Obneza.Generic.UserlabeltextboxEx txtCommodityName;
        private Obneza.Generic.UserlabeltextboxEx txtCommodityNo;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器 
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtPassWord = new Obneza.Generic.UserlabeltextboxEx();
            this.txtUserName = new Obneza.Generic.UserlabeltextboxEx();
            this.OKButton = new Obneza.Generic.SButtonEx();
            this.sPanelEx1 = new System.Windows.Forms.Panel();
            this.ExitButton = new Obneza.Generic.SButtonEx();
            this.txtFTPService = new Obneza.Generic.UserlabeltextboxEx();
            this.txtPosNo = new Obneza.Generic.UserlabeltextboxEx();
            this.txtStoreNo = new Obneza.Generic.UserlabeltextboxEx();
            this.btnInterfaceSet = new Obneza.Generic.SButtonEx();
            this.txtOutPath = new Obneza.Generic.UserlabeltextboxEx();
            this.txtCommodityName = new Obneza.Generic.UserlabeltextboxEx();
            this.txtCommodityNo = new Obneza.Generic.UserlabeltextboxEx();
            this.sPanelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtPassWord
            // 
            this.txtPassWord.AccessibleDescription = "";
            this.txtPassWord.BackColor = System.Drawing.Color.Transparent;
            this.txtPassWord.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtPassWord.Getfocusbackcolor = System.Drawing.Color.FromArgb(((System.Byte)(223)), ((System.Byte)(241)), ((System.Byte)(254)));
            this.txtPassWord.Labeltext = "      密  码";
            this.txtPassWord.LableRightvisible = false;
            this.txtPassWord.Location = new System.Drawing.Point(13, 46);
            this.txtPassWord.Maxlen = 20;
            this.txtPassWord.Name = "txtPassWord";
            this.txtPassWord.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtPassWord.Size = new System.Drawing.Size(359, 22);
            this.txtPassWord.TabIndex = 1;
            this.txtPassWord.Textbox = "";
            this.txtPassWord.Textboxenable = true;
            this.txtPassWord.Textboxmultiline = false;
            this.txtPassWord.Textboxpassword = true;
            // 
            // txtUserName
            // 
            this.txtUserName.AccessibleDescription = "";
            this.txtUserName.BackColor = System.Drawing.Color.Transparent;
            this.txtUserName.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtUserName.Getfocusbackcolor = System.Drawing.Color.FromArgb(((System.Byte)(223)), ((System.Byte)(241)), ((System.Byte)(254)));
            this.txtUserName.Labeltext = "      用户名";
            this.txtUserName.LableRightvisible = false;
            this.txtUserName.Location = new System.Drawing.Point(13, 9);
            this.txtUserName.Maxlen = 20;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(359, 22);
            this.txtUserName.TabIndex = 0;
            this.txtUserName.Textbox = "";
            this.txtUserName.Textboxenable = true;
            this.txtUserName.Textboxmultiline = false;
            this.txtUserName.Textboxpassword = false;
            // 
            // OKButton
            // 
            this.OKButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.OKButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.OKButton.ForeColor = System.Drawing.Color.Black;
            this.OKButton.GlowColor = System.Drawing.Color.Empty;
            this.OKButton.InnerBorderColor = System.Drawing.Color.Empty;
            this.OKButton.LeftOrRight = false;
            this.OKButton.Location = new System.Drawing.Point(294, 5);
            this.OKButton.Name = "OKButton";
            this.OKButton.OuterBorderColor = System.Drawing.Color.Empty;
            this.OKButton.PaintImg = false;
            this.OKButton.Selected = false;
            this.OKButton.ShineColor = System.Drawing.Color.Empty;
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 0;
            this.OKButton.Tabno1 = "2";
            this.OKButton.Text = "确定(&O)";
            this.OKButton.UseVisualStyleBackColor = false;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // sPanelEx1
            // 
            this.sPanelEx1.Controls.Add(this.ExitButton);
            this.sPanelEx1.Controls.Add(this.OKButton);
            this.sPanelEx1.Location = new System.Drawing.Point(8, 313);
            this.sPanelEx1.Name = "sPanelEx1";
            this.sPanelEx1.Size = new System.Drawing.Size(454, 32);
            this.sPanelEx1.TabIndex = 0;
            // 
            // ExitButton
            // 
            this.ExitButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.ExitButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ExitButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.ExitButton.ForeColor = System.Drawing.Color.Black;
            this.ExitButton.GlowColor = System.Drawing.Color.Empty;
            this.ExitButton.InnerBorderColor = System.Drawing.Color.Empty;
            this.ExitButton.LeftOrRight = false;
            this.ExitButton.Location = new System.Drawing.Point(374, 5);
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.OuterBorderColor = System.Drawing.Color.Empty;
            this.ExitButton.PaintImg = false;
            this.ExitButton.Selected = false;
            this.ExitButton.ShineColor = System.Drawing.Color.Empty;
            this.ExitButton.Size = new System.Drawing.Size(75, 23);
            this.ExitButton.TabIndex = 1;
            this.ExitButton.Tabno1 = "1";
            this.ExitButton.Text = "取消(Esc)";
            this.ExitButton.UseVisualStyleBackColor = false;
            this.ExitButton.Click += new System.EventHandler(this.ExitButton_Click);
            // 
            // txtFTPService
            // 
            this.txtFTPService.AccessibleDescription = "";
            this.txtFTPService.BackColor = System.Drawing.Color.Transparent;
            this.txtFTPService.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtFTPService.Getfocusbackcolor = System.Drawing.Color.FromArgb(((System.Byte)(223)), ((System.Byte)(241)), ((System.Byte)(254)));
            this.txtFTPService.Labeltext = "  服务器地址";
            this.txtFTPService.LableRightvisible = true;
            this.txtFTPService.Location = new System.Drawing.Point(13, 157);
            this.txtFTPService.Maxlen = 100;
            this.txtFTPService.Name = "txtFTPService";
            this.txtFTPService.Size = new System.Drawing.Size(373, 22);
            this.txtFTPService.TabIndex = 4;
            this.txtFTPService.Textbox = "";
            this.txtFTPService.Textboxenable = true;
            this.txtFTPService.Textboxmultiline = false;
            this.txtFTPService.Textboxpassword = false;
            // 
            // txtPosNo
            // 
            this.txtPosNo.AccessibleDescription = "";
            this.txtPosNo.BackColor = System.Drawing.Color.Transparent;
            this.txtPosNo.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtPosNo.Getfocusbackcolor = System.Drawing.Color.FromArgb(((System.Byte)(223)), ((System.Byte)(241)), ((System.Byte)(254)));
            this.txtPosNo.Labeltext = "     POS机号";
            this.txtPosNo.LableRightvisible = true;
            this.txtPosNo.Location = new System.Drawing.Point(13, 231);
            this.txtPosNo.Maxlen = 20;
            this.txtPosNo.Name = "txtPosNo";
            this.txtPosNo.Size = new System.Drawing.Size(373, 22);
            this.txtPosNo.TabIndex = 6;
            this.txtPosNo.Textbox = "";
            this.txtPosNo.Textboxenable = true;
            this.txtPosNo.Textboxmultiline = false;
            this.txtPosNo.Textboxpassword = false;
            // 
            // txtStoreNo
            // 
            this.txtStoreNo.AccessibleDescription = "";
            this.txtStoreNo.BackColor = System.Drawing.Color.Transparent;
            this.txtStoreNo.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtStoreNo.Getfocusbackcolor = System.Drawing.Color.FromArgb(((System.Byte)(223)), ((System.Byte)(241)), ((System.Byte)(254)));
            this.txtStoreNo.Labeltext = "      商铺号";
            this.txtStoreNo.LableRightvisible = true;
            this.txtStoreNo.Location = new System.Drawing.Point(13, 194);
            this.txtStoreNo.Maxlen = 20;
            this.txtStoreNo.Name = "txtStoreNo";
            this.txtStoreNo.Size = new System.Drawing.Size(373, 22);
            this.txtStoreNo.TabIndex = 5;
            this.txtStoreNo.Textbox = "";
            this.txtStoreNo.Textboxenable = true;
            this.txtStoreNo.Textboxmultiline = false;
            this.txtStoreNo.Textboxpassword = false;
            // 
            // btnInterfaceSet
            // 
            this.btnInterfaceSet.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnInterfaceSet.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnInterfaceSet.ForeColor = System.Drawing.Color.Black;
            this.btnInterfaceSet.GlowColor = System.Drawing.Color.Empty;
            this.btnInterfaceSet.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnInterfaceSet.LeftOrRight = false;
            this.btnInterfaceSet.Location = new System.Drawing.Point(397, 268);
            this.btnInterfaceSet.Name = "btnInterfaceSet";
            this.btnInterfaceSet.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnInterfaceSet.PaintImg = false;
            this.btnInterfaceSet.Selected = false;
            this.btnInterfaceSet.ShineColor = System.Drawing.Color.Empty;
            this.btnInterfaceSet.Size = new System.Drawing.Size(52, 23);
            this.btnInterfaceSet.TabIndex = 9;
            this.btnInterfaceSet.Tabno1 = null;
            this.btnInterfaceSet.Text = "路径";
            this.btnInterfaceSet.UseVisualStyleBackColor = false;
            this.btnInterfaceSet.Click += new System.EventHandler(this.btnInterfaceSet_Click);
            // 
            // txtOutPath
            // 
            this.txtOutPath.AccessibleDescription = "";
            this.txtOutPath.BackColor = System.Drawing.Color.Transparent;
            this.txtOutPath.Enabled = false;
            this.txtOutPath.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtOutPath.Getfocusbackcolor = System.Drawing.Color.FromArgb(((System.Byte)(223)), ((System.Byte)(241)), ((System.Byte)(254)));
            this.txtOutPath.Labeltext = "导出文件路径";
            this.txtOutPath.LableRightvisible = true;
            this.txtOutPath.Location = new System.Drawing.Point(13, 268);
            this.txtOutPath.Maxlen = 0;
            this.txtOutPath.Name = "txtOutPath";
            this.txtOutPath.Size = new System.Drawing.Size(373, 22);
            this.txtOutPath.TabIndex = 7;
            this.txtOutPath.Textbox = "";
            this.txtOutPath.Textboxenable = true;
            this.txtOutPath.Textboxmultiline = false;
            this.txtOutPath.Textboxpassword = false;
            // 
            // txtCommodityName
            // 
            this.txtCommodityName.AccessibleDescription = "";
            this.txtCommodityName.BackColor = System.Drawing.Color.Transparent;
            this.txtCommodityName.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtCommodityName.Getfocusbackcolor = System.Drawing.Color.FromArgb(((System.Byte)(223)), ((System.Byte)(241)), ((System.Byte)(254)));
            this.txtCommodityName.Labeltext = "    商品名称";
            this.txtCommodityName.LableRightvisible = false;
            this.txtCommodityName.Location = new System.Drawing.Point(13, 120);
            this.txtCommodityName.Maxlen = 20;
            this.txtCommodityName.Name = "txtCommodityName";
            this.txtCommodityName.Size = new System.Drawing.Size(359, 22);
            this.txtCommodityName.TabIndex = 3;
            this.txtCommodityName.Textbox = "";
            this.txtCommodityName.Textboxenable = true;
            this.txtCommodityName.Textboxmultiline = false;
            this.txtCommodityName.Textboxpassword = false;
            // 
            // txtCommodityNo
            // 
            this.txtCommodityNo.AccessibleDescription = "";
            this.txtCommodityNo.BackColor = System.Drawing.Color.Transparent;
            this.txtCommodityNo.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtCommodityNo.Getfocusbackcolor = System.Drawing.Color.FromArgb(((System.Byte)(223)), ((System.Byte)(241)), ((System.Byte)(254)));
            this.txtCommodityNo.Labeltext = "商品编码\\条码";
            this.txtCommodityNo.LableRightvisible = false;
            this.txtCommodityNo.Location = new System.Drawing.Point(7, 83);
            this.txtCommodityNo.Maxlen = 20;
            this.txtCommodityNo.Name = "txtCommodityNo";
            this.txtCommodityNo.Size = new System.Drawing.Size(365, 22);
            this.txtCommodityNo.TabIndex = 2;
            this.txtCommodityNo.Textbox = "";
            this.txtCommodityNo.Textboxenable = true;
            this.txtCommodityNo.Textboxmultiline = false;
            this.txtCommodityNo.Textboxpassword = false;
            // 
            // FrmCTInterfaceSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(242)), ((System.Byte)(253)));
            this.ClientSize = new System.Drawing.Size(466, 351);
            this.Controls.Add(this.txtCommodityNo);
            this.Controls.Add(this.txtCommodityName);
            this.Controls.Add(this.btnInterfaceSet);
            this.Controls.Add(this.txtOutPath);
            this.Controls.Add(this.txtPassWord);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.sPanelEx1);
            this.Controls.Add(this.txtFTPService);
            this.Controls.Add(this.txtPosNo);
            this.Controls.Add(this.txtStoreNo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmCTInterfaceSet";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "上海长泰广场接口";
            this.Load += new System.EventHandler(this.FrmFengTeppanyakiSet_Load);
            this.sPanelEx1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        public FrmCTInterfaceSet()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            // Called after InitializeComponent, once every control has been created and added to
            // the form.
            ColorPlan.SetFrmColor(this);
        }

        private void FrmFengTeppanyakiSet_Load(object sender, EventArgs e)
        {
            // Makes Esc click ExitButton, which closes the form.
            this.CancelButton = this.ExitButton;
            this.txtUserName.textBox1.Text = ZalreTec.CTPlazaUserName;
            this.txtPassWord.textBox1.Text = ZalreTec.CTPlazaPassWord;     
            this.txtCommodityNo.textBox1.Text = ZalreTec.CTPlazaCommodityNo;
            this.txtCommodityName.textBox1.Text = ZalreTec.CTPlazaCommodityName;
            // The prefix is display-only; OKButton_Click and CheckedData both remove it again
            // before using the address.
            this.txtFTPService.textBox1.Text = "ftp://" + ZalreTec.CTPlazaFTPServiceIP;
            this.txtPosNo.textBox1.Text = ZalreTec.CTPlazaPosNo;
            this.txtStoreNo.textBox1.Text = ZalreTec.CTPlazaStoreNo;
            this.txtOutPath.textBox1.Text = ZalreTec.CTPlazaOutPath;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            string ErrorMessage = string.Empty;
            // CheckedData has already moved focus to the offending box, so the handler only shows
            // the message and returns without writing any setting.
            if (!CheckedData(out ErrorMessage))
            {
                MessageBox.Show(ErrorMessage, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            try
            {
                // The members are assigned one at a time. If one assignment throws, the ones
                // before it have already taken effect and the catch only reports the error.
                ZalreTec.CTPlazaUserName = this.txtUserName.textBox1.Text;
                ZalreTec.CTPlazaPassWord = this.txtPassWord.textBox1.Text;
                ZalreTec.CTPlazaFTPServiceIP = this.txtFTPService.textBox1.Text.Replace("ftp://", "");
                ZalreTec.CTPlazaPosNo = this.txtPosNo.textBox1.Text;
                ZalreTec.CTPlazaStoreNo = this.txtStoreNo.textBox1.Text;
                // "D:\Export" is saved as "D:\Export\上海长泰广场". A path that already contains that
                // folder name anywhere is saved unchanged, so saving twice does not append it
                // twice.
                if(!this.txtOutPath.textBox1.Text.Contains("上海长泰广场"))
                {
                    ZalreTec.CTPlazaOutPath = this.txtOutPath.textBox1.Text + "\\上海长泰广场";
                }
                else
                {
                    ZalreTec.CTPlazaOutPath = this.txtOutPath.textBox1.Text;
                }
                ZalreTec.CTPlazaCommodityNo = this.txtCommodityNo.textBox1.Text;
                ZalreTec.CTPlazaCommodityName = this.txtCommodityName.textBox1.Text;
                MessageBox.Show("数据保存成功", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                MessageBox.Show("数据保存失败:" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        private void ExitButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnInterfaceSet_Click(object sender, EventArgs e)
        {
            // Reads the box's current text. The picker starts in that folder only if the directory
            // exists; cancelling the picker leaves the box unchanged.
            string path = txtOutPath.Textbox;
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            if(System.IO.Directory.Exists(path))
            {
                dialog.SelectedPath = path;
            }
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                txtOutPath.Textbox = dialog.SelectedPath;
            }
        }

        private bool CheckedData(out string ErrorMessage)
        {
            ErrorMessage = "";
            if (this.txtFTPService.textBox1.Text.Replace("ftp://", "").Trim().Length == 0)
            {
                ErrorMessage = "服务器地址不允许为空";
                this.txtFTPService.textBox1.Focus();
                return false;
            }
            if (this.txtStoreNo.textBox1.Text.Trim().Length == 0)
            {
                ErrorMessage = "商铺号不允许为空";
                this.txtStoreNo.textBox1.Focus();
                return false;
            }
            if (this.txtPosNo.textBox1.Text.Trim().Length == 0)
            {
                ErrorMessage = "Pos机号不允许为空";
                this.txtPosNo.textBox1.Focus();
                return false;
            }
            if (this.txtOutPath.textBox1.Text.Trim().Length == 0)
            {
                ErrorMessage = "导出上报文件地址路径不允许为空";
                this.txtOutPath.textBox1.Focus();
                return false;
            }
            return true;
        }
    }
}
