using System;
using System.Data;

namespace Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters
{
    public class Meal_ArrangedTablesTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The open bill of the table numbered so (its session not yet settled); null when none.
        /// </summary>
        public Guid? GetBillIdByTableNo(string diningTableNo)
        {
            return (Guid?)Scalar("select a.BillId from dbo.Meal_ArrangedTables a join dbo.DiningTables t on t.Id = a.DiningTableId "
                + "join dbo.Meal_Bills b on b.Id = a.BillId where t.DiningTableNo = @p0 and not b.IsCheckedOut order by a.ArrangeDatetime desc limit 1", diningTableNo);
        }

        /// <summary>
        /// How many settled bills were reopened (reversed) for the session: their reversal logs.
        /// </summary>
        public int? CheckTableReversed(Guid arrangedTableId)
        {
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_ReverseBills r join dbo.Meal_ArrangedTables a on a.BillId = r.BillId where a.Id = @p0", arrangedTableId));
        }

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

    public partial class Meal_BillsTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_BillsDataTable GetDataByBillId(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_BillsDataTable>("select * from dbo.Meal_Bills where Id = @p0", billId);
        }

        /// <summary>
        /// A bill moved to history at the day's end.
        /// </summary>
        public NewMealBusinessDataSet.Meal_BillsDataTable GetHistoryDataById(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_BillsDataTable>("select * from dbo.Meal_History_Bills where Id = @p0", billId);
        }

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
}

namespace Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters
{
    // The checkout's reads of a bill (NewCheckOut): its slips, set meals and dishes, its payments
    // and the small tables of its table sessions; the day-end history has the same tables.

    public class Meal_Meal_CaptainsOrdersTableAdapter : TableAdapterBase
    {
        private const string Select = "select c.*, coalesce(o.CaptainsOrderName, '') as CaptainsOrderName from dbo.{0}CaptainsOrders c "
            + "join dbo.{0}ArrangedTables a on a.Id = c.ArrangedTableId left join dbo.CaptainsOrders o on o.Id = c.CaptainsOrderId where a.BillId = @p0 order by c.OrderDatetime";

        public NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable GetDataByBillId(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable>(string.Format(Select, "Meal_"), billId);
        }

        public NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable GetHistoryDataByBillid(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable>(string.Format(Select, "Meal_History_"), billId);
        }
    }

    /// <summary>
    /// A set meal's row has the Id of its slip (Meal_CaptainsOrderId, the column CaptainsOrderId).
    /// </summary>
    public class Meal_Meal_CaptainsOrders4SuitsTableAdapter : TableAdapterBase
    {
        private const string Select = "select s.*, s.CaptainsOrderId as Meal_CaptainsOrderId from dbo.{0}CaptainsOrders4Suits s "
            + "join dbo.{0}CaptainsOrders c on c.Id = s.CaptainsOrderId join dbo.{0}ArrangedTables a on a.Id = c.ArrangedTableId where a.BillId = @p0";

        public NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable GetDataByBillId(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable>(string.Format(Select, "Meal_"), billId);
        }

        public NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable GetHistoryDataByBillid(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable>(string.Format(Select, "Meal_History_"), billId);
        }
    }

    /// <summary>
    /// The dishes of a bill's table sessions with their dish and dish-type names.
    /// </summary>
    public class OrderFoodsTableAdapter : TableAdapterBase
    {
        private const string Select = "select o.*, coalesce(f.FoodNo, '') as FoodNo, coalesce(f.FoodName, '') as FoodName, coalesce(f.Spell, '') as Spell, "
            + "coalesce(t.FoodTypeNo, '') as FoodTypeNo, coalesce(t.FoodTypeName, '') as FoodTypeName from dbo.{0}OrderFoods o "
            + "join dbo.{0}ArrangedTables a on a.Id = o.ArrangedTableId left join dbo.Foods f on f.Id = o.FoodId left join dbo.FoodTypes t on t.Id = o.FoodTypeId "
            + "where a.BillId = @p0 order by o.OrderDatetime, o.SortFlag";

        public NewMealBusinessDataSet.OrderFoodsDataTable GetData(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.OrderFoodsDataTable>(string.Format(Select, "Meal_"), billId);
        }

        public NewMealBusinessDataSet.OrderFoodsDataTable GetHistoryDataByBillid(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.OrderFoodsDataTable>(string.Format(Select, "Meal_History_"), billId);
        }

