/*
 * Builds a set meal's price total and profit rate from its detail rows, and looks up bill ids by
 * number. GetTotal4Suit and GetOrderFoodsByCaptainsOrdersId both pick rows of dispayOrderFoodsDT
 * that are set details whose CaptainsOrderId matches the set order. GetTotal4Suit also prices each
 * detail from foodDT and costs it from FoodCostCartsDT.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters;
using System.Transactions;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSetTableAdapters;

namespace Obneza.Meal
{
    public partial class NewMealBusiness
    {
        /// <summary>
        /// 按照最新的成本卡计算 这是需求决定的 经理们这样要求 @3.1 
        /// 如果是多规格，必须相同规格的才能参与计算
        /// </summary>
        /// <param name="MealCaptainsOrderRow"></param>
        /// <returns></returns>
        public decimal GetTotal4Suit(NewMealBusinessDataSet.OrderFoodsRow MealCaptainsOrderRow, out decimal mSuitProfitRate)
        {
            decimal mTotal = 0;
            // The out value first gathers a cost sum, and is only turned into a rate after the
            // loop.
            mSuitProfitRate = 0;
            NewMealBusinessDataSet.FoodsRow mFoodRow = null;
            NewMealBusinessDataSet.FoodMultiSpecificationRow mSpecificationRow = null;
            foreach (NewMealBusinessDataSet.OrderFoodsRow mFood in this.dispayOrderFoodsDT)
            {
                if (mFood.RowState == DataRowState.Detached || mFood.RowState == DataRowState.Deleted)
                    continue;
                if (mFood.IsSuitDetail && mFood.CaptainsOrderId == MealCaptainsOrderRow.CaptainsOrderId)
                {
                    // Production rows add their own price times quantity, and the continue leaves
                    // them out of the cost sum.
                    if (mFood.IsProduction)
                    {
                        mTotal += mFood.Price * mFood.Quantity;
                        continue;
                    }
                    mFoodRow = foodDT.FindById(mFood.FoodId);
                    // A specification number of "0" prices the food at Price1. Any other number
                    // uses the matching specification's price, and adds nothing when no such
                    // specification is found.
                    if (mFood.SpecificationNo == "0")
                        mTotal += mFoodRow.Price1 * mFood.Quantity;
                    else
                    {
                        mSpecificationRow = mFoodRow.MultiSpeci.FindByFoodIdAndSptNo(mFoodRow.Id, mFood.SpecificationNo);
                        if (mSpecificationRow != null)
                            mTotal += mSpecificationRow.Price * mFood.Quantity;
                    }
                    //这里计算毛利率
                    foreach (FoodsCostCartsDataSet.V_FoodsCostCartsRow mFoodCostCarty in this.FoodCostCartsDT)
                    {
                        if (mFoodCostCarty.FoodId == mFood.FoodId)
                        {
                            // Cost is ConsumptionRatio times Quantity times (FoodsCostCart plus
                            // appoint), taken from the first cost card found for the food.
                            mSuitProfitRate += mFood.ConsumptionRatio * mFood.Quantity * (mFoodCostCarty.FoodsCostCart + mFoodCostCarty.appoint);
                            break;
                        }
                    }
                }
            }
            decimal mOrderFoodSuitTotal = MealCaptainsOrderRow.Price * MealCaptainsOrderRow.Quantity;
            // Converts the cost into a margin on the set's own price. For price 100 and quantity 2
            // the total is 200, and a cost of 150 gives (200 - 150) / 200 = 0.25. When the total
            // is 0, the out value stays the raw cost sum.
            if (mOrderFoodSuitTotal != 0)
                mSuitProfitRate = (mOrderFoodSuitTotal - mSuitProfitRate) / mOrderFoodSuitTotal;

            // The result is the sum of the details' prices, not the set's own price.
            return mTotal;
        }
        public List<NewMealBusinessDataSet.OrderFoodsRow> GetOrderFoodsByCaptainsOrdersId(Guid CaptainsOrderId)
        {
            List<NewMealBusinessDataSet.OrderFoodsRow> res = new List<NewMealBusinessDataSet.OrderFoodsRow>();
            foreach (NewMealBusinessDataSet.OrderFoodsRow mSymbol in this.dispayOrderFoodsDT)
            {
                if (mSymbol.IsSuitDetail && mSymbol.CaptainsOrderId == CaptainsOrderId)
                {
                    res.Add(mSymbol);
                }
            }
            return res;
        }
        /// <summary>
        /// 取得Bill 唯一使用Bill的No查询。
        /// </summary>
        /// <param name="No"></param>
        /// <returns></returns>
        public Guid GetBillIdByNo(string No)
        {
            NewMealBusinessDataSet.Meal_BillsDataTable mMeal_Bills = billTa.GetBillbyNo(No);
            // Only the first matching bill is used.
            if (mMeal_Bills.Rows.Count > 0)
                return mMeal_Bills[0].Id;
            // Guid.Empty tells callers no bill matched.
            return Guid.Empty;
        }
        /// <summary>
        /// 根据预点单号查找帐单的Id
        /// </summary>
        /// <param name="ArrNo"></param>
        /// <returns></returns>
        public Guid GetBillIdByArrNo(string ArrNo)
        {
            NewMealBusinessDataSet.Meal_ArrangedTablesDataTable dt = arrangeTableTA.GetBillIdByNo(ArrNo);
            if (dt.Rows.Count > 0)
                return ((NewMealBusinessDataSet.Meal_ArrangedTablesRow)dt[0]).BillId;
            return Guid.Empty;
        }
    }
}
