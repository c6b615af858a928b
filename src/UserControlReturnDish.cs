/*
 * A WinForms row control for returning part or all of one ordered dish. The host sets the public
 * properties before the control loads. The Load handler then copies them into the labels and seeds
 * the quantity box. The minus and plus buttons, the undo picture and typed input all edit that
 * box, and its TextChanged handler caps the value at the ordered quantity. For set-meal rows,
 * SetSuitDetailDisPlay reads the suit ID and the flag back from the labels and locks or resets the
 * box. CheckSuitAllReturn reports whether the whole ordered amount is being returned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows;


namespace Obneza.Meal
{
    /// <summary>退菜用户控件类</summary>
    public partial class UserControlReturnDish : UserControl
    {
        private string mRowNumber = string.Empty;               // 行号
        private string mFoodNo = string.Empty;                  // 菜品编号
        private string mFoodName = string.Empty;                // 菜品名称
        /// <summary>
        /// Ordered amount. It is the cap applied in TextChanged and the value written when a whole
        /// suit is returned.
        /// </summary>
        private decimal mFoodQuantity;                          // 菜品数量
        private string mSpecification = string.Empty;           // 菜品规格
        private string mRemark = string.Empty;                  // 备注
        private string mSuitId = string.Empty;                  // 套菜编号
        /// <summary>
        /// Every handler overwrites this through decimal.TryParse, which leaves it at 0 when the
        /// text does not parse.
        /// </summary>
        private decimal mReturnFoodQuantity;                    // 退菜数量
        
        private bool mIsChangeBySuitQuantity = false;           //  是否是按数量退菜
        /// <summary>
        /// Multiplied by the suit return count in SetSuitDetailDisPlay, so a factor of 1 returns
        /// one portion per suit.
        /// </summary>
        private decimal mChangeReturnQuantity = 1;              //  退菜比例
        /// <summary>
        /// Last trimmed text of the quantity box. Load copies it into the box, so a new row starts
        /// at "0".
        /// </summary>
        private string strReturnDish = "0";                     // 退菜数量
        /// <summary>使用默认构造函数</summary>
        public UserControlReturnDish()
        {
            InitializeComponent();
        }
        /// <summary>行号</summary>
        public string RowNumber { get { return mRowNumber; } set { mRowNumber = value; } }
        /// <summary>菜品编号</summary>
        public string FoodNo { get { return mFoodNo; } set { mFoodNo = value; } }
        /// <summary>菜品名称</summary>
        public string FoodName { get { return mFoodName; } set { mFoodName = value; } }
        /// <summary>菜品数量</summary>
        public decimal FoodQuantity { get { return mFoodQuantity; } set { mFoodQuantity = value; } }
        /// <summary>菜品规格</summary>
        public string Specification { get { return mSpecification; } set { mSpecification = value; } }
        /// <summary>备注</summary>
        public string Remark { get { return mRemark; } set { mRemark = value; } }
        /// <summary>套菜编号</summary>
        public string SuitId { get { return mSuitId; } set { mSuitId = value; } }
        /// <summary>退菜数量</summary> 
        public decimal ReturnFoodQuantity { get { return mReturnFoodQuantity; } set { mReturnFoodQuantity = value; } }
        ///<summary>是否是按数量退菜</summary>
        public bool IsChangeBySuitQuantity { get { return mIsChangeBySuitQuantity; } set { mIsChangeBySuitQuantity = value; } }
        ///<summary>退菜比例</summary>
        public decimal ChangeReturnQuantity { get { return mChangeReturnQuantity; } set { mChangeReturnQuantity = value; } }
       
        /// <summary>用户控件加载事件</summary>
        private void UserControlReturnDish_Load(object sender, EventArgs e)
        {
            // 显示行号
            this.lbNumber.Text = this.mRowNumber ;
            // 显示菜品编号
            this.lbFoodNo.Text = this.mFoodNo;
            // 显示菜品名称
            this.lbFoodName.Text = this.mFoodName; 
            // 显示菜品数量
            this.lbQuantity.Text = MealEnvironment.GetDecString(this.mFoodQuantity) + this.mSpecification;
            // 显示菜品备注
            this.lbRemark.Text = this.mRemark;
            // 套菜编号
            this.lbSuitId.Text = this.mSuitId;
            //  是否是按数量退菜
            this.lbIsChange.Text=this.mIsChangeBySuitQuantity.ToString();
            //  退菜比例
            this.lbChangeReturnQuantity.Text = this.mChangeReturnQuantity.ToString();

            // Setting Text here raises TextChanged, so the properties must already hold their
            // values when the control loads.
            this.txtReturnDishQuantity.Text = this.strReturnDish;
        }
        /// <summary>按钮"-"单击事件</summary>
        private void btnMinus_Click(object sender, EventArgs e)
        {
            // Empty text and "0" both reset to 0 without parsing.
            strReturnDish = this.txtReturnDishQuantity.Text.Trim();
            if(string.IsNullOrEmpty(strReturnDish) || strReturnDish == "0")
            {
                this.mReturnFoodQuantity  = 0;
                this.txtReturnDishQuantity.Text = this.mReturnFoodQuantity.ToString();
                return;
            }
            if (decimal.TryParse(strReturnDish, out mReturnFoodQuantity))
            {
                this.mReturnFoodQuantity--;
                // A fractional value below one goes negative, so zero is the floor. Example: "0.5"
                // becomes -0.5 and the box shows "0".
                if (mReturnFoodQuantity > 0)
                {
                    this.txtReturnDishQuantity.Text = this.mReturnFoodQuantity.ToString();
                }
                else
                {
                    this.txtReturnDishQuantity.Text = "0";
                }
            }
        }
        /// <summary>按钮"+"单击事件</summary>
        private void btnPlus_Click(object sender, EventArgs e)
        {
            // An empty box jumps straight to 1 rather than being parsed.
            strReturnDish = this.txtReturnDishQuantity.Text.Trim();
            if (string.IsNullOrEmpty(strReturnDish ))
            {
                this.mReturnFoodQuantity = 1;
                this.txtReturnDishQuantity.Text = "1";
                return;
            }
            // Only the exact text "99" is held; any other parsable text goes through the increment
            // below.
            if (strReturnDish == "99")
            {
                this.mReturnFoodQuantity = 99;
                this.txtReturnDishQuantity.Text = "99";
                return;
            }
            if(decimal.TryParse(strReturnDish,out mReturnFoodQuantity))
            {
                // The new text raises TextChanged, which caps it. Example: with FoodQuantity 2,
                // "2" becomes 3 and is then rewritten as "2".
                this.mReturnFoodQuantity++;
                this.txtReturnDishQuantity.Text = this.mReturnFoodQuantity.ToString();
            }
            
        }
        /// <summary>退菜文本框按键事件</summary>
        private void txtReturnDishQuantity_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets through digits, backspace (character 8) and the decimal point; every other key
            // is swallowed.
            if ((!Char.IsNumber(e.KeyChar) && e.KeyChar != 8 && e.KeyChar!='.' ) )
            {
                e.Handled = true;
            }
        }
        /// <summary>退菜文本框文字改变事件</summary>
        private void txtReturnDishQuantity_TextChanged(object sender, EventArgs e)
        {
            // Only parsable text is checked; text that does not parse is left as typed.
            strReturnDish = this.txtReturnDishQuantity.Text.Trim();
            if (decimal.TryParse(strReturnDish, out mReturnFoodQuantity))
            { 
                if (mReturnFoodQuantity > mFoodQuantity)
                {
                    // This assignment re-enters the handler once, and the second pass sees a value
                    // equal to the cap, so it stops. Example: FoodQuantity 2.00 becomes "2".
                    this.txtReturnDishQuantity.Text = RemovePoint(mFoodQuantity);
                }
            }
        }

        /// <summary>撤销图片单击事件</summary>
        private void picRepeal_Click(object sender, EventArgs e)
        {
            txtReturnDishQuantity.Text = "0";
        }
        /// <summary>套菜显示设置</summary>
        public void SetSuitDetailDisPlay(string mSuitId,bool mReturnAllDishes,int mSuitReturnFoodQuantity)
        {
            //如果为空就不操作现在的明细行
            if (this.lbSuitId.Text =="")
            {
                return;
            }
            // mSuitId here is the parameter, which hides the field of the same name. It is
            // compared with the label text that Load filled in.
            if (!string.IsNullOrEmpty(mSuitId)&&mSuitId == this.lbSuitId.Text)
            {
                //退整单套菜
                if (mReturnAllDishes)
                {
                    this.btnMinus.Enabled = false;
                    this.btnPlus.Enabled = false;
                    // The box gets the full ordered amount, and all inputs are disabled so it
                    // cannot change.
                    this.txtReturnDishQuantity.Text = RemovePoint(this.mFoodQuantity);
                    this.txtReturnDishQuantity.Enabled = false;
                    this.picRepeal.Enabled = false;
                    return;
                }
                // Parsing the label writes straight into the field. If the label text is not a
                // boolean, nothing is changed.
                if (bool.TryParse(this.lbIsChange.Text, out mIsChangeBySuitQuantity))
                {
                    if (mIsChangeBySuitQuantity)
                    {
                        this.btnMinus.Enabled = true;
                        this.btnPlus.Enabled = true;   
                        this.txtReturnDishQuantity.Enabled = true;
                        this.picRepeal.Enabled = true;
                        // The int count times the decimal factor gives a decimal, which
                        // TextChanged then caps. Example: 2 suits × 1.5 = 3.0, shown as "3".
                        this.txtReturnDishQuantity.Text = RemovePoint(mSuitReturnFoodQuantity * mChangeReturnQuantity);
                        return;
                    }
                    else
                    {
                        this.btnMinus.Enabled = true;
                        this.btnPlus.Enabled = true;
                        this.txtReturnDishQuantity.Enabled = true;
                        this.txtReturnDishQuantity.Text = "0";
                        this.picRepeal.Enabled = true;
                        return;
                    }
                }
            }
            else
            {
                // A non-matching or empty suit ID makes this row editable again and clears its
                // entry to "0".
                this.btnMinus.Enabled = true;
                this.btnPlus.Enabled = true;
                this.txtReturnDishQuantity.Enabled = true;
                this.txtReturnDishQuantity.Text = "0";
                this.picRepeal.Enabled = true;
            }
        }
        /// <summary>
        /// Rounds to two places and drops the fraction when it is all zeros. Example: 3.00 gives
        /// "3", while 2.50 stays "2.50".
        /// </summary>
        public static string RemovePoint(decimal mDec)
        {
            string datas = string.Empty;
            datas = Convert.ToString(Math.Round(mDec, 2));
            int dd = datas.LastIndexOf('.');  
            if (dd >= 0)
            {
                string mPriPrice = datas.Substring(dd + 1); 
                // After rounding there are at most two fractional digits, so "00" parses to 0.
                if (Convert.ToInt32(mPriPrice) == 0)
                {
                    datas = datas.Remove(dd);
                }
            }
            return datas;
        }

        //  是否退整单套菜
        public bool CheckSuitAllReturn()
        {
            // Decimal equality ignores trailing zeros, so "2" matches 2.00. Empty or unparsable
            // text returns false.
            strReturnDish = this.txtReturnDishQuantity.Text.Trim();
            if (decimal.TryParse(strReturnDish, out mReturnFoodQuantity))
            {
                if (mReturnFoodQuantity == mFoodQuantity)
                {
                    return true;

                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }
}
