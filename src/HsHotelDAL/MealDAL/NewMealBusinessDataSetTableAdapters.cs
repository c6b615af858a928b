using System;

namespace Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters
{
    public class Meal_ArrangedTablesTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_ArrangedTablesDataTable GetDataByBillId(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_ArrangedTablesDataTable>("select * from dbo.Meal_ArrangedTables where BillId = @p0", billId);
        }

        /// <summary>
        /// The same from the table sessions moved to history at day end.
        /// </summary>
        public NewMealBusinessDataSet.Meal_ArrangedTablesDataTable GetHistoryDataByBillid(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_ArrangedTablesDataTable>("select * from dbo.Meal_History_ArrangedTables where BillId = @p0", billId);
        }
    }

    public class Meal_BillsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The open (not checked out) bill of the table.
        /// </summary>
        public NewMealBusinessDataSet.Meal_BillsDataTable GetDataByDiningTableId(Guid diningTableId)
        {
            return GetData<NewMealBusinessDataSet.Meal_BillsDataTable>("select distinct b.* from dbo.Meal_Bills b join dbo.Meal_ArrangedTables a on a.BillId = b.Id where a.DiningTableId = @p0 and not b.IsCheckedOut", diningTableId);
        }

        /// <summary>
        /// How many dishes of the bill were taken for member points.
        /// </summary>
        public int? CheckFoodExchange(Guid billId)
        {
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_ScoreExchangeFood where BillId = @p0", billId));
        }

        /// <summary>
        /// How many gifts were used on the bill.
        /// </summary>
        public int? CheckUseGifts(Guid billId)
        {
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_GiftsList where UseBillId = @p0 and GiftsStatus = 2", billId));
        }
    }

    public class Meal_GroupBuyCouponsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// How many group-buy coupons were used on the table session (and those merged into it).
        /// </summary>
        public object CheckTableUseGroupBuy(Guid arrangedTableId)
        {
            return Scalar("select count(*) from dbo.Meal_GroupBuyCouponsUse u join dbo.Meal_ArrangedTables a on a.Id = u.ArrangedTableId "
                + "where a.Id = @p0 or a.PrimaryArrangedTableId = @p0", arrangedTableId);
        }

        /// <summary>
        /// How many were used at the one table of the session.
        /// </summary>
        public object CheckOneTableUseGroupBuy(Guid arrangedTableId, Guid diningTableId)
        {
            return Scalar("select count(*) from dbo.Meal_GroupBuyCouponsUse u join dbo.Meal_ArrangedTables a on a.Id = u.ArrangedTableId "
                + "where (a.Id = @p0 or a.PrimaryArrangedTableId = @p0) and a.DiningTableId = @p1", arrangedTableId, diningTableId);
        }
    }

    public class Meal_FoodsPrintInfoTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_FoodsPrintInfoDataTable GetDataByOrderFoodId(Guid orderFoodId)
        {
            return GetData<NewMealBusinessDataSet.Meal_FoodsPrintInfoDataTable>("select * from dbo.Meal_FoodsPrintInfo where OrderFoodId = @p0", orderFoodId);
        }
    }
}
