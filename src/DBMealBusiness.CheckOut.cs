using System;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters;
using Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSetTableAdapters;
using Obneza.Common;

namespace Obneza.Meal
{
    /// <summary>
    /// The table session's data access: what checkout (NewCheckOut, MealBusiness) asks of it.
    /// </summary>
    public partial interface IMealBusiness
    {
        MealBusinessDataSet.CombinedTablesAmountDataTable GetCombinedTablesAmount(Guid BillId);
        bool RefundCardPayment(string billNo, string cardNo, decimal amount);
        int QueryTimeTableCount(Guid BillId);
        int QueryNoStopTimeTableCount(Guid BillId);
        MealBusinessDataSet.ClubPriceFoodsDataTable QueryClubPriceFoods(Guid ClubCardTypeId);
        MealBusinessDataSet.ClubPriceFoodsDataTable QueryClubPriceSuits(Guid ClubCardTypeId);
        int GetPayBillPrintCount(Guid BillId);
    }

    public partial class DBMealBusiness : IMealBusiness
    {
        public MealBusinessDataSet.CombinedTablesAmountDataTable GetCombinedTablesAmount(Guid BillId)
        {
            return new CombinedTablesAmountTableAdapter().GetData(BillId);
        }

        /// <summary>
        /// Gives a card payment of the bill back to the card's balance (and logs it); false when
        /// there is no such card.
        /// </summary>
        public bool RefundCardPayment(string billNo, string cardNo, decimal amount)
        {
            return new V_ClubCardsTableAdapter().RefundPayment(cardNo, billNo, amount, HsHotelEnvironment.CurrentOperator.Id) > 0;
        }

        public int QueryTimeTableCount(Guid BillId)
        {
            return new Meal_BillsTableAdapter().QueryTimeTableCount(BillId);
        }

        public int QueryNoStopTimeTableCount(Guid BillId)
        {
            return new Meal_BillsTableAdapter().QueryNoStopTimeTableCount(BillId);
        }

        public MealBusinessDataSet.ClubPriceFoodsDataTable QueryClubPriceFoods(Guid ClubCardTypeId)
        {
            return new ClubPriceFoodsTableAdapter().GetDataByClubCardTypeId(ClubCardTypeId);
        }

        public MealBusinessDataSet.ClubPriceFoodsDataTable QueryClubPriceSuits(Guid ClubCardTypeId)
        {
            return new ClubPriceFoodsTableAdapter().GetSuitsByClubCardTypeId(ClubCardTypeId);
        }

        public int GetPayBillPrintCount(Guid BillId)
        {
            return new Meal_BillsTableAdapter().GetPayBillPrintCount(BillId);
        }
    }
}
