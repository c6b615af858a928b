/*
 * Exposes set-meal (suit) data to the meal module by forwarding nearly every call to a
 * database-backed ISuit created per instance. Update alone has logic of its own: it rebuilds a
 * suit's detail rows from the view-shaped rows an editor works with, then hands the suit to the
 * data layer. The other members look suits up by id or number, query details and views, swap a
 * food inside a suit, read profit ratios and keep the alternative-food lists.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealIDAL;

namespace Obneza.Meal
{
    public class Suit
    {
        private ISuit iSuit = new DBSuit();

        /// <summary>
        /// CurrentValue and ErrorMsg are filled by the data layer; the bool result is passed back
        /// as is.
        /// </summary>
        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            return iSuit.GetCurrentNo(ref CurrentValue, out  ErrorMsg);
        }

        public MealBusinessBaseInfoDataSet.SuitsDataTable GetSuits()
        {
            return iSuit.GetSuits();
        }

        public MealBusinessBaseInfoDataSet.SuitsDataTable GetSuits(bool isInActive)
        {
            return iSuit.GetSuits(isInActive);
        }

        public MealBusinessBaseInfoDataSet.SuitsDataTable GetSuits(string SuitNo, string SuitName, int NumberOfGuests, decimal Price, bool IsInActive)
        {
            return iSuit.GetSuits(SuitNo, SuitName, NumberOfGuests, Price, IsInActive);
        }

        /// <summary>
        /// 更新 Suits、SuitDetails 表
        /// </summary>
        /// <param name="mRow">Suits</param>
        /// <param name="v_suitDetails">V_SuitDetails：套餐菜品明细</param>
        /// <returns></returns>
        public int Update(MealBusinessBaseInfoDataSet.SuitsRow mRow, MealBusinessBaseInfoDataSet.V_SuitDetailsDataTable v_suitDetails)
        {
            // A fresh table is built on every call, so the details mRow held before are replaced,
            // not merged, by what v_suitDetails contains.
            MealBusinessBaseInfoDataSet.SuitDetailsDataTable newSuitDetailsDT = new MealBusinessBaseInfoDataSet.SuitDetailsDataTable();

            // A null or empty view table still reaches the assignment below with an empty table,
            // so the suit is saved with no detail rows.
            if (v_suitDetails != null && v_suitDetails.Count > 0)
            {
                foreach (MealBusinessBaseInfoDataSet.V_SuitDetailsRow v_suitDetail in v_suitDetails)
                {
                    MealBusinessBaseInfoDataSet.SuitDetailsRow suitDetailsRow = newSuitDetailsDT.NewSuitDetailsRow();
                    // Each copied row gets a new Guid, so detail ids do not survive an update;
                    // only the field values carry over from the view row.
                    suitDetailsRow.Id = Guid.NewGuid();
                    suitDetailsRow.FoodId = v_suitDetail.FoodId;
                    suitDetailsRow.Price = v_suitDetail.Price;
                    suitDetailsRow.Quantity = v_suitDetail.Quantity;
                    suitDetailsRow.Specification = v_suitDetail.Specification;
                    suitDetailsRow.SpecificationNo = v_suitDetail.SpecificationNo;
                    // SuitId is taken from mRow rather than the view row, tying every detail to
                    // the suit being saved even if the view rows were loaded for another suit.
                    suitDetailsRow.SuitId = mRow.Id;
                    suitDetailsRow.IsChangeBySuitQuantity = v_suitDetail.IsChangeBySuitQuantity;
                    suitDetailsRow.SortOrder = v_suitDetail.SortOrder;
                    newSuitDetailsDT.AddSuitDetailsRow(suitDetailsRow);
                }
            }
            // The details travel attached to mRow, so the single iSuit.Update call receives suit
            // and details together; its int result is returned unchanged.
            mRow.SuitDetails = newSuitDetailsDT;
            return iSuit.Update(mRow);
        }

        public MealBusinessBaseInfoDataSet.SuitsRow GetASuit(Guid Id)
        {
            return iSuit.GetASuit(Id);
        }

        public MealBusinessBaseInfoDataSet.SuitsRow GetASuit(string SuitNo)
        {
            return iSuit.GetASuit(SuitNo);
        }

        public MealBusinessBaseInfoDataSet.SuitDetailsDataTable GetSuitDetails(Guid SuitId)
        {
            return iSuit.GetSuitDetails(SuitId);
        }

        public MealBusinessBaseInfoDataSet.V_SuitDetailsDataTable GetV_SuitDetails(Guid SuitId)
        {
            return iSuit.GetV_SuitDetails(SuitId);
        }

        public MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow GetAMeal_CaptainsOrders4Suit(Guid CaptainsOrderId) 
        {
            return iSuit.GetAMeal_CaptainsOrders4Suit(CaptainsOrderId);
        }

        /// <summary>
        /// Replaces OldFoodId with NewFoodId within the suit SuitId; the bool result is the data
        /// layer's.
        /// </summary>
        public bool ExchangeSuitFood(Guid OldFoodId, Guid NewFoodId, Guid SuitId)
        {
            return iSuit.ExchangeSuitFood(OldFoodId, NewFoodId, SuitId);
        }
        
        public MealBusinessBaseInfoDataSet.SuitProfitRatioDataTable GetSuitProfitRatioDataTable()
        {
            return iSuit.GetSuitProfitRatioDataTable();
        }
        /// <summary>
        /// 获取替代菜品
        /// </summary>
        /// <returns></returns>
        public FoodDataSet.AlternativeFoodsViewDataTable GetAlternativeFoodsView()
        {
            return iSuit.GetAlternativeFoodsView();
        }

        public FoodDataSet.AlternativeFoodsDataTable GetAlternativeFoods()
        {
            return iSuit.GetAlternativeFoods();
        }

        /// <summary>
        /// Stores alterDT as the alternatives for foodId and returns nothing.
        /// </summary>
        public void SaveAlternativeFoods(FoodDataSet.AlternativeFoodListDataTable alterDT, Guid foodId)
        {
            iSuit.SaveAlternativeFoods(alterDT, foodId);
        }

        public Int32 DeleteAlternativeFoodsByFoodId(Guid foodid)
        {
            return iSuit.DeleteAlternativeFoodsByFoodId(foodid);
        }

        public FoodDataSet.AlternativeFoodListDataTable GetAlternativeFoodList(Guid foodid)
        {
            return iSuit.GetAlternativeFoodList(foodid);
        }

        public FoodDataSet.AlternativeFoodListDataTable GetFoodList()
        {
            return iSuit.GetFoodList();
        }
    }
}
