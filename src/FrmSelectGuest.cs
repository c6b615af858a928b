/*
 * Shows the GSTQRYINFO records the caller put in GstList as a checkable list and lets the user
 * choose one. The chosen row's InfoNo is returned in ISelect, and the dialog closes with
 * DialogResult OK. GstList must be set before the form loads, because FrmSelectGuest_Load fills
 * the list only then. The ItemCheck handler keeps at most one row checked, and OK refuses a record
 * whose Post flag is "N".
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Obneza.Generic;

namespace Obneza.Meal
{
    /*
     * 文件名称： FrmSelectAccount
     * 
     * 文件功能描述：客户消费时，如果只有一个客户，则他的所有住店账户都会自动计入，
     * 事实上可能他有多个进行中的账户，他可以选择其中的账户，实现分开结账。
     */
    public partial class FrmSelectGuest : Form
    {
        #region 字段变量

        // 打开窗体操作标记
        private EnumOpenFormFlag m_openFormFlag;

        IList<GSTQRYINFO> mGstList = new List<GSTQRYINFO>();

        
        #endregion 字段变量

        #region 属性变量

        /// <summary>
        /// get  set 查询参数
        /// </summary>
        public IList<GSTQRYINFO> GstList
        {
            get { return mGstList; }
            set { mGstList = value; }
        }

        /// <summary>
        /// get  set 状态标记
        /// </summary>
        public EnumOpenFormFlag OpenFormFlag
        {
            get { return m_openFormFlag; }
            set { m_openFormFlag = value; }
        }

        private int iSelect ;
        /// <summary>
        /// 选择客户在查询列表中的索引
        /// </summary>
        public int ISelect
        {
            get { return iSelect; }
            set { iSelect = value; }
        }

        #endregion 属性变量

        #region 构造器

        /// <summary>
        /// 构造器
        /// </summary>
        public FrmSelectGuest()
        {

            InitializeComponent();

        }

        #endregion 构造器

        #region 事件函数

        private void FrmSelectGuest_Load(object sender, EventArgs e)
        {
            if (mGstList.Count > 0)
            {
                foreach (GSTQRYINFO gst in mGstList) 
                {
                    // The first column holds InfoNo as text. OKButton_Click parses it back to find
                    // the chosen record, so this column must stay first and numeric.
                    ListViewItem li = new ListViewItem(gst.InfoNo.ToString());
                    li.SubItems.Add(gst.Accnt);
                    li.SubItems.Add(gst.RoomNo);
                    li.SubItems.Add(gst.GuestName);
                    // Only "Y" shows as yes; any other Post value, including null, shows as no.
                    if (gst.Post == "Y")
                    {
                        li.SubItems.Add("是");
                    }
                    else
                    {
                        li.SubItems.Add("否");
                    }
                    li.SubItems.Add(gst.Amount);
                    li.SubItems.Add(gst.ChkinDate);
                    li.SubItems.Add(gst.ChkoutDate);
                    li.SubItems.Add(gst.GroupNo);
                    li.SubItems.Add(gst.GroupName);
                    this.listView1.Items.Add(li);
                }
            }
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            #region 一个账户中只有一个入住人

            // With an empty list OK does nothing and the form stays open.
            if (listView1.Items.Count < 1)
            {
                return;
            }

            bool Flag = false;

            foreach (ListViewItem li in listView1.Items)
            {
                if (li.Checked)
                {
                    Flag = true;
                    // Convert.ToInt16 limits InfoNo to the short range; a larger or non-numeric
                    // value throws here.
                    this.iSelect = Convert.ToInt16(li.Text);
                    break;
                }
            }
            if (Flag)
            {
                foreach (GSTQRYINFO gst in GstList)
                {
                    // A record with the checked InfoNo whose Post is "N" is refused and the dialog
                    // stays open; any other Post value passes.
                    if (gst.InfoNo == this.iSelect && gst.Post == "N")
                    { 
                        //提示不能挂账
                        HshotelMessage.CheckInformationMessage("选择的挂账客户不能挂账"); 
                        return;
                    }
                }
                // DialogResult OK tells the caller that ISelect holds a valid choice, whereas
                // ExitButton closes with Cancel.
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                HshotelMessage.CheckInformationMessage("请选择挂账客户");
            }

            #endregion
        }

        private void listView1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the new state is applied, so unchecking the other rows here
            // leaves only row e.Index checked. Unchecking a row needs no work.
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
        #endregion
    }
}
