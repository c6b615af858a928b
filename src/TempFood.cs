/*
 * Creates one-off foods whose numbers start with 99 and saves them into the base food data.
 * GetCurrTempFoodNo picks the next number after the highest stored one. AddATempFood builds the
 * row inside a freshly loaded foods table, saves it through Food.Update, and logs it for upload
 * when food management is set to immediate.
 */
using System;
using System.Collections.Generic;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Common;
using System.Windows.Forms;

namespace Obneza.Meal
{
    public class TempFood
    {
        /// <summary>
        /// Prefix of every temporary food number; GetCurrTempFoodNo compares it against the first
        /// two characters of the stored number.
        /// </summary>
        private string mTempFoodNo = "99";
        private BalanceUpdate mbalanceupdate = new BalanceUpdate();
        private OrderFoodsPrint mOrderFoodsPrint = new OrderFoodsPrint();
        ProductionDataSet.Production_GetFoodPrinterDataTable dtGetFoodPrinter = new ProductionDataSet.Production_GetFoodPrinterDataTable();
        private bool IsPrinterGroupBarSwipeFoodPrinter = false;
        private bool IsPrinterGroupKitchenSwipeFoodPrinter = false;
        private bool IsPrinterGroupKitchenFoodProductionPrinter = false;
        private bool IsPrinterGroupBackupPrinter = false;
        private bool IsPrinterGroupOtherPrinter = false;        
        private string BarSwipeFoodPrinter=string.Empty;
        private string KitchenSwipeFoodPrinter=string.Empty;
        private string KitchenFoodProductionPrinter=string.Empty;
        private string BackupPrinter=string.Empty;
        private string OtherPrinter=string.Empty;
        private List<Guid> mFoodIdList = new List<Guid>();
        private List<Guid> mTablelist = new List<Guid>();
        private AreasManageDataSet.DiningTablesDataTable mDTTable = new AreasManageDataSet.DiningTablesDataTable();
        private DiningTable mDiningTable = new DiningTable();
        private Food baseFood = new Food();

        public FoodDataSet.FoodsRow AddATempFood(string foodNo, string foodName, string specification, decimal foodPrice, Guid foodTypeId)
        {
            // GenericFoodRow returns a row that is already added to a foods table, so its RowState
            // is Added when it is passed to Update.
            FoodDataSet.FoodsRow rowFood = GenericFoodRow(foodNo, foodName, specification, foodPrice, foodTypeId);

            //基础数据一起提交                        
            baseFood.Update(rowFood);
            //保存即上传至服务器
            if (HsHotelEnvironment.IsFoodManage == EnumFoodsManage.IMMEDIATELY)
            {

                // Only in immediate mode is the new food's id written to the balance-update log.
                mbalanceupdate.SaveLog(rowFood.Id, 2, false);
            }
            return rowFood;
            
        }

        /// <summary>
        /// 获取当前最大编号
        /// </summary>
        /// <returns>不存在最大编号时返回空</returns>
        public string GetMaxTempFoodNo()
        {
            // The data layer receives a pattern made of the prefix followed by %.
            return new DBFood().GetMaxTempFoodNo(mTempFoodNo + "%");
        }

        /// <summary>
        /// 获取新增加的水吧编号
        /// </summary>
        /// <returns>使用完毕时，返回null</returns>
        public string GetCurrTempFoodNo()
        {
            //菜品分类编号
            string foodTypeNo= mTempFoodNo;
               
            //定义最小编号
            string firstTag = foodTypeNo + "001";
            //定义最大编号
            double maxTag = Convert.ToDouble(foodTypeNo + "999");
            //当前菜品中的最大临时编号

            string currentTag = this.GetMaxTempFoodNo();
            // Checks run in order. No stored number, or one shorter than five characters, gives
            // 99001. A numeric value of 99999 or more gives null because the range is used up. A
            // number not starting with 99 gives 99001. Otherwise the next number is returned, so
            // 99015 gives 99016. The stored value must parse as a number for the range check.
            if (currentTag == null)
                return firstTag;
            if (currentTag.Length < 5)
                return firstTag;

            if (Convert.ToDouble(currentTag) >= maxTag)
                return null;
            if (currentTag.Substring(0, 2) != mTempFoodNo)
                return firstTag;
            return Convert.ToString(Convert.ToInt32(currentTag) + 1);
        }


        /// <summary>
        /// 生成一个新的菜品行(为了解决一个营业窗口中多个收银用户都在创建单次菜的冲突.)
        /// </summary>
        private FoodDataSet.FoodsRow GenericFoodRow(string foodNo, string foodName, string specification, decimal foodPrice, Guid foodTypeId)
        {
            // Loads the current foods table so the new row is built from its schema and added to
            // it.
            FoodDataSet.FoodsDataTable dtFoods = baseFood.GetFoods();

            FoodDataSet.FoodsRow rowFood = dtFoods.NewFoodsRow();
            // Each call gets a new Guid, so two temporary foods never share an id even when they
            // share a FoodNo.
            rowFood.Id = Guid.NewGuid();

            rowFood.FoodNo = foodNo;
            rowFood.FoodTypeId = foodTypeId;
            rowFood.FoodName = foodName;
            rowFood.FoodNameEng = string.Empty;
            rowFood.FoodNameOther = string.Empty;
            rowFood.Specification = specification;

            // All five price levels get the entered price, so every price type charges the same
            // for this food.
            rowFood.Price = foodPrice;
            rowFood.Price2 = foodPrice;
            rowFood.Price3 = foodPrice;
            rowFood.Price4 = foodPrice;
            rowFood.Price5 = foodPrice;
            string spell = Spell.GetSpell(foodName);
            // Spell is cut to its first 20 characters; a 25-character result keeps only the first
            // 20.
            rowFood.Spell = (spell.Length > 20) ? spell.Substring(0, 20) : spell;
            rowFood.Commission = 0;
            rowFood.ProcessTime = 0;
            rowFood.Description = string.Empty;
            rowFood.IsCurrentPriceDishes = false;
            rowFood.IsDisableDiscount = false;
            rowFood.IsBasis = true;
            rowFood.IsConsignment = false;
            rowFood.IsInActive = false;
            rowFood.HasDefaultQuantity = true;//设置了默认份数的菜品，双击即点菜
            rowFood.IsNeedSubmit = true;//必须提交的菜品，这些菜必须推送到厨房点
            rowFood.OnTouchScreen = true;
            // Adding the row to the table before returning is what lets the caller save it as a
            // new row.
            dtFoods.AddFoodsRow(rowFood);
            return rowFood;

        }
    }
}
