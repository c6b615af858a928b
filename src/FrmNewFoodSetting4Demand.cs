/*
 * Lets the user edit the requirements for one ordered dish, such as production methods, tastes and
 * avoided foods, and keep a list of the chosen items with quantities. Four paged option panels are
 * filled from tables the caller sets through properties, plus a general method list from
 * ProductionMethod. Clicking an option adds a row to the local DTOrderProduction table and a
 * matching button to panelProductionMethod. Repeat clicks and the quantity buttons change both the
 * row's quantity and amount and the button caption's "×n" suffix. Load copies rows in from
 * Newmealbusiness.OneFoodProductionDT, and OK copies them back and stores the comment, so
 * Newmealbusiness must be set before the form is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Obneza.Generic;
using Obneza.Meal;
using Obneza.HsHotelDAL.MealDAL; 
using Obneza.Common;
using Obneza.Meal.自定义控件;

namespace Obneza.Meal
{
    /// <summary>
    /// 设置菜例要求
    /// </summary>
    public partial class FrmNewFoodSetting4Demand : Form
    {
        #region 变量区

        /// <summary>
        /// Taste options, set by the caller through TasteTable. The search handler sets this
        /// table's DefaultView filter and does not check it for null first.
        /// </summary>
        MealBusinessBaseInfoDataSet.TastesDataTable mTasteTable;
        /// <summary>
        /// Avoided-food options, set by the caller through AvoidTable. Like the taste table, the
        /// search handler filters it without a null check.
        /// </summary>
        MealBusinessBaseInfoDataSet.AvoidCertainFoodsDataTable mAvoidTable;
        /// <summary>
        /// Production methods specific to this dish, shown in ppDesignation. It starts as an empty
        /// table, so Load's Count test works even when the caller sets nothing. Whether it has rows
        /// decides which tab opens first.
        /// </summary>
        FoodDataSet.ProductionMethodsDataTable mProductionTable = new FoodDataSet.ProductionMethodsDataTable();
        NewMealBusinessDataSet.OrderFoodsRow mCurrentOrderFood;

        /// <summary>
        /// 窗体打开标志
        /// </summary>
        EnumOpenFormFlag openflag;

        private const decimal MaxQuantity = 9999999.99M;

        private decimal mNewQty;
        decimal mFoodPrice;
        byte mApplicablePriceSpec;
        decimal mQuantity;

        bool mIsSering; 
        /// <summary>
        /// When true, Load gives the form its view-only title and CompentEnable turns off all
        /// editing.
        /// </summary>
        bool mIsSubmitted;

        /// <summary>
        /// General production methods shown in ppProductionMethod. Load replaces this instance with
        /// the result of ProductionMethod.GetProductionMethod, and the search handler then filters
        /// that same table.
        /// </summary>
        private FoodDataSet.ProductionMethodsDataTable mProductionMethodDT = new FoodDataSet.ProductionMethodsDataTable();

        string mSpecificationNo = "0";
        /// <summary>
        /// Put into txtComment during Load and overwritten with the box's text only when OK is
        /// pressed. The caller reads it back through Comment.
        /// </summary>
        string mComment = string.Empty;
        bool mIsScoreExchange;

        /// <summary>
        /// The dish being edited. Its FoodName fills the header, and its Price1 is the base for
        /// percentage-priced methods. Wherever this is null, a percentage method's amount is set to
        /// 1 instead.
        /// </summary>
        NewMealBusinessDataSet.FoodsRow mFoodRow;

        /// <summary>
        /// Data-access object; Load calls its GetProductionMethod once to fill mProductionMethodDT.
        /// </summary>
        private ProductionMethod mProductionMethod = new ProductionMethod();

        /// <summary>
        /// Shared business object whose OneFoodProductionDT is both the input and the output of the
        /// chosen items. Load and btnOK_Click use it without a null check.
        /// </summary>
        private NewMealBusiness mnewmealbusiness;

        /// <summary>
        /// Static background colour given to every generated option button and chosen-item button.
        /// </summary>
        private static Color ItemsBackColor = SystemColors.ControlLight;

        /// <summary>
        /// Static, so when the constructor replaces it with HsHotelEnvironment.Color3 the new value
        /// is shared by every instance of this form in the process.
        /// </summary>
        private static Color ItemsSelectedColor = Color.FromArgb(169, 191, 241);

        /// <summary>
        /// Copied from HsHotelEnvironment.Permit during Load.
        /// </summary>
        private IDictionary<string, string> m_iPermit;

        /// <summary>
        /// Escaped search text, rebuilt on every text change before it is put into the RowFilter
        /// expressions.
        /// </summary>
        private string strFoodFilter = string.Empty;

        /// <summary>
        /// Exposed only through SplitterDistance; SetSplitterDistance switches panels by name and
        /// does not read these values.
        /// </summary>
        private string[] splitterDistance = new string[] { "188", "124", "110", "57" };


        /// <summary>
        /// Set to true only in btnOK_Click, so after the dialog closes the caller can tell a
        /// confirmed edit from a cancel.
        /// </summary>
        private bool isOKReturn;

     
        /// <summary>
        /// 是否显示软件键盘
        /// </summary>
        private bool IsShowSoftKey = true;

        /// <summary>
        /// 当前点的菜做法Table
        /// </summary>
        private NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable DTOrderProduction = new NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable();
     
        #endregion

        #region 属性区

        /// <summary> 
        /// 口味
        /// </summary>
        public MealBusinessBaseInfoDataSet.TastesDataTable TasteTable
        {
            get { return mTasteTable; }
            set { mTasteTable = value; }
        }

        /// <summary>
        /// 忌口
        /// </summary>
        public MealBusinessBaseInfoDataSet.AvoidCertainFoodsDataTable AvoidTable
        {
            get { return mAvoidTable; }
            set { mAvoidTable = value; }
        }

        /// <summary>
        /// 做法
        /// </summary>
        public FoodDataSet.ProductionMethodsDataTable ProductionTable
        {
            get { return mProductionTable; }
            set { mProductionTable = value; }
        }

        /// <summary>
        /// OrderFoodsTable的当前行
        /// </summary>
        public NewMealBusinessDataSet.OrderFoodsRow CurrentOrderFood
        {
            get { return mCurrentOrderFood; }
            set { mCurrentOrderFood = value; }
        }

        /// <summary>
        /// Open-mode flag supplied by the caller; nothing in this form branches on it.
        /// </summary>
        public EnumOpenFormFlag Openflag
        {
            get { return openflag; }
            set { openflag = value; }
        }


        /// <summary>
        /// 当前菜的价格
        /// </summary>
        public decimal FoodPrice
        {
            get { return mFoodPrice; }
            set { mFoodPrice = value; }
        }

        /// <summary>
        /// 当前菜价的价钱档次 0：暂不提供 1: 价格1 2：价格2 3：价格3
        /// </summary>
        public byte ApplicablePriceSpec
        {
            get { return mApplicablePriceSpec; }
            set { mApplicablePriceSpec = value; }
        }

        /// <summary>
        /// 当前菜的数量
        /// </summary>
        public decimal Quantity
        {
            get { return mQuantity; }
            set { mQuantity = value; }
        }


        /// <summary>
        /// 是否已下单待送
        /// </summary>
        public bool IsServing
        {
            get { return mIsSering; }
            set { mIsSering = value; }
        }

        /// <summary>
        /// 是否打印单据方式
        /// </summary>
        public bool IsSubmitted
        {
            get { return mIsSubmitted; }
            set { mIsSubmitted = value; }
        }

        /// <summary>
        /// 价格档次1
        /// </summary>
        public string SpecificationNo
        {
            get { return mSpecificationNo; }
            set { mSpecificationNo = value; }
        }

       
        public bool IsScoreExchange
        {
            get { return mIsScoreExchange; }
            set { mIsScoreExchange = value; }
        }

        /// <summary>
        /// Holds the text captured from txtComment after OK. Before that, it holds whatever the
        /// caller set, which Load shows in the box.
        /// </summary>
        public string Comment
        {
            get { return mComment; }
            set { mComment = value; }
        }


        /// <summary>
        /// Must be set before the form loads for the header name to appear and for percentage
        /// charges to use the dish's Price1.
        /// </summary>
        public NewMealBusinessDataSet.FoodsRow FoodRow
        {
            get { return mFoodRow; }
            set { mFoodRow = value; }
        }

        public string[] SplitterDistance
        {
            get { return splitterDistance; }
            set { splitterDistance = value; }
        }

        /// <summary>
        /// Must be assigned before the form is shown, because Load reads its OneFoodProductionDT
        /// straight away.
        /// </summary>
        public NewMealBusiness Newmealbusiness
        {
            get { return mnewmealbusiness; }
            set { mnewmealbusiness = value; }
        }

        /// <summary>
        /// Stays false after Cancel, Esc or closing the window, because only btnOK_Click sets it.
        /// </summary>
        public bool OKReturn
        {
            get { return isOKReturn; }
            set { isOKReturn = value; }
        }
        #endregion

        #region 事件区

        /// <summary>
        /// Applies the colour scheme once at construction. Under any scheme other than "默认", it
        /// also repaints the header panel with a gradient and changes the shared selected-item
        /// colour.
        /// </summary>
        public FrmNewFoodSetting4Demand()
        {
            InitializeComponent();

            ColorPlan.SetFrmColor(this);

            if (HsHotelEnvironment.ColorPlan != "默认")
            {
                ColorPlan.SetColor4Gradient(panel5);

                ItemsSelectedColor = HsHotelEnvironment.Color3;
            }

        }

        #region 窗体
        /// <summary>
        /// Sets up layout and data in order: it shrinks the form to the keyboard-hidden layout,
        /// copies in the existing chosen items, and picks the opening tab. Then it sets the title,
        /// header and option panels, and finally applies read-only mode. The option panels load
        /// after the chosen-item strip, and the two do not depend on each other.
        /// </summary>
        private void FrmNewFoodSetting4Demand_Load(object sender, EventArgs e)
        {
            // 660 is the height the keyboard button uses for the hidden state. Moving the comment
            // panel into the keyboard's slot matches that button's hidden layout, where the
            // comment sits at (17,520).
            this.Height = 660;
            panelSoftKey.Visible = false;
            panelComment.Location = panelSoftKey.Location;
            //加载已选做法
            if (mnewmealbusiness.OneFoodProductionDT.Rows.Count > 0)
            {
                // Rows are imported into the local table rather than shared, so edits change only
                // DTOrderProduction until OK copies them back. Cancel leaves OneFoodProductionDT
                // untouched.
                for (int i = 0; i < mnewmealbusiness.OneFoodProductionDT.Rows.Count; i++)
                {
                    NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow MRow = mnewmealbusiness.OneFoodProductionDT[i];
                    DTOrderProduction.ImportRow(MRow);
                }
    
                // Builds one chosen-item button per imported row, adding a "×n" suffix to the
                // caption when the quantity is above 1.
                LoadMeal_OrderProductionMethods(DTOrderProduction);
            }

            //设置默认的显示样式
            if (mProductionTable != null && mProductionTable.Count > 0)
            {
                // When the dish has its own methods, ppDesignation opens first and its tab button
                // is highlighted.
                SetSplitterDistance("ppDesignation");
                btnDesignation.BackColor = ItemsSelectedColor;
            }
            else
            {//没有[指定做法]的情况下，默认显示[做法]
                // Without dish-specific methods, the general method list opens first, and the tab
                // buttons below btnDesignation each move up one slot.
                SetSplitterDistance("ppProductionMethod");
                btnProductionMethod.BackColor = ItemsSelectedColor;

                //调整按钮的位置
                btnContraindications.Size = btnTaste.Size;
                btnContraindications.Location = btnTaste.Location;

                btnTaste.Size = btnProductionMethod.Size;
                btnTaste.Location = btnProductionMethod.Location;

                btnProductionMethod.Location = btnDesignation.Location;

            }

            // Esc now triggers btnExit, which closes the form without copying anything back.
            CancelButton = btnExit;

            m_iPermit = HsHotelEnvironment.Permit;

            // The title only reflects the mode; the actual locking happens in CompentEnable at the
            // end of Load.
            if (mIsSubmitted)
            {
                this.Text = "查看单个菜要求";
            }
            else
            {
                this.Text = "修改单个菜要求";
            }

            if (mFoodRow != null)
            {
                labFoodName1.Text = mFoodRow.FoodName;
               
            
            }
            else
            {
                labFoodName1.Text = string.Empty;
            }


            // An empty or null source table leaves its panel blank, and its tab still switches to
            // that empty page.
            if (mTasteTable != null && mTasteTable.Count > 0)
            {
                LoadTastes(ppTaste, mTasteTable, false);
            }
              

            if (mAvoidTable != null && mAvoidTable.Count > 0)
            {
                LoadAvoidCertainFoods(ppContraindications, mAvoidTable, false);
            }
               
            if (mProductionTable != null && mProductionTable.Count > 0)
            {
                LoadProductionMethods(ppDesignation, mProductionTable, false);
            }


           // Fetched on every load, unlike the three caller-supplied tables.
           mProductionMethodDT = mProductionMethod.GetProductionMethod();

            if (mProductionMethodDT.Rows.Count > 0)
            {
                LoadProductionMethods(ppProductionMethod, mProductionMethodDT, false);
            }

            txtComment.Text = mComment;

            // Passing true does nothing, because CompentEnable only acts when disabling.
            CompentEnable(!mIsSubmitted);

            txtQuery.Select();
            txtQuery.Focus();
        }
        #endregion

        #region 下单
        /// <summary>
        /// Adds a one-off method from FrmTempProduction. Unlike an option click, it does not look
        /// for an existing entry, so each confirmed dialog adds a new chosen item.
        /// </summary>
        private void btnTemporaryProduction_Click(object sender, EventArgs e)
        {
            FrmTempProduction frm = new FrmTempProduction();
            frm.ShowDialog();
            if (frm.DialogResult == DialogResult.OK)
            {
                // DisplayNo is the current item count plus one; for example, with three items it
                // is 4. If the dialog's row is null, both helpers return null.
                NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow MRow = NewRowOrderProduction(frm.productionmethodsrow, panelProductionMethod.Items.Count + 1);

                panelProductionMethod.Add(NewProductionBtn(MRow, frm.ProductionName));
            }
        }


        /// <summary>
        /// 对已选做法，增加数量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnProductionAdd_Click(object sender, EventArgs e)
        {
            // Acts on every selected chosen item. The count lives both in the caption after "×"
            // and in the row's ProductionQuantity, and both are updated together.
            foreach (Control p in panelProductionMethod.GetSelectedItems())
            {
                int qty = 0;//当前的数量
                string strNewText = p.Text;

                NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow selectRow = (NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow)p.Tag;

                // A method that does not allow quantity increases shows a message. The break also
                // stops processing of any items selected after it.
                if (selectRow.QuantityIncrease == 0) 
                { 
                    //如果选择“按数加价”的时候不支持数量增加则弹出对话框警告。
                    HshotelMessage.CheckInformationMessage(selectRow.ProductionMethodName + " 未选择按数量加价，不能增加数量");
                    break; 
                }

                

                // Split on "×" gives the base caption and the current count. For example, "name×3"
                // becomes ["name","3"], and the new caption is "name×4".
                if (p.Text.Contains("×"))
                {
                    //数量乘
                    string[] strlist = p.Text.Split('×');

                    try
                    {
                        // If the count cannot be parsed as an integer, the exception is swallowed
                        // before the row is touched, so neither the caption nor the row changes.
                        qty = Convert.ToInt32(strlist[1]);

                        strNewText = strlist[0] + "×" + (qty + 1).ToString();

                        // The Tag row is a row of DTOrderProduction, so looking it up by Id
                        // returns that same row.
                        NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow DataRow = DTOrderProduction.FindById(selectRow.Id);
                        DataRow.ProductionQuantity += 1;

                         // Recomputes the surcharge. ProcessCalcMethod.按量 multiplies the charge by
                         // the quantity, so 3.00 × 4 gives 12.00. ProcessCalcMethod.按比例 takes
                         // Percentage × Price1 / 100, so 10 and 58 give 5.80, whatever the
                         // quantity. Any other value gives 0.
                         switch (DataRow.IncreaseTypes)
                        {
                            case (int)ProcessCalcMethod.不加:
                                DataRow.ProductionAmount = 0;
                                break;
                           case (int)ProcessCalcMethod.按量:
                                DataRow.ProductionAmount = DataRow.ProcessCharge * DataRow.ProductionQuantity;
                                break;
                           case (int)ProcessCalcMethod.按比例:
                                if (mFoodRow != null)
                                {
                                    DataRow.ProductionAmount = DataRow.Percentage * mFoodRow.Price1 / 100;
                                }
                                else
                                {
                                    DataRow.ProductionAmount = 1;
                                }
                                break;
                           default:
                                DataRow.ProductionAmount = 0;
                                break;
                        }

                        p.Text = strNewText; 
                    }
                    catch
                    {
                    }
                }
                else
                {
                    //数量乘1增加 
                    strNewText = strNewText + "×2";

                    NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow DataRow = DTOrderProduction.FindById(selectRow.Id);
                    DataRow.ProductionQuantity = 2;

                    switch (DataRow.IncreaseTypes)
                    {
                        case (int)ProcessCalcMethod.不加:
                            DataRow.ProductionAmount = 0;
                            break;
                        case (int)ProcessCalcMethod.按量:
                            DataRow.ProductionAmount = DataRow.ProcessCharge * DataRow.ProductionQuantity;
                            break;
                        case (int)ProcessCalcMethod.按比例:
                            if (mFoodRow != null)
                            {
                                DataRow.ProductionAmount = DataRow.Percentage * mFoodRow.Price1 / 100;
                            }
                            else
                            {
                                DataRow.ProductionAmount = 1;
                            }
                            break;
                        default:
                            DataRow.ProductionAmount = 0;
                            break;
                    }

                    p.Text = strNewText; 
                }
            }
        }

        /// <summary>
        /// 对已选做法，减少数量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnProductionSub_Click(object sender, EventArgs e)
        {
            // Steps the count down for each selected item. Above 2, it decrements. At 2 or below,
            // it drops the suffix and sets the quantity back to 1. Without a suffix, the item is
            // removed entirely.
            foreach (Control p in panelProductionMethod.GetSelectedItems())
            {
                int qty = 0;//当前的数量
                string strNewText = p.Text;

                NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow selectRow = (NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow)p.Tag;

                if (p.Text.Contains("×"))
                {
                    //数量乘
                    string[] strlist = p.Text.Split('×');

                    try
                    {
                        // As in the add handler, a count that cannot be parsed leaves the item
                        // unchanged because the catch swallows the exception.
                        qty = Convert.ToInt32(strlist[1]);

                        if (qty > 2)
                        {
                            strNewText = strlist[0] + "×" + (qty - 1).ToString();

                            // The amount is recalculated with the same rules as an increase, so a
                            // per-quantity charge falls with the count.
                            NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow DataRow = DTOrderProduction.FindById(selectRow.Id);
                            DataRow.ProductionQuantity -= 1;

                            switch (DataRow.IncreaseTypes)
                            {
                                case (int)ProcessCalcMethod.不加:
                                    DataRow.ProductionAmount = 0;
                                    break;
                                case (int)ProcessCalcMethod.按量:
                                    DataRow.ProductionAmount = DataRow.ProcessCharge * DataRow.ProductionQuantity;
                                    break;
                                case (int)ProcessCalcMethod.按比例:
                                    if (mFoodRow != null)
                                    {
                                        DataRow.ProductionAmount = DataRow.Percentage * mFoodRow.Price1 / 100;
                                    }
                                    else
                                    {
                                        DataRow.ProductionAmount = 1;
                                    }
                                    break;
                                default:
                                    DataRow.ProductionAmount = 0;
                                    break;
                            }

                            p.Text = strNewText;
                        }
                        else
                        {
                            // The base caption without its suffix is exactly the plain caption
                            // btn_Click compares against, so a later click on the option restores
                            // "×2".
                            strNewText = strlist[0];

                            DTOrderProduction.FindById(selectRow.Id).ProductionQuantity = 1;

                            NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow DataRow = DTOrderProduction.FindById(selectRow.Id);
                            DataRow.ProductionQuantity = 1;
                            switch (DataRow.IncreaseTypes)
                            {
                                case (int)ProcessCalcMethod.不加:
                                    DataRow.ProductionAmount = 0;
                                    break;
                                case (int)ProcessCalcMethod.按量:
                                    DataRow.ProductionAmount = DataRow.ProcessCharge * DataRow.ProductionQuantity;
                                    break;
                                case (int)ProcessCalcMethod.按比例:
                                    if (mFoodRow != null)
                                    {
                                        DataRow.ProductionAmount = DataRow.Percentage * mFoodRow.Price1 / 100;
                                    }
                                    else
                                    {
                                        DataRow.ProductionAmount = 1;
                                    }
                                    break;
                                default:
                                    DataRow.ProductionAmount = 0;
                                    break;
                            }

                            p.Text = strNewText;
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // Removes the button and deletes its row. DataRow.Delete removes a row still
                    // in the Added state outright. An imported row in another state stays in the
                    // table, marked Deleted.
                    panelProductionMethod.Remove(p);
                    DTOrderProduction.FindById(selectRow.Id).Delete();
                }
            }
        }

        /// <summary>
        /// 已选做法，清空
        /// </summary> 
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnProductionClear_Click(object sender, EventArgs e)
        {
            // DataTable.Clear removes all rows outright. A following OK then leaves
            // OneFoodProductionDT empty too.
            panelProductionMethod.Clear();
            DTOrderProduction.Clear();
        }

        /// <summary>
        /// 隐藏/显示 软件键盘
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void keyboard_Click(object sender, EventArgs e)
        {
            // Shown layout: height 800, keyboard panel visible, and the comment panel below it at
            // (17,656). Hidden layout: height 660, and the comment panel moves up to (17,520). The
            // icon swaps to show which action the next click performs.
            if (!IsShowSoftKey)
            {
                IsShowSoftKey = true;
                keyboard.BackgroundImage = Obneza.Meal.Properties.Resources.arrow_thick_thin_up_73_282442748092px_1189150_easyicon_net;
                this.Height = 800;
                panelSoftKey.Visible = true;
                panelComment.Location = new Point(17, 656);
            }
            else
            {
                IsShowSoftKey = false;
                keyboard.BackgroundImage = Obneza.Meal.Properties.Resources.keyboard_72px_1200378_easyicon_net;
                this.Height = 660;
                panelSoftKey.Visible = false;
                panelComment.Location = new Point(17, 520);
            }
        }

        /// <summary>
        /// Replaces the shared chosen-item table with the local copy, saves the comment, and closes
        /// with DialogResult.OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Both branches clear the shared table first, so removing every item and pressing OK
            // saves an empty list.
            if (DTOrderProduction.Rows.Count > 0)
            {
                mnewmealbusiness.OneFoodProductionDT.Clear();
                for (int i = 0; i < DTOrderProduction.Rows.Count; i++)
                {
                    mnewmealbusiness.OneFoodProductionDT.ImportRow(DTOrderProduction[i]);
                }
            }
            else
            {
                mnewmealbusiness.OneFoodProductionDT.Clear();
            }
            mComment = txtComment.Text;
            isOKReturn = true;
            // Setting DialogResult ends a modal ShowDialog. Close also covers a form shown without
            // ShowDialog.
            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Closes without touching OneFoodProductionDT or Comment, so the caller keeps its previous
        /// values and OKReturn stays false.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region 分页
        /// <summary>
        /// 切换显示面板[ppDesignation/ppContraindications]
        /// </summary> 
        private void btnDesignation_Click(object sender, EventArgs e)
        {
            // One handler serves all four tab buttons. It resets each to Color1, highlights the
            // clicked one, and passes its Tag, which names a page panel, to SetSplitterDistance.
            btnDesignation.BackColor = HsHotelEnvironment.Color1;
            btnProductionMethod.BackColor = HsHotelEnvironment.Color1;
            btnTaste.BackColor = HsHotelEnvironment.Color1;
            btnContraindications.BackColor = HsHotelEnvironment.Color1;
            Button btn = (Button)sender;
            btn.BackColor = ItemsSelectedColor;
            SetSplitterDistance(btn.Tag.ToString());
        }

        /// <summary>
        /// 调整分割窗格面板大小
        /// </summary>
        private void SetSplitterDistance(string MethodName)
        {
            // Shows one of four pages. panelDesignation and panelContraindications each hold a
            // two-pane split, and each pane holds a single page. The method fills panel2 with one
            // host panel, hides the other, and collapses the unwanted pane. Unknown names and any
            // exception fall back to the ppDesignation view.
            try
            {
                switch (MethodName)
                {
                    case "ppDesignation":
                        panelDesignation.Dock = DockStyle.Fill;
                        panelDesignation.Visible = true;
                        panelContraindications.Dock = DockStyle.None;
                        panelContraindications.Visible = false;                       
                        splitContainer1.Panel1Collapsed = false;
                        splitContainer1.Panel2Collapsed = true;
                        break;
                    case "ppProductionMethod":
                        panelDesignation.Dock = DockStyle.Fill;
                        panelDesignation.Visible = true;
                        panelContraindications.Dock = DockStyle.None;
                        panelContraindications.Visible = false;
                        splitContainer1.Panel1Collapsed = true;
                        splitContainer1.Panel2Collapsed = false; 
                        break;
                    case "ppTaste":
                        panelContraindications.Dock = DockStyle.Fill;
                        panelContraindications.Visible = true;
                        panelDesignation.Dock = DockStyle.None;
                        panelDesignation.Visible = false;
                        splitContainer2.Panel1Collapsed = false;
                        splitContainer2.Panel2Collapsed = true; 
                        break;
                    case "ppContraindications":
                        panelContraindications.Dock = DockStyle.Fill;
                        panelContraindications.Visible = true;
                        panelDesignation.Dock = DockStyle.None;
                        panelDesignation.Visible = false;
                        splitContainer2.Panel1Collapsed = true;
                        splitContainer2.Panel2Collapsed = false; 
                        break;
                    default:
                        panelDesignation.Dock = DockStyle.Fill;
                        panelDesignation.Visible = true;
                        panelContraindications.Dock = DockStyle.None;
                        panelContraindications.Visible = false;
                        splitContainer1.Panel1Collapsed = false;
                        splitContainer1.Panel2Collapsed = true; 
                        break;
                }
            }
            catch (Exception exp)
            {
                panelDesignation.Dock = DockStyle.Fill;
                panelDesignation.Visible = true;
                panelContraindications.Dock = DockStyle.None;
                panelContraindications.Visible = false;
                splitContainer1.Panel1Collapsed = false;
                splitContainer1.Panel2Collapsed = true; 
            }
        }

        /// <summary>
        /// 加载做法
        /// </summary>
        /// <param name="mPanel"></param>
        /// <param name="mTable"></param>
        private void LoadProductionMethods(UserPagePanel mPanel, FoodDataSet.ProductionMethodsDataTable mTable, bool IsDefaultView)
        {
            // With IsDefaultView true, it walks the table's DefaultView, so the search filter
            // applies. With false, it walks Rows and ignores any filter. Only the search handler
            // passes true.
            if (mTable == null)
            {
                return;
            }
            mPanel.SetRedraw(false);

            FoodDataSet.ProductionMethodsRow mRow;
            if (IsDefaultView)
            {
                foreach (DataRowView mDataRowView in mTable.DefaultView)
                {
                    mRow = mDataRowView.Row as FoodDataSet.ProductionMethodsRow;

                    // The caption carries the price rule: "元" after the charge for per-quantity
                    // pricing and "%" after the percentage for proportional pricing. btn_Click
                    // matches chosen items against these captions, so changing the format here
                    // changes that matching.
                    if (mRow.IncreaseTypes == (int)EnumIncreaseTypes.按量加价)
                    {
                        mPanel.Add(NewBtn(mRow, mRow.ProductionMethodName + "\r\n" + MealEnvironment.GetDecString(mRow.ProcessCharge) + "元"));
                    }
                    else if (mRow.IncreaseTypes == (int)EnumIncreaseTypes.按比例加价)
                    {
                        mPanel.Add(NewBtn(mRow, mRow.ProductionMethodName + "\r\n" + mRow.Percentage +"%"));
                    }
                    else
                    {
                        mPanel.Add(NewBtn(mRow, mRow.ProductionMethodName));
                    }
                }
            }
            else
            {
                for (int i = 0; i < mTable.Rows.Count; i++)
                {
                    mRow = mTable.Rows[i] as FoodDataSet.ProductionMethodsRow;
                    if (mRow.IncreaseTypes == (int)EnumIncreaseTypes.按量加价)
                    {
                        mPanel.Add(NewBtn(mRow, mRow.ProductionMethodName + "\r\n" + MealEnvironment.GetDecString(mRow.ProcessCharge) + "元"));
                    }
                    else if (mRow.IncreaseTypes == (int)EnumIncreaseTypes.按比例加价)
                    {
                        mPanel.Add(NewBtn(mRow, mRow.ProductionMethodName + "\r\n" + mRow.Percentage + "%"));
                    }
                    else
                    {
                        mPanel.Add(NewBtn(mRow, mRow.ProductionMethodName));
                    }
                }
            }
            mPanel.SetRedraw(true);
        }

        /// <summary>
        /// 加载“已选做法”
        /// </summary>
        /// <param name="mTable"></param>
        private void LoadMeal_OrderProductionMethods(NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable mTable)
        {
            // Rebuilds chosen-item captions from stored rows, using the same base text as the
            // option captions. The quantity is added after "×" only when it is above 1.
            if (mTable == null)
            {
                return;
            }

            NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow dr;
            for (int i = 0; i < mTable.Rows.Count; i++)
            {
                dr = mTable[i];

                if (dr.IncreaseTypes == (int)EnumIncreaseTypes.按量加价)
                {
                    if (dr.ProductionQuantity > 1)
                    {
                        panelProductionMethod.Add(NewProductionBtn(dr, dr.ProductionMethodName + "\r\n" + MealEnvironment.GetDecString(dr.ProcessCharge) + "元" + "×" + MealEnvironment.GetDecString(dr.ProductionQuantity)));
                    }
                    else
                    {
                        panelProductionMethod.Add(NewProductionBtn(dr, dr.ProductionMethodName + "\r\n" + MealEnvironment.GetDecString(dr.ProcessCharge) + "元"));
                    }
                }
                else if (dr.IncreaseTypes == (int)EnumIncreaseTypes.按比例加价)
                {
                    if (dr.ProductionQuantity > 1)
                    {
                        panelProductionMethod.Add(NewProductionBtn(dr, dr.ProductionMethodName + "\r\n" + dr.Percentage + "%" + "×" + MealEnvironment.GetDecString(dr.ProductionQuantity)));
                    }
                    else
                    {
                        panelProductionMethod.Add(NewProductionBtn(dr, dr.ProductionMethodName + "\r\n" + dr.Percentage + "%"));
                    }
                }
                else
                {
                    if (dr.ProductionQuantity > 1)
                    {
                        panelProductionMethod.Add(NewProductionBtn(dr, dr.ProductionMethodName + "\r\n" + "×" + MealEnvironment.GetDecString(dr.ProductionQuantity)));
                    }
                    else
                    {
                        panelProductionMethod.Add(NewProductionBtn(dr, dr.ProductionMethodName));
                    }
                }
            }
        }

        /// <summary>
        /// 加载忌口
        /// </summary>
        /// <param name="mPanel"></param>
        /// <param name="mTable"></param>
        private void LoadAvoidCertainFoods(UserPagePanel mPanel, MealBusinessBaseInfoDataSet.AvoidCertainFoodsDataTable mTable, bool IsDefaultView)
        {
            // Same pattern as LoadProductionMethods, captioned with the avoided-food name alone.
            if (mTable == null)
            {
                return;
            }
            mPanel.SetRedraw(false);
            MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow mRow;
            if (IsDefaultView)
            {
                foreach (DataRowView mDataRowView2 in mTable.DefaultView)
                {
                    mRow = mDataRowView2.Row as MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow;
                    mPanel.Add(NewBtn(mRow, mRow.AvoidCertainFoodName));
                }
            }
            else
            {
                for (int i = 0; i < mTable.Rows.Count; i++)
                {
                    mRow = mTable.Rows[i] as MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow;
                    mPanel.Add(NewBtn(mRow, mRow.AvoidCertainFoodName));
                }
            }
            mPanel.SetRedraw(true);
        }

        /// <summary>
        /// 加载口味
        /// </summary>
        /// <param name="mPanel"></param>
        /// <param name="mTable"></param>
        private void LoadTastes(UserPagePanel mPanel, MealBusinessBaseInfoDataSet.TastesDataTable mTable, bool IsDefaultView)
        {
            // Same pattern again, captioned with the taste name alone.
            if (mTable == null)
            {
                return;
            }
            mPanel.SetRedraw(false);
            MealBusinessBaseInfoDataSet.TastesRow mRow;
            if (IsDefaultView)
            {
                foreach (DataRowView mDataRowView1 in mTable.DefaultView)
                {
                    mRow = mDataRowView1.Row as MealBusinessBaseInfoDataSet.TastesRow;
                    mPanel.Add(NewBtn(mRow, mRow.TasteName));
                }
            }
            else
            {
                for (int i = 0; i < mTable.Rows.Count; i++)
                {
                    mRow = mTable.Rows[i] as MealBusinessBaseInfoDataSet.TastesRow;
                    mPanel.Add(NewBtn(mRow, mRow.TasteName));
                }
            }
            mPanel.SetRedraw(true);

        }



        /// <summary>
        /// 做法/口味/忌口[新建按钮和属性设置]
        /// </summary>
        /// <param name="mRow"></param>
        /// <param name="mBtnText"></param>
        /// <returns></returns>
        private SButtonEx NewBtn(Object mRow, string mBtnText)
        {
            // Makes an 80×45 option button whose Tag is its source DataRow. The table behind that
            // row decides, by its column names, whether it is handled as a taste, an avoided food
            // or a method.
            if (mRow == null)
            {
                return null;
            }

            SButtonEx btn = new SButtonEx();
            btn.Width = 80;
            btn.Height = 45;
            btn.BackColor = ItemsBackColor;
            btn.Text = mBtnText;
            btn.Tag = mRow;
            btn.Margin = new System.Windows.Forms.Padding(0);

            if (HsHotelEnvironment.ColorPlan != "默认")
            {
                btn.GlowColor = HsHotelEnvironment.Color3;
            }
            btn.Click += new EventHandler(btn_Click);

            return btn;
        }

        /// <summary>
        /// 分页下的做法/口味/忌口[事件响应]
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btn_Click(object sender, EventArgs e)
        {
            // Handles a click on an option. It first marks the button selected in its own page
            // panel, which is the button's parent's parent. Then it looks in the chosen-item strip
            // for a matching item and bumps its count, or adds a new item if none matches.
            SButtonEx btn = sender as SButtonEx;
            Control p = btn.Parent as Control;
            var UserPagePanelMethod = p.Parent as UserPagePanel;//选中方式
            UserPagePanelMethod.SelectItem(sender as Control, true);

            int qty = 0;
            string strNewText = btn.Text;
            string ChildText = string.Empty; 
            Boolean IsNew = false;

            //如果左侧已经选中做法的情况下再次点击相应做法,使数量加1
            if (panelProductionMethod.Items.Count > 0)
            {
                for (int i = 0; i < panelProductionMethod.Items.Count; i++)
                {
                    ChildText = panelProductionMethod.Items[i].Text;

                    // Contains is only a first screen. The exact comparisons below then require
                    // the caption, or its part before "×", to equal the option caption, so an item
                    // whose caption merely contains it is skipped.
                    if (ChildText.Contains(btn.Text))
                    {
                        DataRow mRow = btn.Tag as DataRow;

                        if (ChildText.Contains("×"))
                        {
                            string[] strlist = ChildText.Split('×');

                            if (strlist[0] != btn.Text)
                            {
                                continue;
                            }
                            IsNew = true;

                            // The source table's columns identify the option type. Tastes and
                            // avoided foods only count up, with no charge. Methods also check
                            // QuantityIncrease and recompute the amount.
                            if (mRow.Table.Columns.Contains("tasteName"))
                            {
                                NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow DataRow = DTOrderProduction.FindByProductionName(mRow["tasteName"].ToString());
                                DataRow.ProductionQuantity += 1;
                            }
                            else if (mRow.Table.Columns.Contains("AvoidCertainFoodName"))
                            {
                                NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow DataRow = DTOrderProduction.FindByProductionName(mRow["AvoidCertainFoodName"].ToString());
                                DataRow.ProductionQuantity += 1;
                            }
                            else
                            {
                                NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow DataRow = DTOrderProduction.FindByProductionName(mRow["ProductionMethodName"].ToString());

                                // When this method does not allow quantity increases, it shows a
                                // message and returns before the caption changes. The option
                                // button still stays selected.
                                if (DataRow.QuantityIncrease == 0)
                                { 
                                    //如果选择“按数加价”的时候不支持数量增加则弹出对话框警告。
                                    HshotelMessage.CheckInformationMessage(DataRow.ProductionMethodName + " 未选择按数量加价，不能增加数量");
                                    return;
                                 }

                                DataRow.ProductionQuantity += 1;
                                switch (DataRow.IncreaseTypes)
                                {
                                    case (int)ProcessCalcMethod.不加:
                                        DataRow.ProductionAmount = 0;
                                        break;
                                    case (int)ProcessCalcMethod.按量:
                                        DataRow.ProductionAmount = DataRow.ProcessCharge * DataRow.ProductionQuantity;
                                        break;
                                    case (int)ProcessCalcMethod.按比例:
                                        if (mFoodRow != null)
                                        {
                                            DataRow.ProductionAmount = DataRow.Percentage * mFoodRow.Price1 / 100;
                                        }
                                        else
                                        {
                                            DataRow.ProductionAmount = 1;
                                        }
                                        break;
                                    default:
                                        DataRow.ProductionAmount = 0;
                                        break;
                                }
                            }

                            // The new caption is built from the option caption, not the old one.
                            // For example, an item "name×2" becomes "name×3".
                            qty = Convert.ToInt32(strlist[1]);
                            strNewText = strNewText + "×" + (qty + 1).ToString();
                            panelProductionMethod.Items[i].Text = strNewText;
                            break;
                        }
                        else if (ChildText == btn.Text)
                        {
                            IsNew = true;

                            //口味
                            if (mRow.Table.Columns.Contains("tasteName"))
                            {
                                NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow DataRow = DTOrderProduction.FindByProductionName(mRow["tasteName"].ToString());
                                DataRow.ProductionQuantity = 2;
                            }
                            else if (mRow.Table.Columns.Contains("AvoidCertainFoodName"))
                            {
                                NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow DataRow = DTOrderProduction.FindByProductionName(mRow["AvoidCertainFoodName"].ToString());
                                DataRow.ProductionQuantity = 2;
                            }
                            else
                            {
                                NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow DataRow = DTOrderProduction.FindByProductionName(mRow["ProductionMethodName"].ToString());

                                if (DataRow.QuantityIncrease == 0)
                                {
                                    //如果选择“按数加价”的时候不支持数量增加则弹出对话框警告。
                                    HshotelMessage.CheckInformationMessage(DataRow.ProductionMethodName + " 未选择按数量加价，不能增加数量");
                                    return;
                                }

                                DataRow.ProductionQuantity = 2;
                                switch (DataRow.IncreaseTypes)
                                {
                                    case (int)ProcessCalcMethod.不加:
                                        DataRow.ProductionAmount = 0;
                                        break;
                                    case (int)ProcessCalcMethod.按量:
                                        DataRow.ProductionAmount = DataRow.ProcessCharge * DataRow.ProductionQuantity;
                                        break;
                                    case (int)ProcessCalcMethod.按比例:
                                        if (mFoodRow != null)
                                        {
                                            DataRow.ProductionAmount = DataRow.Percentage * mFoodRow.Price1 / 100;
                                        }
                                        else
                                        {
                                            DataRow.ProductionAmount = 1;
                                        }
                                        break;
                                    default:
                                        DataRow.ProductionAmount = 0;
                                        break;
                                }
                            }
                            // A plain-caption match means the quantity was 1, so the suffix starts
                            // at "×2".
                            strNewText = strNewText + "×2";
                            panelProductionMethod.Items[i].Text = strNewText; 
                            break;
                        }
                    }
                }
                // Nothing matched exactly, so a new row and button are added, with DisplayNo set
                // to the current count plus one.
                if (!IsNew)
                {
                    NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow MRow = NewRowOrderProduction(btn.Tag, panelProductionMethod.Items.Count + 1);
                    panelProductionMethod.Add(NewProductionBtn(MRow, btn.Text));
                }
            }
            else
            {
                //没有已添加的时候
                NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow MRow = NewRowOrderProduction(btn.Tag, 1);
                panelProductionMethod.Add(NewProductionBtn(MRow, btn.Text));
            }
        }

        /// <summary>
        /// 已选做法[新建按钮和属性设置][分页按钮居右]
        /// </summary>
        /// <param name="mRow"></param>
        /// <param name="mBtnText"></param>
        /// <returns></returns>
        private SButtonEx NewProductionBtn(Object mRow, string mBtnText)
        {
            // Makes a 76×45 chosen-item button whose Tag is the DTOrderProduction row, which the
            // quantity handlers read back.
            if (mRow == null)
            {
                return null;
            }

            SButtonEx btn = new SButtonEx();
            btn.Width = 76;
            btn.Height = 45;
            btn.BackColor = ItemsBackColor;
            btn.Text = mBtnText;
            btn.Tag = mRow;
            btn.Margin = new System.Windows.Forms.Padding(0);

            if (HsHotelEnvironment.ColorPlan != "默认")
            {
                btn.GlowColor = HsHotelEnvironment.Color3;
            }
            btn.Click += new EventHandler(btnProduction_Click);
            return btn;
        }

        /// <summary>
        /// 已选做法[事件响应]
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnProduction_Click(object sender, EventArgs e)
        {
            // Clicking a chosen item only selects it. The quantity and clear buttons then act on
            // whatever is selected.
            SButtonEx btn = sender as SButtonEx;
            Control p = btn.Parent as Control;
            var UserPagePanelMethod = p.Parent as UserPagePanel;//选中方式
            UserPagePanelMethod.SelectItem(sender as Control, true);
        }

        #endregion

        #region 检索

        /// <summary>
        /// 显示软件键盘
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtQuery_Enter(object sender, EventArgs e)
        {
            // Only ever shows the keyboard, using the same steps as the show branch of
            // keyboard_Click, and never hides it.
            if (!IsShowSoftKey)
            {
                IsShowSoftKey = true;
                keyboard.BackgroundImage = Obneza.Meal.Properties.Resources.arrow_thick_thin_up_73_282442748092px_1189150_easyicon_net;
                this.Height = 800;
                panelSoftKey.Visible = true;
                panelComment.Location = new Point(17, 656);
            }
        }

        /// <summary>
        /// 光标焦点停留在输入框，输入查询条件中的文字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtQuery_TextChanged(object sender, EventArgs e)
        {
            // Refilters all four option lists on every keystroke. The code column matches as a
            // prefix, and the name and Spell columns match anywhere. For example, "ab" gives
            // "...No like 'ab%' or ...Name like '%ab%' or Spell like '%ab%'". Each page is cleared
            // and reloaded from its DefaultView; the chosen-item strip is not affected.
            strFoodFilter = EscapeFilterValue(txtQuery.Text.Trim());

            try
            {
                if (txtQuery.Text.Trim().Length > 0)
                {

                    #region 做法
                    ppDesignation.Clear();
                    // mProductionTable and mProductionMethodDT share the same column names, so the
                    // same expression shape works for both.
                    mProductionTable.DefaultView.RowFilter = "ProductionMethodNo like '" + strFoodFilter + "%' or ProductionMethodName like '%" + strFoodFilter + "%' or Spell like '%" + strFoodFilter + "%'";
                    LoadProductionMethods(ppDesignation, mProductionTable, true);

                    ppProductionMethod.Clear();
                    mProductionMethodDT.DefaultView.RowFilter = "ProductionMethodNo like '" + strFoodFilter + "%' or ProductionMethodName like '%" + strFoodFilter + "%' or Spell like '%" + strFoodFilter + "%'";
                    LoadProductionMethods(ppProductionMethod, mProductionMethodDT, true);

                    #endregion

                    #region 口味
                    ppTaste.Clear();
                    mTasteTable.DefaultView.RowFilter = "TasteNo like '" + strFoodFilter + "%' or TasteName like '%" + strFoodFilter + "%' or Spell like '%" + strFoodFilter + "%'";
                    LoadTastes(ppTaste, mTasteTable, true);
                    #endregion

                    #region 忌口
                    ppContraindications.Clear();
                    mAvoidTable.DefaultView.RowFilter = "AvoidCertainFoodNo like '" + strFoodFilter + "%' or AvoidCertainFoodName like '%" + strFoodFilter + "%' or Spell like '%" + strFoodFilter + "%'";
                    LoadAvoidCertainFoods(ppContraindications, mAvoidTable, true);
                    #endregion
                }
                else
                {
                    #region 做法
                    // Empty text clears every filter and reloads each page from all its rows.
                    ppDesignation.Clear();
                    mProductionTable.DefaultView.RowFilter = "";
                    LoadProductionMethods(ppDesignation, mProductionTable, false);

                    ppProductionMethod.Clear();
                    mProductionMethodDT.DefaultView.RowFilter = "";
                    LoadProductionMethods(ppProductionMethod, mProductionMethodDT, false);

                    #endregion

                    #region 口味
                    ppTaste.Clear();
                    mTasteTable.DefaultView.RowFilter = "";
                    LoadTastes(ppTaste, mTasteTable, false);
                    #endregion

                    #region 忌口
                    ppContraindications.Clear();
                    mAvoidTable.DefaultView.RowFilter = "";
                    LoadAvoidCertainFoods(ppContraindications, mAvoidTable, false);
                    #endregion
                }
            }
            catch (Exception ee)
            {
            }
        }

        /// <summary>
        /// 转义筛选条件中的特殊字符
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeFilterValue(string value)
        {
            // Escapes text for a DataColumn expression string literal. "*", "%", "[" and "]" are
            // wrapped in brackets so LIKE treats them as literal characters, and a single quote is
            // doubled. For example, "50%" becomes "50[%]" and "a'b" becomes "a''b".
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']')
                {
                    sb.Append('[').Append(c).Append(']');
                }
                else if (c == '\'')
                {
                    sb.Append("''");
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        #endregion

        /// <summary>
        /// Builds a chosen-item row from an option's source row, appends it to DTOrderProduction
        /// and returns it. Returns null only for a null source.
        /// </summary>
        private NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow NewRowOrderProduction(Object mRow, int Sort)
        {
            if (mRow == null)
            {
                return null;
            }

            DataRow tempRow = null;
            NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow mnewOrderProductionRow = null;

            tempRow = mRow as DataRow;
            mnewOrderProductionRow = DTOrderProduction.NewMeal_OrderFoodProductionMethodsRow();
            // Each new row gets a fresh Guid here; nothing in this form links it to
            // CurrentOrderFood.
            mnewOrderProductionRow.OrderFoodId = System.Guid.NewGuid();

            //   1-口味，2-忌口
            if (tempRow.Table.Columns.Contains("tasteNo"))
            {
                mnewOrderProductionRow.ProductionNo = tempRow["tasteNo"].ToString();
                mnewOrderProductionRow.ProductionMethodName = tempRow["tasteName"].ToString();
                 mnewOrderProductionRow.IncreaseTypes = 0;
                 mnewOrderProductionRow.ProcessCharge = 0;
                 mnewOrderProductionRow.Percentage = 0;
                 mnewOrderProductionRow.QuantityIncrease = 1;
                 mnewOrderProductionRow.ProductionAmount = 0;
                 mnewOrderProductionRow.ProductionQuantity = 1;
                mnewOrderProductionRow.ItemType = 1;
            }
            else if (tempRow.Table.Columns.Contains("AvoidCertainFoodNo"))
            {
                mnewOrderProductionRow.ProductionNo = tempRow["AvoidCertainFoodNo"].ToString();
                mnewOrderProductionRow.ProductionMethodName = tempRow["AvoidCertainFoodName"].ToString();

                mnewOrderProductionRow.IncreaseTypes = 0;
                mnewOrderProductionRow.ProcessCharge = 0;
                mnewOrderProductionRow.Percentage = 0;
                mnewOrderProductionRow.QuantityIncrease = 1;



                mnewOrderProductionRow.ProductionAmount = 0;
                mnewOrderProductionRow.ProductionQuantity = 1;
                mnewOrderProductionRow.ItemType = 2;
            }
            else
            {
                // These are unboxing casts, so the source columns must hold exactly int or decimal
                // and must not be DBNull, or the cast throws.
                mnewOrderProductionRow.IncreaseTypes = (int)tempRow["IncreaseTypes"];
                mnewOrderProductionRow.ProductionNo = tempRow["ProductionMethodNo"].ToString();
                mnewOrderProductionRow.ProductionMethodName = tempRow["ProductionMethodName"].ToString();
                mnewOrderProductionRow.ProcessCharge = (decimal)tempRow["ProcessCharge"];
                mnewOrderProductionRow.Percentage = (decimal)tempRow["Percentage"];
                mnewOrderProductionRow.QuantityIncrease = (int)tempRow["QuantityIncrease"];
                mnewOrderProductionRow.ProductionQuantity = 1;
                // The starting amount follows the same rules as the quantity handlers, with
                // quantity 1. A per-quantity charge of 3.00 gives 3.00, and 10% of a Price1 of 58
                // gives 5.80.
                switch ((int)tempRow["IncreaseTypes"])
                {
                    case (int)ProcessCalcMethod.不加:
                        mnewOrderProductionRow.ProductionAmount = 0;
                        break;
                    case (int)ProcessCalcMethod.按量:
                        mnewOrderProductionRow.ProductionAmount = mnewOrderProductionRow.ProcessCharge * mnewOrderProductionRow.ProductionQuantity;
                        break;
                    case (int)ProcessCalcMethod.按比例:
                        if (mFoodRow != null)
                        {
                            mnewOrderProductionRow.ProductionAmount = mnewOrderProductionRow.Percentage * mFoodRow.Price1 / 100;
                        }
                        else
                        {
                            mnewOrderProductionRow.ProductionAmount = 1;
                        }
                        break;
                    default:
                        mnewOrderProductionRow.ProductionAmount = 0;
                        break;
                }
                mnewOrderProductionRow.ItemType = 0;

            }


            // All three source tables must have Id and Spell columns, because these fields are
            // read for every item type.
            mnewOrderProductionRow.ProductionMethodId = (int)tempRow["Id"];
            mnewOrderProductionRow.Spell = tempRow["Spell"].ToString();
            // Sort is the caller's count plus one, computed before the new button is added to the
            // strip.
            mnewOrderProductionRow.DisplayNo = Sort;
            mnewOrderProductionRow.OrderDatetime = HsHotelEnvironment.GetServerDatetime();
            mnewOrderProductionRow.OrderId = HsHotelEnvironment.CurrentOperator.Id;

            // The row must be added here so that the later lookups by Id and by name can find it.
            DTOrderProduction.AddMeal_OrderFoodProductionMethodsRow(mnewOrderProductionRow);
            return mnewOrderProductionRow;
        }

        #endregion

        #region 方法区

        /// <summary>
        /// Acts only when disabling. It turns off the four option pages, the quantity group and the
        /// search box, makes the comment read-only, and hides OK, so the form can only be closed
        /// without saving.
        /// </summary>
        private void CompentEnable(bool isEnable)
        {
            if (!isEnable)
            {
                ppDesignation.Enabled = isEnable;

                ppProductionMethod.Enabled = isEnable;

                ppTaste.Enabled = isEnable;

                ppContraindications.Enabled = isEnable;

                gbProcess.Enabled = isEnable;
                txtComment.ReadOnly = true;

                txtQuery.Enabled = isEnable;
                btnOK.Visible = false;
            }
        }
 
        #endregion

        #region 按数字键焦点落入输入框
        /// <summary>
        /// A digit typed while the search box lacks focus moves focus to it. When the box is empty,
        /// the digit is also entered and the caret placed after it.
        /// </summary>
        private void FrmNewFoodSetting4Demand_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!txtQuery.Focused)
            {
                if (Char.IsDigit(e.KeyChar))
                {
                    if (txtQuery.Text.Length == 0)
                    {
                        // Setting Text raises TextChanged, so the option lists are filtered by
                        // this first digit straight away.
                        txtQuery.Text = e.KeyChar.ToString();
                        txtQuery.Select();
                        txtQuery.SelectionStart = txtQuery.Text.Length;
                    }
                    else
                    {
                        txtQuery.Select(); 
                    }
                }
            }
        } 
        #endregion

        
    }
}
