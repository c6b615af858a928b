/*
 * Runs a dining session from start to end against PostgreSQL. That covers opening a table with its
 * bill and first charge state, adding order slips and dishes (plain, set meal, swapped or
 * returned), saving the bill's figures, and checking it out in full or in part. Every write goes
 * through Run, which opens a connection and a transaction, hands the transaction to helpers that
 * share it, and commits only when they all return. Dish changes pass through InsertOrderFood,
 * UpdateOrderFood, DeleteOrderFood and ChangeAFood, which keep the EstimateFoods sold counts in
 * step through AddSale. Where a method returns rows, it reads them back after the commit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// The data access of a table session (Dining): opening the table and its bill, order slips,
    /// dishes, returns, set meals, the bill's figures and its checkout.
    /// </summary>
    public interface IDining
    {
        MealBusinessDataSet.Meal_BillsRow GetABill(Guid billId);

        MealBusinessDataSet.Meal_ArrangedTablesRow OpenTable(MealBusinessDataSet.V_DiningTablesRow diningTable, int numberOfAdults, int numberOfChildren,
            MealBusinessBaseInfoDataSet.BussinessHoursRow businessHour, DateTime businessDate, Guid? waiterId, Guid operatorId, Guid? associatedOrderId);

        void UpdateMeal_ArrangedTable(MealBusinessDataSet.Meal_ArrangedTablesRow arrangedTable, bool isOpenTable);

        void SetDiningSetting(MealBusinessDataSet.Meal_ArrangedTablesRow arrangedTable, IList<MealBusinessDataSet.Meal_OrderFoodsRow> orderFoods,
            MealBusinessDataSet.Meal_TastesDataTable tastes, MealBusinessDataSet.Meal_AvoidCertainsDataTable avoidCertains);

        MealBusinessDataSet.Meal_CaptainsOrdersRow AddCaptainsOrder(Guid arrangedTableId, Guid captainsOrderId, string orderNo, Guid ordererId, Guid operatorId);

        MealBusinessDataSet.Meal_CaptainsOrdersRow AddCaptainsOrder(Guid arrangedTableId, Guid captainsOrderId, string orderNo, string PDANo, Guid ordererId, Guid operatorId);

        bool DeleteCaptainsOrder(Guid id);

        MealBusinessDataSet.Meal_OrderFoodsDataTable GetSubmitAndNotCompleteOrderFoods(Guid arrangedTableId);

        MealBusinessDataSet.Meal_OrderFoodsDataTable GetSumbitAndNotServingOrderFoods(Guid arrangedTableId);

        MealBusinessDataSet.Meal_OrderFoodsDataTable GetReturnFoodsByReactOnId(Guid reactOnId);

        MealBusinessDataSet.Meal_OrderFoodsRow OrderAFood(Guid arrangedTableId, Guid captainsOrderId, Guid foodId, byte applicablePriceSpec, string specificationNo,
            decimal price, decimal quantity, MealBusinessBaseInfoDataSet.TastesRow[] tastes, MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow[] avoidCertainFoods,
            FoodDataSet.ProductionMethodsRow[] productionMethods, string comment, bool isServing, Guid ordererId, Guid operatorId,
            bool isPromotion, decimal pricePromotionDis, Guid pricePromotionId);

        MealBusinessDataSet.Meal_OrderFoodsDataTable OrderAFoodSet(MealBusinessDataSet.Meal_OrderFoodsRow orderFood, MealBusinessDataSet.Meal_TastesDataTable tastes,
            MealBusinessDataSet.Meal_AvoidCertainsDataTable avoidCertains, MealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable productionMethods);

        void UpdateMeal_OrderFoodsRow(MealBusinessDataSet.Meal_OrderFoodsRow orderFood);

        void UpdateMeal_OrderFoodsRow(MealBusinessDataSet.Meal_OrderFoodsDataTable orderFoods);

        void DeleteAFood(Guid orderFoodId, string employeeNo);

        MealBusinessDataSet.Meal_OrderFoodsRow ReturnAFood(Guid captainsOrderId, Guid orderFoodId, decimal quantity, int returnReasonId, Guid approverId, Guid ordererId, Guid operatorId);

        void SubmitOrderFoods(IList<MealBusinessDataSet.Meal_OrderFoodsRow> orderFoods);

        MealBusinessDataSet.Meal_CaptainsOrdersRow OrderFoods4CaptainsOrder(MealBusinessDataSet.Meal_CaptainsOrdersRow captainsOrder, IList<MealBusinessDataSet.Meal_OrderFoodsRow> orderFoods,
            Guid ordererId, Guid operatorId, MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow suit);

        MealBusinessDataSet.Meal_CaptainsOrdersRow AddSuitCaptainsOrder(Guid arrangedTableId, Guid captainsOrderId, int numberOfGuests, decimal price4Suit, EnumSuitPriceType suitPriceType,
            Guid ordererId, Guid operatorId, int quantity, MealBusinessBaseInfoDataSet.SuitsRow suit, byte suitType, bool isPromotion, decimal pricePromotionDis, Guid pricePromotionId);

        void SuitOrderUpdate(MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow suit);

        void UpdateMeal_CaptainsOrder(MealBusinessDataSet.Meal_CaptainsOrdersRow captainsOrder);

        MealBusinessDataSet.Meal_OrderFoodsDataTable UpdateSuitFoods(Guid captainsOrderId, MealBusinessBaseInfoDataSet.SuitsRow suit, int quantity, byte applicablePriceSpec,
            bool isSuitPriceFixed, Guid ordererId, Guid operatorId, bool isPromotion, decimal pricePromotionDis, Guid pricePromotionId);

        MealBusinessDataSet.Meal_OrderFoodsDataTable OrderSuitFoods(Guid captainsOrderId, IList<MealBusinessDataSet.Meal_OrderFoodsRow> orderFoods, Guid ordererId, Guid operatorId);

        MealBusinessDataSet.Meal_OrderFoodsDataTable ChangeAFood(Guid orderFoodId, MealBusinessDataSet.V_Foods4OrderRow newFood, decimal price);

        bool UpdateBill(Guid billId, decimal charge4Room);

        bool UpdateConsumeValue(Guid billId, decimal consumeValue);

        bool UpdateConsumeDiscountValue(Guid billId, decimal consumeDiscountValue);

        bool UpdateConsumeClubDis(Guid billId, decimal consumeClubDis);

        bool UpdateFoodClubDis(Guid billId, decimal foodClubDis);

        bool UpdateScoreExchangeFoodAmount(Guid billId, decimal scoreExchangeFoodAmount);

        bool UpdateScoreCompensateAmount(Guid billId, decimal scoreCompensateAmount);

        int DeleteScoreCompensateByBillId(Guid billId);

        MealBusinessDataSet.ScoreCompensateDataTable GetScoreCompensateByBillId(Guid billId);

        void SaveBill(MealBusinessDataSet.Meal_BillsRow bill, MealBusinessDataSet.Meal_OrderFoodsDataTable modifiedOrderFoods);

        void PayBill(MealBusinessDataSet.Meal_BillsRow bill, DateTime businessDate, MealBusinessBaseInfoDataSet.BussinessHoursRow businessHour,
            MealBusinessDataSet.Meal_OrderFoodsDataTable modifiedOrderFoods, decimal? score, Guid operatorId, string cashierCounterNo, string hotelId,
            string icCardPwd, string icCardReader, int icCardPort, string checkData4IcCard, string dataWriteInICCard, decimal useClubCardMoney, string clubCardPassword);

        void PayBill4ChargeToRoom(MealBusinessDataSet.Meal_BillsRow bill, DateTime businessDate, MealBusinessBaseInfoDataSet.BussinessHoursRow businessHour,
            MealBusinessDataSet.Meal_OrderFoodsDataTable modifiedOrderFoods, decimal? score, Guid operatorId, string cashierCounterNo,
            string roomNo, Guid registrationGuestId, Guid masterFolioId, string chargeReceiptNo, int chargeId, decimal amount, string description, string reference, bool isGroup,
            string hotelId, string icCardPwd, string icCardReader, int icCardPort, string checkData4IcCard, string dataWriteInICCard, decimal useClubCardMoney, string clubCardPassword);

        void PayPartAmount(MealBusinessDataSet.Meal_BillsRow bill, Guid operatorId, string cashierCounterNo, string hotelId,
            string icCardPwd, string icCardReader, int icCardPort, string checkData4IcCard, string dataWriteInICCard, decimal useClubCardMoney);

        void PayPartAmount4ChargeToRoom(MealBusinessDataSet.Meal_BillsRow bill, Guid operatorId, string cashierCounterNo,
            string roomNo, Guid registrationGuestId, Guid masterFolioId, string chargeReceiptNo, int chargeId, decimal amount, string description, string reference, bool isGroup,
            string hotelId, string icCardPwd, string icCardReader, int icCardPort, string checkData4IcCard, string dataWriteInICCard, decimal useClubCardMoney);

        string GetSerialNoByArrangedTableId(Guid arrangedTableId);

        void RetrieveBill(MealBusinessDataSet.Meal_BillsRow bill);
    }

    /// <summary>
    /// What the maker kept in stored procedures is written here as SQL, one transaction for each
    /// call that changes several tables. The IC-card parameters belong to the card writer, a device
    /// that is not here: they are taken and not used.
    /// </summary>
    public class DBDining : IDining
    {
        /// <summary>
        /// Every write path uses this. The work receives the open transaction, and Commit runs only
        /// if the work returns normally. An exception skips Commit, so disposing the uncommitted
        /// transaction rolls everything back before the exception reaches the caller. Helpers
        /// therefore take the transaction as a parameter; calling Run again from inside would open
        /// a second connection.
        /// </summary>
        internal static void Run(Action<NpgsqlTransaction> work)
        {
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                work(transaction);
                transaction.Commit();
            }
        }

        internal static T Read<T>(NpgsqlTransaction transaction, string sql, params object[] values) where T : DataTable, new()
        {
            T table = new T();
            TableAdapterBase.Fill(table, transaction, sql, values);
            return table;
        }

        public MealBusinessDataSet.Meal_BillsRow GetABill(Guid billId)
        {
            MealBusinessDataSet.Meal_BillsDataTable bills = new Meal_BillsTableAdapter().GetDataById(billId);
            // First row or null. This read runs outside any transaction.
            return bills.Count == 0 ? null : bills[0];
        }

        /// <summary>
        /// The bill's number: its business date and a four-digit count of the date's bills.
        /// </summary>
        internal static string NextBillNo(NpgsqlTransaction transaction, DateTime businessDate)
        {
            // The prefix is eight digits taken from the date part of the business date; the time
            // plays no part.
            string prefix = businessDate.ToString("yyyyMMdd");
            // Takes the highest count among numbers that are the prefix plus four characters
            // (length 12, read from the ninth character because SQL substr is 1-based) and adds
            // one. With no bill for the date, coalesce gives 0, so the first number ends in 0001.
            // Example: if the highest count is 0041, next is 42 and the number becomes the prefix
            // plus 0042.
            int next = Convert.ToInt32(TableAdapterBase.Scalar(transaction, "select coalesce(max(cast(substr(No, 9) as int)), 0) + 1 from dbo.Meal_Bills "
                + "where No like @p0 and length(No) = 12", prefix + "%"));
            return prefix + next.ToString("0000");
        }

        internal static Guid NewBill(NpgsqlTransaction transaction, DateTime businessDate, int businessHourId, Guid? operatorId)
        {
            // The bill Id is made here, so the caller can link the session to it without reading
            // the bill back.
            Guid billId = Guid.NewGuid();
            // The bill's date is stored without its time. The number is drawn inside the same
            // transaction as the insert, and operatorId may be null.
            TableAdapterBase.Execute(transaction, "insert into dbo.Meal_Bills (Id, BusinessDate, BusinessHourId, No, OperatorId) values (@p0, @p1, @p2, @p3, @p4)",
                billId, businessDate.Date, businessHourId, NextBillNo(transaction, businessDate), operatorId);
            return billId;
        }

        /// <summary>
        /// The opened session's first state for its table charges: open from now, not stopped.
        /// </summary>
        internal static void OpenTableState(NpgsqlTransaction transaction, Guid arrangedTableId, Guid diningTableId)
        {
            // Both timestamps come from localtimestamp, which in PostgreSQL is the start time of
            // the current transaction. So when OpenTable writes this state in the same Run, its
            // open time equals the session's ArrangeDatetime.
            TableAdapterBase.Execute(transaction, "insert into dbo.ArrangedTableState (Id, ArrangedTableId, DiningTableId, ArrangeDatetime, OpenTableTime, IsLastState, IsStopTime, "
                + "IsMerge, IsBuyOut, BuyOutRoomCharge, IsBoughtDeal) values (gen_random_uuid(), @p0, @p1, localtimestamp, localtimestamp, true, false, false, false, 0, false)",
                arrangedTableId, diningTableId);
        }

        public MealBusinessDataSet.Meal_ArrangedTablesRow OpenTable(MealBusinessDataSet.V_DiningTablesRow diningTable, int numberOfAdults, int numberOfChildren,
            MealBusinessBaseInfoDataSet.BussinessHoursRow businessHour, DateTime businessDate, Guid? waiterId, Guid operatorId, Guid? associatedOrderId)
        {
            // The Id is made before Run so the row can be read back after the commit.
            Guid arrangedTableId = Guid.NewGuid();
            Run(transaction =>
            {
                // Refuses a dining table that already has a session with status 2 or 8. The check
                // throws before any insert, so the rollback has nothing to undo.
                if (Convert.ToInt32(TableAdapterBase.Scalar(transaction, "select count(*) from dbo.Meal_ArrangedTables where DiningTableId = @p0 and Status in (2, 8)", diningTable.Id)) > 0)
                {
                    throw new Exception(diningTable.DiningTableNo + "台位已开台！");
                }
                // The bill comes first because the session row stores its Id.
                Guid billId = NewBill(transaction, businessDate, businessHour.Id, operatorId);
                // The new session is its own primary session, since @p0 fills both Id and
                // PrimaryArrangedTableId. Its status is EnumDiningTableStatus.OPEN stored as a
                // short, and its business date drops the time part.
                TableAdapterBase.Execute(transaction, "insert into dbo.Meal_ArrangedTables (Id, PrimaryArrangedTableId, BillId, DiningTableId, ArrangeDatetime, NumberOfAdults, NumberOfChildren, "
                    + "AssociatedOrderId, Status, BusinessDate, BusinessHourId, OperatorId, WaiterId) values (@p0, @p0, @p1, @p2, localtimestamp, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                    arrangedTableId, billId, diningTable.Id, numberOfAdults, numberOfChildren, associatedOrderId, (short)EnumDiningTableStatus.OPEN,
                    businessDate.Date, businessHour.Id, operatorId, waiterId);
                OpenTableState(transaction, arrangedTableId, diningTable.Id);
            });
            // The row is read after the commit through an adapter, so it carries the values the
            // database filled in, such as ArrangeDatetime.
            return new Meal_ArrangedTablesTableAdapter().GetARow(arrangedTableId);
        }

        public void UpdateMeal_ArrangedTable(MealBusinessDataSet.Meal_ArrangedTablesRow arrangedTable, bool isOpenTable)
        {
            Run(transaction =>
            {
                // A bill is made only when the session is being opened and has none. The new Id is
                // set on the row before the write below, so that write stores it.
                if (isOpenTable && arrangedTable.IsBillIdNull())
                {
                    arrangedTable.BillId = NewBill(transaction, arrangedTable.BusinessDate, arrangedTable.BusinessHourId,
                        arrangedTable.IsOperatorIdNull() ? (Guid?)null : arrangedTable.OperatorId);
                }
                // A session without a primary points to itself, matching what OpenTable writes.
                if (arrangedTable.IsNull("PrimaryArrangedTableId"))
                {
                    arrangedTable.PrimaryArrangedTableId = arrangedTable.Id;
                }
                // Tries an update first and inserts only when no row changed. That lets the same
                // method save an existing session or add a new one.
                if (TableAdapterBase.UpdateRow(transaction, arrangedTable, "Meal_ArrangedTables") == 0)
                {
                    TableAdapterBase.InsertRow(transaction, arrangedTable, "Meal_ArrangedTables");
                }
                // When opening, the first charge state is written once the session row exists.
                if (isOpenTable)
                {
                    OpenTableState(transaction, arrangedTable.Id, arrangedTable.DiningTableId);
                }
            });
        }

        public void SetDiningSetting(MealBusinessDataSet.Meal_ArrangedTablesRow arrangedTable, IList<MealBusinessDataSet.Meal_OrderFoodsRow> orderFoods,
            MealBusinessDataSet.Meal_TastesDataTable tastes, MealBusinessDataSet.Meal_AvoidCertainsDataTable avoidCertains)
        {
            Run(transaction =>
            {
                // The session row, its table-level tastes and avoided foods, and each dish's
                // serving flag are all written in one transaction.
                TableAdapterBase.UpdateRow(transaction, arrangedTable, "Meal_ArrangedTables");
                // Rows with a null OrderFoodId are the session-wide settings, and dish-level rows
                // are kept. Deleting and then inserting replaces the whole set, so a taste left
                // out of the given table is removed.
                TableAdapterBase.Execute(transaction, "delete from dbo.Meal_Tastes where ArrangedTableId = @p0 and OrderFoodId is null", arrangedTable.Id);
                TableAdapterBase.Execute(transaction, "delete from dbo.Meal_AvoidCertains where ArrangedTableId = @p0 and OrderFoodId is null", arrangedTable.Id);
                // InsertRows skips a null table, so passing null for either setting leaves it
                // empty after the delete.
                InsertRows(transaction, tastes, "Meal_Tastes");
                InsertRows(transaction, avoidCertains, "Meal_AvoidCertains");
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFood in orderFoods)
                {
                    // Only IsServing is changed for each dish; the other columns of the rows in
                    // the list are not written.
                    TableAdapterBase.Execute(transaction, "update dbo.Meal_OrderFoods set IsServing = @p1 where Id = @p0", orderFood.Id, orderFood.IsServing);
                }
            });
            // The session row is marked unchanged only after the commit, so a failure leaves its
            // pending changes in place.
            arrangedTable.AcceptChanges();
        }

        private static void InsertRows(NpgsqlTransaction transaction, DataTable table, string tableName)
        {
            if (table == null)
            {
                return;
            }
            foreach (DataRow row in table.Rows)
            {
                // Deleted rows are skipped, so only live rows are inserted.
                if (row.RowState != DataRowState.Deleted)
                {
                    TableAdapterBase.InsertRow(transaction, row, tableName);
                }
            }
        }

        /// <summary>
        /// The next order slip of the table session: its slip number (two digits) and sequence.
        /// </summary>
        private static Guid InsertCaptainsOrder(NpgsqlTransaction transaction, Guid id, Guid arrangedTableId, Guid captainsOrderId, string orderNo, string PDANo,
            Guid? ordererId, Guid? operatorId)
        {
            // SequenceNo is cast to int before max, and the session's first slip gets 1. Example:
            // with slips 01 and 02 present, next is 3, written as 03.
            int next = Convert.ToInt32(TableAdapterBase.Scalar(transaction, "select coalesce(max(cast(SequenceNo as int)), 0) + 1 from dbo.Meal_CaptainsOrders where ArrangedTableId = @p0", arrangedTableId));
            // With no orderNo, the slip number falls back to the same two-digit sequence text;
            // past 99 the format gives three digits. OrderDatetime is the transaction's start
            // time.
            TableAdapterBase.Execute(transaction, "insert into dbo.Meal_CaptainsOrders (Id, ArrangedTableId, CaptainsOrderId, No, SequenceNo, OrdererId, OperatorId, OrderDatetime, PDANo) "
                + "values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, localtimestamp, @p7)",
                id, arrangedTableId, captainsOrderId, string.IsNullOrEmpty(orderNo) ? next.ToString("00") : orderNo, next.ToString("00"), ordererId, operatorId, PDANo);
            return id;
        }

        public MealBusinessDataSet.Meal_CaptainsOrdersRow AddCaptainsOrder(Guid arrangedTableId, Guid captainsOrderId, string orderNo, Guid ordererId, Guid operatorId)
        {
            // Same as the overload below, with no PDA number.
            return AddCaptainsOrder(arrangedTableId, captainsOrderId, orderNo, null, ordererId, operatorId);
        }

        public MealBusinessDataSet.Meal_CaptainsOrdersRow AddCaptainsOrder(Guid arrangedTableId, Guid captainsOrderId, string orderNo, string PDANo, Guid ordererId, Guid operatorId)
        {
            // The slip's Id is chosen before the insert so the slip can be read back after the
            // commit.
            Guid id = Guid.NewGuid();
            Run(transaction => InsertCaptainsOrder(transaction, id, arrangedTableId, captainsOrderId, orderNo, PDANo, ordererId, operatorId));
            // The read-back goes through DBCaptainsOrder, after the transaction has ended.
            return new DBCaptainsOrder().GetAMeal_CaptainsOrderById(id);
        }

        /// <summary>
        /// Deletes the slip with its dishes; a slip with dishes sent to the kitchen stays.
        /// </summary>
        public bool DeleteCaptainsOrder(Guid id)
        {
            int count = 0;
            Run(transaction =>
            {
                // One submitted dish on the slip blocks the whole delete. The check runs before
                // any row is removed.
                if (Convert.ToInt32(TableAdapterBase.Scalar(transaction, "select count(*) from dbo.Meal_OrderFoods where CaptainsOrderId = @p0 and IsSubmitted", id)) > 0)
                {
                    throw new Exception("单据中有已落单的菜品，不能删除！");
                }
                // Each dish is removed through DeleteOrderFood, so its tastes, avoided foods and
                // cooking methods go with it and its quantity is taken off the sold count.
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFood in Read<MealBusinessDataSet.Meal_OrderFoodsDataTable>(transaction,
                    "select * from dbo.Meal_OrderFoods where CaptainsOrderId = @p0", id))
                {
                    DeleteOrderFood(transaction, orderFood);
                }
                // The slip's set-meal record is removed before the slip itself.
                TableAdapterBase.Execute(transaction, "delete from dbo.Meal_CaptainsOrders4Suits where CaptainsOrderId = @p0", id);
                // The count is captured from inside the lambda. A value of 0 means no slip had
                // that Id, and the method returns false.
                count = TableAdapterBase.Execute(transaction, "delete from dbo.Meal_CaptainsOrders where Id = @p0", id);
            });
            return count > 0;
        }

        public MealBusinessDataSet.Meal_OrderFoodsDataTable GetSubmitAndNotCompleteOrderFoods(Guid arrangedTableId)
        {
            return new Meal_OrderFoodsTableAdapter().GetSubmitAndNotComplete(arrangedTableId);
        }

        public MealBusinessDataSet.Meal_OrderFoodsDataTable GetSumbitAndNotServingOrderFoods(Guid arrangedTableId)
        {
            return new Meal_OrderFoodsTableAdapter().GetSubmitAndNotServing(arrangedTableId);
        }

        public MealBusinessDataSet.Meal_OrderFoodsDataTable GetReturnFoodsByReactOnId(Guid reactOnId)
        {
            // Return rows point to the dish they return through ReactOnId, as ReturnAFood writes
            // them.
            return new Meal_OrderFoodsTableAdapter().GetReturnFoodsByReactOnId(reactOnId);
        }

        /// <summary>
        /// A sold dish counts against its sold-out limit (EstimateFoods) of the table session's
        /// business date and period; quantity may be negative (a dish deleted or returned).
        /// </summary>
        internal static void AddSale(NpgsqlTransaction transaction, Guid captainsOrderId, Guid foodId, decimal quantity)
        {
            // Joins the slip to its session to find the business date and period. If EstimateFoods
            // has no row for that food, date and period, nothing changes and no error is raised.
            // Example: with an estimate for food F, ordering 2 adds 2 to SaleQuantity, and
            // deleting those 2 adds -2.
            TableAdapterBase.Execute(transaction, "update dbo.EstimateFoods e set SaleQuantity = e.SaleQuantity + @p2 from dbo.Meal_CaptainsOrders c "
                + "join dbo.Meal_ArrangedTables a on a.Id = c.ArrangedTableId where c.Id = @p0 and e.FoodId = @p1 and e.BusinessDate = a.BusinessDate and e.BusinessHourId = a.BusinessHourId",
                captainsOrderId, foodId, quantity);
        }

        /// <summary>
        /// Completes a new dish row from its food, slip and session and inserts it with its tastes,
        /// avoided foods and cooking methods.
        /// </summary>
        internal static void InsertOrderFood(NpgsqlTransaction transaction, MealBusinessDataSet.Meal_OrderFoodsRow row, Guid captainsOrderId, Guid? ordererId, Guid? operatorId)
        {
            // The slip is read first. Its session and its CaptainsOrderId set the dish's
            // ArrangedTableId and the gratis rule.
            MealBusinessDataSet.Meal_CaptainsOrdersDataTable slip = Read<MealBusinessDataSet.Meal_CaptainsOrdersDataTable>(transaction,
                "select * from dbo.Meal_CaptainsOrders where Id = @p0", captainsOrderId);
            if (slip.Count == 0)
            {
                throw new Exception("没有找到点菜单！");
            }
            // A missing slip or food throws and rolls back the whole call. A missing food type
            // only leaves the type number and name empty.
            FoodDataSet.FoodsDataTable foods = Read<FoodDataSet.FoodsDataTable>(transaction, "select * from dbo.Foods where Id = @p0", row.FoodId);
            if (foods.Count == 0)
            {
                throw new Exception("没有找到菜品！");
            }
            FoodDataSet.FoodsRow food = foods[0];
            DataTable type = Read<DataTable>(transaction, "select FoodTypeNo, FoodTypeName from dbo.FoodTypes where Id = @p0", food.FoodTypeId);
            // The gratis flag comes from the base-info CaptainsOrders record the slip points to. A
            // missing record counts as not gratis.
            bool isGratis = Convert.ToBoolean(TableAdapterBase.Scalar(transaction, "select coalesce((select IsGratis from dbo.CaptainsOrders where Id = @p0), false)", slip[0].CaptainsOrderId));
            row.CaptainsOrderId = captainsOrderId;
            row.ArrangedTableId = slip[0].ArrangedTableId;
            row.FoodNo = food.FoodNo;
            row.FoodName = food.FoodName;
            row.FoodTypeId = food.FoodTypeId;
            row.FoodTypeNo = type.Rows.Count > 0 ? (string)type.Rows[0]["FoodTypeNo"] : string.Empty;
            row.FoodTypeName = type.Rows.Count > 0 ? (string)type.Rows[0]["FoodTypeName"] : string.Empty;
            // A SpecificationNo that is null, empty or "0" means the food's base specification.
            if (row.IsNull("SpecificationNo") || row.SpecificationNo == "0" || row.SpecificationNo == string.Empty)
            {
                row.SpecificationNo = "0";
                row.Specification = food.Specification;
            }
            else
            {
                // Any other number is parsed as int and looked up in FoodMultiSpecification. A
                // non-numeric value throws, and a missing entry falls back to the food's base
                // specification.
                object specification = TableAdapterBase.Scalar(transaction, "select Specification from dbo.FoodMultiSpecification where FoodId = @p0 and SptNo = @p1",
                    food.Id, int.Parse(row.SpecificationNo));
                row.Specification = specification == null ? food.Specification : (string)specification;
            }
            // A dish ordered without an id (the handheld's) gets one here.
            SetDefault(row, "Id", Guid.NewGuid());
            // These defaults fill only null columns, so values the caller set are kept, such as
            // the price and quantity from OrderAFood. A Discount of 100 means full price in the
            // charge formula below.
            SetDefault(row, "ApplicablePriceSpec", (byte)1);
            SetDefault(row, "Price", food.Price);
            SetDefault(row, "Quantity", 1m);
            SetDefault(row, "Discount", 100);
            SetDefault(row, "ClubPriceDis", 0m);
            SetDefault(row, "PricePromotionDis", 0m);
            SetDefault(row, "IsPromotion", false);
            SetDefault(row, "IsServing", false);
            SetDefault(row, "IsScoreExchange", false);
            SetDefault(row, "IsSuit", false);
            SetDefault(row, "Commission", 0m);
            SetDefault(row, "CountUnitQuantity", 0m);
            // Category, food flags and workflow flags are always overwritten. A new dish starts
            // unsubmitted, unserved, unprinted and not a return.
            row.OrderFoodCategory = isGratis ? (byte)EnumOrderFoodCategory.Gratis : (byte)EnumOrderFoodCategory.Food;
            row.IsDisableDiscount = food.IsDisableDiscount;
            row.IsBasis = food.IsBasis;
            row.IsConsignment = food.IsConsignment;
            row.IsSubmitted = false;
            row.IsServed = false;
            row.IsPrinted = false;
            row.IsReturnSale = false;
            // Dues4Food is price times quantity. Charge4Food first subtracts the per-unit club and
            // promotion discounts, then applies the percentage Discount, and is 0 on a gratis
            // slip. Both round to two places using Math.Round's default banker's rounding.
            // Example: price 38, club 0, promotion 3, quantity 2 and discount 90 give dues 76.00
            // and a charge of (38 - 0 - 3) x 2 x 90 / 100 = 63.00.
            row.Dues4Food = Math.Round(row.Price * row.Quantity, 2);
            row.Charge4Food = isGratis ? 0 : Math.Round((row.Price - row.ClubPriceDis - row.PricePromotionDis) * row.Quantity * row.Discount / 100, 2);
            // A null orderer or operator leaves whatever the row already holds.
            if (ordererId.HasValue)
            {
                row.OrdererId = ordererId.Value;
            }
            if (operatorId.HasValue)
            {
                row.OperatorId = operatorId.Value;
            }
            // Taken from the database's transaction start time, so every dish written in one Run
            // shares one order time.
            row.OrderDatetime = (DateTime)TableAdapterBase.Scalar(transaction, "select localtimestamp");
            // A positive SequenceNo from the caller is kept, such as a set-meal detail's
            // SortOrder. Otherwise the dish takes the slip's highest sequence plus one.
            if (row.IsNull("SequenceNo") || row.SequenceNo <= 0)
            {
                row.SequenceNo = Convert.ToInt32(TableAdapterBase.Scalar(transaction, "select coalesce(max(SequenceNo), 0) + 1 from dbo.Meal_OrderFoods where CaptainsOrderId = @p0", captainsOrderId));
            }
            // The row goes in before its lists, and the sold count moves last, by the dish's
            // quantity.
            TableAdapterBase.InsertRow(transaction, row, "Meal_OrderFoods");
            InsertLists(transaction, row);
            AddSale(transaction, captainsOrderId, row.FoodId, row.Quantity);
        }

        private static void SetDefault(DataRow row, string column, object value)
        {
            // Only a null column is filled; an explicit value stays, even 0 or false.
            if (row.IsNull(column))
            {
                row[column] = value;
            }
        }

        /// <summary>
        /// The dish's tastes, avoided foods and cooking methods, written afresh.
        /// </summary>
        private static void InsertLists(NpgsqlTransaction transaction, MealBusinessDataSet.Meal_OrderFoodsRow row)
        {
            // All three lists of the dish are deleted first, so the rows written below replace
            // them instead of adding to them.
            TableAdapterBase.Execute(transaction, "delete from dbo.Meal_Tastes where OrderFoodId = @p0", row.Id);
            TableAdapterBase.Execute(transaction, "delete from dbo.Meal_AvoidCertains where OrderFoodId = @p0", row.Id);
            TableAdapterBase.Execute(transaction, "delete from dbo.Meal_OrderFoodProductionMethods where OrderFoodId = @p0", row.Id);
            MealBusinessDataSet.Meal_TastesDataTable tastes = new MealBusinessDataSet.Meal_TastesDataTable();
            MealBusinessDataSet.Meal_AvoidCertainsDataTable avoids = new MealBusinessDataSet.Meal_AvoidCertainsDataTable();
            MealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable methods = new MealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable();
            // Copies take the dish's own Id and ArrangedTableId, so ArrangedTableId must be set on
            // the row before this runs. InsertOrderFood sets it from the slip.
            if (row.TasteList != null)
            {
                foreach (MealBusinessDataSet.Meal_TastesRow taste in row.TasteList)
                {
                    MealBusinessDataSet.Meal_TastesRow copy = tastes.NewMeal_TastesRow();
                    copy.ArrangedTableId = row.ArrangedTableId;
                    copy.OrderFoodId = row.Id;
                    copy.TasteId = taste.TasteId;
                    tastes.AddMeal_TastesRow(copy);
                }
            }
            if (row.AvoidCertainList != null)
            {
                foreach (MealBusinessDataSet.Meal_AvoidCertainsRow avoid in row.AvoidCertainList)
                {
                    MealBusinessDataSet.Meal_AvoidCertainsRow copy = avoids.NewMeal_AvoidCertainsRow();
                    copy.ArrangedTableId = row.ArrangedTableId;
                    copy.OrderFoodId = row.Id;
                    copy.AvoidCertainId = avoid.AvoidCertainId;
                    avoids.AddMeal_AvoidCertainsRow(copy);
                }
            }
            if (row.ProductionMethodList != null)
            {
                foreach (MealBusinessDataSet.Meal_OrderFoodProductionMethodsRow method in row.ProductionMethodList)
                {
                    // Cooking-method rows carry only the dish Id and the method Id.
                    methods.AddMeal_OrderFoodProductionMethodsRow(row.Id, method.ProductionMethodId);
                }
            }
            // A null list leaves its table empty here, so after the deletes above the dish ends
            // with none of that kind.
            InsertRows(transaction, tastes, "Meal_Tastes");
            InsertRows(transaction, avoids, "Meal_AvoidCertains");
            InsertRows(transaction, methods, "Meal_OrderFoodProductionMethods");
            // The row's lists are replaced with the copies just written, so they match what was
            // stored.
            row.TasteList = tastes;
            row.AvoidCertainList = avoids;
            row.ProductionMethodList = methods;
        }

        private static MealBusinessDataSet.Meal_OrderFoodsRow NewOrderFood(Guid foodId, Guid arrangedTableId, byte applicablePriceSpec, string specificationNo, decimal price,
            decimal quantity, MealBusinessBaseInfoDataSet.TastesRow[] tastes, MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow[] avoidCertainFoods,
            FoodDataSet.ProductionMethodsRow[] productionMethods, string comment, bool isServing)
        {
            // Each call makes the row in its own new table. Nothing is stored until
            // InsertOrderFood writes it.
            MealBusinessDataSet.Meal_OrderFoodsRow row = new MealBusinessDataSet.Meal_OrderFoodsDataTable().NewMeal_OrderFoodsRow();
            row.Id = Guid.NewGuid();
            row.FoodId = foodId;
            row.ApplicablePriceSpec = applicablePriceSpec;
            // An empty specification number becomes "0", the food's base specification.
            row.SpecificationNo = string.IsNullOrEmpty(specificationNo) ? "0" : specificationNo;
            row.Price = price;
            row.Quantity = quantity;
            row.Comment = comment;
            row.IsServing = isServing;
            MealBusinessDataSet.Meal_TastesDataTable tasteList = new MealBusinessDataSet.Meal_TastesDataTable();
            // A null array gives an empty list. Each taste and avoided food is linked to the new
            // dish Id and the given session; each cooking method is linked to the dish Id only.
            foreach (MealBusinessBaseInfoDataSet.TastesRow taste in tastes ?? new MealBusinessBaseInfoDataSet.TastesRow[0])
            {
                MealBusinessDataSet.Meal_TastesRow tasteRow = tasteList.NewMeal_TastesRow();
                tasteRow.ArrangedTableId = arrangedTableId;
                tasteRow.OrderFoodId = row.Id;
                tasteRow.TasteId = taste.Id;
                tasteList.AddMeal_TastesRow(tasteRow);
            }
            MealBusinessDataSet.Meal_AvoidCertainsDataTable avoidList = new MealBusinessDataSet.Meal_AvoidCertainsDataTable();
            foreach (MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow avoid in avoidCertainFoods ?? new MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow[0])
            {
                MealBusinessDataSet.Meal_AvoidCertainsRow avoidRow = avoidList.NewMeal_AvoidCertainsRow();
                avoidRow.ArrangedTableId = arrangedTableId;
                avoidRow.OrderFoodId = row.Id;
                avoidRow.AvoidCertainId = avoid.Id;
                avoidList.AddMeal_AvoidCertainsRow(avoidRow);
            }
            MealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable methodList = new MealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable();
            foreach (FoodDataSet.ProductionMethodsRow method in productionMethods ?? new FoodDataSet.ProductionMethodsRow[0])
            {
                methodList.AddMeal_OrderFoodProductionMethodsRow(row.Id, method.Id);
            }
            row.TasteList = tasteList;
            row.AvoidCertainList = avoidList;
            row.ProductionMethodList = methodList;
            return row;
        }

        /// <summary>
        /// A dish as the database holds it now, with its lists.
        /// </summary>
        private static MealBusinessDataSet.Meal_OrderFoodsRow GetAnOrderFood(Guid id)
        {
            MealBusinessDataSet.Meal_OrderFoodsDataTable table = new Meal_OrderFoodsTableAdapter().GetDataById(id);
            // Null when no dish has that Id. Every caller here runs this after Run has committed.
            return table.Count == 0 ? null : table[0];
        }

        public MealBusinessDataSet.Meal_OrderFoodsRow OrderAFood(Guid arrangedTableId, Guid captainsOrderId, Guid foodId, byte applicablePriceSpec, string specificationNo,
            decimal price, decimal quantity, MealBusinessBaseInfoDataSet.TastesRow[] tastes, MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow[] avoidCertainFoods,
            FoodDataSet.ProductionMethodsRow[] productionMethods, string comment, bool isServing, Guid ordererId, Guid operatorId,
            bool isPromotion, decimal pricePromotionDis, Guid pricePromotionId)
        {
            MealBusinessDataSet.Meal_OrderFoodsRow row = NewOrderFood(foodId, arrangedTableId, applicablePriceSpec, specificationNo, price, quantity,
                tastes, avoidCertainFoods, productionMethods, comment, isServing);
            // Promotion fields are set after NewOrderFood. An empty pricePromotionId leaves that
            // column null.
            row.IsPromotion = isPromotion;
            row.PricePromotionDis = pricePromotionDis;
            if (pricePromotionId != Guid.Empty)
            {
                row.PricePromotionId = pricePromotionId;
            }
            // InsertOrderFood fills in the rest of the row, then writes it and its lists in one
            // transaction.
            Run(transaction => InsertOrderFood(transaction, row, captainsOrderId, ordererId, operatorId));
            // The lists as written are copied from the in-memory row onto the row read back.
            MealBusinessDataSet.Meal_OrderFoodsRow result = GetAnOrderFood(row.Id);
            result.TasteList = row.TasteList;
            result.AvoidCertainList = row.AvoidCertainList;
            result.ProductionMethodList = row.ProductionMethodList;
            return result;
        }

        public MealBusinessDataSet.Meal_OrderFoodsDataTable OrderAFoodSet(MealBusinessDataSet.Meal_OrderFoodsRow orderFood, MealBusinessDataSet.Meal_TastesDataTable tastes,
            MealBusinessDataSet.Meal_AvoidCertainsDataTable avoidCertains, MealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable productionMethods)
        {
            // The given tables become the dish's lists before the write. InsertLists then replaces
            // the stored lists with copies of them.
            orderFood.TasteList = tastes;
            orderFood.AvoidCertainList = avoidCertains;
            orderFood.ProductionMethodList = productionMethods;
            Run(transaction =>
            {
                // UpdateOrderFood inserts the dish if it is new; otherwise it updates it and moves
                // the sold count by any change in quantity.
                UpdateOrderFood(transaction, orderFood);
                InsertLists(transaction, orderFood);
            });
            // Read after the commit, and each returned row gets the lists as written.
            MealBusinessDataSet.Meal_OrderFoodsDataTable result = new Meal_OrderFoodsTableAdapter().GetDataById(orderFood.Id);
            foreach (MealBusinessDataSet.Meal_OrderFoodsRow row in result)
            {
                row.TasteList = orderFood.TasteList;
                row.AvoidCertainList = orderFood.AvoidCertainList;
                row.ProductionMethodList = orderFood.ProductionMethodList;
            }
            return result;
        }

        /// <summary>
        /// Writes a changed dish; a new quantity moves the dish's sold-out count by the difference.
        /// </summary>
        private static void UpdateOrderFood(NpgsqlTransaction transaction, MealBusinessDataSet.Meal_OrderFoodsRow orderFood)
        {
            // The stored quantity before the change. ExecuteScalar gives null when no row matches,
            // which marks the dish as new.
            object old = TableAdapterBase.Scalar(transaction, "select Quantity from dbo.Meal_OrderFoods where Id = @p0", orderFood.Id);
            if (old == null)
            {
                // A new dish is inserted exactly as given, without the filling-in InsertOrderFood
                // does, and counts its full quantity.
                TableAdapterBase.InsertRow(transaction, orderFood, "Meal_OrderFoods");
                AddSale(transaction, orderFood.CaptainsOrderId, orderFood.FoodId, orderFood.Quantity);
                return;
            }
            TableAdapterBase.UpdateRow(transaction, orderFood, "Meal_OrderFoods");
            // Only the difference moves the count: 2 changed to 5 adds 3, and 5 changed to 1 adds
            // -4. Return rows are skipped, since ReturnAFood already counted them when it wrote
            // them.
            if ((decimal)old != orderFood.Quantity && !orderFood.IsReturnSale)
            {
                AddSale(transaction, orderFood.CaptainsOrderId, orderFood.FoodId, orderFood.Quantity - (decimal)old);
            }
        }

        public void UpdateMeal_OrderFoodsRow(MealBusinessDataSet.Meal_OrderFoodsRow orderFood)
        {
            Run(transaction => UpdateOrderFood(transaction, orderFood));
        }

        public void UpdateMeal_OrderFoodsRow(MealBusinessDataSet.Meal_OrderFoodsDataTable orderFoods)
        {
            Run(transaction =>
            {
                // All rows go through one transaction. Deleted rows are skipped, so this method
                // never deletes dishes.
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFood in orderFoods)
                {
                    if (orderFood.RowState != DataRowState.Deleted)
                    {
                        UpdateOrderFood(transaction, orderFood);
                    }
                }
            });
        }

        private static void DeleteOrderFood(NpgsqlTransaction transaction, MealBusinessDataSet.Meal_OrderFoodsRow orderFood)
        {
            // The dish's lists are removed before the dish, and then its quantity comes off the
            // sold count; a dish of 3 adds -3.
            TableAdapterBase.Execute(transaction, "delete from dbo.Meal_Tastes where OrderFoodId = @p0", orderFood.Id);
            TableAdapterBase.Execute(transaction, "delete from dbo.Meal_AvoidCertains where OrderFoodId = @p0", orderFood.Id);
            TableAdapterBase.Execute(transaction, "delete from dbo.Meal_OrderFoodProductionMethods where OrderFoodId = @p0", orderFood.Id);
            TableAdapterBase.Execute(transaction, "delete from dbo.Meal_OrderFoods where Id = @p0", orderFood.Id);
            AddSale(transaction, orderFood.CaptainsOrderId, orderFood.FoodId, -orderFood.Quantity);
        }

        /// <summary>
        /// Deletes a dish not yet sent to the kitchen (a sent one is returned instead).
        /// </summary>
        public void DeleteAFood(Guid orderFoodId, string employeeNo)
        {
            Run(transaction =>
            {
                // The dish is read inside the transaction. A missing or submitted dish throws
                // before anything is deleted.
                MealBusinessDataSet.Meal_OrderFoodsDataTable table = Read<MealBusinessDataSet.Meal_OrderFoodsDataTable>(transaction,
                    "select * from dbo.Meal_OrderFoods where Id = @p0", orderFoodId);
                if (table.Count == 0)
                {
                    throw new Exception("没有找到此菜！");
                }
                if (table[0].IsSubmitted)
                {
                    throw new Exception(table[0].FoodName + "已落单，不能删除，请退菜！");
                }
                DeleteOrderFood(transaction, table[0]);
            });
        }

        /// <summary>
        /// A return is a row of the returned quantity, negative, on the return slip, pointing at the
        /// dish (ReactOnId); no more than what is left of the dish may be returned.
        /// </summary>
        public MealBusinessDataSet.Meal_OrderFoodsRow ReturnAFood(Guid captainsOrderId, Guid orderFoodId, decimal quantity, int returnReasonId, Guid approverId, Guid ordererId, Guid operatorId)
        {
            // Holds the original dish and then the new return row. Only the return's Id is used
            // once the transaction ends.
            MealBusinessDataSet.Meal_OrderFoodsDataTable returned = new MealBusinessDataSet.Meal_OrderFoodsDataTable();
            Guid returnId = Guid.NewGuid();
            Run(transaction =>
            {
                TableAdapterBase.Fill(returned, transaction, "select * from dbo.Meal_OrderFoods where Id = @p0", orderFoodId);
                if (returned.Count == 0)
                {
                    throw new Exception("没有找到要退的菜！");
                }
                MealBusinessDataSet.Meal_OrderFoodsRow food = returned[0];
                // Earlier returns are stored with negative quantities, so adding their sum to the
                // ordered quantity gives what can still be returned. Example: 3 ordered and 1
                // returned before (-1) leaves 2; a request for 2 passes, while 2.5 or 0 throws.
                decimal left = food.Quantity + Convert.ToDecimal(TableAdapterBase.Scalar(transaction,
                    "select coalesce(sum(Quantity), 0) from dbo.Meal_OrderFoods where ReactOnId = @p0 and IsReturnSale", orderFoodId));
                if (quantity <= 0 || quantity > left)
                {
                    throw new Exception(string.Format("{0}最多可退{1}", food.FoodName, left.ToString("0.##")));
                }
                MealBusinessDataSet.Meal_OrderFoodsRow row = returned.NewMeal_OrderFoodsRow();
                // The return starts as a copy of every column of the dish, then gets its own Id,
                // its slip and its session. The session comes from the return slip, not from the
                // dish.
                row.ItemArray = food.ItemArray;
                row.Id = returnId;
                row.CaptainsOrderId = captainsOrderId;
                row.ArrangedTableId = (Guid)TableAdapterBase.Scalar(transaction, "select ArrangedTableId from dbo.Meal_CaptainsOrders where Id = @p0", captainsOrderId);
                // The quantity is negative, so dues and charge come out negative too. Example:
                // price 20, quantity -1, no club or promotion amount and discount 100 give -20.00
                // each. A category other than Food is charged 0.
                row.Quantity = -quantity;
                row.Dues4Food = Math.Round(row.Price * row.Quantity, 2);
                row.Charge4Food = row.OrderFoodCategory == (byte)EnumOrderFoodCategory.Food
                    ? Math.Round((row.Price - row.ClubPriceDis - row.PricePromotionDis) * row.Quantity * row.Discount / 100, 2) : 0;
                row.IsReturnSale = true;
                row.ReactOnId = food.Id;
                row.ReturnReasonId = returnReasonId;
                row.ApproverId = approverId;
                row.OrdererId = ordererId;
                row.OperatorId = operatorId;
                // A return is written as already submitted but not printed, with the transaction's
                // time and the next sequence number on its slip.
                row.IsSubmitted = true;
                row.IsPrinted = false;
                row.OrderDatetime = (DateTime)TableAdapterBase.Scalar(transaction, "select localtimestamp");
                row.SequenceNo = Convert.ToInt32(TableAdapterBase.Scalar(transaction, "select coalesce(max(SequenceNo), 0) + 1 from dbo.Meal_OrderFoods where CaptainsOrderId = @p0", captainsOrderId));
                returned.AddMeal_OrderFoodsRow(row);
                TableAdapterBase.InsertRow(transaction, row, "Meal_OrderFoods");
                // The negative quantity takes the returned portions off the sold count.
                AddSale(transaction, captainsOrderId, row.FoodId, row.Quantity);
            });
            // Read back after the commit by the Id fixed before Run.
            return GetAnOrderFood(returnId);
        }

        public void SubmitOrderFoods(IList<MealBusinessDataSet.Meal_OrderFoodsRow> orderFoods)
        {
            Run(transaction =>
            {
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFood in orderFoods)
                {
                    // Each row is written as given, so the caller sets IsSubmitted and any other
                    // flags, and the sold count is not touched. A failure on any row keeps none of
                    // them.
                    TableAdapterBase.UpdateRow(transaction, orderFood, "Meal_OrderFoods");
                }
            });
        }

        private static void InsertSuit(NpgsqlTransaction transaction, MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow suit)
        {
            // A set-meal record with no discount gets 100, the same full-price value dishes use.
            if (suit.IsNull("Discount"))
            {
                suit.Discount = 100;
            }
            TableAdapterBase.InsertRow(transaction, suit, "Meal_CaptainsOrders4Suits");
        }

        public MealBusinessDataSet.Meal_CaptainsOrdersRow OrderFoods4CaptainsOrder(MealBusinessDataSet.Meal_CaptainsOrdersRow captainsOrder, IList<MealBusinessDataSet.Meal_OrderFoodsRow> orderFoods,
            Guid ordererId, Guid operatorId, MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow suit)
        {
            Run(transaction =>
            {
                // The slip keeps the caller's Id. A null number or PDA number falls back to the
                // automatic numbering.
                InsertCaptainsOrder(transaction, captainsOrder.Id, captainsOrder.ArrangedTableId, captainsOrder.CaptainsOrderId,
                    captainsOrder.IsNoNull() ? null : captainsOrder.No, captainsOrder.IsPDANoNull() ? null : captainsOrder.PDANo, ordererId, operatorId);
                if (suit != null)
                {
                    // The set-meal record is linked to this slip and written before its dishes.
                    suit.CaptainsOrderId = captainsOrder.Id;
                    InsertSuit(transaction, suit);
                }
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFood in orderFoods)
                {
                    // With a set meal, every dish is marked as a set-meal detail; without one,
                    // they go in as plain dishes.
                    if (suit != null)
                    {
                        orderFood.IsSuit = true;
                        orderFood.IsSuitDetail = true;
                    }
                    InsertOrderFood(transaction, orderFood, captainsOrder.Id, ordererId, operatorId);
                }
            });
            // Read back after the commit through DBCaptainsOrder.
            return new DBCaptainsOrder().GetAMeal_CaptainsOrderById(captainsOrder.Id);
        }

        /// <summary>
        /// The set meal's dishes as ordered: each detail's quantity, times the number of set meals
        /// where the detail goes with it.
        /// </summary>
        private static void InsertSuitFoods(NpgsqlTransaction transaction, Guid captainsOrderId, Guid arrangedTableId, MealBusinessBaseInfoDataSet.SuitsRow suit, int quantity,
            byte applicablePriceSpec, Guid ordererId, Guid operatorId, bool isPromotion, Guid pricePromotionId)
        {
            // Details already on the suit row are used as they are; otherwise they are loaded by
            // the suit's Id.
            MealBusinessBaseInfoDataSet.SuitDetailsDataTable details = suit.SuitDetails ?? new Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters.SuitDetailsTableAdapter().GetDataBySuitId(suit.Id);
            foreach (MealBusinessBaseInfoDataSet.SuitDetailsRow detail in details)
            {
                // Detail quantities follow the number of set meals only when
                // IsChangeBySuitQuantity is set. Example: a detail of 2 in 3 set meals gives 6,
                // while a fixed detail stays 2. Each detail takes its own price and specification,
                // no tastes or comment, and IsServing set.
                MealBusinessDataSet.Meal_OrderFoodsRow row = NewOrderFood(detail.FoodId, arrangedTableId, applicablePriceSpec, detail.SpecificationNo.ToString(), detail.Price,
                    detail.IsChangeBySuitQuantity ? detail.Quantity * quantity : detail.Quantity, null, null, null, null, true);
                row.IsSuit = true;
                row.IsSuitDetail = true;
                // The detail's SortOrder becomes the dish's sequence, which InsertOrderFood keeps
                // when it is positive. PricePromotionDis is not set here, so it defaults to 0.
                row.SequenceNo = detail.SortOrder;
                row.IsPromotion = isPromotion;
                if (isPromotion && pricePromotionId != Guid.Empty)
                {
                    row.PricePromotionId = pricePromotionId;
                }
                InsertOrderFood(transaction, row, captainsOrderId, ordererId, operatorId);
            }
        }

        public MealBusinessDataSet.Meal_CaptainsOrdersRow AddSuitCaptainsOrder(Guid arrangedTableId, Guid captainsOrderId, int numberOfGuests, decimal price4Suit, EnumSuitPriceType suitPriceType,
            Guid ordererId, Guid operatorId, int quantity, MealBusinessBaseInfoDataSet.SuitsRow suit, byte suitType, bool isPromotion, decimal pricePromotionDis, Guid pricePromotionId)
        {
            Guid id = Guid.NewGuid();
            Run(transaction =>
            {
                // The slip is numbered automatically, and its Id was made before Run for the
                // read-back.
                InsertCaptainsOrder(transaction, id, arrangedTableId, captainsOrderId, null, null, ordererId, operatorId);
                MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow suitRow = new MealBusinessDataSet.Meal_CaptainsOrders4SuitsDataTable().NewMeal_CaptainsOrders4SuitsRow();
                suitRow.Id = Guid.NewGuid();
                suitRow.CaptainsOrderId = id;
                // A set meal from the list gives its Id and name. Without one, the name is built
                // from the guest count and price4Suit times quantity rounded to two places, and no
                // dishes are added. Example: 4 guests at 188 for 2 set meals put 4 and 376 in the
                // name.
                if (suit != null)
                {
                    suitRow.SuitId = suit.Id;
                    suitRow.SuitName = suit.SuitName;
                }
                else
                {
                    suitRow.SuitName = numberOfGuests + "人" + decimal.Round(price4Suit * quantity, 2) + "元套餐";
                }
                suitRow.NumberOfGuests = numberOfGuests;
                suitRow.Quantity = quantity;
                suitRow.Price4Suit = price4Suit;
                suitRow.PriceType = (byte)suitPriceType;
                suitRow.IsPromotion = isPromotion;
                suitRow.PricePromotionDis = pricePromotionDis;
                if (pricePromotionId != Guid.Empty)
                {
                    suitRow.PricePromotionId = pricePromotionId;
                }
                InsertSuit(transaction, suitRow);
                if (suit != null)
                {
                    // Set-meal dishes made here always use price spec 1.
                    InsertSuitFoods(transaction, id, arrangedTableId, suit, quantity, 1, ordererId, operatorId, isPromotion, pricePromotionId);
                }
            });
            return new DBCaptainsOrder().GetAMeal_CaptainsOrderById(id);
        }

        public void SuitOrderUpdate(MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow suit)
        {
            Run(transaction => TableAdapterBase.UpdateRow(transaction, suit, "Meal_CaptainsOrders4Suits"));
        }

        public void UpdateMeal_CaptainsOrder(MealBusinessDataSet.Meal_CaptainsOrdersRow captainsOrder)
        {
            Run(transaction => TableAdapterBase.UpdateRow(transaction, captainsOrder, "Meal_CaptainsOrders"));
        }

        /// <summary>
        /// Puts the set meal's dishes on the slip in place of those there (none of which is sent to
        /// the kitchen yet) and names the slip's set meal after it.
        /// </summary>
        public MealBusinessDataSet.Meal_OrderFoodsDataTable UpdateSuitFoods(Guid captainsOrderId, MealBusinessBaseInfoDataSet.SuitsRow suit, int quantity, byte applicablePriceSpec,
            bool isSuitPriceFixed, Guid ordererId, Guid operatorId, bool isPromotion, decimal pricePromotionDis, Guid pricePromotionId)
        {
            Run(transaction =>
            {
                // Existing dishes are removed one by one. A submitted one throws, and the rollback
                // restores any dishes removed before it, together with their sold counts.
                MealBusinessDataSet.Meal_OrderFoodsDataTable old = Read<MealBusinessDataSet.Meal_OrderFoodsDataTable>(transaction,
                    "select * from dbo.Meal_OrderFoods where CaptainsOrderId = @p0", captainsOrderId);
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow row in old)
                {
                    if (row.IsSubmitted)
                    {
                        throw new Exception("当前套餐单据中有菜例已落单，不允许再选择套餐");
                    }
                    DeleteOrderFood(transaction, row);
                }
                // The session comes from the slip and is used for the new dishes' lists.
                Guid arrangedTableId = (Guid)TableAdapterBase.Scalar(transaction, "select ArrangedTableId from dbo.Meal_CaptainsOrders where Id = @p0", captainsOrderId);
                // Price4Suit changes to the suit's price only when isSuitPriceFixed is true;
                // otherwise the stored price stays. An empty pricePromotionId is written as null,
                // and only this slip's set-meal record is updated.
                TableAdapterBase.Execute(transaction, "update dbo.Meal_CaptainsOrders4Suits set SuitId = @p1, SuitName = @p2, Quantity = @p3, IsPromotion = @p4, PricePromotionDis = @p5, "
                    + "PricePromotionId = @p6, Price4Suit = case when @p7 then @p8 else Price4Suit end where CaptainsOrderId = @p0",
                    captainsOrderId, suit.Id, suit.SuitName, quantity, isPromotion, pricePromotionDis, pricePromotionId == Guid.Empty ? (object)null : pricePromotionId,
                    isSuitPriceFixed, suit.Price);
                InsertSuitFoods(transaction, captainsOrderId, arrangedTableId, suit, quantity, applicablePriceSpec, ordererId, operatorId, isPromotion, pricePromotionId);
            });
            // Returns all dishes of the slip as stored after the commit.
            return new Meal_OrderFoodsTableAdapter().GetFoodsByCaptainsOrderId(captainsOrderId);
        }

        public MealBusinessDataSet.Meal_OrderFoodsDataTable OrderSuitFoods(Guid captainsOrderId, IList<MealBusinessDataSet.Meal_OrderFoodsRow> orderFoods, Guid ordererId, Guid operatorId)
        {
            MealBusinessDataSet.Meal_OrderFoodsDataTable result = new MealBusinessDataSet.Meal_OrderFoodsDataTable();
            Run(transaction =>
            {
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFood in orderFoods)
                {
                    // Every dish is marked as a set-meal detail, then filled in and written by
                    // InsertOrderFood.
                    orderFood.IsSuit = true;
                    orderFood.IsSuitDetail = true;
                    InsertOrderFood(transaction, orderFood, captainsOrderId, ordererId, operatorId);
                }
            });
            // After the commit each dish is read back and merged into one table; a dish that isn't
            // found adds nothing.
            foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFood in orderFoods)
            {
                result.Merge(new Meal_OrderFoodsTableAdapter().GetDataById(orderFood.Id));
            }
            return result;
        }

        /// <summary>
        /// Swaps the dish (not yet sent to the kitchen) for another food at the price given; its
        /// quantity, slip and options stay.
        /// </summary>
        public MealBusinessDataSet.Meal_OrderFoodsDataTable ChangeAFood(Guid orderFoodId, MealBusinessDataSet.V_Foods4OrderRow newFood, decimal price)
        {
            Run(transaction =>
            {
                MealBusinessDataSet.Meal_OrderFoodsDataTable table = Read<MealBusinessDataSet.Meal_OrderFoodsDataTable>(transaction,
                    "select * from dbo.Meal_OrderFoods where Id = @p0", orderFoodId);
                if (table.Count == 0)
                {
                    throw new Exception("没有找到菜例");
                }
                MealBusinessDataSet.Meal_OrderFoodsRow row = table[0];
                if (row.IsSubmitted)
                {
                    throw new Exception("菜例已落单，不能调菜");
                }
                // The old food's sold count is taken back before the row changes, and the new
                // food's is added afterwards, each by the same quantity. Example: 2 of food A
                // changed to B gives A -2 and B +2.
                AddSale(transaction, row.CaptainsOrderId, row.FoodId, -row.Quantity);
                row.FoodId = newFood.Id;
                row.FoodNo = newFood.FoodNo;
                row.FoodName = newFood.FoodName;
                row.FoodTypeId = newFood.FoodTypeId;
                row.FoodTypeNo = newFood.FoodTypeNo;
                row.FoodTypeName = newFood.FoodTypeName;
                row.Specification = newFood.Specification;
                // The new food goes in at its base specification.
                row.SpecificationNo = "0";
                row.IsDisableDiscount = newFood.IsDisableDiscount;
                row.IsBasis = newFood.IsBasis;
                row.IsConsignment = newFood.IsConsignment;
                row.Price = price;
                // Dues and charge are worked out again from the new price, using the dish's own
                // club, promotion and percentage discounts. A category other than Food is charged
                // 0.
                row.Dues4Food = Math.Round(row.Price * row.Quantity, 2);
                row.Charge4Food = row.OrderFoodCategory == (byte)EnumOrderFoodCategory.Food
                    ? Math.Round((row.Price - row.ClubPriceDis - row.PricePromotionDis) * row.Quantity * row.Discount / 100, 2) : 0;
                TableAdapterBase.UpdateRow(transaction, row, "Meal_OrderFoods");
                AddSale(transaction, row.CaptainsOrderId, row.FoodId, row.Quantity);
            });
            return new Meal_OrderFoodsTableAdapter().GetDataById(orderFoodId);
        }

        private static bool SetBillValue(string column, Guid billId, object value)
        {
            int count = 0;
            // The column name becomes part of the SQL text while the value is bound as @p1. Each
            // Update method here passes a fixed name. The result is false when no bill has that
            // Id.
            Run(transaction => count = TableAdapterBase.Execute(transaction, "update dbo.Meal_Bills set " + column + " = @p1 where Id = @p0", billId, value));
            return count > 0;
        }

        public bool UpdateBill(Guid billId, decimal charge4Room)
        {
            return SetBillValue("Charge4Room", billId, charge4Room);
        }

        public bool UpdateConsumeValue(Guid billId, decimal consumeValue)
        {
            return SetBillValue("ConsumeValue", billId, consumeValue);
        }

        public bool UpdateConsumeDiscountValue(Guid billId, decimal consumeDiscountValue)
        {
            return SetBillValue("ConsumeDiscountValue", billId, consumeDiscountValue);
        }

        public bool UpdateConsumeClubDis(Guid billId, decimal consumeClubDis)
        {
            return SetBillValue("ConsumeClubDis", billId, consumeClubDis);
        }

        public bool UpdateFoodClubDis(Guid billId, decimal foodClubDis)
        {
            return SetBillValue("FoodClubDis", billId, foodClubDis);
        }

        public bool UpdateScoreExchangeFoodAmount(Guid billId, decimal scoreExchangeFoodAmount)
        {
            return SetBillValue("ScoreExchangeFoodAmount", billId, scoreExchangeFoodAmount);
        }

        public bool UpdateScoreCompensateAmount(Guid billId, decimal scoreCompensateAmount)
        {
            return SetBillValue("ScoreCompensateAmount", billId, scoreCompensateAmount);
        }

        public int DeleteScoreCompensateByBillId(Guid billId)
        {
            return new ScoreCompensateTableAdapter().DeleteByBillId(billId);
        }

        public MealBusinessDataSet.ScoreCompensateDataTable GetScoreCompensateByBillId(Guid billId)
        {
            return new ScoreCompensateTableAdapter().GetDataByBillId(billId);
        }

        /// <summary>
        /// The bill's figures, its discount per dish type, the checkout's payment lines (those not
        /// paid yet; paid once the operator settles) and the changed dishes.
        /// </summary>
        private static void WriteBill(NpgsqlTransaction transaction, MealBusinessDataSet.Meal_BillsRow bill, MealBusinessDataSet.Meal_OrderFoodsDataTable modifiedOrderFoods, Guid? operatorId)
        {
            // Writes the bill row, then replaces its per-type discounts: every stored one is
            // deleted and the bill's live settings are inserted with new Ids.
            TableAdapterBase.UpdateRow(transaction, bill, "Meal_Bills");
            TableAdapterBase.Execute(transaction, "delete from dbo.Meal_FoodDiscountSetting where BillId = @p0", bill.Id);
            foreach (MealBusinessDataSet.Meal_FoodDiscountSettingRow setting in bill.FoodDiscountSetting)
            {
                if (setting.RowState != DataRowState.Deleted)
                {
                    TableAdapterBase.Execute(transaction, "insert into dbo.Meal_FoodDiscountSetting (Id, BillId, FoodTypeId, Discount) values (@p0, @p1, @p2, @p3)",
                        Guid.NewGuid(), bill.Id, setting.FoodTypeId, setting.Discount);
                }
            }
            // Only unpaid lines are deleted and written again. Lines already paid stay as stored,
            // part payments included.
            TableAdapterBase.Execute(transaction, "delete from dbo.Meal_PaymentList where BillId = @p0 and not IsPayed", bill.Id);
            foreach (MealBusinessDataSet.Meal_PaymentListRow payment in bill.PaymentList)
            {
                if (payment.RowState != DataRowState.Deleted)
                {
                    // Every line written here is a full-checkout line. With an operator (CheckOut)
                    // it is marked paid at the transaction's time; without one (SaveBill) it stays
                    // unpaid and is replaced at the next save.
                    payment.IsPartPay = false;
                    if (operatorId.HasValue)
                    {
                        payment.IsPayed = true;
                        payment.OperatorId = operatorId.Value;
                        payment.PayDatetime = (DateTime)TableAdapterBase.Scalar(transaction, "select localtimestamp");
                    }
                    TableAdapterBase.InsertRow(transaction, payment, "Meal_PaymentList");
                }
            }
            // Changed dishes go through UpdateOrderFood, so quantity changes move the sold counts
            // as well.
            if (modifiedOrderFoods != null)
            {
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFood in modifiedOrderFoods)
                {
                    if (orderFood.RowState != DataRowState.Deleted)
                    {
                        UpdateOrderFood(transaction, orderFood);
                    }
                }
            }
        }

        public void SaveBill(MealBusinessDataSet.Meal_BillsRow bill, MealBusinessDataSet.Meal_OrderFoodsDataTable modifiedOrderFoods)
        {
            // No operator is passed, so payment lines are saved unpaid and the bill stays open.
            Run(transaction => WriteBill(transaction, bill, modifiedOrderFoods, null));
        }

        /// <summary>
        /// Takes the member card's lines (payment method 5) off the card's balance; a card without
        /// enough on it refuses the payment.
        /// </summary>
        private static void PayByClubCard(NpgsqlTransaction transaction, MealBusinessDataSet.Meal_BillsRow bill, MealBusinessDataSet.Meal_PaymentListDataTable payments)
        {
            foreach (MealBusinessDataSet.Meal_PaymentListRow payment in payments)
            {
                // Deleted lines, other payment methods and zero amounts are skipped.
                if (payment.RowState == DataRowState.Deleted || payment.PaymentMethodId != (int)Obneza.Common.EnumPaymentMethods.ClubCard || payment.PayAmount == 0)
                {
                    continue;
                }
                // The line's own card number is used first, then the bill's.
                string cardNo = !payment.IsCardNoNull() ? payment.CardNo : bill.IsClubCardNoNull() ? null : bill.ClubCardNo;
                // The conditional update matches only when the balance covers the amount, so the
                // balance never goes below zero. No match throws and rolls back the whole payment.
                // Example: a balance of 100 and a line of 80 leave 20, while a line of 120 changes
                // nothing and throws. A null card number matches no card and throws in the same
                // way.
                if (TableAdapterBase.Execute(transaction, "update dbo.ClubCards set Balance = Balance - @p1 where ClubCardNo = @p0 and Balance >= @p1", cardNo, payment.PayAmount) == 0)
                {
                    throw new Exception("会员卡" + cardNo + "余额不足！");
                }
            }
        }

        /// <summary>
        /// Closes the bill's table sessions (and those of the bills checked out with it): settled,
        /// or free at once when the tables are cleared at checkout; their links (联台) end.
        /// </summary>
        private static void CloseTables(NpgsqlTransaction transaction, IEnumerable<Guid> billIds)
        {
            // The setting is read once. It counts as true when it equals "True" in any case; a
            // missing setting counts as false, so sessions are left settled rather than free.
            short status = string.Equals(Convert.ToString(TableAdapterBase.Scalar(transaction,
                "select ParamValue from dbo.Meal_EnvironmentSettings where ParamCode = 'IsClearupTableAfterCheckout'")), bool.TrueString, StringComparison.OrdinalIgnoreCase)
                ? (short)EnumDiningTableStatus.Free : (short)EnumDiningTableStatus.Settle;
            foreach (Guid billId in billIds)
            {
                // Links are removed before the status update because both statements find the
                // bill's sessions by status 2, which the update then changes.
                TableAdapterBase.Execute(transaction, "delete from dbo.CombinedTables where PrimaryDiningTableId in (select DiningTableId from dbo.Meal_ArrangedTables where BillId = @p0 and Status = 2) "
                    + "or CombinedDiningTableId in (select DiningTableId from dbo.Meal_ArrangedTables where BillId = @p0 and Status = 2)", billId);
                TableAdapterBase.Execute(transaction, "update dbo.Meal_ArrangedTables set Status = @p1 where BillId = @p0 and Status = 2", billId, status);
            }
        }

        private static void CheckOut(NpgsqlTransaction transaction, MealBusinessDataSet.Meal_BillsRow bill, MealBusinessDataSet.Meal_OrderFoodsDataTable modifiedOrderFoods,
            decimal? score, Guid operatorId)
        {
            // The flag is read from the database, so a bill checked out earlier throws instead of
            // being paid a second time.
            if (Convert.ToBoolean(TableAdapterBase.Scalar(transaction, "select IsCheckedOut from dbo.Meal_Bills where Id = @p0", bill.Id)))
            {
                throw new Exception("账单已结账！");
            }
            // The in-memory row gets its checkout fields before WriteBill writes it: the paid time
            // (the transaction's start), the operator, and a balance serial number drawn in this
            // transaction.
            bill.IsCheckedOut = true;
            bill.PayDatetime = (DateTime)TableAdapterBase.Scalar(transaction, "select localtimestamp");
            bill.OperatorId = operatorId;
            bill.BalanceSerialNo = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_BillsTableAdapter.NewBalanceSerialNo(transaction, bill.BusinessDate);
            if (score.HasValue)
            {
                bill.Score = score.Value;
            }
            // Member card balances are taken first, so a shortfall throws before the bill is
            // written.
            PayByClubCard(transaction, bill, bill.PaymentList);
            WriteBill(transaction, bill, modifiedOrderFoods, operatorId);
            // Points are added only for a non-zero score on a bill with a member card. They are
            // logged with the bill's number, or an empty string when it has none.
            if (score.HasValue && score.Value != 0 && !bill.IsClubCardNoNull())
            {
                TableAdapterBase.Execute(transaction, "update dbo.ClubCards set Score = Score + @p1 where ClubCardNo = @p0", bill.ClubCardNo, score.Value);
                TableAdapterBase.Execute(transaction, "insert into dbo.ClubCardScoreLogs (Id, ClubCardNo, BillNo, Score, Reason, LogTime) values (gen_random_uuid(), @p0, @p1, @p2, '消费积分', localtimestamp)",
                    bill.ClubCardNo, bill.IsNoNull() ? string.Empty : bill.No, score.Value);
            }
            // The paying bill is always closed. With a combined checkout, each other linked
            // session's bill is marked checked out once, with the same time and operator.
            List<Guid> billIds = new List<Guid> { bill.Id };
            if (bill.IsCombinedCheckOut && bill.OtherCombinedArrangedTablesRows != null)
            {
                foreach (MealBusinessDataSet.Meal_ArrangedTablesRow other in bill.OtherCombinedArrangedTablesRows)
                {
                    if (!other.IsBillIdNull() && !billIds.Contains(other.BillId))
                    {
                        billIds.Add(other.BillId);
                        TableAdapterBase.Execute(transaction, "update dbo.Meal_Bills set IsCheckedOut = true, PayDatetime = @p1, OperatorId = @p2 where Id = @p0",
                            other.BillId, bill.PayDatetime, operatorId);
                    }
                }
            }
            // Tables are closed last, for every bill gathered above.
            CloseTables(transaction, billIds);
        }

        public void PayBill(MealBusinessDataSet.Meal_BillsRow bill, DateTime businessDate, MealBusinessBaseInfoDataSet.BussinessHoursRow businessHour,
            MealBusinessDataSet.Meal_OrderFoodsDataTable modifiedOrderFoods, decimal? score, Guid operatorId, string cashierCounterNo, string hotelId,
            string icCardPwd, string icCardReader, int icCardPort, string checkData4IcCard, string dataWriteInICCard, decimal useClubCardMoney, string clubCardPassword)
        {
            Run(transaction => CheckOut(transaction, bill, modifiedOrderFoods, score, operatorId));
            // AcceptChanges runs only after the commit, so a failed payment leaves the row's
            // changes pending.
            bill.AcceptChanges();
        }

        private static void ChargeToRoom(NpgsqlTransaction transaction, Guid billId, string roomNo, Guid registrationGuestId, Guid masterFolioId, string chargeReceiptNo,
            int chargeId, decimal amount, string description, string reference, bool isGroup, bool isPartPay, Guid operatorId)
        {
            // The room charge is written in the same transaction as the checkout or part payment,
            // so both are kept or neither. The amount is taken as given, not from the bill.
            TableAdapterBase.Execute(transaction, "insert into dbo.Meal_RoomCharges (Id, BillId, RoomNo, RegistrationGuestId, MasterFolioId, ChargeReceiptNo, ChargeId, Amount, "
                + "Description, Reference, IsGroup, IsPartPay, OperatorId, ChargeDatetime) values (gen_random_uuid(), @p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, localtimestamp)",
                billId, roomNo, registrationGuestId, masterFolioId, chargeReceiptNo, chargeId, amount, description, reference, isGroup, isPartPay, operatorId);
        }

        public void PayBill4ChargeToRoom(MealBusinessDataSet.Meal_BillsRow bill, DateTime businessDate, MealBusinessBaseInfoDataSet.BussinessHoursRow businessHour,
            MealBusinessDataSet.Meal_OrderFoodsDataTable modifiedOrderFoods, decimal? score, Guid operatorId, string cashierCounterNo,
            string roomNo, Guid registrationGuestId, Guid masterFolioId, string chargeReceiptNo, int chargeId, decimal amount, string description, string reference, bool isGroup,
            string hotelId, string icCardPwd, string icCardReader, int icCardPort, string checkData4IcCard, string dataWriteInICCard, decimal useClubCardMoney, string clubCardPassword)
        {
            Run(transaction =>
            {
                CheckOut(transaction, bill, modifiedOrderFoods, score, operatorId);
                // isPartPay false marks this as the room charge of a full checkout.
                ChargeToRoom(transaction, bill.Id, roomNo, registrationGuestId, masterFolioId, chargeReceiptNo, chargeId, amount, description, reference, isGroup, false, operatorId);
            });
            bill.AcceptChanges();
        }

        /// <summary>
        /// Pays part of the bill now: the checkout's lines become paid lines (IsPartPay, IsPayed).
        /// </summary>
        private static void PayPart(NpgsqlTransaction transaction, MealBusinessDataSet.Meal_BillsRow bill, Guid operatorId)
        {
            // Member card amounts are taken first, as in a full checkout.
            PayByClubCard(transaction, bill, bill.PaymentList);
            DateTime now = (DateTime)TableAdapterBase.Scalar(transaction, "select localtimestamp");
            foreach (MealBusinessDataSet.Meal_PaymentListRow payment in bill.PaymentList)
            {
                // Each non-zero line replaces any stored row with its Id and becomes a paid part
                // payment. Zero-amount lines are neither written nor removed.
                if (payment.RowState != DataRowState.Deleted && payment.PayAmount != 0)
                {
                    TableAdapterBase.Execute(transaction, "delete from dbo.Meal_PaymentList where Id = @p0", payment.Id);
                    payment.IsPartPay = true;
                    payment.IsPayed = true;
                    payment.PayDatetime = now;
                    payment.OperatorId = operatorId;
                    TableAdapterBase.InsertRow(transaction, payment, "Meal_PaymentList");
                }
            }
            // The bill is only flagged as part paid. It stays open, and its tables keep their
            // status.
            TableAdapterBase.Execute(transaction, "update dbo.Meal_Bills set IsPartPay = true where Id = @p0", bill.Id);
        }

        private static void AfterPartPay(MealBusinessDataSet.Meal_BillsRow bill)
        {
            // In memory, the paid lines are cleared so the next payment starts empty, and
            // PayedList is set to null.
            bill.IsPartPay = true;
            bill.PaymentList.Clear();
            bill.PayedList = null;
        }

        public void PayPartAmount(MealBusinessDataSet.Meal_BillsRow bill, Guid operatorId, string cashierCounterNo, string hotelId,
            string icCardPwd, string icCardReader, int icCardPort, string checkData4IcCard, string dataWriteInICCard, decimal useClubCardMoney)
        {
            Run(transaction => PayPart(transaction, bill, operatorId));
            // AfterPartPay runs only when the transaction has committed.
            AfterPartPay(bill);
        }

        public void PayPartAmount4ChargeToRoom(MealBusinessDataSet.Meal_BillsRow bill, Guid operatorId, string cashierCounterNo,
            string roomNo, Guid registrationGuestId, Guid masterFolioId, string chargeReceiptNo, int chargeId, decimal amount, string description, string reference, bool isGroup,
            string hotelId, string icCardPwd, string icCardReader, int icCardPort, string checkData4IcCard, string dataWriteInICCard, decimal useClubCardMoney)
        {
            Run(transaction =>
            {
                PayPart(transaction, bill, operatorId);
                // Here the room charge is flagged as a part payment.
                ChargeToRoom(transaction, bill.Id, roomNo, registrationGuestId, masterFolioId, chargeReceiptNo, chargeId, amount, description, reference, isGroup, true, operatorId);
            });
            AfterPartPay(bill);
        }

        /// <summary>
        /// The consumption slip's number (消费单号): the number of the session's bill.
        /// </summary>
        public string GetSerialNoByArrangedTableId(Guid arrangedTableId)
        {
            return new Meal_BillsTableAdapter().GetNoByArrangedTableId(arrangedTableId);
        }

        /// <summary>
        /// Reads the bill afresh into the row, with its payment lines and discounts.
        /// </summary>
        public void RetrieveBill(MealBusinessDataSet.Meal_BillsRow bill)
        {
            // If the bill is no longer found, the row is left as it was.
            MealBusinessDataSet.Meal_BillsRow fresh = GetABill(bill.Id);
            if (fresh == null)
            {
                return;
            }
            // All columns are copied and then accepted, so the row counts as unchanged. The cached
            // lists are set to null and keep nothing from before.
            bill.ItemArray = fresh.ItemArray;
            bill.AcceptChanges();
            bill.PaymentList = null;
            bill.PayedList = null;
            bill.FoodDiscountSetting = null;
        }
    }
}
