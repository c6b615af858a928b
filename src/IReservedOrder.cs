/*
 * Contract for reservations and the dining tables held for them. Lookups of reserved tables and
 * third-party bookings take a business date and a business-hour id together. Results come back as
 * typed MealReservedDataSet tables or single rows.
 */
using System;
using System.Collections.Generic;
using Obneza.HsHotelDAL.MealDAL;
using static Obneza.HsHotelDAL.MealDAL.MealReservedDataSet;

namespace Obneza.Meal
{
    /// <summary>
    /// Reservations (ReservedOrders) and their reserved tables (Meal_ArrangedTables rows of the
    /// order, V_ReservedDiningTables), the dishes ordered with them and third-party bookings.
    /// </summary>
    public interface IReservedOrder
    {
        ReservedOrdersDataTable GetAllReservedOrders();

        V_ReservedOrdersDataTable GetAllV_ReservedOrders();

        /// <summary>
        /// Nullable arguments let a caller leave out the date range, the business period or the
        /// status. The two-argument overload below takes only the range.
        /// </summary>
        V_ReservedOrdersDataTable QueryAllV_ReservedOrders(DateTime? beginTime, DateTime? endTime, int? businessHourId, EnumReservedStatus? status);

        V_ReservedOrdersDataTable QueryAllV_ReservedOrders(DateTime? beginTime, DateTime? endTime);

        ReservedOrdersRow GetAReservedOrderById(Guid id);

        V_ReservedOrdersRow GetAV_ReservedOrderById(Guid id);

        V_ReservedOrdersDataTable GetV_ReservedOrders(DateTime businessDate, int businessHourId);

        V_ReservedDiningTablesDataTable GetAllV_ReservedDiningTables();

        V_ReservedDiningTablesDataTable GetV_ReservedDiningTablesByOrderId(Guid orderId);

        /// <summary>
        /// The four GetV_ReservedDiningTables overloads narrow the same view step by step: by date
        /// and period, then also by order, by area, or by area and order.
        /// </summary>
        V_ReservedDiningTablesDataTable GetV_ReservedDiningTables(DateTime businessDate, int businessHourId);

        V_ReservedDiningTablesDataTable GetV_ReservedDiningTables(DateTime businessDate, int businessHourId, Guid orderId);

        V_ReservedDiningTablesDataTable GetV_ReservedDiningTables(Guid areaId, DateTime businessDate, int businessHourId);

        V_ReservedDiningTablesDataTable GetV_ReservedDiningTables(Guid areaId, DateTime businessDate, int businessHourId, Guid orderId);

        /// <summary>
        /// Finds one reserved table by table, order, date and period; the overload below drops the
        /// order.
        /// </summary>
        V_ReservedDiningTablesRow GetAV_ReservedDiningTable(Guid tableId, Guid orderId, DateTime businessDate, int businessHourId);

        V_ReservedDiningTablesRow GetAV_ReservedDiningTableByTableId(Guid tableId, DateTime businessDate, int businessHourId);

        /// <summary>
        /// Takes the order row together with the ids of the tables it holds and the business date
        /// those tables are booked for.
        /// </summary>
        void SaveReservedOrders(V_ReservedOrdersRow row, List<Guid> reservedDiningTables, DateTime businessDate);

        void UpdateCustomerComment(Guid customerId, string comment);

        /// <summary>
        /// Takes both a reservation status and a dining-table status, so the caller chooses each in
        /// the one call.
        /// </summary>
        void CancelReservedOrders(V_ReservedOrdersRow row, EnumReservedStatus status, EnumDiningTableStatus tableStatus);

        void DeleteReservedOrders(V_ReservedOrdersRow row);

        void DeleteAReservedDiningTable(Guid orderId, Guid tableId);

        int UpdateReservedOrderStatus(EnumReservedStatus status, Guid orderId);

        /// <summary>
        /// Takes a row of MealBusinessDataSet rather than MealReservedDataSet, so arranged tables
        /// use the ordering side's data set.
        /// </summary>
        void UpdateArrangeReservedTable(MealBusinessDataSet.Meal_ArrangedTablesRow row);

        bool ReservedTableHasOrderFoods(Guid orderId, Guid tableId);

        void CopyReservedArrangeTableById(Guid orderId);

        Reserved_OrderFoodsDataTable QueryReservedFoodsByOrderId(Guid orderId);

        bool ChenkReservationDeposit(Guid orderId);

        string GetDepositPaymentMethodName(Guid orderId);

        ReserverOrderFoodCommentDataTable GetReserveOrderFoodComment(Guid reservedOrderId);

        GetArrangedTableStatusDataTable GetDiningTablesStatusWithReservedOccupied(DateTime businessDate, int businessHourId);

        MealArrangedTablesRow GetAarrangedTablebyArrangedId(Guid arrangedTableId);

        /// <summary>
        /// The three third-party lookups find one booking by the platform's order number, the
        /// reservation id or the arranged-table id. Each works within one business date and period.
        /// </summary>
        Meal_ThirdPartyReservationOrderRow GetThirdPartyReservedbyOrderNo(string thirdPartyOrderNo, DateTime businessDate, int businessHourId);

        Meal_ThirdPartyReservationOrderRow GetThirdPartyReservedbyReservedOrderId(Guid reservedOrderId, DateTime businessDate, int businessHourId);

        Meal_ThirdPartyReservationOrderRow GetThirdPartyReservedbyArrangedTableId(Guid arrangedTableId, DateTime businessDate, int businessHourId);

        /// <summary>
        /// Clears the third-party bookings of a whole business date; it takes no period argument.
        /// </summary>
        void DeleteThirdPartyByBusinessDate(DateTime businessDate);

        void SaveThirdPartyReserved(Meal_ThirdPartyReservationOrderDataTable table);

        MealOrderFoodsListDataTable GetOrderFoodListbyBillId(Guid billId);
    }
}
