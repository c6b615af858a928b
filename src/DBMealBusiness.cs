/*
 * Database access for restaurant table sessions (Meal_ArrangedTables rows), bills, payment lines,
 * deposits and member-card points, written against PostgreSQL through Npgsql. Simple reads and
 * single-row writes go straight to generated table adapters. Operations that need several SQL
 * statements run inside DBDining.Run, and every statement in one operation receives the same
 * transaction. Sessions are grouped by PrimaryArrangedTableId, where a session that points to
 * itself heads its group, and the sessions of a group share one BillId. Moving, merging, splitting
 * and copying tables rewrite these two columns and, where needed, the dependent slips, dishes and
 * kitchen rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.CRMDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL.MealReportsDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// The data access of the table operations and bill services (MealBusiness): clearing, moving,
    /// merging and splitting tables, copying and reversing bills, bill queries, points, deposits.
    /// </summary>
    public interface IMealBusiness
    {
        MealBusinessDataSet.Meal_ArrangedTablesDataTable GetMeal_ArrangedTables(EnumDiningTableStatus tStatus);
        MealBusinessDataSet.Meal_ArrangedTablesRow GetAMeal_ArrangedTable(Guid tableId);
        MealBusinessDataSet.Meal_ArrangedTablesRow GetAMeal_ArrangedTable(Guid tableId, EnumDiningTableStatus mstatus, DateTime businessDate, int businessHourId);
        MealBusinessDataSet.Meal_ArrangedTablesRow GetAMealArrangedTable(Guid Id);
        void ModifyArrangedTablesRow(MealBusinessDataSet.Meal_ArrangedTablesRow row);
        bool ClearATable(Guid TableId);
        bool ClearATable(Guid TableId, EnumDiningTableStatus OriginStatus);
        bool ChangeTable(Guid oldTableId, Guid newTableId);
        MealBusinessDataSet.Meal_ArrangedTablesDataTable GetMeal_ArrangedTables(Guid diningTableId);
        bool CombineTables(MealBusinessDataSet.Meal_ArrangedTablesRow primaryArrangedTable, IList<MealBusinessDataSet.Meal_ArrangedTablesRow> combinedArrangedTables, Guid operatorId);
        bool SplitTable(MealBusinessDataSet.Meal_ArrangedTablesRow primaryArrangedTable, MealBusinessDataSet.Meal_ArrangedTablesRow splitArrangedTable, Guid operatorId);
        void CopyDining(MealBusinessDataSet.Meal_ArrangedTablesRow arrangedTable, IList<Guid> diningTables, IList<Guid> notDiningTables, Guid operatorId, int businessHourId, DateTime businessDate);
        MealBusinessDataSet.Meal_ArrangedTablesDataTable GetArrangedTablesByBillId(Guid billId);
        bool ReverseABill(Guid billId, string reverseReason, Guid operatorId, string hotelId, string icCardPwd, string serialNoCode, int icCardPort,
            string trnInformation, string parReturnMsg, decimal useClubCardMoney);
        MealReportsDataSet.V_BillsRow GetABill(Guid billId);
        MealReportsDataSet.V_BillsRow GetABill(string billNo);
        MealReportsDataSet.V_ReversedBillsDataTable GetReversedBills();
        MealReportsDataSet.V_ReversedBillsDataTable GetReversedBills(string billNo);
        MealReportsDataSet.V_OrderFoodsDataTable GetPlacedOrderFoods(Guid billId);
        MealReportsDataSet.V_OrderFoodsDataTable GetPlacedOrderFoodsContainReturnFood(Guid billId);
        MealReportsDataSet.V_PaymentListDataTable GetPaymentList(Guid billId);
        MealReportsDataSet.V_ArrangedTablesDataTable GetArrangedTablesByBill(Guid billId);
        MealReportsDataSet.V_CaptainsOrdersDataTable GetCaptainsOrders(Guid arrangedTableId, Guid billId);
        MealReportsDataSet.V_OrderFoodsDataTable GetOrderFoods(Guid captainsOrderId, Guid billId);
        MealReportsDataSet.V_OrderFoodsDataTable GetAllOrderFoods(Guid captainsOrderId, Guid billId);
        MealBusinessDataSet.Meal_CaptainsOrdersRow GetMeal_CaptainsOrderById(Guid id);
        MealBusinessDataSet.Meal_TastesDataTable GetArrangeTableTastes(Guid arrangedTableId);
        MealBusinessDataSet.Meal_AvoidCertainsDataTable GetArrangeTableAvoids(Guid arrangedTableId);
        MealBusinessDataSet.Meal_AvoidCertainsDataTable GetAOrderFoodAvoids(Guid orderFoodsId);
        MealBusinessDataSet.Meal_TastesDataTable GetOrderFoodTastes(Guid orderFoodsId);
        MealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable GetOrderFoodProductions(Guid orderFoodsId);
        int GetCombinedTablesCount(Guid arrangedTableId);
        MealBusinessDataSet.Meal_ArrangedTablesDataTable GetArrangedTablesByPrimaryArrangedTableId(Guid arrangedTableId);
        int GetUnDayMovedCount();
        int GetBillsCount();
        MealReportsDataSet.V_BillsDataTable GetV_BillsByCustomer(int billsCount, Guid customerId);
        void GetSumCostAndAvgeByCustomer(Guid customerId, out decimal sumCost, out decimal averageCost, out decimal consumeCount);
        MealBusinessDataSet.Meal_ArrangedTablesDataTable GetMeal_ArrangeTables(Guid associatedOrderId);
        MealBusinessDataSet.Meal_ArrangedTablesRow GetAMeal_ArrangeTableByReserved(Guid associatedOrderId);
        MealBusinessDataSet.Meal_OrderFoodsDataTable GetReservedOrderFoods(Guid associateId);
        MealBusinessDataSet.Meal_ArrangedTablesRow GetAMeal_ArrangedTable(Guid tableId, Guid associateId);
        string GetSerialNoByBillId(Guid billId);
        string GetSerialNoByArrangedTableId(Guid arrangedTableId);
        int GetPayBillPrintCount(Guid billId);
        string GetBalanceSerialNo(Guid billId);
        void CopyReservedArrangeFoods(Guid orderId, Guid arrangedTableId);
        DS4LocalReport.GetBillsDataTable GetCheckOutInfo(DateTime beginDate, DateTime endDate, string businessHourNo, bool isCheckOut, string tableNo, string operatorNo);
        decimal GetCurrentOrderFoodsAmount(DateTime businessDate, int businessHourId, string diningAreaId);
        decimal GetIsConsignmentSum(Guid billId, bool isConsignment);
        decimal GetAllIsConsignmentSum(Guid billId, bool isConsignment);
        MealBusinessDataSet.Meal_OrderFoodsDataTable GetReturnFoods(Guid captainsOrderId);
        MealBusinessDataSet.CombinedTablesAmountDataTable GetCombinedTablesAmount(Guid billId);
        bool RefundCardPayment(string billNo, string cardNo, decimal amount);
        void UpdateMealInvoice(Guid billId, string isCarryover, bool isInvoiced, string invoiceNo, decimal invoiceAmount);
        Guid? GetBillIdBySerialno(string serialNo);
        int QueryComputeChargeTableCount(Guid billId);
        int QueryTimeTableCount(Guid billId);
        int QueryNoStopTimeTableCount(Guid billId);
        bool EnableOpenTable(Guid tableId);
        int UpdateMealDeposit(MealBusinessDataSet.MealDepositDataTable mealDeposits);
        MealBusinessDataSet.MealDepositDataTable QueryMealDeposit(Guid billId);
        MealBusinessDataSet.MealDepositDataTable QueryReserveDeposit(Guid reservedId);
        MealBusinessDataSet.MealDepositDataTable QueryOrderDeposit(Guid reservedId, Guid arrangedTableId);
        void ImportMealDeposit(Guid? reservedOrderId, Guid arrangedTableId, Guid billId);
        void UpdateCaptainsOrders4SuitsDiscount(Guid captainsOrders4SuitsId, int discount);
        void UpdateCaptainsOrders4SuitsClubPriceDis(Guid captainsOrders4SuitsId, decimal clubPriceDis);
        void UpdateCaptainsOrders4SuitsPricePromotionDis(Guid captainsOrders4SuitsId, decimal pricePromotionDis, Guid pricePromotionId);
        bool CheckBillPartPay(Guid billId);
        MealBusinessDataSet.ClubPriceFoodsDataTable QueryClubPriceFoods(Guid clubCardTypeId);
        MealBusinessDataSet.ClubPriceFoodsDataTable QueryClubPriceSuits(Guid clubCardTypeId);
        int GetExchangeScores(Guid foodId, string specification);
        int GetSuitExchangeScores(Guid suitId);
        void ScoreExchangeFood(MealBusinessDataSet.Meal_OrderFoodsRow orderFood, CRMBLLDataSet.V_ClubCardsRow clubCard, MealBusinessDataSet.Meal_BillsRow bill, int addedScore, string billNo, Guid operatorId, DateTime operateDatetime);
        void CancelScoreExchangeFood(MealBusinessDataSet.Meal_OrderFoodsRow orderFood, string billNo, Guid operatorId, DateTime operateDatetime);
        void ScoreExchangeSuit(MealBusinessDataSet.Meal_OrderFoodsRow orderFood, CRMBLLDataSet.V_ClubCardsRow clubCard, MealBusinessDataSet.Meal_BillsRow bill, int addedScore, string billNo, Guid operatorId, DateTime operateDatetime);
        void CancelScoreExchangeSuit(MealBusinessDataSet.Meal_OrderFoodsRow orderFood, string billNo, Guid operatorId, DateTime operateDatetime);
        MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow GetAMeal_CaptainsOrders4SuitByOrderId(Guid orderId);
        void UpdateScoreCompensate(MealBusinessDataSet.ScoreCompensateRow scoreCompensate);
        bool CheckATableScoreExchangeFood(Guid tableId, ref string clubCardNo);
        void TransferOrderFood(MealBusinessDataSet.Meal_CaptainsOrdersDataTable captainsOrders, MealBusinessDataSet.Meal_OrderFoodsRow orderFood, string originTableNo, string targetTableNo, string approverName);
        int GetVOrderFoodsCount();
        MealBusinessDataSet.Meal_FoodDiscountSettingDataTable GetPromotionDiscount(DateTime queryDateTime);
        bool IsPromotionFoodsActive();
        MealBusinessDataSet.Meal_ufnGetPromotionFoodsDataTable GetPromotionFoods(DateTime dateTime);
        bool CheckCombineReserveTable(Guid primaryTableId, Guid combineTableId);
        int GetBillPrintTimes(Guid billId);
        void SetBillPrintTimes(Guid billId);
        bool CheckSequenceNumber(DateTime businessDate, string pdaSequenceNo);
        MealBusinessDataSet.Meal_BillsRow GetMealBill(Guid billId);
        void UpDataMealBill(MealBusinessDataSet.Meal_BillsDataTable bills);
        MealBusinessDataSet.Meal_OrderFoodsDataTable GetSubmitAndNotCompleteOrderFoods(Guid arrangeTableId);
        MealBusinessDataSet.Meal_OrderFoodsDataTable GetSumbitAndNotServingOrderFoods(Guid arrangeTableId);
        string GetClubCardNOByBillId(Guid billId, string isCarryover);
        Guid GetContractIdByBillId(Guid billId, string isCarryover);
        bool UpdatePayBillPrintTimes(Guid billId);
    }

    /// <summary>
    /// Linked tables (联台), the CombinedTables rows.
    /// </summary>
    public interface ICombineTables
    {
        /// <summary>
        /// The link rows pair a primary dining table with a combined one. ChangeTable rewrites
        /// links in both roles, and DeleteACombinedTable removes a link by that pair.
        /// </summary>
        MealBusinessDataSet.CombinedTablesDataTable GetCombinedTables();
        MealBusinessDataSet.CombinedTablesDataTable GetCombinedTables(Guid diningTableId);
        int UpdateCombinedTables(MealBusinessDataSet.CombinedTablesDataTable combinedTables);
        int DeleteACombinedTable(Guid primaryDiningTableId, Guid combinedDiningTableId);
    }

    /// <summary>
    /// Implements both interfaces against the database. It keeps no instance state, so every call
    /// builds fresh table adapters and nothing is cached between calls.
    /// </summary>
    public class DBMealBusiness : IMealBusiness, ICombineTables
    {
        /// <summary>
        /// Returns a new adapter on every read. Two uses in one method, as in
        /// GetCombinedTablesCount, are therefore two separate adapter instances.
        /// </summary>
        private static Meal_ArrangedTablesTableAdapter Arranged
        {
            get { return new Meal_ArrangedTablesTableAdapter(); }
        }

        public MealBusinessDataSet.Meal_ArrangedTablesDataTable GetMeal_ArrangedTables(EnumDiningTableStatus tStatus)
        {
            // The enum is passed as its short value to match the adapter's Status parameter.
            return Arranged.GetDataByStatus((short)tStatus);
        }

        public MealBusinessDataSet.Meal_ArrangedTablesRow GetAMeal_ArrangedTable(Guid tableId)
        {
            // Returns the table's current session as the adapter's query defines it.
            // EnableOpenTable and GetMeal_ArrangedTables(Guid) rely on the same query.
            return Arranged.GetCurrentByDiningTableId(tableId);
        }

        public MealBusinessDataSet.Meal_ArrangedTablesRow GetAMeal_ArrangedTable(Guid tableId, EnumDiningTableStatus mstatus, DateTime businessDate, int businessHourId)
        {
            // Matches the table, status, business date and business hour together.
            MealBusinessDataSet.Meal_ArrangedTablesDataTable table = Arranged.GetDataByDiningTableStatusAndPeriod(tableId, (short)mstatus, businessDate, businessHourId);
            // When several sessions match, only the first row the query returns is given back.
            // When none match, the result is null.
            return table.Count == 0 ? null : table[0];
        }

        public MealBusinessDataSet.Meal_ArrangedTablesRow GetAMealArrangedTable(Guid Id)
        {
            return Arranged.GetARow(Id);
        }

        public void ModifyArrangedTablesRow(MealBusinessDataSet.Meal_ArrangedTablesRow row)
        {
            // The row's changes are written with TableAdapterBase.UpdateRow inside a DBDining
            // transaction, not through the generated adapter.
            DBDining.Run(transaction => TableAdapterBase.UpdateRow(transaction, row, "Meal_ArrangedTables"));
        }

        /// <summary>
        /// Frees a settled table: its settled sessions are closed (free).
        /// </summary>
        public bool ClearATable(Guid TableId)
        {
            // count holds the number of rows changed. The method returns true only when at least
            // one session went from Settle to Free.
            int count = 0;
            // Only sessions of this table in Settle status change to Free, and sessions in any
            // other status are left alone. For example, a table with one Settle session and one
            // Dining session changes one row and returns true. A table with nothing settled
            // returns false.
            DBDining.Run(transaction => count = TableAdapterBase.Execute(transaction, "update dbo.Meal_ArrangedTables set Status = @p1 where DiningTableId = @p0 and Status = @p2",
                TableId, (short)EnumDiningTableStatus.Free, (short)EnumDiningTableStatus.Settle));
            return count > 0;
        }

        /// <summary>
        /// Frees a table: a settled one as above; a dining one is the opening taken back, which
        /// only a table with no dishes and nothing paid allows (its bill goes).
        /// </summary>
        public bool ClearATable(Guid TableId, EnumDiningTableStatus OriginStatus)
        {
            // Any origin status other than Dining takes the settled-only path. Passing Settle or
            // Free therefore does exactly what the one-argument overload does.
            if (OriginStatus != EnumDiningTableStatus.Dining)
            {
                return ClearATable(TableId);
            }
            int count = 0;
            DBDining.Run(transaction =>
            {
                // Reads every status-2 session of the table. When there are none, nothing is
                // written and the method returns false.
                MealBusinessDataSet.Meal_ArrangedTablesDataTable sessions = DBDining.Read<MealBusinessDataSet.Meal_ArrangedTablesDataTable>(transaction,
                    "select * from dbo.Meal_ArrangedTables where DiningTableId = @p0 and Status = 2", TableId);
                foreach (MealBusinessDataSet.Meal_ArrangedTablesRow session in sessions)
                {
                    // The check runs for each session before that session is changed. Any dish row
                    // on the session (return rows count too), or any payment line on its bill,
                    // throws. The exception leaves the Run lambda, so later sessions in the loop
                    // are not reached.
                    if (Convert.ToInt32(TableAdapterBase.Scalar(transaction, "select count(*) from dbo.Meal_OrderFoods where ArrangedTableId = @p0", session.Id)) > 0
                        || !session.IsBillIdNull() && Convert.ToInt32(TableAdapterBase.Scalar(transaction, "select count(*) from dbo.Meal_PaymentList where BillId = @p0", session.BillId)) > 0)
                    {
                        throw new Exception("台位已点菜或已付款，不能清台！");
                    }
                    // The session goes to status 1. Its changed-row count is added to count, which
                    // decides the return value.
                    count += TableAdapterBase.Execute(transaction, "update dbo.Meal_ArrangedTables set Status = 1 where Id = @p0", session.Id);
                    // The bill is removed only when no status-2 session still uses it after this
                    // session was changed. For example, if this table's session shares a merged
                    // bill with a dining session on another table, the other session keeps the
                    // bill alive and only this session closes.
                    if (!session.IsBillIdNull() && Convert.ToInt32(TableAdapterBase.Scalar(transaction,
                        "select count(*) from dbo.Meal_ArrangedTables where BillId = @p0 and Status = 2", session.BillId)) == 0)
                    {
                        // The deletes run in a fixed order. First this session's slips, then every
                        // session's reference to the bill (closed sessions included), then the
                        // bill's discount settings, and last the bill itself, once nothing in
                        // Meal_ArrangedTables points at it.
                        TableAdapterBase.Execute(transaction, "delete from dbo.Meal_CaptainsOrders where ArrangedTableId = @p0", session.Id);
                        TableAdapterBase.Execute(transaction, "update dbo.Meal_ArrangedTables set BillId = null where BillId = @p0", session.BillId);
                        TableAdapterBase.Execute(transaction, "delete from dbo.Meal_FoodDiscountSetting where BillId = @p0", session.BillId);
                        TableAdapterBase.Execute(transaction, "delete from dbo.Meal_Bills where Id = @p0", session.BillId);
                    }
                }
            });
            return count > 0;
        }

        /// <summary>
        /// Moves the party to a free table: the session (with the sessions merged into it, which
        /// stay on their tables) goes to the new table, and so do its kitchen rows and links.
        /// </summary>
        public bool ChangeTable(Guid oldTableId, Guid newTableId)
        {
            int count = 0;
            DBDining.Run(transaction =>
            {
                // The target table must have no session in status 2 or 8. Otherwise the method
                // throws before anything is written.
                if (Convert.ToInt32(TableAdapterBase.Scalar(transaction, "select count(*) from dbo.Meal_ArrangedTables where DiningTableId = @p0 and Status in (2, 8)", newTableId)) > 0)
                {
                    throw new Exception("目标台位不是空闲状态，不能转台。");
                }
                // The target table's number and name are read first so the kitchen rows below can
                // be relabelled.
                DataTable table = DBDining.Read<DataTable>(transaction, "select DiningTableNo, DiningTableName from dbo.DiningTables where Id = @p0", newTableId);
                // Only status-2 sessions on the old table move. Their ids stay the same, so slips,
                // dishes and merge pointers (PrimaryArrangedTableId) that refer to session ids
                // follow without being rewritten. The number of sessions moved becomes the return
                // value.
                count = TableAdapterBase.Execute(transaction, "update dbo.Meal_ArrangedTables set DiningTableId = @p1 where DiningTableId = @p0 and Status = 2", oldTableId, newTableId);
                // When no DiningTables row is found for the target, the kitchen rows stay on the
                // old table, but the sessions have already moved.
                if (table.Rows.Count > 0)
                {
                    // Kitchen rows move only if their session is now on the new table, which is
                    // why this step runs after the session update. In a SQL update the right-hand
                    // side reads the row's old values, so an empty ChangeTableComment takes the
                    // old table number, and a filled one is kept. After moving A to B and then B
                    // to C, it still says A.
                    TableAdapterBase.Execute(transaction, "update dbo.KitchenFoods set DiningTableId = @p1, DiningTableNo = @p2, DiningTableName = @p3, "
                        + "ChangeTableComment = case when ChangeTableComment is null or ChangeTableComment = '' then DiningTableNo else ChangeTableComment end "
                        + "where DiningTableId = @p0 and ArrangeTableId in (select Id from dbo.Meal_ArrangedTables where DiningTableId = @p1 and Status = 2)",
                        oldTableId, newTableId, table.Rows[0]["DiningTableNo"], table.Rows[0]["DiningTableName"]);
                }
                // Links move in both roles, primary and combined. These two updates run whatever
                // count is.
                TableAdapterBase.Execute(transaction, "update dbo.CombinedTables set PrimaryDiningTableId = @p1 where PrimaryDiningTableId = @p0", oldTableId, newTableId);
                TableAdapterBase.Execute(transaction, "update dbo.CombinedTables set CombinedDiningTableId = @p1 where CombinedDiningTableId = @p0", oldTableId, newTableId);
            });
            // true when at least one status-2 session was moved.
            return count > 0;
        }

        /// <summary>
        /// The sessions merged with the table's session (its own included).
        /// </summary>
        public MealBusinessDataSet.Meal_ArrangedTablesDataTable GetMeal_ArrangedTables(Guid diningTableId)
        {
            // Finds the table's current session, then every session sharing its
            // PrimaryArrangedTableId.
            MealBusinessDataSet.Meal_ArrangedTablesRow session = Arranged.GetCurrentByDiningTableId(diningTableId);
            // With no current session the result is an empty table, never null.
            return session == null ? new MealBusinessDataSet.Meal_ArrangedTablesDataTable() : Arranged.GetDataByPrimaryArrangedTableId(session.PrimaryArrangedTableId);
        }

        /// <summary>
        /// Merges sessions (并台) into the primary one: they take its bill (their own bills go,
        /// their part payments move with them) and their slips are listed with its slips.
        /// </summary>
        public bool CombineTables(MealBusinessDataSet.Meal_ArrangedTablesRow primaryArrangedTable, IList<MealBusinessDataSet.Meal_ArrangedTablesRow> combinedArrangedTables, Guid operatorId)
        {
            int count = 0;
            DBDining.Run(transaction =>
            {
                // Each listed session is handled separately. The update matches the session itself
                // and any session already merged under it, so a whole group merged into another is
                // flattened onto the new primary. For example, if C heads C and D, merging C into
                // P gives both C and D P's id and bill, and count grows by 2.
                foreach (MealBusinessDataSet.Meal_ArrangedTablesRow combined in combinedArrangedTables)
                {
                    // The old bill id is captured here because the update below overwrites BillId.
                    Guid? oldBill = combined.IsBillIdNull() ? (Guid?)null : combined.BillId;
                    // Merged sessions take the primary's BillId. The primary's own row is not
                    // updated here.
                    count += TableAdapterBase.Execute(transaction, "update dbo.Meal_ArrangedTables set PrimaryArrangedTableId = @p1, BillId = @p2 where Id = @p0 or PrimaryArrangedTableId = @p0",
                        combined.Id, primaryArrangedTable.Id, primaryArrangedTable.BillId);
                    // Bill cleanup runs only when the session had a bill that differs from the
                    // primary's. A session already on the primary's bill only gets its pointers
                    // rewritten.
                    if (oldBill.HasValue && oldBill.Value != primaryArrangedTable.BillId)
                    {
                        // Part-pay lines and deposits move to the primary's bill first. Only after
                        // that are the lines still on the old bill (checkout lines) deleted, along
                        // with its discount settings.
                        TableAdapterBase.Execute(transaction, "update dbo.Meal_PaymentList set BillId = @p1 where BillId = @p0 and IsPartPay", oldBill.Value, primaryArrangedTable.BillId);
                        TableAdapterBase.Execute(transaction, "update dbo.MealDeposit set BillId = @p1 where BillId = @p0", oldBill.Value, primaryArrangedTable.BillId);
                        TableAdapterBase.Execute(transaction, "delete from dbo.Meal_PaymentList where BillId = @p0", oldBill.Value);
                        TableAdapterBase.Execute(transaction, "delete from dbo.Meal_FoodDiscountSetting where BillId = @p0", oldBill.Value);
                        // The old bill is deleted only if no session refers to it any more.
                        // Sessions outside this merge that still use it keep it alive.
                        TableAdapterBase.Execute(transaction, "delete from dbo.Meal_Bills where Id = @p0 and not exists (select 1 from dbo.Meal_ArrangedTables where BillId = @p0)", oldBill.Value);
                    }
                }
            });
            // true when any session row was rewritten.
            return count > 0;
        }

        /// <summary>
        /// Takes a merged session out again: it is its own session with a bill of its own, and its
        /// slips go with it.
        /// </summary>
        public bool SplitTable(MealBusinessDataSet.Meal_ArrangedTablesRow primaryArrangedTable, MealBusinessDataSet.Meal_ArrangedTablesRow splitArrangedTable, Guid operatorId)
        {
            // A group head, meaning a session that points to itself, cannot be split off. The
            // method returns false without touching the database.
            if (splitArrangedTable.Id == splitArrangedTable.PrimaryArrangedTableId)
            {
                return false;
            }
            int count = 0;
            DBDining.Run(transaction =>
            {
                // The new bill is made in the same transaction, for the split session's business
                // date and business hour.
                Guid billId = DBDining.NewBill(transaction, splitArrangedTable.BusinessDate, splitArrangedTable.BusinessHourId, operatorId);
                // The session becomes its own head with the new bill. Its slips and dishes keep
                // pointing at this session id, so they go with it without being rewritten.
                count = TableAdapterBase.Execute(transaction, "update dbo.Meal_ArrangedTables set PrimaryArrangedTableId = Id, BillId = @p1 where Id = @p0", splitArrangedTable.Id, billId);
            });
            // true when the session row was updated.
            return count > 0;
        }

        /// <summary>
        /// Copies the session's dishes (蹭台) to other tables: a free table is opened for it, a
        /// dining one gets them on its session. Each copied slip keeps its kind; the copies are
        /// new dishes not yet sent to the kitchen, returns left out.
        /// </summary>
        public void CopyDining(MealBusinessDataSet.Meal_ArrangedTablesRow arrangedTable, IList<Guid> diningTables, IList<Guid> notDiningTables, Guid operatorId, int businessHourId, DateTime businessDate)
        {
            DBDining.Run(transaction =>
            {
                // targets collects the sessions that receive the copies. Existing sessions of
                // dining tables come first, then sessions opened for free tables.
                List<Guid> targets = new List<Guid>();
                foreach (Guid tableId in diningTables)
                {
                    // Takes the latest status-2 session of the table by ArrangeDatetime. A table
                    // listed as dining that has no such session is skipped without an error.
                    object session = TableAdapterBase.Scalar(transaction, "select Id from dbo.Meal_ArrangedTables where DiningTableId = @p0 and Status = 2 order by ArrangeDatetime desc limit 1", tableId);
                    if (session != null)
                    {
                        targets.Add((Guid)session);
                    }
                }
                foreach (Guid tableId in notDiningTables)
                {
                    // Each free table gets a new session and a new bill. The session heads its own
                    // group because PrimaryArrangedTableId equals its Id.
                    Guid sessionId = Guid.NewGuid();
                    Guid billId = DBDining.NewBill(transaction, businessDate, businessHourId, operatorId);
                    // Status-8 sessions of the table are set to status 1 before the new status-2
                    // session is inserted.
                    TableAdapterBase.Execute(transaction, "update dbo.Meal_ArrangedTables set Status = 1 where DiningTableId = @p0 and Status = 8", tableId);
                    // The guest count comes from the source session. The business date is cut to
                    // its Date part, and ArrangeDatetime is the database's localtimestamp.
                    TableAdapterBase.Execute(transaction, "insert into dbo.Meal_ArrangedTables (Id, PrimaryArrangedTableId, BillId, DiningTableId, ArrangeDatetime, NumberOfAdults, Status, "
                        + "BusinessDate, BusinessHourId, OperatorId) values (@p0, @p0, @p1, @p2, localtimestamp, @p3, 2, @p4, @p5, @p6)",
                        sessionId, billId, tableId, arrangedTable.NumberOfAdults, businessDate.Date, businessHourId, operatorId);
                    targets.Add(sessionId);
                }
                // The source slips are read once and reused for every target. They are ordered by
                // OrderDatetime so the copies are created in the same order.
                MealBusinessDataSet.Meal_CaptainsOrdersDataTable slips = DBDining.Read<MealBusinessDataSet.Meal_CaptainsOrdersDataTable>(transaction,
                    "select * from dbo.Meal_CaptainsOrders where ArrangedTableId = @p0 order by OrderDatetime", arrangedTable.Id);
                foreach (Guid target in targets)
                {
                    foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow slip in slips)
                    {
                        // The dishes are read again for every target and slip because the loop
                        // below overwrites the fetched rows in memory (Id, slip, session,
                        // quantity). Reusing them would carry one target's new ids into the next.
                        // Return rows are not read.
                        MealBusinessDataSet.Meal_OrderFoodsDataTable foods = DBDining.Read<MealBusinessDataSet.Meal_OrderFoodsDataTable>(transaction,
                            "select * from dbo.Meal_OrderFoods where CaptainsOrderId = @p0 and not IsReturnSale order by SequenceNo", slip.Id);
                        Guid newSlip = Guid.NewGuid();
                        // The copy keeps the slip kind (CaptainsOrderId), No and SequenceNo, and
                        // null values stay null. The operator doing the copy is both orderer and
                        // operator (@p5 is used twice).
                        TableAdapterBase.Execute(transaction, "insert into dbo.Meal_CaptainsOrders (Id, ArrangedTableId, CaptainsOrderId, No, SequenceNo, OrdererId, OperatorId, OrderDatetime) "
                            + "values (@p0, @p1, @p2, @p3, @p4, @p5, @p5, localtimestamp)", newSlip, target, slip.CaptainsOrderId, slip.IsNoNull() ? null : slip.No,
                            slip.IsSequenceNoNull() ? null : slip.SequenceNo, operatorId);
                        // Copies the slip's suit rows onto the new slip. The update that follows
                        // then carries ClubPriceDis, Discount, NumberOfGuests and PriceType over
                        // from the old slip's suit rows.
                        TableAdapterBase.Execute(transaction, "insert into dbo.Meal_CaptainsOrders4Suits select gen_random_uuid(), @p1, SuitId, SuitName, Quantity, Price4Suit from dbo.Meal_CaptainsOrders4Suits where CaptainsOrderId = @p0",
                            slip.Id, newSlip);
                        TableAdapterBase.Execute(transaction, "update dbo.Meal_CaptainsOrders4Suits n set ClubPriceDis = o.ClubPriceDis, Discount = o.Discount, NumberOfGuests = o.NumberOfGuests, "
                            + "PriceType = o.PriceType from dbo.Meal_CaptainsOrders4Suits o where o.CaptainsOrderId = @p0 and n.CaptainsOrderId = @p1", slip.Id, newSlip);
                        foreach (MealBusinessDataSet.Meal_OrderFoodsRow food in foods)
                        {
                            // returned is the sum of Quantity over the return rows pointing at
                            // this dish, and it is added to the ordered quantity. For example, 3
                            // ordered with a return row of Quantity -1 gives 2 copied. When the
                            // sum is 0 or less, the dish is skipped.
                            decimal returned = Convert.ToDecimal(TableAdapterBase.Scalar(transaction, "select coalesce(sum(Quantity), 0) from dbo.Meal_OrderFoods where ReactOnId = @p0 and IsReturnSale", food.Id));
                            if (food.Quantity + returned <= 0)
                            {
                                continue;
                            }
                            // oldId keeps the source dish id, which is needed to copy its tastes,
                            // avoids and methods after the row's Id is replaced.
                            Guid oldId = food.Id;
                            food.Id = Guid.NewGuid();
                            food.CaptainsOrderId = newSlip;
                            food.ArrangedTableId = target;
                            food.Quantity += returned;
                            // Dues is price × net quantity, rounded to 2 places. Charge applies
                            // only to rows of the Food category: (price − club discount −
                            // promotion discount) × quantity × Discount / 100, and every other
                            // category charges 0. For example, price 30, club 2, promotion 0,
                            // quantity 2 and Discount 90 give dues 60.00 and charge 28 × 2 × 90 /
                            // 100 = 50.40.
                            food.Dues4Food = Math.Round(food.Price * food.Quantity, 2);
                            food.Charge4Food = food.OrderFoodCategory == (byte)EnumOrderFoodCategory.Food
                                ? Math.Round((food.Price - food.ClubPriceDis - food.PricePromotionDis) * food.Quantity * food.Discount / 100, 2) : 0;
                            // These three flags are cleared so the copy starts out unsubmitted,
                            // unprinted and unserved, whatever the source dish's state.
                            food.IsSubmitted = false;
                            food.IsPrinted = false;
                            food.IsServed = false;
                            food.OperatorId = operatorId;
                            // The order time is the database's localtimestamp, read for each dish,
                            // which is the same clock the other inserts use.
                            food.OrderDatetime = (DateTime)TableAdapterBase.Scalar(transaction, "select localtimestamp");
                            // The changed in-memory row is inserted as a new Meal_OrderFoods row
                            // under the new id.
                            TableAdapterBase.InsertRow(transaction, food, "Meal_OrderFoods");
                            // Tastes and avoids are copied with the target session id. Production
                            // methods carry only the new dish id.
                            TableAdapterBase.Execute(transaction, "insert into dbo.Meal_Tastes (Id, ArrangedTableId, OrderFoodId, TasteId) select gen_random_uuid(), @p2, @p1, TasteId from dbo.Meal_Tastes where OrderFoodId = @p0",
                                oldId, food.Id, target);
                            TableAdapterBase.Execute(transaction, "insert into dbo.Meal_AvoidCertains (Id, ArrangedTableId, OrderFoodId, AvoidCertainId) select gen_random_uuid(), @p2, @p1, AvoidCertainId "
                                + "from dbo.Meal_AvoidCertains where OrderFoodId = @p0", oldId, food.Id, target);
                            TableAdapterBase.Execute(transaction, "insert into dbo.Meal_OrderFoodProductionMethods (OrderFoodId, ProductionMethodId) select @p1, ProductionMethodId "
                                + "from dbo.Meal_OrderFoodProductionMethods where OrderFoodId = @p0", oldId, food.Id);
                            // DBDining.AddSale is called once per copied dish, with the new slip,
                            // the food and the net quantity.
                            DBDining.AddSale(transaction, newSlip, food.FoodId, food.Quantity);
                        }
                    }
                }
            });
        }

        public MealBusinessDataSet.Meal_ArrangedTablesDataTable GetArrangedTablesByBillId(Guid billId)
        {
            // Returns every session on the bill, as the adapter selects them.
            return Arranged.GetDataByBillId(billId);
        }

        /// <summary>
        /// Reopens a settled bill (反结账): its checkout's payment lines are taken back (member card
        /// payments go back on the card, the points it earned off it), its tables are dining
        /// again where they are free, and the reversal is logged.
        /// </summary>
        public bool ReverseABill(Guid billId, string reverseReason, Guid operatorId, string hotelId, string icCardPwd, string serialNoCode, int icCardPort,
            string trnInformation, string parReturnMsg, decimal useClubCardMoney)
        {
            bool result = false;
            DBDining.Run(transaction =>
            {
                // A missing bill and a bill that is not checked out throw the same exception,
                // before anything is written.
                MealBusinessDataSet.Meal_BillsDataTable bills = DBDining.Read<MealBusinessDataSet.Meal_BillsDataTable>(transaction, "select * from dbo.Meal_Bills where Id = @p0", billId);
                if (bills.Count == 0 || !bills[0].IsCheckedOut)
                {
                    throw new Exception("账单未结账，不能反结账！");
                }
                MealBusinessDataSet.Meal_BillsRow bill = bills[0];
                // The reversal keeps the receipt it undoes: the bill's figures and its payment lines.
                Guid reversalId = Guid.NewGuid();
                // The snapshot is read from the V_Bills view, not from Meal_Bills. It must be
                // taken before the payment lines and checkout fields are cleared further down.
                TableAdapterBase.Execute(transaction, "insert into dbo.Meal_ReversedBills (Id, BillId, BillNo, PayAmount, PayDatetime, ReverseReason, OperatorId, ReverseDatetime, "
                    + "DiningTableNo, DiningTableName, NumberOfPersons, ArrangeDatetime, VolumeOfConsumption, DiscountValue, GratisValue, DerateValue, Oddment, ConsumeValue, FoodClubDis, "
                    + "PricePromotionDis, ConsumeClubDis, ConsumeDiscountValue, ScoreExchangeFoodAmount, ScoreCompensateAmount) "
                    + "select @p3, Id, No, PayAmount, PayDatetime, @p1, @p2, localtimestamp, DiningTableNo, DiningTableName, NumberOfPersons, ArrangeDatetime, VolumeOfConsumption, "
                    + "DiscountValue, GratisValue, DerateValue, Oddment, ConsumeValue, FoodClubDis, PricePromotionDis, ConsumeClubDis, ConsumeDiscountValue, ScoreExchangeFoodAmount, "
                    + "ScoreCompensateAmount from dbo.V_Bills where Id = @p0", billId, reverseReason, operatorId, reversalId);
                // Every payment line is archived, part payments included, even though only
                // checkout lines are undone below.
                TableAdapterBase.Execute(transaction, "insert into dbo.Meal_ReversedPaymentList (Id, ReversedBillId, PaymentMethodId, PayAmount, CardNo, IsPartPay, PayDatetime) "
                    + "select gen_random_uuid(), @p1, PaymentMethodId, PayAmount, CardNo, IsPartPay, PayDateTime from dbo.Meal_PaymentList where BillId = @p0", billId, reversalId);
                // Only checkout lines (not IsPartPay) are checked for card refunds.
                foreach (MealBusinessDataSet.Meal_PaymentListRow payment in DBDining.Read<MealBusinessDataSet.Meal_PaymentListDataTable>(transaction,
                    "select * from dbo.Meal_PaymentList where BillId = @p0 and not IsPartPay", billId))
                {
                    // A club-card line credits its PayAmount back to a card. The card number is
                    // the line's own, else the bill's. When both are null, the SQL comparison with
                    // null matches no card.
                    if (payment.PaymentMethodId == (int)Obneza.Common.EnumPaymentMethods.ClubCard)
                    {
                        TableAdapterBase.Execute(transaction, "update dbo.ClubCards set Balance = Balance + @p1 where ClubCardNo = @p0",
                            !payment.IsCardNoNull() ? payment.CardNo : bill.IsClubCardNoNull() ? null : bill.ClubCardNo, payment.PayAmount);
                    }
                }
                // Points are taken back only when the bill has a card and a non-null, non-zero
                // Score. Score 50 takes 50 off the card and writes a log entry of −50.
                if (!bill.IsClubCardNoNull() && !bill.IsNull("Score") && bill.Score != 0)
                {
                    TableAdapterBase.Execute(transaction, "update dbo.ClubCards set Score = Score - @p1 where ClubCardNo = @p0", bill.ClubCardNo, bill.Score);
                    TableAdapterBase.Execute(transaction, "insert into dbo.ClubCardScoreLogs (Id, ClubCardNo, BillNo, Score, Reason, LogTime) values (gen_random_uuid(), @p0, @p1, @p2, '反结账', localtimestamp)",
                        bill.ClubCardNo, bill.IsNoNull() ? string.Empty : bill.No, -bill.Score);
                }
                // Checkout lines and room charges are removed and part payments are kept. That
                // matches the part-pay lines made by ImportMealDeposit and CombineTables.
                TableAdapterBase.Execute(transaction, "delete from dbo.Meal_PaymentList where BillId = @p0 and not IsPartPay", billId);
                TableAdapterBase.Execute(transaction, "delete from dbo.Meal_RoomCharges where BillId = @p0 and not IsPartPay", billId);
                // The bill goes back to not checked out. Its pay time, balance serial number and
                // score are cleared.
                TableAdapterBase.Execute(transaction, "update dbo.Meal_Bills set IsCheckedOut = false, PayDatetime = null, BalanceSerialNo = null, Score = null where Id = @p0", billId);
                // Sessions of the bill in status 1 or 8 go back to status 2, but only where no
                // other session holds the same table in status 2 or 8. If the table was reopened
                // for new guests, the old session stays closed.
                TableAdapterBase.Execute(transaction, "update dbo.Meal_ArrangedTables a set Status = 2 where a.BillId = @p0 and a.Status in (1, 8) and not exists "
                    + "(select 1 from dbo.Meal_ArrangedTables o where o.DiningTableId = a.DiningTableId and o.Id <> a.Id and o.Status in (2, 8))", billId);
                // Set only after every statement above ran without throwing.
                result = true;
            });
            return result;
        }

        public MealReportsDataSet.V_BillsRow GetABill(Guid billId)
        {
            MealReportsDataSet.V_BillsDataTable table = new V_BillsTableAdapter().GetDataById(billId);
            // null when no bill has this id.
            return table.Count == 0 ? null : table[0];
        }

        public MealReportsDataSet.V_BillsRow GetABill(string billNo)
        {
            MealReportsDataSet.V_BillsDataTable table = new V_BillsTableAdapter().GetDataByNo(billNo);
            // Looks up the bill by its number, and returns null when none matches.
            return table.Count == 0 ? null : table[0];
        }

        public MealReportsDataSet.V_ReversedBillsDataTable GetReversedBills()
        {
            // Returns every reversal record the view holds.
            return new V_ReversedBillsTableAdapter().GetData();
        }

        public MealReportsDataSet.V_ReversedBillsDataTable GetReversedBills(string billNo)
        {
            return new V_ReversedBillsTableAdapter().GetDataByBillNo(billNo);
        }

        public MealReportsDataSet.V_OrderFoodsDataTable GetPlacedOrderFoods(Guid billId)
        {
            // Differs from GetPlacedOrderFoodsContainReturnFood only in the flag passed to the
            // same query: false here, true there.
            return new V_OrderFoodsTableAdapter().GetPlacedByBillId(billId, false);
        }

        public MealReportsDataSet.V_OrderFoodsDataTable GetPlacedOrderFoodsContainReturnFood(Guid billId)
        {
            return new V_OrderFoodsTableAdapter().GetPlacedByBillId(billId, true);
        }

        public MealReportsDataSet.V_PaymentListDataTable GetPaymentList(Guid billId)
        {
            return new V_PaymentListTableAdapter().GetDataByBillId(billId);
        }

        public MealReportsDataSet.V_ArrangedTablesDataTable GetArrangedTablesByBill(Guid billId)
        {
            return new V_ArrangedTablesTableAdapter().GetDataByBillId(billId);
        }

        public MealReportsDataSet.V_CaptainsOrdersDataTable GetCaptainsOrders(Guid arrangedTableId, Guid billId)
        {
            // Reads the slips of the session through the V_CaptainsOrders view.
            return new V_CaptainsOrdersTableAdapter().GetDataByArrangedTableId(arrangedTableId);
        }

        public MealReportsDataSet.V_OrderFoodsDataTable GetOrderFoods(Guid captainsOrderId, Guid billId)
        {
            // Differs from GetAllOrderFoods only in the flag passed to the same query: false here,
            // true there.
            return new V_OrderFoodsTableAdapter().GetDataByCaptainsOrderId(captainsOrderId, false);
        }

        public MealReportsDataSet.V_OrderFoodsDataTable GetAllOrderFoods(Guid captainsOrderId, Guid billId)
        {
            return new V_OrderFoodsTableAdapter().GetDataByCaptainsOrderId(captainsOrderId, true);
        }

        public MealBusinessDataSet.Meal_CaptainsOrdersRow GetMeal_CaptainsOrderById(Guid id)
        {
            // Delegates to DBCaptainsOrder.
            return new DBCaptainsOrder().GetAMeal_CaptainsOrderById(id);
        }

        public MealBusinessDataSet.Meal_TastesDataTable GetArrangeTableTastes(Guid arrangedTableId)
        {
            // Returns the tastes of the whole session. GetOrderFoodTastes returns those of one
            // dish.
            return new Meal_TastesTableAdapter().GetDataByArrangedTableId(arrangedTableId);
        }

        public MealBusinessDataSet.Meal_AvoidCertainsDataTable GetArrangeTableAvoids(Guid arrangedTableId)
        {
            // Returns the avoids of the whole session. GetAOrderFoodAvoids returns those of one
            // dish.
            return new Meal_AvoidCertainsTableAdapter().GetDataByArrangedTableId(arrangedTableId);
        }

        public MealBusinessDataSet.Meal_AvoidCertainsDataTable GetAOrderFoodAvoids(Guid orderFoodsId)
        {
            return new Meal_AvoidCertainsTableAdapter().GetDataByOrderFoodId(orderFoodsId);
        }

        public MealBusinessDataSet.Meal_TastesDataTable GetOrderFoodTastes(Guid orderFoodsId)
        {
            return new Meal_TastesTableAdapter().GetDataByOrderFoodId(orderFoodsId);
        }

        public MealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable GetOrderFoodProductions(Guid orderFoodsId)
        {
            return new Meal_OrderFoodProductionMethodsTableAdapter().GetDataByOrderFoodId(orderFoodsId);
        }

        /// <summary>
        /// How many sessions the session's merge group holds (1 when it is merged with none).
        /// </summary>
        public int GetCombinedTablesCount(Guid arrangedTableId)
        {
            // Reads the session first, then counts every row sharing its PrimaryArrangedTableId.
            MealBusinessDataSet.Meal_ArrangedTablesRow session = Arranged.GetARow(arrangedTableId);
            // The head itself is counted, so a head with two merged sessions gives 3. An unknown
            // session id gives 0.
            return session == null ? 0 : Arranged.GetDataByPrimaryArrangedTableId(session.PrimaryArrangedTableId).Count;
        }

        public MealBusinessDataSet.Meal_ArrangedTablesDataTable GetArrangedTablesByPrimaryArrangedTableId(Guid arrangedTableId)
        {
            // Takes a head's id and returns its whole group, the head included.
            return Arranged.GetDataByPrimaryArrangedTableId(arrangedTableId);
        }

        public int GetUnDayMovedCount()
        {
            // Returns the count from the adapter's not-carried-over bill query.
            return new Meal_BillsTableAdapter().CountNotCarriedOver();
        }

        public int GetBillsCount()
        {
            return new Meal_BillsTableAdapter().CountAll();
        }

        public MealReportsDataSet.V_BillsDataTable GetV_BillsByCustomer(int billsCount, Guid customerId)
        {
            // The last billsCount bills of the customer, as the adapter orders them.
            return new V_BillsTableAdapter().GetLastByCustomer(billsCount, customerId);
        }

        public void GetSumCostAndAvgeByCustomer(Guid customerId, out decimal sumCost, out decimal averageCost, out decimal consumeCount)
        {
            // The three totals are filled directly by the adapter through the out parameters.
            new V_BillsTableAdapter().SumByCustomer(customerId, out sumCost, out averageCost, out consumeCount);
        }

        public MealBusinessDataSet.Meal_ArrangedTablesDataTable GetMeal_ArrangeTables(Guid associatedOrderId)
        {
            // Returns every session of the reservation. GetAMeal_ArrangeTableByReserved returns
            // only the first, or null.
            return Arranged.GetDataByAssociatedOrderId(associatedOrderId);
        }

        public MealBusinessDataSet.Meal_ArrangedTablesRow GetAMeal_ArrangeTableByReserved(Guid associatedOrderId)
        {
            MealBusinessDataSet.Meal_ArrangedTablesDataTable table = Arranged.GetDataByAssociatedOrderId(associatedOrderId);
            return table.Count == 0 ? null : table[0];
        }

        public MealBusinessDataSet.Meal_OrderFoodsDataTable GetReservedOrderFoods(Guid associateId)
        {
            // Dishes booked on the reservation, read through the adapter.
            return new Meal_OrderFoodsTableAdapter().GetReservedFoods(associateId);
        }

        public MealBusinessDataSet.Meal_ArrangedTablesRow GetAMeal_ArrangedTable(Guid tableId, Guid associateId)
        {
            // The first session of this table that belongs to the reservation, or null.
            MealBusinessDataSet.Meal_ArrangedTablesDataTable table = Arranged.GetDataByDiningTableAndAssociatedOrder(tableId, associateId);
            return table.Count == 0 ? null : table[0];
        }

        public string GetSerialNoByBillId(Guid billId)
        {
            // Reads through GetMealBill. Returns null when the bill is missing or its No is null.
            MealBusinessDataSet.Meal_BillsRow bill = GetMealBill(billId);
            return bill == null || bill.IsNoNull() ? null : bill.No;
        }

        public string GetSerialNoByArrangedTableId(Guid arrangedTableId)
        {
            return new Meal_BillsTableAdapter().GetNoByArrangedTableId(arrangedTableId);
        }

        public int GetPayBillPrintCount(Guid billId)
        {
            MealBusinessDataSet.Meal_BillsRow bill = GetMealBill(billId);
            // Returns 0 when the bill is missing.
            return bill == null ? 0 : bill.PayBillPrintCount;
        }

        public string GetBalanceSerialNo(Guid billId)
        {
            MealBusinessDataSet.Meal_BillsRow bill = GetMealBill(billId);
            // Returns null when the bill is missing or has no balance serial number.
            return bill == null || bill.IsBalanceSerialNoNull() ? null : bill.BalanceSerialNo;
        }

        /// <summary>
        /// Puts the reservation's dishes on the opened session, on an ordinary slip: those booked
        /// for its table, and those booked for the whole reservation on the first of its tables
        /// opened.
        /// </summary>
        public void CopyReservedArrangeFoods(Guid orderId, Guid arrangedTableId)
        {
            DBDining.Run(transaction =>
            {
                // A session id that does not exist ends the call with nothing written.
                MealBusinessDataSet.Meal_ArrangedTablesDataTable sessions = DBDining.Read<MealBusinessDataSet.Meal_ArrangedTablesDataTable>(transaction,
                    "select * from dbo.Meal_ArrangedTables where Id = @p0", arrangedTableId);
                if (sessions.Count == 0)
                {
                    return;
                }
                // isFirst is true when no other session of this reservation already has a slip
                // with PDANo 'R', the value this method writes below. Only then are dishes with no
                // table (DiningTableId null) added. Tables A and B of one reservation: A, opened
                // first, gets its own dishes and the shared ones, and B later gets only its own.
                bool isFirst = Convert.ToInt32(TableAdapterBase.Scalar(transaction, "select count(*) from dbo.Meal_CaptainsOrders c join dbo.Meal_ArrangedTables a on a.Id = c.ArrangedTableId "
                    + "where a.AssociatedOrderId = @p0 and a.Id <> @p1 and c.PDANo = 'R'", orderId, arrangedTableId)) == 0;
                // Takes the reservation's dishes booked for this session's table, plus the ones
                // with no table when isFirst is true.
                DataTable foods = DBDining.Read<DataTable>(transaction, "select FoodId, Quantity, Price from dbo.Reserved_OrderFoods where ReservedOrderId = @p0 "
                    + "and (DiningTableId = @p1 or (@p2 and DiningTableId is null))", orderId, sessions[0].DiningTableId, isFirst);
                // With no dishes, no slip is created either.
                if (foods.Rows.Count == 0)
                {
                    return;
                }
                // The slip kind is the first type that is neither gratis nor a return, with
                // CaptainsOrderNo '01' ranked first and the lowest number after it. If no type
                // qualifies, the method throws before any insert.
                object slipType = TableAdapterBase.Scalar(transaction, "select Id from dbo.CaptainsOrders where not IsGratis and not IsReturnSales order by case when CaptainsOrderNo = '01' then 0 else 1 end, CaptainsOrderNo limit 1");
                if (slipType == null)
                {
                    throw new Exception("基本信息中没有点菜单！");
                }
                Guid slipId = Guid.NewGuid();
                // The session's operator, or null, is used as both orderer and operator for the
                // slip and its dishes.
                Guid? operatorId = sessions[0].IsOperatorIdNull() ? (Guid?)null : sessions[0].OperatorId;
                // No and SequenceNo are fixed at '01'. PDANo 'R' is what the isFirst check above
                // counts.
                TableAdapterBase.Execute(transaction, "insert into dbo.Meal_CaptainsOrders (Id, ArrangedTableId, CaptainsOrderId, No, SequenceNo, OrdererId, OperatorId, OrderDatetime, PDANo) "
                    + "values (@p0, @p1, @p2, '01', '01', @p3, @p3, localtimestamp, 'R')", slipId, arrangedTableId, slipType, operatorId);
                foreach (DataRow food in foods.Rows)
                {
                    // A fresh typed row from a throwaway table. Empty taste, avoid and method
                    // tables are attached so the row carries empty lists into
                    // DBDining.InsertOrderFood.
                    MealBusinessDataSet.Meal_OrderFoodsRow row = new MealBusinessDataSet.Meal_OrderFoodsDataTable().NewMeal_OrderFoodsRow();
                    row.Id = Guid.NewGuid();
                    row.FoodId = (Guid)food["FoodId"];
                    // The values are unboxed straight to decimal, so a null or non-decimal
                    // Quantity or Price in the reserved row throws an InvalidCastException.
                    row.Quantity = (decimal)food["Quantity"];
                    row.Price = (decimal)food["Price"];
                    row.IsServing = true;
                    row.TasteList = new MealBusinessDataSet.Meal_TastesDataTable();
                    row.AvoidCertainList = new MealBusinessDataSet.Meal_AvoidCertainsDataTable();
                    row.ProductionMethodList = new MealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable();
                    DBDining.InsertOrderFood(transaction, row, slipId, operatorId, operatorId);
                }
            });
        }

        public DS4LocalReport.GetBillsDataTable GetCheckOutInfo(DateTime beginDate, DateTime endDate, string businessHourNo, bool isCheckOut, string tableNo, string operatorNo)
        {
            // The filter values are handed unchanged to the DS4LocalReport bills query.
            return new Obneza.HsHotelDAL.MealDAL.DS4LocalReportTableAdapters.GetBillsTableAdapter().GetData(beginDate, endDate, businessHourNo, isCheckOut, tableNo, operatorNo);
        }

        public decimal GetCurrentOrderFoodsAmount(DateTime businessDate, int businessHourId, string diningAreaId)
        {
            // Sums dish dues for the business date, hour and area in the adapter's query.
            return new Meal_OrderFoodsTableAdapter().SumDuesByArea(businessDate, businessHourId, diningAreaId);
        }

        public decimal GetIsConsignmentSum(Guid billId, bool isConsignment)
        {
            // Differs from GetAllIsConsignmentSum only in the last flag: false here, true there.
            return new Meal_OrderFoodsTableAdapter().SumConsignment(billId, isConsignment, false);
        }

        public decimal GetAllIsConsignmentSum(Guid billId, bool isConsignment)
        {
            return new Meal_OrderFoodsTableAdapter().SumConsignment(billId, isConsignment, true);
        }

        public MealBusinessDataSet.Meal_OrderFoodsDataTable GetReturnFoods(Guid captainsOrderId)
        {
            // Return rows of one slip.
            return new Meal_OrderFoodsTableAdapter().GetReturnFoodsByCaptainsOrderId(captainsOrderId);
        }

        public MealBusinessDataSet.CombinedTablesAmountDataTable GetCombinedTablesAmount(Guid billId)
        {
            // Returns the per-session amounts of the bill's merged tables.
            return new CombinedTablesAmountTableAdapter().GetDataByBillId(billId);
        }

        /// <summary>
        /// Gives a card payment of the bill back to the card's balance (and logs it); false when
        /// there is no such card.
        /// </summary>
        public bool RefundCardPayment(string billNo, string cardNo, decimal amount)
        {
            // The current operator is taken from HsHotelEnvironment. The result is true when the
            // adapter reports more than 0 affected rows.
            return new HsHotelDAL.CRMDAL.CRMBLLDataSetTableAdapters.V_ClubCardsTableAdapter().RefundPayment(cardNo, billNo, amount, Obneza.Common.HsHotelEnvironment.CurrentOperator.Id) > 0;
        }

        public void UpdateMealInvoice(Guid billId, string isCarryover, bool isInvoiced, string invoiceNo, decimal invoiceAmount)
        {
            new Meal_BillsTableAdapter().UpdateInvoice(billId, isInvoiced, invoiceNo, invoiceAmount);
        }

        public Guid? GetBillIdBySerialno(string serialNo)
        {
            // Looks up the bill id by bill number (No) through the adapter.
            return new Meal_BillsTableAdapter().GetIdByNo(serialNo);
        }

        public int QueryComputeChargeTableCount(Guid billId)
        {
            // Counts the bill's charge items with the adapter's query.
            return new Meal_BillsTableAdapter().CountChargeItems(billId);
        }

        public int QueryTimeTableCount(Guid billId)
        {
            // Differs from QueryNoStopTimeTableCount only in the flag: false here, true there.
            return new Meal_BillsTableAdapter().CountTimeStates(billId, false);
        }

        public int QueryNoStopTimeTableCount(Guid billId)
        {
            return new Meal_BillsTableAdapter().CountTimeStates(billId, true);
        }

        public bool EnableOpenTable(Guid tableId)
        {
            // A table can be opened when it has no current session, using the same query as
            // GetAMeal_ArrangedTable(Guid).
            return Arranged.GetCurrentByDiningTableId(tableId) == null;
        }

        public int UpdateMealDeposit(MealBusinessDataSet.MealDepositDataTable mealDeposits)
        {
            // The generated adapter inserts, updates or deletes each row according to its
            // RowState. Returns the number of rows affected.
            return new MealDepositTableAdapter().Update(mealDeposits);
        }

        public MealBusinessDataSet.MealDepositDataTable QueryMealDeposit(Guid billId)
        {
            return new MealDepositTableAdapter().GetDataByBillId(billId);
        }

        public MealBusinessDataSet.MealDepositDataTable QueryReserveDeposit(Guid reservedId)
        {
            return new MealDepositTableAdapter().GetDataByReservedOrderId(reservedId);
        }

        public MealBusinessDataSet.MealDepositDataTable QueryOrderDeposit(Guid reservedId, Guid arrangedTableId)
        {
            // Deposits that match either the reservation or the session, as the adapter's query
            // combines them.
            return new MealDepositTableAdapter().GetDataByReservedOrderOrArrangedTable(reservedId, arrangedTableId);
        }

        /// <summary>
        /// Takes the deposits of the reservation (or of the table session) not yet in a bill into
        /// the bill: each is a paid line of the bill in the deposit's payment method.
        /// </summary>
        public void ImportMealDeposit(Guid? reservedOrderId, Guid arrangedTableId, Guid billId)
        {
            DBDining.Run(transaction =>
            {
                // Only deposits not yet in any bill are taken, those of the reservation or of the
                // session, oldest first. A null reservedOrderId never equals anything in SQL, so
                // then only the session's deposits come in.
                MealBusinessDataSet.MealDepositDataTable deposits = DBDining.Read<MealBusinessDataSet.MealDepositDataTable>(transaction,
                    "select * from dbo.MealDeposit where BillId is null and (ReservedOrderId = @p0 or ArrangedTableId = @p1) order by DepositDatetime", reservedOrderId, arrangedTableId);
                foreach (MealBusinessDataSet.MealDepositRow deposit in deposits)
                {
                    // Links the deposit to the bill, and to the session if it had none. With
                    // BillId set, a second call no longer picks it up.
                    TableAdapterBase.Execute(transaction, "update dbo.MealDeposit set BillId = @p1, ArrangedTableId = coalesce(ArrangedTableId, @p2) where Id = @p0", deposit.Id, billId, arrangedTableId);
                    // Each deposit becomes one paid line marked IsPartPay. Because of that mark,
                    // ReverseABill keeps it and CombineTables moves it to the primary bill.
                    TableAdapterBase.Execute(transaction, "insert into dbo.Meal_PaymentList (Id, BillId, PaymentMethodId, PayAmount, ArrangedTableId, IsPartPay, IsPayed, PayDatetime, OperatorId) "
                        + "values (gen_random_uuid(), @p0, @p1, @p2, @p3, true, true, localtimestamp, @p4)", billId, deposit.PaymentMethodId, deposit.DepositAmount, arrangedTableId,
                        deposit.IsOperatorIdNull() ? (object)null : deposit.OperatorId);
                    // Runs once per deposit. With no deposits the bill's IsPartPay flag is not
                    // touched.
                    TableAdapterBase.Execute(transaction, "update dbo.Meal_Bills set IsPartPay = true where Id = @p0", billId);
                }
            });
        }

        public void UpdateCaptainsOrders4SuitsDiscount(Guid captainsOrders4SuitsId, int discount)
        {
            // Single-column updates of one suit row, done through the adapter.
            new Meal_CaptainsOrders4SuitsTableAdapter().UpdateDiscount(captainsOrders4SuitsId, discount);
        }

        public void UpdateCaptainsOrders4SuitsClubPriceDis(Guid captainsOrders4SuitsId, decimal clubPriceDis)
        {
            new Meal_CaptainsOrders4SuitsTableAdapter().UpdateClubPriceDis(captainsOrders4SuitsId, clubPriceDis);
        }

        public void UpdateCaptainsOrders4SuitsPricePromotionDis(Guid captainsOrders4SuitsId, decimal pricePromotionDis, Guid pricePromotionId)
        {
            new Meal_CaptainsOrders4SuitsTableAdapter().UpdatePricePromotionDis(captainsOrders4SuitsId, pricePromotionDis, pricePromotionId);
        }

        public bool CheckBillPartPay(Guid billId)
        {
            // true when the adapter returns any payment line for the bill with its flag set to
            // true.
            return new Meal_PaymentListTableAdapter().GetDataByBillId(billId, true).Count > 0;
        }

        public MealBusinessDataSet.ClubPriceFoodsDataTable QueryClubPriceFoods(Guid clubCardTypeId)
        {
            // The club price list for a card type: dishes here, suits in QueryClubPriceSuits.
            return new ClubPriceFoodsTableAdapter().GetFoods(clubCardTypeId);
        }

        public MealBusinessDataSet.ClubPriceFoodsDataTable QueryClubPriceSuits(Guid clubCardTypeId)
        {
            return new ClubPriceFoodsTableAdapter().GetSuits(clubCardTypeId);
        }

        public int GetExchangeScores(Guid foodId, string specification)
        {
            // Points for the food, read from the club price list by food id.
            return new ClubPriceFoodsTableAdapter().GetFoodExchangeScores(foodId);
        }

        public int GetSuitExchangeScores(Guid suitId)
        {
            return new ClubPriceFoodsTableAdapter().GetSuitExchangeScores(suitId);
        }

        /// <summary>
        /// Pays dishes with a member card's points: they are marked taken for points and free of
        /// discount, their value goes to the bill's points-paid amount, the card gives the points.
        /// </summary>
        private static void ExchangeFoods(MealBusinessDataSet.Meal_OrderFoodsRow orderFood, CRMBLLDataSet.V_ClubCardsRow clubCard, int addedScore, string billNo, bool isSuit, bool isCancel)
        {
            // Exchanging and cancelling, for one dish or a whole suit, all run here inside one
            // transaction.
            DBDining.Run(transaction =>
            {
                // For a suit, every non-return dish on the suit's slip is handled together. For a
                // single dish, only the row with that Id. Both ids are passed, and each query uses
                // the one it names.
                MealBusinessDataSet.Meal_OrderFoodsDataTable foods = DBDining.Read<MealBusinessDataSet.Meal_OrderFoodsDataTable>(transaction, isSuit
                    ? "select * from dbo.Meal_OrderFoods where CaptainsOrderId = @p0 and not IsReturnSale" : "select * from dbo.Meal_OrderFoods where Id = @p1",
                    orderFood.CaptainsOrderId, orderFood.Id);
                // The bill is found through the first dish's session. With no dishes, Guid.Empty
                // is used, the read finds nothing, and the check below throws.
                MealBusinessDataSet.Meal_BillsDataTable bills = DBDining.Read<MealBusinessDataSet.Meal_BillsDataTable>(transaction,
                    "select b.* from dbo.Meal_Bills b join dbo.Meal_ArrangedTables a on a.BillId = b.Id where a.Id = @p0", foods.Count > 0 ? foods[0].ArrangedTableId : Guid.Empty);
                if (foods.Count == 0 || bills.Count == 0)
                {
                    throw new Exception("没有找到要兑换的菜品！");
                }
                decimal amount = 0;
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow food in foods)
                {
                    // Every dish must be in the opposite state to the one requested. Exchanging an
                    // already-exchanged dish, or cancelling one that was not exchanged, throws.
                    if (food.IsScoreExchange == !isCancel)
                    {
                        throw new Exception(isCancel ? food.FoodName + "不是积分兑换的菜品！" : food.FoodName + "已经积分兑换！");
                    }
                    // amount sums Dues4Food, the full undiscounted value. The update then sets
                    // Discount 100, ClubPriceDis 0 and Charge4Food equal to Dues4Food.
                    amount += food.Dues4Food;
                    TableAdapterBase.Execute(transaction, "update dbo.Meal_OrderFoods set IsScoreExchange = @p1, Discount = 100, ClubPriceDis = 0, Charge4Food = Dues4Food where Id = @p0", food.Id, !isCancel);
                }
                if (isSuit)
                {
                    // The suit rows on the slip take the same flag as the dishes.
                    TableAdapterBase.Execute(transaction, "update dbo.Meal_CaptainsOrders4Suits set IsScoreExchange = @p1 where CaptainsOrderId = @p0", orderFood.CaptainsOrderId, !isCancel);
                }
                Guid billId = bills[0].Id;
                // Adds amount when exchanging and subtracts it when cancelling. Dishes with dues
                // 20 and 15 add 35.
                TableAdapterBase.Execute(transaction, "update dbo.Meal_Bills set ScoreExchangeFoodAmount = ScoreExchangeFoodAmount + @p1 where Id = @p0", billId, isCancel ? -amount : amount);
                if (isCancel)
                {
                    // Cancelling uses the stored exchange rows of the passed dish id. Each row's
                    // Score goes back to its card with a log entry, then the rows are deleted. The
                    // card argument is not needed on this path.
                    DataTable exchanged = DBDining.Read<DataTable>(transaction, "select c.ClubCardNo, e.Score from dbo.Meal_ScoreExchangeFood e join dbo.ClubCards c on c.Id = e.ClubCardId "
                        + "where e.OrderFoodId = @p0", orderFood.Id);
                    foreach (DataRow row in exchanged.Rows)
                    {
                        AdjustScore(transaction, (string)row["ClubCardNo"], billNo, (decimal)row["Score"], "取消积分兑换");
                    }
                    TableAdapterBase.Execute(transaction, "delete from dbo.Meal_ScoreExchangeFood where OrderFoodId = @p0", orderFood.Id);
                }
                else
                {
                    // The balance is checked against the Score on the card row passed in, which is
                    // not read again from the database. Too few points throws.
                    if (clubCard.Score < addedScore)
                    {
                        throw new Exception("会员卡积分不足！");
                    }
                    // Records the exchange under the passed dish id, which is where a later cancel
                    // looks. The score is stored as a decimal.
                    TableAdapterBase.Execute(transaction, "insert into dbo.Meal_ScoreExchangeFood (Id, BillId, ClubCardId, OrderFoodId, Score) values (gen_random_uuid(), @p0, @p1, @p2, @p3)",
                        billId, clubCard.ClubCardId, orderFood.Id, (decimal)addedScore);
                    // The score is deducted as a negative amount. Exchanging for 200 points takes
                    // 200 off the card and logs −200.
                    AdjustScore(transaction, clubCard.ClubCardNo, billNo, -addedScore, "积分兑换");
                }
            });
        }

        /// <summary>
        /// Adds score to the card found by number, with a negative value deducting. It then writes
        /// a log row with the same signed value and reason. Both statements use the caller's
        /// transaction.
        /// </summary>
        private static void AdjustScore(NpgsqlTransaction transaction, string clubCardNo, string billNo, decimal score, string reason)
        {
            TableAdapterBase.Execute(transaction, "update dbo.ClubCards set Score = Score + @p1 where ClubCardNo = @p0", clubCardNo, score);
            TableAdapterBase.Execute(transaction, "insert into dbo.ClubCardScoreLogs (Id, ClubCardNo, BillNo, Score, Reason, LogTime) values (gen_random_uuid(), @p0, @p1, @p2, @p3, localtimestamp)",
                clubCardNo, billNo, score, reason);
        }

        public void ScoreExchangeFood(MealBusinessDataSet.Meal_OrderFoodsRow orderFood, CRMBLLDataSet.V_ClubCardsRow clubCard, MealBusinessDataSet.Meal_BillsRow bill, int addedScore, string billNo, Guid operatorId, DateTime operateDatetime)
        {
            // The four public entry points differ only in the isSuit and isCancel flags. Cancels
            // pass no card and zero points.
            ExchangeFoods(orderFood, clubCard, addedScore, billNo, false, false);
        }

        public void CancelScoreExchangeFood(MealBusinessDataSet.Meal_OrderFoodsRow orderFood, string billNo, Guid operatorId, DateTime operateDatetime)
        {
            ExchangeFoods(orderFood, null, 0, billNo, false, true);
        }

        public void ScoreExchangeSuit(MealBusinessDataSet.Meal_OrderFoodsRow orderFood, CRMBLLDataSet.V_ClubCardsRow clubCard, MealBusinessDataSet.Meal_BillsRow bill, int addedScore, string billNo, Guid operatorId, DateTime operateDatetime)
        {
            ExchangeFoods(orderFood, clubCard, addedScore, billNo, true, false);
        }

        public void CancelScoreExchangeSuit(MealBusinessDataSet.Meal_OrderFoodsRow orderFood, string billNo, Guid operatorId, DateTime operateDatetime)
        {
            ExchangeFoods(orderFood, null, 0, billNo, true, true);
        }

        public MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow GetAMeal_CaptainsOrders4SuitByOrderId(Guid orderId)
        {
            // The first suit row of the slip, or null.
            MealBusinessDataSet.Meal_CaptainsOrders4SuitsDataTable table = new Meal_CaptainsOrders4SuitsTableAdapter().GetDataByCaptainsOrderId(orderId);
            return table.Count == 0 ? null : table[0];
        }

        public void UpdateScoreCompensate(MealBusinessDataSet.ScoreCompensateRow scoreCompensate)
        {
            DBDining.Run(transaction =>
            {
                // Updates first. If no row matched (the result is 0), the same row is inserted.
                if (TableAdapterBase.UpdateRow(transaction, scoreCompensate, "ScoreCompensate") == 0)
                {
                    TableAdapterBase.InsertRow(transaction, scoreCompensate, "ScoreCompensate");
                }
            });
        }

        /// <summary>
        /// Whether the table's session has dishes taken for points, and with which card.
        /// </summary>
        public bool CheckATableScoreExchangeFood(Guid tableId, ref string clubCardNo)
        {
            // The adapter returns the card number used for exchanges on the table's dishes. When
            // it returns null, the result is false and clubCardNo keeps its incoming value.
            object cardNo = new Meal_OrderFoodsTableAdapter().GetScoreExchangeCardNo(tableId);
            if (cardNo == null)
            {
                return false;
            }
            clubCardNo = (string)cardNo;
            return true;
        }

        /// <summary>
        /// Moves a dish to the first of the given slips (another table's); the kitchen row follows
        /// it and says where it came from.
        /// </summary>
        public void TransferOrderFood(MealBusinessDataSet.Meal_CaptainsOrdersDataTable captainsOrders, MealBusinessDataSet.Meal_OrderFoodsRow orderFood, string originTableNo, string targetTableNo, string approverName)
        {
            // A null or empty target list throws before any write. Only the first slip is used.
            if (captainsOrders == null || captainsOrders.Count == 0)
            {
                throw new Exception("目标台位没有点菜单！");
            }
            MealBusinessDataSet.Meal_CaptainsOrdersRow target = captainsOrders[0];
            DBDining.Run(transaction =>
            {
                // The dish and its return rows (ReactOnId pointing at it and IsReturnSale) move
                // together to the target slip and its session.
                TableAdapterBase.Execute(transaction, "update dbo.Meal_OrderFoods set CaptainsOrderId = @p1, ArrangedTableId = @p2 where Id = @p0 or (ReactOnId = @p0 and IsReturnSale)",
                    orderFood.Id, target.Id, target.ArrangedTableId);
                // The dish's kitchen row takes the target session, table id, number and name from
                // a join. ChangeTableComment is set to originTableNo every time, whereas
                // ChangeTable keeps the first value.
                TableAdapterBase.Execute(transaction, "update dbo.KitchenFoods k set ArrangeTableId = a.Id, DiningTableId = a.DiningTableId, DiningTableNo = t.DiningTableNo, "
                    + "DiningTableName = t.DiningTableName, ChangeTableComment = @p2 from dbo.Meal_ArrangedTables a join dbo.DiningTables t on t.Id = a.DiningTableId "
                    + "where a.Id = @p1 and k.OrderFoodId = @p0", orderFood.Id, target.ArrangedTableId, originTableNo);
            });
        }

        public int GetVOrderFoodsCount()
        {
            // Returns the adapter's count of all dish rows.
            return new Meal_OrderFoodsTableAdapter().CountAll();
        }

        public MealBusinessDataSet.Meal_FoodDiscountSettingDataTable GetPromotionDiscount(DateTime queryDateTime)
        {
            // Discount settings that apply at the given moment.
            return new Meal_FoodDiscountSettingTableAdapter().GetPromotionDiscount(queryDateTime);
        }

        public bool IsPromotionFoodsActive()
        {
            // true when the adapter counts at least one active promotion.
            return new Meal_ufnGetPromotionFoodsTableAdapter().CountActive() > 0;
        }

        public MealBusinessDataSet.Meal_ufnGetPromotionFoodsDataTable GetPromotionFoods(DateTime dateTime)
        {
            // Returns the promotion dishes for the given moment, from the adapter's query.
            return new Meal_ufnGetPromotionFoodsTableAdapter().GetData(dateTime);
        }

        /// <summary>
        /// A table may join another's group unless it is reserved (now) for another reservation.
        /// </summary>
        public bool CheckCombineReserveTable(Guid primaryTableId, Guid combineTableId)
        {
            // true when the adapter counts no other reservation in conflict for this pair of
            // tables.
            return new Meal_ArrangedTablesTableAdapter().CountOtherReservations(primaryTableId, combineTableId) == 0;
        }

        public int GetBillPrintTimes(Guid billId)
        {
            MealBusinessDataSet.Meal_BillsRow bill = GetMealBill(billId);
            // Returns 0 when the bill is missing.
            return bill == null ? 0 : bill.PrintTimes;
        }

        public void SetBillPrintTimes(Guid billId)
        {
            // Increments the bill's print count with flag false. UpdatePayBillPrintTimes uses flag
            // true.
            new Meal_BillsTableAdapter().IncreasePrintTimes(billId, false);
        }

        public bool CheckSequenceNumber(DateTime businessDate, string pdaSequenceNo)
        {
            // true when a slip with this PDA sequence number already exists for the business date.
            return new Meal_CaptainsOrdersTableAdapter().CountByPDANo(businessDate, pdaSequenceNo) > 0;
        }

        public MealBusinessDataSet.Meal_BillsRow GetMealBill(Guid billId)
        {
            // The bill-based getters in this class read Meal_Bills through here, which delegates
            // to DBDining.GetABill.
            return new DBDining().GetABill(billId);
        }

        public void UpDataMealBill(MealBusinessDataSet.Meal_BillsDataTable bills)
        {
            DBDining.Run(transaction =>
            {
                foreach (MealBusinessDataSet.Meal_BillsRow bill in bills)
                {
                    // Rows marked Deleted are skipped because their current values cannot be read,
                    // so this method never removes a bill. Every other row, unchanged ones
                    // included, is written with UpdateRow.
                    if (bill.RowState != DataRowState.Deleted)
                    {
                        TableAdapterBase.UpdateRow(transaction, bill, "Meal_Bills");
                    }
                }
            });
        }

        public MealBusinessDataSet.Meal_OrderFoodsDataTable GetSubmitAndNotCompleteOrderFoods(Guid arrangeTableId)
        {
            // Submitted dishes of the session that the adapter's query selects as not complete.
            return new Meal_OrderFoodsTableAdapter().GetSubmitAndNotComplete(arrangeTableId);
        }

        public MealBusinessDataSet.Meal_OrderFoodsDataTable GetSumbitAndNotServingOrderFoods(Guid arrangeTableId)
        {
            return new Meal_OrderFoodsTableAdapter().GetSubmitAndNotServing(arrangeTableId);
        }

        public string GetClubCardNOByBillId(Guid billId, string isCarryover)
        {
            MealBusinessDataSet.Meal_BillsRow bill = GetMealBill(billId);
            // Returns an empty string, not null, when the bill is missing or has no card.
            // GetSerialNoByBillId returns null in the same cases.
            return bill == null || bill.IsClubCardNoNull() ? string.Empty : bill.ClubCardNo;
        }

        /// <summary>
        /// The bill's contract unit (company); Guid.Empty for none.
        /// </summary>
        public Guid GetContractIdByBillId(Guid billId, string isCarryover)
        {
            MealBusinessDataSet.Meal_BillsRow bill = GetMealBill(billId);
            // Reads through GetMealBill and falls back to Guid.Empty when the bill is missing or
            // has no CompanyId.
            return bill == null || bill.IsCompanyIdNull() ? Guid.Empty : bill.CompanyId;
        }

        public bool UpdatePayBillPrintTimes(Guid billId)
        {
            // true when the adapter increments the print count on at least one row.
            return new Meal_BillsTableAdapter().IncreasePrintTimes(billId, true) > 0;
        }

        public MealBusinessDataSet.CombinedTablesDataTable GetCombinedTables()
        {
            return new CombinedTablesTableAdapter().GetData();
        }

        public MealBusinessDataSet.CombinedTablesDataTable GetCombinedTables(Guid diningTableId)
        {
            // Links in which the table takes part, as the adapter's query selects them.
            return new CombinedTablesTableAdapter().GetDataByDiningTableId(diningTableId);
        }

        /// <summary>
        /// Writes the links: new ones are added, changed ones saved.
        /// </summary>
        public int UpdateCombinedTables(MealBusinessDataSet.CombinedTablesDataTable combinedTables)
        {
            int count = 0;
            DBDining.Run(transaction =>
            {
                // Only Added and Modified rows are written, and Deleted and Unchanged rows are
                // skipped. Links are removed through DeleteACombinedTable instead.
                foreach (MealBusinessDataSet.CombinedTablesRow row in combinedTables)
                {
                    if (row.RowState == DataRowState.Added)
                    {
                        count += TableAdapterBase.InsertRow(transaction, row, "CombinedTables");
                    }
                    else if (row.RowState == DataRowState.Modified)
                    {
                        count += TableAdapterBase.UpdateRow(transaction, row, "CombinedTables");
                    }
                }
            });
            // Runs after Run returns. It marks every row Unchanged and drops rows marked Deleted,
            // so saving the same table again does not insert the rows twice. It is not reached if
            // Run throws.
            combinedTables.AcceptChanges();
            return count;
        }

        public int DeleteACombinedTable(Guid primaryDiningTableId, Guid combinedDiningTableId)
        {
            // Removes the link by its pair of table ids and returns the number of rows deleted.
            return new CombinedTablesTableAdapter().Delete(primaryDiningTableId, combinedDiningTableId);
        }
    }
}