        /// <summary>
        /// Writes the one dish back.
        /// </summary>
        public int Update(NewMealBusinessDataSet.OrderFoodsRow row)
        {
            DataTable table = row.Table.Clone();
            table.ImportRow(row);
            int count = Update(table, "Meal_OrderFoods");
            row.AcceptChanges();
            return count;
        }
    }

    public class FoodsTableAdapter : TableAdapterBase
    {
        private const string Select = "select f.*, f.Price as Price1, t.FoodTypeNo, coalesce(x.ModifyQuantity4Submit, false) as ModifyQuantity4Submit "
            + "from dbo.Foods f join dbo.FoodTypes t on t.Id = f.FoodTypeId left join dbo.FoodsExpandAttribute x on x.FoodId = f.Id";

        public NewMealBusinessDataSet.FoodsDataTable GetData()
        {
            return GetData<NewMealBusinessDataSet.FoodsDataTable>(Select + " where not f.IsInActive order by f.FoodNo");
        }

        /// <summary>
        /// The dish, whether in use or not.
        /// </summary>
        public NewMealBusinessDataSet.FoodsDataTable GetAfood(Guid foodId)
        {
            return GetData<NewMealBusinessDataSet.FoodsDataTable>(Select + " where f.Id = @p0", foodId);
        }
    }

