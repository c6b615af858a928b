using System;
using System.IO;
using System.Windows.Forms;

namespace Obneza.Meal
{
    /*
     * 文件名称：FrmCQDPInterfaceSet
     * 
     * 文件功能描述：重庆大坪协信星光天地购物中心上报接口设置【营业信息上传流程】
     */
    public partial class FrmCQDPInterfaceSet : Form
    {
        /// <summary>
        /// 构造器
        /// </summary>
        public FrmCQDPInterfaceSet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 加载事件
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发对象的事件参数</param>
        private void FrmCQDPInterfaceSet_Load(object sender, EventArgs e)
        {
            // Setting CancelButton here lets Esc trigger ExitButton, whose DialogResult is Cancel.
            CancelButton = ExitButton;

            this.txtUserName.textBox1.Text = ChongQing.CQPlazaUserName;
            this.txtPassWord.textBox1.Text = ChongQing.CQPlazaPassWord;
            this.txtCommodityName.textBox1.Text = ChongQing.CQPlazaCommodityName;
            this.txtFTPService.textBox1.Text = "ftp://" + ChongQing.CQPlazaFTPServiceIP;
            this.txtPosNo.textBox1.Text = ChongQing.CQPlazaPosNo;
            this.txtStoreNo.textBox1.Text = ChongQing.CQPlazaStoreNo;
            
            this.txtOutPath.textBox1.Text = ChongQing.CQPlazaOutPath;
        }
       
        /// <summary>
        /// 确定按钮事件
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发对象的事件参数</param>
        private void OKButton_Click(object sender, EventArgs e)
        {
            // 返回参数 错误信息
            string errorMessage = string.Empty;

            // Validation runs before any assignment, so nothing is written to ChongQing unless the
            // four required values are present. The user name, password and name boxes may be left
            // empty.
            if (!this.CheckedData(out errorMessage))
            {
                MessageBox.Show(errorMessage, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // If a setter throws, the fields assigned before it keep their new values while later
            // ones keep their old ones, and the form stays open.
            try
            {
                //用户名  
                ChongQing.CQPlazaUserName = this.txtUserName.textBox1.Text;
                //密码  
                ChongQing.CQPlazaPassWord = this.txtPassWord.textBox1.Text;
                //服务器地址   
                ChongQing.CQPlazaFTPServiceIP = this.txtFTPService.textBox1.Text.Replace("ftp://", "");
                //机号 
                ChongQing.CQPlazaPosNo = this.txtPosNo.textBox1.Text;
                //门店代码
                ChongQing.CQPlazaStoreNo = this.txtStoreNo.textBox1.Text;

                //导入文件路径   
                if (!this.txtOutPath.textBox1.Text.Contains("重庆大坪协信星光天地购物中心"))
                {
                    // The fixed subfolder name is appended only once. A chosen folder such as
                    // D:\Export gets that name added as a child folder. A path that already
                    // contains the name anywhere, such as one loaded from the saved setting, is
                    // stored as it is, so saving twice does not nest it.
                    ChongQing.CQPlazaOutPath = this.txtOutPath.textBox1.Text + @"\重庆大坪协信星光天地购物中心";
                }
                else
                    ChongQing.CQPlazaOutPath = this.txtOutPath.textBox1.Text;

                // 商品名称套餐【YBLL生成文件使用】
                ChongQing.CQPlazaCommodityName = this.txtCommodityName.textBox1.Text;

                // The form closes only after every assignment succeeded; on failure the catch
                // shows the message and keeps the form open for another try.
                MessageBox.Show("数据保存成功", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("数据保存失败:" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 退出按钮事件
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发对象的事件参数</param>
        private void ExitButton_Click(object sender, EventArgs e)
        {
            // 关闭窗口
            Close();
        }

        /// <summary>
        /// 浏览按钮事件
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发对象的事件参数</param>
        private void btnInterfaceSet_Click(object sender, EventArgs e)
        {
            // The current path seeds the dialog only when that directory exists; otherwise the
            // dialog opens at its default location.
            string path = this.txtOutPath.Textbox;
            // 数据导入文件路径
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            // 判断文件夹存在
            if (Directory.Exists(path))
            {
                dialog.SelectedPath = path;
            }
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Cancelling the dialog keeps the old path. The chosen folder is stored without
                // the subfolder name, which OKButton_Click adds on save.
                this.txtOutPath.Textbox = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// 验证数据接口
        /// </summary>
        /// <param name="ErrorMessage">错误信息</param>
        private bool CheckedData(out string ErrorMessage)
        {
            ErrorMessage = "";
            if (this.txtFTPService.textBox1.Text.Replace("ftp://", "").Trim().Length == 0)
            {
                ErrorMessage = "服务器地址不允许为空";
                this.txtFTPService.textBox1.Focus();
                return false;
            }

            // Checks run in the order server, store number, POS number, export path. The first
            // failure focuses its box and returns that message alone.
            if (this.txtStoreNo.textBox1.Text.Trim().Length == 0)
            {
                ErrorMessage = "商铺代号不允许为空";
                this.txtStoreNo.textBox1.Focus();
                return false;
            }

            if (this.txtPosNo.textBox1.Text.Trim().Length == 0)
            {
                ErrorMessage = "收款机号不允许为空";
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
