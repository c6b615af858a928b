/*
 * Lists the customer accounts handed in through GstList, one checkbox row each, and lets the user
 * choose one. Load fills the grid from that list. The ItemCheck handler keeps at most one row
 * checked. OK maps the checked row back to its entry by InfoNo and refuses an entry whose Post is
 * "N"; otherwise it keeps that number in ISelect and closes with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Obneza.Generic;

namespace Obneza.Meal
{
    public class FrmSelectAccnt : Form
    {
        private System.ComponentModel.IContainer components;

        #region Windows 窗体设计器生成的代码

        private GroupBox sGroupBoxEx1;
        private ListView listView1;
        private ColumnHeader infono;
        private ColumnHeader accnt;
        private ColumnHeader coname;
        private ColumnHeader post;
        private ColumnHeader bgndate;
        private ColumnHeader enddate;
        private ColumnHeader amount;
        private ColumnHeader limitamount;
        private Obneza.Generic.SButtonEx ExitButton;
        private Obneza.Generic.SButtonEx OKButton;
        private Obneza.Generic.EnumOpenFormFlag m_openFormFlag;


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Cancel closes the form through its DialogResult alone. OK has no DialogResult, so the
        /// form closes only when its click handler decides to close it.
        /// </summary>
        private void InitializeComponent()
        {
            this.sGroupBoxEx1 = new System.Windows.Forms.GroupBox();
            this.listView1 = new System.Windows.Forms.ListView();
            this.infono = new System.Windows.Forms.ColumnHeader();
            this.accnt = new System.Windows.Forms.ColumnHeader();
            this.coname = new System.Windows.Forms.ColumnHeader();
            this.post = new System.Windows.Forms.ColumnHeader();
            this.bgndate = new System.Windows.Forms.ColumnHeader();
            this.enddate = new System.Windows.Forms.ColumnHeader();
            this.amount = new System.Windows.Forms.ColumnHeader();
            this.limitamount = new System.Windows.Forms.ColumnHeader();
            this.ExitButton = new Obneza.Generic.SButtonEx();
            this.OKButton = new Obneza.Generic.SButtonEx();
            this.sGroupBoxEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // sGroupBoxEx1
            // 
            this.sGroupBoxEx1.BackColor = System.Drawing.Color.Transparent;
            this.sGroupBoxEx1.Controls.Add(this.listView1);
            this.sGroupBoxEx1.Location = new System.Drawing.Point(8, 7);
            this.sGroupBoxEx1.Name = "sGroupBoxEx1";
            this.sGroupBoxEx1.Size = new System.Drawing.Size(800, 347);
            this.sGroupBoxEx1.TabIndex = 0;
            this.sGroupBoxEx1.TabStop = false;
            this.sGroupBoxEx1.Text = "选择挂账客户";
            // 
            // listView1
            // 
            this.listView1.CheckBoxes = true;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.infono,
            this.accnt,
            this.coname,
            this.post,
            this.bgndate,
            this.enddate,
            this.amount,
            this.limitamount});
            this.listView1.Location = new System.Drawing.Point(6, 15);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(789, 326);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listView1_ItemCheck);
            // 
            // infono
            // 
            this.infono.Text = "序号";
            this.infono.Width = 50;
            // 
            // accnt
            // 
            this.accnt.Text = "账号";
            this.accnt.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.accnt.Width = 100;
            // 
            // coname
            // 
            this.coname.Text = "单位名称";
            this.coname.Width = 120;
            // 
            // post
            // 
            this.post.Text = "挂账";
            // 
            // bgndate
            // 
            this.bgndate.Text = "开始日期";
            this.bgndate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.bgndate.Width = 110;
            // 
            // enddate
            // 
            this.enddate.Text = "结束日期";
            this.enddate.Width = 110;
            // 
            // amount
            // 
            this.amount.Text = "余额";
            // 
            // limitamount
            // 
            this.limitamount.Text = "限额";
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
            this.ExitButton.Location = new System.Drawing.Point(705, 363);
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.OuterBorderColor = System.Drawing.Color.Empty;
            this.ExitButton.PaintImg = false;
            this.ExitButton.Selected = false;
            this.ExitButton.ShineColor = System.Drawing.Color.Empty;
            this.ExitButton.Size = new System.Drawing.Size(75, 23);
            this.ExitButton.TabIndex = 4;
            this.ExitButton.Tabno1 = null;
            this.ExitButton.Text = "取消(Esc)";
            this.ExitButton.UseVisualStyleBackColor = false;
            // 
            // OKButton
            // 
            this.OKButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.OKButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.OKButton.ForeColor = System.Drawing.Color.Black;
            this.OKButton.GlowColor = System.Drawing.Color.Empty;
            this.OKButton.InnerBorderColor = System.Drawing.Color.Empty;
            this.OKButton.LeftOrRight = false;
            this.OKButton.Location = new System.Drawing.Point(626, 363);
            this.OKButton.Name = "OKButton";
            this.OKButton.OuterBorderColor = System.Drawing.Color.Empty;
            this.OKButton.PaintImg = false;
            this.OKButton.Selected = false;
            this.OKButton.ShineColor = System.Drawing.Color.Empty;
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 3;
            this.OKButton.Tabno1 = null;
            this.OKButton.Text = "确定(&O)";
            this.OKButton.UseVisualStyleBackColor = false;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // FrmSelectAccnt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(253)))));
            this.ClientSize = new System.Drawing.Size(818, 398);
            this.Controls.Add(this.ExitButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.sGroupBoxEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSelectAccnt";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择挂账客户";
            this.Load += new System.EventHandler(this.FrmSelectGuest_Load);
            this.sGroupBoxEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion



        /// <summary>
        /// The caller must fill this before the form loads: Load reads it once, so replacing it
        /// later leaves the grid unchanged.
        /// </summary>
        private IList<ACCQRYInfo> mGstList = new List<ACCQRYInfo>();
        public IList<ACCQRYInfo> GstList
        {
            get { return mGstList; }
            set { mGstList = value; }
        }

        public EnumOpenFormFlag OpenFormFlag
        {
            get
            {
                return m_openFormFlag;
            }
            set
            {
                m_openFormFlag = value;
            }

        }
        /// <summary>
        /// Set only when OK finds a checked row; otherwise it keeps whatever value it had before.
        /// </summary>
        private int iSelect;

        public int ISelect
        {
            get { return iSelect; }
            set { iSelect = value; }
        }
        public FrmSelectAccnt()
        {

            InitializeComponent();
        }

        /// <summary>
        /// Sub-items are added in header order, so each value lands under its column. An empty list
        /// leaves the grid blank.
        /// </summary>
        private void FrmSelectGuest_Load(object sender, EventArgs e)
        {
            if (mGstList.Count > 0)
            {
                ListViewItem item1;
                foreach (ACCQRYInfo info in mGstList)
                {
                    item1 = new ListViewItem(info.InfoNo.ToString());
                    item1.SubItems.Add(info.Accnt);
                    item1.SubItems.Add(info.CoName);
                    // The grid shows "Y" as 是 and any other value as 否.
                    if (info.Post == "Y")
                    {
                        item1.SubItems.Add("是");
                    }
                    else
                    {
                        item1.SubItems.Add("否");
                    }

                    item1.SubItems.Add(info.BGNDate);
                    item1.SubItems.Add(info.ENDDate);
                    item1.SubItems.Add(info.Aount);
                    item1.SubItems.Add(info.LimitAmount);
                    this.listView1.Items.Add(item1);
                }

            }
        }

        /// <summary>
        /// An empty grid returns silently. The first checked row's text, which is its InfoNo, is
        /// parsed back and matched against GstList.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
           
            if (listView1.Items.Count < 1)
            {
                return;
            }
            bool brc=false;
            foreach(ListViewItem item in listView1.Items)
            {
                if(item.Checked)
                {
                    brc=true;
                    iSelect=Convert.ToInt16(item.Text);
                    break;
                }
            }

            if(brc)
            {
                foreach (ACCQRYInfo info in GstList)
                {
                    if (info.InfoNo == iSelect)
                    {
                        // Here the message shows and the form stays open for another choice.
                        if (info.Post == "N")
                        {
                            HshotelMessage.CheckInformationMessage("选择的挂账客户不能挂账");
                            return;
                        }
                    }
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                HshotelMessage.CheckInformationMessage("请选择挂账客户");
            }
        }

        /// <summary>
        /// ItemCheck fires before the new state applies. Clearing the other rows raises ItemCheck
        /// again with Unchecked, which skips this branch, so nothing recurses. Example: row 2 is
        /// checked, the user checks row 5, and row 2 is cleared.
        /// </summary>
        private void listView1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (e.NewValue == CheckState.Checked)
            {
                for (int i = 0; i < listView1.Items.Count; i++)
                {
                    if (i != e.Index)
                    {
                        listView1.Items[i].Checked = false;
                    }
                }

            }
        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

    }
}
