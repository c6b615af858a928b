/*
 * Reads and saves the rows of the Meal_WXReservationFoods table through its generated table
 * adapter, with a new adapter created on every call and no state kept between calls. The queries
 * return typed data tables, and the two update methods write a table's pending changes back.
 */
using System;
using Obneza.HsHotelDAL.MealDAL.WeixinReservedTableAdapters;
using static Obneza.HsHotelDAL.MealDAL.WeixinReserved;

namespace Obneza.Meal
{
    public interface IWeiXinReservation
    {
        int? GetMaxId(string Key);

        Meal_WXReservationFoodsDataTable GetReservationRequest(DateTime RunTime);

        Meal_WXReservationFoodsDataTable GetData();

        Meal_WXReservationFoodsDataTable GetCancelReservationRequest();

        void UpdataWXReservation(Meal_WXReservationFoodsDataTable dt);

        void UpdataWXReservationRow(Meal_WXReservationFoodsRow row);

        Meal_WXReservationFoodsDataTable GetReservedRequest();

        Meal_WXReservationFoodsDataTable GetACustomerByReservedId(Guid ReservedId);
    }

    public class DBWeiXinReservation : IWeiXinReservation
    {
        public int? GetMaxId(string Key)
        {
            // The result is nullable, so callers must handle the case where the query yields no
            // value.
            return new Meal_WXReservationFoodsTableAdapter().GetMaxId(Key);
        }

        /// <summary>
        /// The requests made since RunTime that are not answered yet.
        /// </summary>
        public Meal_WXReservationFoodsDataTable GetReservationRequest(DateTime RunTime)
        {
            return new Meal_WXReservationFoodsTableAdapter().GetRequestsSince(RunTime);
        }

        public Meal_WXReservationFoodsDataTable GetData()
        {
            return new Meal_WXReservationFoodsTableAdapter().GetData();
        }

        public Meal_WXReservationFoodsDataTable GetCancelReservationRequest()
        {
            // Reads the rows whose request status is 4. GetReservedRequest below reads status 2
            // the same way.
            return new Meal_WXReservationFoodsTableAdapter().GetDataByRequestStatus(4);
        }

        public void UpdataWXReservation(Meal_WXReservationFoodsDataTable dt)
        {
            new Meal_WXReservationFoodsTableAdapter().Update(dt);
        }

        public void UpdataWXReservationRow(Meal_WXReservationFoodsRow row)
        {
            // Saves the whole table the row belongs to, so any other changed rows in that table
            // are written as well. The row's table must be a Meal_WXReservationFoodsDataTable, or
            // the cast throws.
            new Meal_WXReservationFoodsTableAdapter().Update((Meal_WXReservationFoodsDataTable)row.Table);
        }

        public Meal_WXReservationFoodsDataTable GetReservedRequest()
        {
            return new Meal_WXReservationFoodsTableAdapter().GetDataByRequestStatus(2);
        }

        public Meal_WXReservationFoodsDataTable GetACustomerByReservedId(Guid ReservedId)
        {
            return new Meal_WXReservationFoodsTableAdapter().GetDataByReservedOrderId(ReservedId);
        }
    }
}
