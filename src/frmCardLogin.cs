/*
 * Login dialog that obtains an employee identifier from one of three sources: an IC card reader,
 * fast keyboard-style input in the text box, or a fingerprint match through the libzkfpcsharp SDK.
 * On load, the MealEnvironment flags choose the mode. Card-only mode starts a timer that polls the
 * reader. Fingerprint mode opens the device, loads all stored employee templates into an in-memory
 * SDK database and starts a background capture thread. That thread signals the window after each
 * good capture, and DefWndProc identifies the fingerprint on the UI thread. Each success path
 * fills txtEmployeeCardNo, sets DialogResult.OK and closes; FormClosing stops the thread and frees
 * the SDK handles.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using libzkfpcsharp;

using Obneza.HsHotelDAL.MealDAL;

using Obneza.Common;
using Obneza.Generic;

namespace Obneza.Meal
{
    /// <summary>
    /// 按卡号登陆
    /// </summary>
    public class frmCardLogin : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox sGroupBoxEx1;
        private System.Windows.Forms.Label label1;
        private Obneza.Generic.SButtonEx sBtnExit;
        /// <summary>
        /// Public so the caller can read the card number or the matched employee number after the
        /// dialog returns OK.
        /// </summary>
        public Obneza.Generic.STextBoxEx txtEmployeeCardNo;
        private System.Windows.Forms.Panel sPanelEx1;
        private Obneza.Generic.SButtonEx sButtonEx1;
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// -1 means no entry has started timing yet; it is reset together with intCha whenever
        /// input is rejected.
        /// </summary>
        private int preKeyPress = -1;    //上次按键时间

        private IntPtr mDevHandle = IntPtr.Zero;
        private IntPtr mDBHandle = IntPtr.Zero;
        private IntPtr FormHandle = IntPtr.Zero;

        /// <summary>
        /// Three 2048-byte buffers holding one employee's three stored templates before DBMerge
        /// combines them into RegTmp.
        /// </summary>
        private byte[][] RegTmps = new byte[][] { new byte[2048], new byte[2048], new byte[2048] };
        private byte[] RegTmp = new byte[2048];
        /// <summary>
        /// Written by AcquireFingerprint on the capture thread and read by DefWndProc on the UI
        /// thread.
        /// </summary>
        private byte[] CapTmp = new byte[2048];

        /// <summary>
        /// In/out length for AcquireFingerprint; DoCapture sets it back to 2048 before each call
        /// because it is passed by ref.
        /// </summary>
        private int cbCapTmp = 2048;
        private int iFid = 1;

        /// <summary>
        /// When false, DefWndProc ignores captured fingerprints.
        /// </summary>
        private bool bIdentify = true;
        //是否验证指纹登录

        private string strBaseOne = string.Empty;
        private string strBaseTwo = string.Empty;
        private string strBaseThree = string.Empty;
        private Obneza.HsHotelDAL.EmployeeDataSet.FingerPrintDataTable dtFingerPrint = new HsHotelDAL.EmployeeDataSet.FingerPrintDataTable();

        private Common.FingerPrint mfrigerprint = new FingerPrint();
        private Common.Employee mEmployee = new Employee();

        /// <summary>
        /// 构造函数
        /// </summary>
        public frmCardLogin()
        {
            InitializeComponent();
            ColorPlan.SetFrmColor(this);
            NumeralTextBox.Numeralization(txtEmployeeCardNo);
        }

        /// <summary>
        /// 程序加载时触发事件
        /// </summary>
        private void frmCardLogin_Load(object sender, EventArgs e)
        {
            // Card-only mode: typing is disabled, and reading starts at once through the same
            // handler the button uses.
            if (MealEnvironment.IsUseICCardEmpower && !MealEnvironment.IsUseFingerPrintEmpower)
            {
                this.Text = "请刷卡";
                sGroupBoxEx1.Text = "刷卡登录";
                txtEmployeeCardNo.Enabled = false;
                sButtonEx1_Click(sButtonEx1, EventArgs.Empty);
            }

            //如果是指纹授权方式
            if (MealEnvironment.IsUseFingerPrintEmpower)
            {
                txtEmployeeCardNo.Enabled = false;
                sButtonEx1.Visible = false;

                // Cached on the UI thread so DoCapture can address the window from its own thread.
                FormHandle = this.Handle;
                this.Text = "请刷卡或验证指纹";
                sGroupBoxEx1.Text = "刷卡或验证指纹登录";

                // Must run before the loop, because DBMerge and DBAdd below use the mDBHandle it
                // sets.
                OpenFingerPrint();

                byte[] fptemp1 = null;  //指纹模板

                //提取数据库指纹信息
                dtFingerPrint = mfrigerprint.GetFingerPrints();

                for (int index = 0; index < dtFingerPrint.Rows.Count; index++)
                {
                    // Kept in a field; DefWndProc later overwrites it with the matched row.
                    rowFingerPrint = dtFingerPrint[index];

                    // Decodes the three Base64 templates stored per employee into RegTmps[0..2].
                    // They are merged and added to the SDK database under FigerPrintId, which is
                    // the fid DBIdentify returns later. If the merge or add fails, it is only
                    // logged.
                    for (int i = 0; i < 3; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                fptemp1 = zkfp.Base64String2Blob(rowFingerPrint.FingerPrintTempOne);
                                break;
                            case 1:
                                fptemp1 = zkfp.Base64String2Blob(rowFingerPrint.FingerPrintTempTwo);
                                break;
                            case 2:
                                fptemp1 = zkfp.Base64String2Blob(rowFingerPrint.FingerPrintTempThree);
                                break;
                        }

                        // Copies into the fixed 2048-byte buffer; a decoded template longer than
                        // 2048 bytes makes Array.Copy throw.
                        Array.Copy(fptemp1, RegTmps[i], fptemp1.Length);
                    }

                    //合并三次指纹模板
                    if (zkfp.ZKFP_ERR_OK != zkfp2.DBMerge(mDBHandle, RegTmps[0], RegTmps[1], RegTmps[2], RegTmp, ref cbRegTmp)
                        || zkfp.ZKFP_ERR_OK != zkfp2.DBAdd(mDBHandle, rowFingerPrint.FigerPrintId, RegTmp))
                    {
                        //加载指纹至缓存文件
                        TxtLogs.Write("加载指纹失败", string.Format("{0}的指纹加载失败！", rowFingerPrint.EmployeeName));
                    } 
                }
            }
        }

        /// <summary>
        /// 读卡
        /// </summary>
        private void sButtonEx1_Click(object sender, EventArgs e)
        {
            // Only enables the timer; the read itself happens on the next Tick, on the UI thread.
            timer1.Enabled = true;
        }

        #region 读卡事件

        /// <summary>
        /// 定时读卡
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stopped first so it does not fire again while this read runs or after it
                // succeeds.
                timer1.Enabled = false;
                IcCard mCard = new IcCard();

                // Only this reader type with DataWriteInICCard equal to "1" gets the constructor
                // taking the reader name; all other setups use the default IcCard.
                if (HsHotelEnvironment.IcCardReader == "USB-RF" && HsHotelEnvironment.DataWriteInICCard == "1")
                {
                    mCard = new IcCard(HsHotelEnvironment.IcCardReader, null, 0);
                }

                String cardNo = mCard.ReadCard();

                txtEmployeeCardNo.Text = cardNo;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                // An error whose message contains this text restarts polling every 1000 ms. Any
                // other error is shown, and polling stays off until the button is pressed again.
                if (ex.Message.Contains("寻卡错误"))
                {
                    timer1.Interval = 1000;
                    timer1.Enabled = true;
                }
                else
                {
                    HshotelMessage.CheckInformationMessage("读卡错误，错误原因:" + ex.Message);
                }
            }
        }

        /// <summary>
        /// 键盘快捷按键
        /// </summary>
        private void txtClubCardNo_KeyDown(object sender, KeyEventArgs e)
        {
            // Tells fast reader input apart from typing by hand. A key with Ctrl or Alt, or any
            // key arriving more than 300 ms after the first key of the entry, clears the box and
            // asks for a swipe. Example: first key at t=0 sets oldTime, a key at 120 ms gives
            // intCha 120 and is accepted, and a key at 450 ms gives 450 and rejects the whole
            // entry.
            bool bKeyDown = true;
            if (e.Control || e.Alt)
            {
                bKeyDown = false;
            }
            else
            {
                DateTime dtNow = System.DateTime.Now;
                // The first key, or a key while the box is empty, restarts the clock. intCha keeps
                // its earlier value here: 0 at startup, or -1 after a rejection.
                if (preKeyPress == -1 || txtEmployeeCardNo.Text == "")
                {
                    oldTime = dtNow;
                    preKeyPress = 0;
                }
                else
                {

                    TimeSpan a = dtNow - oldTime;
                    intCha = a.TotalMilliseconds;
                }

                if (intCha > 300)
                {
                    bKeyDown = false;
                }
            }
            if (!bKeyDown)
            {
                HshotelMessage.CheckInformationMessage("请刷卡");
                txtEmployeeCardNo.Text = string.Empty;
                preKeyPress = -1;
                intCha = -1;
            }
            else
            {
                // Enter accepts the collected text only if the whole entry, Enter included,
                // arrived within 300 ms of its first key.
                if (e.KeyCode == Keys.Return)
                {
                    if (txtEmployeeCardNo.Text.Length == 0)
                    {
                        HshotelMessage.CheckInformationMessage("请刷卡");
                        return;
                    }
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }
        /// <summary>
        /// Time of the first key of the current entry, not of the previous key.
        /// </summary>
        private DateTime oldTime;
        /// <summary>
        /// Milliseconds elapsed since oldTime, compared against 300.
        /// </summary>
        private double intCha;

        /// <summary>
        /// 关闭窗体
        /// </summary>
        private void sBtnExit_Click(object sender, EventArgs e)
        {
            // Stops card polling; the dialog itself closes through this button's
            // DialogResult.Cancel.
            timer1.Enabled = false;
        }

        #endregion

        #region  指纹登录操作
        /// <summary>
        /// Receives the merged template length from DBMerge.
        /// </summary>
        private int cbRegTmp = 0;
        private byte[] FPBuffer;
        /// <summary>
        /// Set by FormClosing to end the DoCapture loop, which checks it on every 200 ms pass.
        /// </summary>
        private bool bIsTimeToDie = false;
        private bool IsRegister = false;
        private int mfpWidth = 0;
        private int mfpHeight = 0;
        private int mDevice = 0;

        private HsHotelDAL.EmployeeDataSet.FingerPrintRow rowFingerPrint;
        private HsHotelDAL.EmployeeDataSet.EmployeesRow rowEmployee;

        /// <summary>
        /// 打开指纹识别设备
        /// </summary>
        private void OpenFingerPrint()
        {
            // Initialises the SDK and uses device index 0 when at least one device is connected.
            if (zkfp2.Init() == zkfperrdef.ZKFP_ERR_OK)
            {
                int nCount = zkfp2.GetDeviceCount();

                if (nCount > 0)
                {
                    mDevice = 0;
                }
                else
                {
                    zkfp2.Terminate();
                    MessageBox.Show("未找到连接的设备，请确认设备已经连接成功！", "错误提示");
                }
            }
            else
            {
                MessageBox.Show("初始化指纹设备失败，请确认目录下是否有“libzkfpcsharp.dll”的文件！", "错误提示");
                return;
            }

            try
            {
                string mErrorMsg = string.Empty;

                if (!OpenDevice(out mErrorMsg))
                {
                    MessageBox.Show(mErrorMsg, "提示信息");
                    return;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 打开指纹识别设备
        /// </summary>
        /// <param name="mErrorMsg">错误信息</param>
        /// <returns>true-成功，false-失败</returns>
        private bool OpenDevice(out string mErrorMsg)
        {
            // Opens device mDevice, creates the in-memory template database, resets the enrolment
            // buffers, reads the image size and starts the capture thread. If DBInit fails, the
            // device is closed again and its handle cleared. On success, both handles stay open
            // until FormClosing.
            int res = zkfp.ZKFP_ERR_OK;
            mErrorMsg = string.Empty;

            int i = 0;

            try
            {
                if (IntPtr.Zero == (mDevHandle = zkfp2.OpenDevice(mDevice)))
                {
                    mErrorMsg = "开启设备失败...";
                    return false;
                }

                if (IntPtr.Zero == (mDBHandle = zkfp2.DBInit()))
                {
                    mErrorMsg = "初始化设备失败...";

                    //线关闭打开的设备
                    zkfp2.CloseDevice(mDevHandle);
                    mDevHandle = IntPtr.Zero;
                    return false;
                }

                //初始化数据
                cbRegTmp = 0;
                iFid = 1;

                for (i = 0; i < 3; i++)
                {
                    RegTmps[i] = new byte[2048];
                }

                //读取当前设备中的参数，如：宽度、高度等等
                byte[] paramValue = new byte[4];
                int size = 4;

                // The value read with code 1 goes to mfpWidth and the one read with code 2 to
                // mfpHeight. size is reset before the second call because it is passed by ref.
                zkfp2.GetParameters(mDevHandle, 1, paramValue, ref size);
                zkfp2.ByteArray2Int(paramValue, ref mfpWidth);

                size = 4;
                zkfp2.GetParameters(mDevHandle, 2, paramValue, ref size);
                zkfp2.ByteArray2Int(paramValue, ref mfpHeight);

                // Example: a 300 × 400 image gives a 120000-byte buffer, which AcquireFingerprint
                // fills on every capture.
                FPBuffer = new byte[mfpWidth * mfpHeight];

                Thread captureThread = new Thread(new ThreadStart(DoCapture));

                captureThread.IsBackground = true;
                captureThread.Start();

                bIsTimeToDie = false;

                return true;
            }
            catch (Exception ex)
            {
                mErrorMsg = ex.Message;
                return false;
            }

        }

        [System.Runtime.InteropServices.DllImport("user32", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// 线程内过线函数
        /// </summary>
        private void DoCapture()
        {
            // Polls the sensor every 200 ms until bIsTimeToDie is set. After a good capture, the
            // template is in CapTmp and the form is signalled with SendMessage, which blocks, so
            // the next capture waits until DefWndProc has handled this one.
            while (!bIsTimeToDie)
            {
                cbCapTmp = 2048;
                int ret = zkfp2.AcquireFingerprint(mDevHandle, FPBuffer, CapTmp, ref cbCapTmp);

                if (ret == zkfp.ZKFP_ERR_OK)
                {
                    SendMessage(FormHandle, MESSAGE_CAPTURED_OK, IntPtr.Zero, IntPtr.Zero);
                }

                Thread.Sleep(200);
            }
        }

        /// <summary>
        /// Custom window message number in the WM_USER range (0x0400 and up), shared by DoCapture
        /// and DefWndProc.
        /// </summary>
        private const int MESSAGE_CAPTURED_OK = 0x0400 + 6;

        /// <summary>
        /// 自定义事件处理
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            // Runs on the UI thread, so controls and dtFingerPrint can be used here. Other
            // messages go to the base handler, while the custom one is handled here.
            switch (m.Msg)
            {
                case MESSAGE_CAPTURED_OK:
                    if (bIdentify)
                    {
                        int ret = zkfp.ZKFP_ERR_OK;
                        int fid = 0;
                        int score = 0;

                        // Matches CapTmp against the templates added at load; fid is the
                        // FigerPrintId passed to DBAdd and is looked up again in dtFingerPrint.
                        ret = zkfp2.DBIdentify(mDBHandle, CapTmp, ref fid, ref score);

                        if (zkfp.ZKFP_ERR_OK == ret)
                        {
                            rowFingerPrint = dtFingerPrint.FindByFigerPrintId(fid);
                            // A match whose Id is missing from the table does nothing and shows no
                            // message.
                            if (rowFingerPrint != null)
                            {
                                txtEmployeeCardNo.Text = rowFingerPrint.EmployeeNo;
                                this.DialogResult = DialogResult.OK;
                                this.Close();
                            }
                        }
                        else
                        {
                            MessageBox.Show("指纹读取失败或指纹未登记！", "操作提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                    break;
                default:
                    base.DefWndProc(ref m);
                    break;
            }
        }

        private void frmCardLogin_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops the capture loop, then waits 1000 ms, several 200 ms passes, so the thread can
            // leave AcquireFingerprint before the handles are freed. Terminate runs only when a
            // device handle was open.
            bIsTimeToDie = true;
            Thread.Sleep(1000);

            if (IntPtr.Zero != mDBHandle)
            {
                zkfp2.DBFree(mDBHandle);
                mDBHandle = IntPtr.Zero;
            }

            if (mDevHandle != IntPtr.Zero)
            {
                zkfp2.CloseDevice(mDevHandle);
                mDevHandle = IntPtr.Zero;

                zkfp2.Terminate();
            }
        }
        #endregion

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.sGroupBoxEx1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtEmployeeCardNo = new Obneza.Generic.STextBoxEx();
            this.sBtnExit = new Obneza.Generic.SButtonEx();
            this.sPanelEx1 = new System.Windows.Forms.Panel();
            this.sButtonEx1 = new Obneza.Generic.SButtonEx();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.sGroupBoxEx1.SuspendLayout();
            this.sPanelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // sGroupBoxEx1
            // 
            this.sGroupBoxEx1.Controls.Add(this.label1);
            this.sGroupBoxEx1.Controls.Add(this.txtEmployeeCardNo);
            this.sGroupBoxEx1.Font = new System.Drawing.Font("宋体", 12F);
            this.sGroupBoxEx1.Location = new System.Drawing.Point(12, 7);
            this.sGroupBoxEx1.Name = "sGroupBoxEx1";
            this.sGroupBoxEx1.Size = new System.Drawing.Size(458, 95);
            this.sGroupBoxEx1.TabIndex = 1;
            this.sGroupBoxEx1.TabStop = false;
            this.sGroupBoxEx1.Text = "刷卡登录";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 20F);
            this.label1.Location = new System.Drawing.Point(6, 34);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(66, 27);
            this.label1.TabIndex = 66;
            this.label1.Text = "卡号";
            // 
            // txtEmployeeCardNo
            // 
            this.txtEmployeeCardNo.BorderColor = System.Drawing.Color.FromArgb(127, 157, 185);
            this.txtEmployeeCardNo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtEmployeeCardNo.Font = new System.Drawing.Font("宋体", 21.75F);
            this.txtEmployeeCardNo.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtEmployeeCardNo.Location = new System.Drawing.Point(78, 30);
            this.txtEmployeeCardNo.MaxLength = 100;
            this.txtEmployeeCardNo.Name = "txtEmployeeCardNo";
            this.txtEmployeeCardNo.PasswordChar = '*';
            this.txtEmployeeCardNo.Size = new System.Drawing.Size(373, 41);
            this.txtEmployeeCardNo.TabIndex = 0;
            this.txtEmployeeCardNo.UseSystemPasswordChar = true;
            this.txtEmployeeCardNo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtClubCardNo_KeyDown);
            // 
            // sBtnExit
            // 
            this.sBtnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.sBtnExit.Cursor = System.Windows.Forms.Cursors.Default;
            this.sBtnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.sBtnExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.sBtnExit.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sBtnExit.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.sBtnExit.GlowColor = System.Drawing.Color.Empty;
            this.sBtnExit.InnerBorderColor = System.Drawing.Color.Empty;
            this.sBtnExit.LeftOrRight = false;
            this.sBtnExit.Location = new System.Drawing.Point(373, 8);
            this.sBtnExit.Name = "sBtnExit";
            this.sBtnExit.OuterBorderColor = System.Drawing.Color.Empty;
            this.sBtnExit.PaintImg = false;
            this.sBtnExit.Selected = false;
            this.sBtnExit.ShineColor = System.Drawing.Color.Empty;
            this.sBtnExit.Size = new System.Drawing.Size(90, 30);
            this.sBtnExit.TabIndex = 2;
            this.sBtnExit.Tabno1 = null;
            this.sBtnExit.Text = "返回";
            this.sBtnExit.UseVisualStyleBackColor = false;
            this.sBtnExit.Click += new System.EventHandler(this.sBtnExit_Click);
            // 
            // sPanelEx1
            // 
            this.sPanelEx1.Controls.Add(this.sButtonEx1);
            this.sPanelEx1.Controls.Add(this.sBtnExit);
            this.sPanelEx1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.sPanelEx1.Location = new System.Drawing.Point(0, 108);
            this.sPanelEx1.Name = "sPanelEx1";
            this.sPanelEx1.Size = new System.Drawing.Size(478, 41);
            this.sPanelEx1.TabIndex = 2;
            // 
            // sButtonEx1
            // 
            this.sButtonEx1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.sButtonEx1.Cursor = System.Windows.Forms.Cursors.Default;
            this.sButtonEx1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.sButtonEx1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sButtonEx1.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.sButtonEx1.GlowColor = System.Drawing.Color.Empty;
            this.sButtonEx1.InnerBorderColor = System.Drawing.Color.Empty;
            this.sButtonEx1.LeftOrRight = false;
            this.sButtonEx1.Location = new System.Drawing.Point(12, 8);
            this.sButtonEx1.Name = "sButtonEx1";
            this.sButtonEx1.OuterBorderColor = System.Drawing.Color.Empty;
            this.sButtonEx1.PaintImg = false;
            this.sButtonEx1.Selected = false;
            this.sButtonEx1.ShineColor = System.Drawing.Color.Empty;
            this.sButtonEx1.Size = new System.Drawing.Size(90, 30);
            this.sButtonEx1.TabIndex = 3;
            this.sButtonEx1.Tabno1 = null;
            this.sButtonEx1.Text = "读IC卡";
            this.sButtonEx1.UseVisualStyleBackColor = false;
            this.sButtonEx1.Click += new System.EventHandler(this.sButtonEx1_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmCardLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(234, 242, 253);
            this.CancelButton = this.sBtnExit;
            this.ClientSize = new System.Drawing.Size(478, 149);
            this.Controls.Add(this.sPanelEx1);
            this.Controls.Add(this.sGroupBoxEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCardLogin";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "请刷卡";
            this.Load += new System.EventHandler(this.frmCardLogin_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmCardLogin_FormClosing);
            this.sGroupBoxEx1.ResumeLayout(false);
            this.sGroupBoxEx1.PerformLayout();
            this.sPanelEx1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