    public class FoodMultiSpecificationTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.FoodMultiSpecificationDataTable GetData()
        {
            return GetData<NewMealBusinessDataSet.FoodMultiSpecificationDataTable>("select FoodId, SptNo::varchar as SptNo, Specification, Price from dbo.FoodMultiSpecification order by FoodId, SptNo");
        }
    }

    public class FoodTypesTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.FoodTypesDataTable GetData()
        {
            return GetData<NewMealBusinessDataSet.FoodTypesDataTable>("select * from dbo.FoodTypes order by FoodTypeNo");
        }
    }

    /// <summary>
    /// The payment split held for checkout (rows not yet paid).
    /// </summary>
    public class Meal_PaymentListTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_PaymentListDataTable GetData(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_PaymentListDataTable>("select * from dbo.Meal_PaymentList where BillId = @p0 and not IsPayed", billId);
        }
    }

    /// <summary>
    /// The payments made on a bill.
    /// </summary>
    public class PayedListTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.PayedListDataTable GetData(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.PayedListDataTable>("select * from dbo.Meal_PaymentList where BillId = @p0 and IsPayed order by PayDateTime, PaymentMethodId", billId);
        }

        public NewMealBusinessDataSet.PayedListDataTable GetHistoryData(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.PayedListDataTable>("select * from dbo.Meal_History_PaymentList where BillId = @p0 and IsPayed order by PayDateTime, PaymentMethodId", billId);
        }

        public NewMealBusinessDataSet.PayedListDataTable GetPayedById(Guid id)
        {
            return GetData<NewMealBusinessDataSet.PayedListDataTable>("select * from dbo.Meal_PaymentList where Id = @p0 and IsPayed", id);
        }

        public int DeleteById(Guid id)
        {
            return Execute("delete from dbo.Meal_PaymentList where Id = @p0 and IsPayed", id);
        }

        public int Update(NewMealBusinessDataSet.PayedListDataTable table)
        {
            return Update(table, "Meal_PaymentList");
        }
    }

    public class Meal_SerialNoTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_SerialNoDataTable GetData(Guid arrangedTableId)
        {
            return GetData<NewMealBusinessDataSet.Meal_SerialNoDataTable>("select * from dbo.Meal_SerialNo where ArrangedTableId = @p0", arrangedTableId);
        }

        public NewMealBusinessDataSet.Meal_SerialNoDataTable GetHistoryData(Guid arrangedTableId)
        {
            return GetData<NewMealBusinessDataSet.Meal_SerialNoDataTable>("select * from dbo.Meal_History_SerialNo where ArrangedTableId = @p0", arrangedTableId);
        }

        /// <summary>
        /// The session's serial number becomes the one given.
        /// </summary>
        public int UpdateSerialNo(string serialNo, Guid arrangedTableId)
        {
            int count = Execute("update dbo.Meal_SerialNo set SerialNo = @p0 where ArrangedTableId = @p1", serialNo, arrangedTableId);
            return count > 0 ? count : Execute("insert into dbo.Meal_SerialNo (Id, ArrangedTableId, SerialNo) values (gen_random_uuid(), @p1, @p0)", serialNo, arrangedTableId);
        }
    }

    public class Meal_BalanceSerialNoTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_BalanceSerialNoDataTable GetData(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_BalanceSerialNoDataTable>("select * from dbo.Meal_BalanceSerialNo where BillId = @p0", billId);
        }

        public NewMealBusinessDataSet.Meal_BalanceSerialNoDataTable GetHistoryData(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_BalanceSerialNoDataTable>("select * from dbo.Meal_History_BalanceSerialNo where BillId = @p0", billId);
        }
    }

    public class Meal_FoodDiscountSettingTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_FoodDiscountSettingDataTable GetData(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_FoodDiscountSettingDataTable>("select * from dbo.Meal_FoodDiscountSetting where BillId = @p0", billId);
        }
    }

    public class Meal_BillUseDepositTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_BillUseDepositDataTable GetDataByBillId(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_BillUseDepositDataTable>("select * from dbo.Meal_BillUseDeposit where BillId = @p0", billId);
        }
    }

    public class Meal_OrderFoodProductionMethodsTableAdapter : TableAdapterBase
    {
        private const string Select = "select m.* from dbo.{0}OrderFoodProductionMethods m join dbo.{0}OrderFoods o on o.Id = m.OrderFoodId "
            + "join dbo.{0}ArrangedTables a on a.Id = o.ArrangedTableId where a.BillId = @p0 order by m.OrderDatetime";

        public NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable GetDataByBillId(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable>(string.Format(Select, "Meal_"), billId);
        }

        public NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable GetHistoryDataByBillId(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable>(string.Format(Select, "Meal_History_"), billId);
        }
    }

    public class Meal_AvoidCertainsTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_AvoidCertainsDataTable GetData(Guid arrangedTableId)
        {
            return GetData<NewMealBusinessDataSet.Meal_AvoidCertainsDataTable>("select * from dbo.Meal_AvoidCertains where ArrangedTableId = @p0", arrangedTableId);
        }
    }

    public class Meal_TastesTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_TastesDataTable GetData(Guid arrangedTableId)
        {
            return GetData<NewMealBusinessDataSet.Meal_TastesDataTable>("select * from dbo.Meal_Tastes where ArrangedTableId = @p0", arrangedTableId);
        }
    }

    /// <summary>
    /// The dish special prices of the time promotions running at the time given.
    /// </summary>
    public class PromotionFoodsTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.PromotionFoodsDataTable GetData(DateTime time)
        {
            return GetData<NewMealBusinessDataSet.PromotionFoodsDataTable>("select f.Id, f.Promotion4DiscountsId as PromotionId, f.FoodId, f.Price from dbo.Meal_PromotionFoods f "
                + "join dbo.Meal_Promotion4Discounts p on p.Id = f.Promotion4DiscountsId where not p.IsInActive and @p0::date between p.BeginDate and p.EndDate order by p.BeginDate", time);
        }
    }

    public class Meal_UseGroupBuyCouponsTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable GetDataByArrId(Guid arrangedTableId)
        {
            return GetData<NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable>("select * from dbo.Meal_UseGroupBuyCoupons where ArrangedTableId = @p0 and CaptainsOrders4SuitId is null order by OperateDatetime", arrangedTableId);
        }

        /// <summary>
        /// The coupon used for the set meal.
        /// </summary>
        public NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable GetDataByCapId(Guid captainsOrders4SuitId)
        {
            return GetData<NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable>("select * from dbo.Meal_UseGroupBuyCoupons where CaptainsOrders4SuitId = @p0 order by OperateDatetime", captainsOrders4SuitId);
        }

        public int Update(NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable table)
        {
            return Update(table, "Meal_UseGroupBuyCoupons");
        }
    }

    public class Meal_GroupBuyCouponsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The cash coupons (代金券).
        /// </summary>
        public NewMealBusinessDataSet.Meal_GroupBuyCouponsDataTable GetCashCoupons()
        {
            return GetData<NewMealBusinessDataSet.Meal_GroupBuyCouponsDataTable>("select * from dbo.Meal_GroupBuyCoupons where ItemType = 0 order by No");
        }
    }

    public class Meal_WhyClubPriceTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_WhyClubPriceDataTable GetDataByBillId(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_WhyClubPriceDataTable>("select * from dbo.Meal_WhyClubPrice where BillId = @p0", billId);
        }

        public int DeleteDataByBillId(Guid billId)
        {
            return Execute("delete from dbo.Meal_WhyClubPrice where BillId = @p0", billId);
        }

        public int Update(NewMealBusinessDataSet.Meal_WhyClubPriceDataTable table)
        {
            return Update(table, "Meal_WhyClubPrice");
        }
    }

    public class Meal_BillRemarksTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_BillRemarksDataTable GetDataByBillId(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_BillRemarksDataTable>("select * from dbo.Meal_BillRemarks where BIllId = @p0", billId);
        }

        public int UpdateBillRemark(string billRemark, Guid billId)
        {
            return Execute("update dbo.Meal_BillRemarks set BillRemark = @p0 where BIllId = @p1", billRemark, billId);
        }

        public int Update(NewMealBusinessDataSet.Meal_BillRemarksDataTable table)
        {
            return Update(table, "Meal_BillRemarks");
        }
    }

    /// <summary>
    /// The mobile-wallet payment log of a bill's table sessions.
    /// </summary>
    public class Meal_AliPayLogsTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_AliPayLogsDataTable GetABillPayData(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_AliPayLogsDataTable>("select * from dbo.Meal_AliPayLogs where BillId = @p0 order by OperateDatetime", billId);
        }

        public NewMealBusinessDataSet.Meal_AliPayLogsDataTable GetDataByArrangedTableId(Guid arrangedTableId)
        {
            return GetData<NewMealBusinessDataSet.Meal_AliPayLogsDataTable>("select * from dbo.Meal_AliPayLogs where ArrangedTableId = @p0 order by OperateDatetime", arrangedTableId);
        }

        public NewMealBusinessDataSet.Meal_AliPayLogsDataTable GetHisDataByArrangedTableId(Guid arrangedTableId)
        {
            return GetData<NewMealBusinessDataSet.Meal_AliPayLogsDataTable>("select * from dbo.Meal_History_AliPayLogs where ArrangedTableId = @p0 order by OperateDatetime", arrangedTableId);
        }

        /// <summary>
        /// Drops the handheld's payment of the bill with that voucher (PayText).
        /// </summary>
        public int DeleteAPdaPay(Guid billId, string payText)
        {
            return Execute("delete from dbo.Meal_AliPayLogs where BillId = @p0 and PayText = @p1", billId, payText);
        }

        public NewMealBusinessDataSet.Meal_AliPayLogsDataTable GetDataByBillNo(string billNo)
        {
            return GetData<NewMealBusinessDataSet.Meal_AliPayLogsDataTable>("select * from dbo.Meal_AliPayLogs where BillNo = @p0", billNo);
        }

        public int Update(NewMealBusinessDataSet.Meal_AliPayLogsRow row)
        {
            return Update(row.Table, "Meal_AliPayLogs");
        }

        public int Update(NewMealBusinessDataSet.Meal_AliPayLogsDataTable table)
        {
            return Update(table, "Meal_AliPayLogs");
        }
    }

    public class Meal_MKPaymentListTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_MKPaymentListDataTable GetData()
        {
            return GetData<NewMealBusinessDataSet.Meal_MKPaymentListDataTable>("select * from dbo.Meal_MKPaymentList order by PayMentNo");
        }
    }

    public class Meal_MKArrangedTablesTableAdapter : TableAdapterBase
    {
        public int? IsExistsArrangeTabelId(Guid arrangedTableId)
        {
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_MKArrangedTables where ArrangedTableId = @p0", arrangedTableId));
        }
    }

    /// <summary>
    /// What the bill charged to hotel rooms (ufnGetHotelChargePayments).
    /// </summary>
    public class Meal_ufnGetHotelChargePaymentsTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_ufnGetHotelChargePaymentsDataTable GetData(string billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_ufnGetHotelChargePaymentsDataTable>("select * from dbo.ufnGetHotelChargePayments(@p0)", billId);
        }

        /// <summary>
        /// The group account the bill was charged to: its name as GuestName.
        /// </summary>
        public NewMealBusinessDataSet.Meal_ufnGetHotelChargePaymentsDataTable GetGroupNameByBillId(string billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_ufnGetHotelChargePaymentsDataTable>("select * from dbo.ufnGetHotelChargePayments(@p0) where IsGroup", billId);
        }
    }

    public class Meal_ScoreExchangeFoodTableAdapter : TableAdapterBase
    {
    }

    public class Meal_ScoreCompensateTableAdapter : TableAdapterBase
    {
    }
}
