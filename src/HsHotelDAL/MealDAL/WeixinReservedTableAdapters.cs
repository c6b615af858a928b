using System;

namespace Obneza.HsHotelDAL.MealDAL.WeixinReservedTableAdapters
{
    /// <summary>
    /// Booking requests from the chat app; RequestStatus 1 requested, 2 booked, 4 cancel requested.
    /// </summary>
    public class Meal_WXReservationFoodsTableAdapter : TableAdapterBase
    {
        public WeixinReserved.Meal_WXReservationFoodsDataTable GetData()
        {
            return GetData<WeixinReserved.Meal_WXReservationFoodsDataTable>("select * from dbo.Meal_WXReservationFoods order by RequestTime");
        }

        public WeixinReserved.Meal_WXReservationFoodsDataTable GetDataByRequestStatus(byte requestStatus)
        {
            return GetData<WeixinReserved.Meal_WXReservationFoodsDataTable>("select * from dbo.Meal_WXReservationFoods where RequestStatus = @p0 order by RequestTime", (short)requestStatus);
        }

        public WeixinReserved.Meal_WXReservationFoodsDataTable GetRequestsSince(DateTime runTime)
        {
            return GetData<WeixinReserved.Meal_WXReservationFoodsDataTable>("select * from dbo.Meal_WXReservationFoods where RequestStatus = 1 and RequestTime >= @p0 order by RequestTime", runTime);
        }

        public WeixinReserved.Meal_WXReservationFoodsDataTable GetDataByReservedOrderId(Guid reservedOrderId)
        {
            return GetData<WeixinReserved.Meal_WXReservationFoodsDataTable>("select * from dbo.Meal_WXReservationFoods where ReservedOrderId = @p0", reservedOrderId);
        }

        public int Update(WeixinReserved.Meal_WXReservationFoodsDataTable table)
        {
            return Update(table, "Meal_WXReservationFoods");
        }

        /// <summary>
        /// The id after the newest logged image change of the business (key), from its view
        /// V_{key}_ImageChangedLogs; the callers take the changes below it.
        /// </summary>
        public int? GetMaxId(string key)
        {
            object value = Scalar("select max(Id) + 1 from dbo.V_" + key + "_ImageChangedLogs");
            return value == null ? (int?)null : Convert.ToInt32(value);
        }
    }
}
