/*
 * Weighs one food item. A gross weight is read from a serial scale on a timer or typed by the
 * user, a chosen plate weight is subtracted, and the net weight and its amount (net times price)
 * are shown. Load picks a display unit from the food's specification, opens the OS2X port when
 * that scale type is set, builds one shortcut button per plate row and starts the timer. The tick,
 * the plate list and the plate buttons all write txtPlateCount, lbWeight and lbAmount, and later
 * steps parse those texts back. OK copies the net weight label into WeightValue, closes the OS2X
 * driver and returns DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.Generic;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.SystemConfiguration;

namespace Obneza.Meal
{
    public partial class FrmElectronicScale : Form
    {
        /// <summary>
        /// Result of the latest poll. While false, each tick recomputes from the text typed in
        /// txtCount instead of from a scale reading.
        /// </summary>
        private bool isChengSuccess = false;//是否获取到电子秤重量

        /// <summary>
        /// Set by the caller before the form loads. It chooses which driver the tick polls and
        /// whether Load opens the OS2X port. For a value the tick's switch does not list,
        /// isChengSuccess keeps its initial false, so the form works in manual entry only.
        /// </summary>
        public EnumElectronScale electronScaleType;

        /// <summary>
        /// Driver used by the tick for the 舜华, 佳铂 and 中崎 scale types; OS2X goes through
        /// AclasDllClass instead.
        /// </summary>
        private ElectronicScaleClass mChengclass = new ElectronicScaleClass();

        #region 属性
        /// <summary>
        /// Receives the last clicked plate shortcut button in btn1_Click; Load declares a local of
        /// the same name for building the buttons.
        /// </summary>
        private Button btn = new Button();

        /// <summary>
        /// Plate row taken from the last shortcut button clicked; txtListPlate_ValueChanged uses
        /// its own local of the same name.
        /// </summary>
        private InterfaceDataSet.Meal_ElectronicScalePlateRow drowPlate;

        /// <summary>
        /// 秤盘类型
        /// </summary>
        private InterfaceDataSet.Meal_ElectronicScalePlateDataTable mDtPlate = new InterfaceDataSet.Meal_ElectronicScalePlateDataTable();

        /// <summary>
        /// Must be set before Load, which binds it to the plate list and builds the shortcut
        /// buttons from it. Each row's Weight is scaled as kilograms: times 1000 for 克, 2 for 斤 and
        /// 20 for 两.
        /// </summary>
        public InterfaceDataSet.Meal_ElectronicScalePlateDataTable DtPlate
        {
            set { mDtPlate = value; }
            get { return mDtPlate;}
        }

        /// <summary>
        /// 当前称重的菜品
        /// </summary>
        private NewMealBusinessDataSet.FoodsRow mVFood4Order;
        /// <summary>
        /// 当前称重的菜品
        /// </summary>
        public NewMealBusinessDataSet.FoodsRow VFood4Order
        {
            // Must be set before Load, which reads FoodName, Price and Specification; Price is
            // also read for every amount calculation.
            get { return mVFood4Order; }
            set { mVFood4Order = value; }
        }

        /// <summary>
        /// 端口
        /// </summary>
        private string mChengCom = "";

        /// <summary>
        /// Port name passed to both the OS2X open call and the other scale driver.
        /// </summary>
        public string ChengCom
        {
            set { mChengCom = value; }
            get { return mChengCom; }
        }
        /// <summary>
        /// 电子秤位数
        /// </summary>
        private string mChengeWeiShu = "";

        /// <summary>
        /// Passed through to the non-OS2X driver on every poll.
        /// </summary>
        public string ChengeWeiShu
        {
            set { mChengeWeiShu = value; }
            get { return mChengeWeiShu; }
        }

        /// <summary>
        /// 电子秤规格（单位）
        /// </summary>
        private EnumElectronScaleUnit mWeightUnit = EnumElectronScaleUnit.千克;

        /// <summary>
        /// 获取电子秤重量
        /// </summary>
        private decimal mWeightValue = 0;
        /// <summary>
        /// btnOK sets this to the net weight shown in lbWeight. The tick also writes the backing
        /// field with the converted gross reading, so it holds the net value only after OK.
        /// </summary>
        public decimal WeightValue
        {
            set { mWeightValue = value; }
            get { return mWeightValue; }
        }

        //电子秤重量比较
        private decimal nWeightValue = 0;
        /// <summary>
        /// Latest raw reading, in kilograms before unit conversion, and the previous one; the tick
        /// recomputes only when they differ.
        /// </summary>
        private decimal oWeightValue = 0;


        /// <summary>
        /// Filled through the drivers' out parameters on each poll; the form itself never displays
        /// it.
        /// </summary>
        private string mErrText = "";
        public string ErrText
        {
            get { return mErrText; }
            set { mErrText = value; }
        }

        #endregion
        /// <summary>
        /// Designer controls must exist before the colour scheme and the numeric-input setup for
        /// txtCount are applied.
        /// </summary>
        public FrmElectronicScale()
        {
            InitializeComponent();
            ColorPlan.SetFrmColor(this);
            NumeralTextBox.Numeralization(txtCount, true, false);
           
        }

        private void FrmChengClass_Load(object sender, EventArgs e)
        {
            this.lbFoodName.Text = mVFood4Order.FoodName;
            this.lbFoodPrice.Text = mVFood4Order.Price.ToString("0.00");

            // Only the OS2X scale is opened here, at 9600 baud. A failure is shown and logged, but
            // the form stays open and the timer still starts.
            if (electronScaleType == EnumElectronScale.顶尖OS2X)
            {
                try
                {
                    if (OpenAclasSerialPort(this.ChengCom, 9600))
                    {
                        TxtLogs.Write("打开顶尖电子秤OS2X串口成功", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"));
                    }
                    else
                    {
                        HshotelMessage.CheckInformationMessage("打开顶尖电子秤串口失败");
                        TxtLogs.Write("打开顶尖电子秤OS2X串口失败", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"));
                    }
                }
                catch (Exception ex)
                {
                    HshotelMessage.CheckInformationMessage("打开顶尖电子秤串口失败：" + ex.Message);
                    TxtLogs.Write("打开顶尖电子秤OS2X串口失败", "出错原因：" + ex.Message + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"));
                }
            }
            
            lbErrorMessage.Visible = false;//隐藏菜例规格提示
            //获取菜品规格并判断
            switch (mVFood4Order.Specification)
            {
                case "克":
                    lbFoodUnit.Text = "/克";
                    mWeightUnit = EnumElectronScaleUnit.克;
                    break;
                case "两":
                    lbFoodUnit.Text = "/两";
                    mWeightUnit = EnumElectronScaleUnit.两;
                    break;
                case "斤":
                    lbFoodUnit.Text = "/斤";
                    mWeightUnit = EnumElectronScaleUnit.斤;
                    break;
                case "公斤":
                    lbFoodUnit.Text = "/公斤";
                    mWeightUnit = EnumElectronScaleUnit.千克;
                    break;
                case "千克":
                    lbFoodUnit.Text = "/千克";
                    mWeightUnit = EnumElectronScaleUnit.千克;
                    break;
                default:
                    lbErrorMessage.Visible = true;//显示菜例规格提示
                    lbFoodUnit.Text = "/" + mVFood4Order.Specification;
                    mWeightUnit = EnumElectronScaleUnit.千克;
                    break;
            }

            this.txtCount.Text = "0.00";
            this.lbAmount.Text = "0.00";
            // Binding happens after mWeightUnit is settled, so the list and the buttons show
            // weights in the same unit.
            this.ElectronicScalePlateBindingSource.DataSource = mDtPlate;

            Button btn = null;
            if (mDtPlate.Rows.Count > 0)
            {
                for (int i = 0; i < mDtPlate.Rows.Count; i++)
                {
                    btn = new Button();
                    btn.Size = new Size(133, 90);
                    btn.Font = new Font("宋体", 12, FontStyle.Bold);
                    // The same conversion as the tick, shown without trailing zeros. For example,
                    // Weight 0.25 with unit 两 gives 0.25×20 = 5.00, which RemovePoint shortens to
                    // "5", so the label reads "5两".
                    switch (mWeightUnit)
                    {
                        case EnumElectronScaleUnit.克:
                            btn.Text = mDtPlate[i].PlateName + "\r\n" + RemovePoint(mDtPlate[i].Weight * 1000) + "克";
                            break;
                        case EnumElectronScaleUnit.千克:
                            btn.Text = mDtPlate[i].PlateName + "\r\n" + RemovePoint(mDtPlate[i].Weight) + "千克";
                            break;
                        case EnumElectronScaleUnit.斤:
                            btn.Text = mDtPlate[i].PlateName + "\r\n" + RemovePoint(mDtPlate[i].Weight * 2) + "斤";
                            break;
                        case EnumElectronScaleUnit.两:
                            btn.Text = mDtPlate[i].PlateName + "\r\n" + RemovePoint(mDtPlate[i].Weight * 20) + "两";
                            break;
                        default:
                            btn.Text = mDtPlate[i].PlateName + "\r\n" + RemovePoint(mDtPlate[i].Weight) + "千克";
                            break;
                    }
                    // btn1_Click reads this row back from Tag to fill the plate weight.
                    btn.Tag = mDtPlate[i];
                    btn.Enabled = true;
                    btn.Click += new EventHandler(btn1_Click);
                    this.flowLayoutPanel.Controls.Add(btn);
                }
            }
            // No Interval is set in the designer, so the Windows Forms default of 100 ms applies.
            timer1.Start();//开启获取数据
            this.txtListPlate.ReturnstringId = "0";
            
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Stopped so a tick cannot rewrite lbWeight while it is being checked; each rejection
            // path restarts it.
            timer1.Stop();

            if (this.txtCount.Text.Trim().Length < 1)
            {
                HshotelMessage.CheckInformationMessage("重量不能为空");
                timer1.Start();
                return;
            }

            // Takes the net label, not txtCount, so the plate is already deducted: a gross of 1.20
            // and a plate of 0.20 give 1.00.
            WeightValue = Convert.ToDecimal(this.lbWeight.Text);
            TxtLogs.Write("品项称重", lbFoodName.Text + "   重量:" + WeightValue + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"));
            // A net weight of zero or less is refused, including the case where the plate is
            // heavier than the gross weight.
            if (mWeightValue <= 0)
            {
                HshotelMessage.CheckInformationMessage("获取到的重量不能小于等于零，请重新称重");
                timer1.Start();
                return;
            }
            // The port opened at load is closed as on cancel; a failure to close is only logged.
            try
            {
                AclasDllClass.__Close();
            }
            catch (Exception ex)
            {
                TxtLogs.Write("关闭顶尖电子秤OS2X串口失败", "错误原因：" + ex.Message + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"));
            }
            // Setting DialogResult closes the modal dialog; the timer stays stopped.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Cancel never copies lbWeight into WeightValue, so after a cancel that property may still
        /// hold the last converted reading written by the tick.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            try
            {
                AclasDllClass.__Close();
            }
            catch (Exception ex)
            {
                TxtLogs.Write("关闭顶尖电子秤OS2X串口失败", "错误原因：" + ex.Message + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"));
            }
            timer1.Stop();
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        //重量变化时响应。
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The handler stops the timer first and restarts it on each normal exit, so a slow
            // driver call cannot stack ticks.
            timer1.Stop();
            // There is no default case: other scale types leave isChengSuccess unchanged.
            switch (electronScaleType)
            {
                case EnumElectronScale.舜华:
                case EnumElectronScale.佳铂:
                case EnumElectronScale.中崎:
                    isChengSuccess = mChengclass.GetFoodQuantity(this.electronScaleType, this.ChengCom, 9600, this.ChengeWeiShu, out nWeightValue, out mErrText);
                    break;
                case EnumElectronScale.顶尖OS2X:
                    isChengSuccess = GetAclasWeight(out nWeightValue, out mErrText);
                    break;
            }

            // Manual mode recomputes on every tick. Example: txtCount 1.50, plate 0.30 and price
            // 40 give lbWeight 1.20 and lbAmount 48.00. Unlike the scale path, this branch does
            // not clamp a negative net weight to zero.
            if (!isChengSuccess)
            {
                if (this.txtCount.Text.Trim().Length < 1)//为空时赋值为“0.00”
                {
                    this.txtCount.Text = "0.00";
                }

                //从电子秤变回手输的时候，需要默认带入选中的秤盘类型，去除小数位
                if (mChengeWeiShu == "3")
                {
                    this.lbWeight.Text = (Convert.ToDecimal(this.txtCount.Text) - Convert.ToDecimal(this.txtPlateCount.Text)).ToString("0.00");
                    this.lbAmount.Text = (Convert.ToDecimal(this.lbWeight.Text) * VFood4Order.Price).ToString("0.00");
                }
                else
                {
                    this.lbWeight.Text = (Convert.ToDecimal(this.txtCount.Text) - Convert.ToDecimal(this.txtPlateCount.Text)).ToString("0.00");
                    this.lbAmount.Text = (Convert.ToDecimal(this.lbWeight.Text) * VFood4Order.Price).ToString("0.00");
                }
                timer1.Start();
                return;
            }

            // While the reading stays the same nothing is recomputed, so text typed into txtCount
            // is not picked up until the reading changes.
            if (oWeightValue != nWeightValue)
            {
                oWeightValue = nWeightValue;
                mWeightValue = nWeightValue;

                // Converts the kilogram reading into the food's unit: 0.5 kg becomes 500 克, 1 斤 or
                // 10 两.
                switch (mWeightUnit)//重量转换
                {
                    case EnumElectronScaleUnit.克:
                        mWeightValue = mWeightValue * 1000;
                        break;
                    case EnumElectronScaleUnit.千克:
                        mWeightValue = mWeightValue;
                        break;
                    case EnumElectronScaleUnit.斤:
                        mWeightValue = mWeightValue * 2;
                        break;
                    case EnumElectronScaleUnit.两:
                        mWeightValue = mWeightValue * 20;
                        break;
                    default:
                        mWeightValue = mWeightValue;
                        break;
                }

                // A zero reading, which OS2X also reports for states U and F, keeps the typed
                // gross weight. The net becomes 0.00 when the plate is at least as heavy, and the
                // catch covers text that cannot be parsed.
                if (mWeightValue == 0)
                {

                    try
                    {
                        if (Convert.ToDecimal(this.txtCount.Text) - Convert.ToDecimal(this.txtPlateCount.Text) > 0)
                        {
                            this.lbWeight.Text = (Decimal.Round(Convert.ToDecimal(this.txtCount.Text), 2) - Convert.ToDecimal(this.txtPlateCount.Text)).ToString("0.00");//称重输入框数量大于 秤盘重量
                            this.lbAmount.Text = (Convert.ToDecimal(this.lbWeight.Text) * VFood4Order.Price).ToString("0.00");
                        }
                        else
                        {
                            this.lbWeight.Text = "0.00";//秤盘重量大于数量，净重赋值0
                            this.lbAmount.Text = "0.00";
                        }
                    }
                    catch
                    {
                        this.lbWeight.Text = "0.00";//秤盘重量大于数量，净重赋值0
                        this.lbAmount.Text = "0.00";
                    }
                    timer1.Start();
                    return;
                }
                // The reading is scaled by the global MealEnvironment.ElectronicScaleWeight factor
                // and fixed to two decimals. Example: 0.5 kg in 斤 with factor 1 gives "1.00"; with
                // a plate of 0.40 and price 30 the net is 0.60 and the amount 18.00.
                this.txtCount.Text = (mWeightValue * MealEnvironment.ElectronicScaleWeight).ToString("0.00");
                if (Convert.ToDecimal(this.txtCount.Text) - Convert.ToDecimal(this.txtPlateCount.Text) > 0)
                {
                    this.lbWeight.Text = (Decimal.Round(Convert.ToDecimal(this.txtCount.Text), 2) - Convert.ToDecimal(this.txtPlateCount.Text)).ToString("0.00");
                    this.lbAmount.Text = (Convert.ToDecimal(this.lbWeight.Text) * VFood4Order.Price).ToString("0.00");
                }
                else
                {
                    this.lbWeight.Text = "0.00";//秤盘重量大于数量，净重赋值0
                    this.lbAmount.Text = "0.00";
                }
            }
            timer1.Start();
        }


        //更换秤盘时
        private void txtListPlate_ValueChanged(object sender, EventArgs e)
        {
            // Runs only when the list shows text. Here the net weight is written with default
            // decimal formatting and is not clamped, and the amount is then derived from that
            // text.
            if (this.txtListPlate.textBox.Text.Trim().Length > 0)
            {
                InterfaceDataSet.Meal_ElectronicScalePlateRow drowPlate = 
                    (InterfaceDataSet.Meal_ElectronicScalePlateRow)this.txtListPlate.SelectedRow;

                switch (mWeightUnit)
                {
                    case EnumElectronScaleUnit.克:
                        this.txtPlateCount.Text = (drowPlate.Weight * 1000).ToString("0.00");
                        this.lbWeight.Text = (Convert.ToDecimal(this.txtCount.Text) - (drowPlate.Weight * 1000)).ToString();
                        break;
                    case EnumElectronScaleUnit.千克:
                        this.txtPlateCount.Text = drowPlate.Weight.ToString("0.00");
                        this.lbWeight.Text = (Convert.ToDecimal(this.txtCount.Text) - drowPlate.Weight).ToString();
                        break;
                    case EnumElectronScaleUnit.斤:
                        this.txtPlateCount.Text = (drowPlate.Weight * 2).ToString("0.00");
                        this.lbWeight.Text = (Convert.ToDecimal(this.txtCount.Text) - (drowPlate.Weight * 2)).ToString();
                        break;
                    case EnumElectronScaleUnit.两:
                        this.txtPlateCount.Text = (drowPlate.Weight * 20).ToString("0.00");
                        this.lbWeight.Text = (Convert.ToDecimal(this.txtCount.Text) - (drowPlate.Weight * 20)).ToString();
                        break;
                    default:
                        this.txtPlateCount.Text = drowPlate.Weight.ToString("0.00");
                        this.lbWeight.Text = (Convert.ToDecimal(this.txtCount.Text) - (drowPlate.Weight)).ToString();
                        break;
                }
                this.lbAmount.Text = (Convert.ToDecimal(this.lbWeight.Text) * VFood4Order.Price).ToString("0.00");
            }
        }

        /// <summary>
        /// Fills only the plate weight, shown with three decimals for kilograms and two otherwise.
        /// lbWeight and lbAmount are refreshed later by the tick: every tick in manual mode, or on
        /// the next changed reading.
        /// </summary>
        private void btn1_Click(object sender, EventArgs e)
        {
            btn = (Button)sender;
            if (btn.Tag != null)
            {
                this.drowPlate = (InterfaceDataSet.Meal_ElectronicScalePlateRow)btn.Tag;
                // Moves the plate list's returned id to the clicked row so both selectors point at
                // the same plate.
                this.txtListPlate.ReturnstringId = drowPlate.Id.ToString();

                switch (mWeightUnit)
                {
                    case EnumElectronScaleUnit.克:
                        this.txtPlateCount.Text = (drowPlate.Weight * 1000).ToString("0.00");
                        break;
                    case EnumElectronScaleUnit.千克:
                        this.txtPlateCount.Text = drowPlate.Weight.ToString("0.000");
                        break;
                    case EnumElectronScaleUnit.斤:
                        this.txtPlateCount.Text = (drowPlate.Weight * 2).ToString("0.00");
                        break;
                    case EnumElectronScaleUnit.两:
                        this.txtPlateCount.Text = (drowPlate.Weight * 20).ToString("0.00");
                        break;
                    default:
                        this.txtPlateCount.Text = drowPlate.Weight.ToString("0.000");
                        break;
                }
            }
        }

        /// <summary>
        /// Rounds to three decimals and drops the fractional part only when it is all zeros: 250.00
        /// becomes "250", while 0.25 stays "0.25" and 0.250 stays "0.250".
        /// </summary>
        public static string RemovePoint(decimal mDec)
        {
            string mString = string.Empty;
            mString = Convert.ToString(Math.Round(mDec, 3));

            int i = mString.LastIndexOf('.');
            if (i >= 0)
            {
                String strAfterPoint = mString.Substring(i + 1);
                if (Convert.ToInt32(strAfterPoint) == 0)
                {
                    mString = mString.Remove(i);
                }
            }
            return mString;
        }
        #region 顶尖电子秤
        /// <summary>
        /// Returns the driver's open result as it is; any exception reaches Load's catch.
        /// </summary>
        private bool OpenAclasSerialPort(string ComPort, int BaudRate)
        {
            if (AclasDllClass.__Open(ComPort, BaudRate) == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取顶尖电子秤重量
        /// </summary>
        /// <param name="mFoodQty"></param>
        /// <param name="mErrText"></param>
        /// <returns></returns>
        private bool GetAclasWeight(out decimal mFoodQty, out string mErrText)
        {
            // Returns false only for an empty buffer or a thrown exception. A failed driver read
            // returns true with a weight of 0, which the tick treats as a zero reading.
            mFoodQty = 0;
            mErrText = string.Empty;

            StringBuilder buffer = new StringBuilder(256);
            try
            {
                bool rs = AclasDllClass.__GetWeightEx(ref buffer);

                if (rs == true)
                { 
                    if (buffer.Length == 0)
                    {
                        return false;
                    }
                    string mAclasWeight = buffer.ToString();
                    mFoodQty = GetAclasOS2X(mAclasWeight);
                }
                else
                {
                    mFoodQty = 0;
                }
            }
            catch (Exception ex)
            {
                mErrText = "获取顶尖电子秤重量失败：" + ex.Message;
                TxtLogs.Write("获取顶尖电子秤重量失败", "错误原因：" + ex.Message + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Splits the reply on commas into state, sign, value, unit and stack. The unit field is
        /// never applied, and fewer than five fields throws, which GetAclasWeight turns into false.
        /// </summary>
        private decimal GetAclasOS2X(string mAclasWeight)
        {
            decimal mWeight = 0;
            if (mAclasWeight.Length > 0)
            {
                string[] values = mAclasWeight.Split(new char[] { ',' });
                if (values.Length > 0)
                {
                    string weightstate = values[0];
                    //符号位
                    string charweight = values[1];
                    //称重值
                    string weightvalue = values[2];
                    //称重值单位
                    string unitvalue = values[3];
                    //堆栈
                    string stackvalue = values[4];
                    // Only state S yields a weight: sign "-" with value "1.250" gives -1.250, and
                    // a blank sign parses the value alone. U, F and any other state give 0.
                    switch (weightstate.ToUpper())
                    {
                        case "S":
                            if (charweight.Trim().Length > 0)
                            {
                                mWeight = Convert.ToDecimal(charweight + weightvalue);
                            }
                            else
                            {
                                mWeight = Convert.ToDecimal(weightvalue);
                            }
                            break;
                        case "U":
                            mWeight = 0;
                            break; 
                        case "F":
                            mWeight = 0;
                            break; 
                        default:
                            break;
                    }
                }
            }


            return mWeight;
        }
        #endregion

    }
}
