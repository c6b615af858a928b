/*
 * Lets the user view, test and replace the SQL Server connection string kept in
 * XmlConfigurationFileRW.GJPConnectionString. On load, the stored string is split into key/value
 * pairs, and the server, catalog, login and password fields are filled from it. Testing and saving
 * both rebuild a string from the fields through the SQLCON template and try to open a connection
 * with it. Saving writes the string only when that test passes and the string differs from the
 * stored one, then exits the application. Enter moves focus to the next control, and Ctrl+Enter
 * presses the OK button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.Sql;
using Obneza.HsHotelDAL;
using Obneza.Generic;
using Obneza.Common;

namespace Obneza.Meal
{
    public class FrmConnectionString : Form
    {
        private System.ComponentModel.IContainer components = null;
        private SButtonEx btnTestConnect;
        private SLabelEx sLabelEx6;
        private STextBoxEx txtNewDataBaseName;
        private SLabelEx sLabelEx5;
        private SLabelEx sLabelEx4;
        private STextBoxEx txtLogName;
        private STextBoxEx txtLogPass;
        private SComboBoxEx cbServerName;
        private SLabelEx sLabelEx23;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panel1;
        private SButtonEx btnExit;
        private SButtonEx btnFinish;

        /// <summary>
        /// Placeholders are, in order: server, catalog, login and password. Its key names match the
        /// upper-case keys TPSqlConnection looks up, so a string saved from this form reads back
        /// into the same fields.
        /// </summary>
        private readonly string SQLCON = @"DATA SOURCE={0};INITIAL CATALOG={1};USER ID={2};PASSWORD={3}";

        public FrmConnectionString()
        {
            InitializeComponent();
            ColorPlan.SetFrmColor(this);
        }

        private void FrmConnectionString_Load(object sender, EventArgs e)
        {
            TPSqlConnection();
        }

        /// <summary>
        /// Fields are filled only when a string is stored; an empty one leaves the designer
        /// defaults, such as login sa. All four keys must be present, because the dictionary
        /// indexer throws KeyNotFoundException for a missing key.
        /// </summary>
        private void TPSqlConnection()
        {
            string file = XmlConfigurationFileRW.GJPConnectionString;
            if (file.Length > 0)
            {
                Dictionary<string, string> dic_sqlCon = SqlConToDic(XmlConfigurationFileRW.GJPConnectionString);

                cbServerName.Text = dic_sqlCon["DATA SOURCE"];
                txtNewDataBaseName.Text = dic_sqlCon["INITIAL CATALOG"];
                txtLogName.Text = dic_sqlCon["USER ID"];
                txtLogPass.Text = dic_sqlCon["PASSWORD"];
            }
        }

        private void btnTestConnect_Click(object sender, EventArgs e)
        {
            string mes;
            this.TestConnection(out mes);
            HshotelMessage.CheckInformationMessage(mes);
        }

        /// <summary>
        /// A blank catalog fails at once, with a message and focus on that box, while server, login
        /// and password may be blank. The connection is opened only to prove it works, and the
        /// finally block closes it whether Open succeeded or not. Any exception counts as failure,
        /// and its details are not kept.
        /// </summary>
        private bool TestConnection(out string mes)
        {
            bool res = false;
            mes = string.Empty;
            string connectionStr = "";
            SqlConnection cn = null;
            if (txtNewDataBaseName.Text.Trim().Length == 0)
            {
                mes = "账套不能为空";
                txtNewDataBaseName.Focus();
                return false;
            }

            connectionStr = string.Format(SQLCON, cbServerName.Text.Trim(), txtNewDataBaseName.Text.Trim(), txtLogName.Text.Trim(), txtLogPass.Text.Trim());
            try
            {
                cn = new SqlConnection(connectionStr);
                cn.Open();
                mes = "测试连接sql server成功";
                res = true;
            }
            catch
            {
                res = false;
                mes = "测试连接sql server失败";
            }
            finally
            {
                if (cn != null) cn.Close();
            }

            return res;
        }

        /// <summary>
        /// Scans the network for SQL Server instances only on the first drop-down; once the list
        /// holds items, later drop-downs return at once. A row with server DB1 and instance
        /// SQLEXPRESS becomes DB1\SQLEXPRESS, and a row with no instance becomes DB1.
        /// </summary>
        private void cbServerName_DropDown(object sender, EventArgs e)
        {
            // The wait cursor covers the possibly slow scan and is cleared on both return paths.
            this.UseWaitCursor = true;
            if (cbServerName.Items.Count >= 1)
            {
                this.UseWaitCursor = false;
                return; //只获取一次SQl服务器名称，除非外面改变了
            }

            SqlDataSourceEnumerator sqlSrc = SqlDataSourceEnumerator.Instance;
            DataTable src;
            try
            {
                src = sqlSrc.GetDataSources();
            }
            catch (NotImplementedException)
            {
                // Mono has no network scan for SQL Servers: the list stays empty, as on a network
                // without servers.
                src = new DataTable();
            }
            cbServerName.Items.Clear();
            foreach (DataRow row in src.Rows)
            {
                if (row["InstanceName"].ToString() == "" || row["InstanceName"] == null)
                    cbServerName.Items.Add(row["ServerName"]);
                else
                    cbServerName.Items.Add(row["ServerName"] + @"\" + row["InstanceName"]);
            }
            cbServerName.Sorted = true;

            this.UseWaitCursor = false;
        }

        /// <summary>
        /// Splits "KEY=value;KEY=value" into a dictionary with upper-cased keys, so "Data
        /// Source=db1;Initial Catalog=hotel" gives "DATA SOURCE" mapped to "db1". Each segment must
        /// hold a key and a value separated by '=', and a repeated key makes Add throw.
        /// </summary>
        private Dictionary<string, string> SqlConToDic(string sqlCon)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            string[] arr0 = sqlCon.Split(';');
            string[] arr1;

            foreach (string item in arr0)
            {
                arr1 = item.Split('=');
                dic.Add(arr1[0].ToUpper(), arr1[1]);
            }
            return dic;
        }

        /// <summary>
        /// Rebuilds a string from the pairs in dictionary enumeration order, ending each pair, the
        /// last included, with ';'.
        /// </summary>
        private string DicToSqlCon(Dictionary<string, string> dic)
        {
            string res = string.Empty;
            foreach (string item in dic.Keys)
            {
                res += string.Format("{0}={1};", item, dic[item]);
            }

            return res;
        }

        /// <summary>
        /// If the test fails, the message is shown and the form stays open. An unchanged string
        /// just closes the form. A changed one is saved, and the application exits so the next
        /// login uses it. If saving throws, a failure message is shown and the form stays open.
        /// </summary>
        private void btnFinish_Click(object sender, EventArgs e)
        {
            string errMessage;

            if (!this.TestConnection(out errMessage))
            {
                HshotelMessage.CheckInformationMessage(errMessage);
                return;
            }

            string sqlCon = string.Format(SQLCON,
                cbServerName.Text.Trim(),
                txtNewDataBaseName.Text.Trim(),
                txtLogName.Text.Trim(),
                txtLogPass.Text.Trim());

            if (!XmlConfigurationFileRW.GJPConnectionString.Equals(sqlCon))
            {
                try
                {
                    XmlConfigurationFileRW.GJPConnectionString = sqlCon;
                    HshotelMessage.CheckInformationMessage("更改了数据库连接，请重新登录");
                    Application.Exit(); //強制關閉程式
                }
                catch
                {
                    HshotelMessage.SaveFaltMessage("保存失败");
                }
            }
            else this.Close();
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        //ctrl+enter保存
        private void TabPageMealPDASettings_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.Return)
            {
                btnFinish.PerformClick();
            }
        }

        /// <summary>
        ///  转转键为 Tab键
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Plain Enter moves focus forward, wrapping past the last control, and the key then
            // still gets the base dialog handling.
            if (keyData == Keys.Return)
                this.SelectNextControl(this.ActiveControl, true, true, true, true);
            return base.ProcessDialogKey(keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnTestConnect = new SButtonEx();
            this.sLabelEx6 = new SLabelEx();
            this.txtNewDataBaseName = new STextBoxEx();
            this.sLabelEx5 = new SLabelEx();
            this.sLabelEx4 = new SLabelEx();
            this.txtLogName = new STextBoxEx();
            this.txtLogPass = new STextBoxEx();
            this.cbServerName = new SComboBoxEx();
            this.sLabelEx23 = new SLabelEx();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnExit = new SButtonEx();
            this.btnFinish = new SButtonEx();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnTestConnect
            // 
            this.btnTestConnect.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnTestConnect.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnTestConnect.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnTestConnect.GlowColor = System.Drawing.Color.Empty;
            this.btnTestConnect.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnTestConnect.LeftOrRight = false;
            this.btnTestConnect.Location = new System.Drawing.Point(32, 194);
            this.btnTestConnect.Name = "btnTestConnect";
            this.btnTestConnect.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnTestConnect.PaintImg = false;
            this.btnTestConnect.Selected = false;
            this.btnTestConnect.ShineColor = System.Drawing.Color.Empty;
            this.btnTestConnect.Size = new System.Drawing.Size(107, 23);
            this.btnTestConnect.TabIndex = 28;
            this.btnTestConnect.Tabno1 = null;
            this.btnTestConnect.Text = "测试连接(&T)";
            this.btnTestConnect.UseVisualStyleBackColor = false;
            this.btnTestConnect.Click += new System.EventHandler(this.btnTestConnect_Click);
            // 
            // sLabelEx6
            // 
            this.sLabelEx6.AutoSize = true;
            this.sLabelEx6.Location = new System.Drawing.Point(6, 63);
            this.sLabelEx6.Name = "sLabelEx6";
            this.sLabelEx6.Size = new System.Drawing.Size(77, 12);
            this.sLabelEx6.TabIndex = 27;
            this.sLabelEx6.Text = "  账套名称：";
            // 
            // txtNewDataBaseName
            // 
            this.txtNewDataBaseName.BackColor = System.Drawing.Color.White;
            this.txtNewDataBaseName.BorderColor = System.Drawing.Color.FromArgb(127, 157, 185);
            this.txtNewDataBaseName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtNewDataBaseName.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtNewDataBaseName.Location = new System.Drawing.Point(88, 60);
            this.txtNewDataBaseName.Name = "txtNewDataBaseName";
            this.txtNewDataBaseName.Size = new System.Drawing.Size(337, 21);
            this.txtNewDataBaseName.TabIndex = 25;
            // 
            // sLabelEx5
            // 
            this.sLabelEx5.AutoSize = true;
            this.sLabelEx5.Location = new System.Drawing.Point(30, 143);
            this.sLabelEx5.Name = "sLabelEx5";
            this.sLabelEx5.Size = new System.Drawing.Size(53, 12);
            this.sLabelEx5.TabIndex = 26;
            this.sLabelEx5.Text = "  密码：";
            // 
            // sLabelEx4
            // 
            this.sLabelEx4.Location = new System.Drawing.Point(29, 103);
            this.sLabelEx4.Name = "sLabelEx4";
            this.sLabelEx4.Size = new System.Drawing.Size(54, 14);
            this.sLabelEx4.TabIndex = 22;
            this.sLabelEx4.Text = "登录名：";
            // 
            // txtLogName
            // 
            this.txtLogName.BorderColor = System.Drawing.Color.FromArgb(127, 157, 185);
            this.txtLogName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtLogName.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtLogName.Location = new System.Drawing.Point(88, 99);
            this.txtLogName.Name = "txtLogName";
            this.txtLogName.Size = new System.Drawing.Size(127, 21);
            this.txtLogName.TabIndex = 23;
            this.txtLogName.Text = "sa";
            // 
            // txtLogPass
            // 
            this.txtLogPass.BorderColor = System.Drawing.Color.FromArgb(127, 157, 185);
            this.txtLogPass.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtLogPass.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtLogPass.Location = new System.Drawing.Point(88, 138);
            this.txtLogPass.MaxLength = 128;
            this.txtLogPass.Name = "txtLogPass";
            this.txtLogPass.PasswordChar = '*';
            this.txtLogPass.Size = new System.Drawing.Size(127, 21);
            this.txtLogPass.TabIndex = 24;
            this.txtLogPass.UseSystemPasswordChar = true;
            // 
            // cbServerName
            // 
            this.cbServerName.BackColor = System.Drawing.Color.White;
            this.cbServerName.BorderColor = System.Drawing.Color.FromArgb(127, 157, 185);
            this.cbServerName.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbServerName.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.cbServerName.Location = new System.Drawing.Point(88, 23);
            this.cbServerName.Name = "cbServerName";
            this.cbServerName.Size = new System.Drawing.Size(337, 20);
            this.cbServerName.TabIndex = 21;
            this.cbServerName.DropDown += new System.EventHandler(this.cbServerName_DropDown);
            // 
            // sLabelEx23
            // 
            this.sLabelEx23.Location = new System.Drawing.Point(6, 28);
            this.sLabelEx23.Name = "sLabelEx23";
            this.sLabelEx23.Size = new System.Drawing.Size(77, 14);
            this.sLabelEx23.TabIndex = 20;
            this.sLabelEx23.Text = "服务器名称：";
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.sLabelEx23);
            this.groupBox1.Controls.Add(this.btnTestConnect);
            this.groupBox1.Controls.Add(this.cbServerName);
            this.groupBox1.Controls.Add(this.sLabelEx6);
            this.groupBox1.Controls.Add(this.txtLogPass);
            this.groupBox1.Controls.Add(this.txtNewDataBaseName);
            this.groupBox1.Controls.Add(this.txtLogName);
            this.groupBox1.Controls.Add(this.sLabelEx5);
            this.groupBox1.Controls.Add(this.sLabelEx4);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(460, 297);
            this.groupBox1.TabIndex = 29;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "连接数据库";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.btnExit);
            this.panel1.Controls.Add(this.btnFinish);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(3, 300);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(460, 38);
            this.panel1.TabIndex = 30;
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExit.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnExit.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnExit.GlowColor = System.Drawing.Color.Empty;
            this.btnExit.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnExit.LeftOrRight = false;
            this.btnExit.Location = new System.Drawing.Point(370, 8);
            this.btnExit.Name = "btnExit";
            this.btnExit.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnExit.PaintImg = false;
            this.btnExit.Selected = false;
            this.btnExit.ShineColor = System.Drawing.Color.Empty;
            this.btnExit.Size = new System.Drawing.Size(85, 23);
            this.btnExit.TabIndex = 3;
            this.btnExit.Tabno1 = null;
            this.btnExit.Text = "取消(Esc)";
            this.btnExit.UseVisualStyleBackColor = false;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnFinish
            // 
            this.btnFinish.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFinish.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnFinish.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnFinish.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnFinish.GlowColor = System.Drawing.Color.Empty;
            this.btnFinish.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnFinish.LeftOrRight = false;
            this.btnFinish.Location = new System.Drawing.Point(279, 8);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnFinish.PaintImg = false;
            this.btnFinish.Selected = false;
            this.btnFinish.ShineColor = System.Drawing.Color.Empty;
            this.btnFinish.Size = new System.Drawing.Size(85, 23);
            this.btnFinish.TabIndex = 2;
            this.btnFinish.Tabno1 = null;
            this.btnFinish.Text = "确定(&O)";
            this.btnFinish.UseVisualStyleBackColor = false;
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // FrmConnectionString
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(234, 242, 253);
            this.CancelButton = this.btnExit;
            this.ClientSize = new System.Drawing.Size(466, 341);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmConnectionString";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "连接数据库";
            this.Load += new System.EventHandler(this.FrmConnectionString_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TabPageMealPDASettings_KeyDown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
