/*
 * Reads and writes the dining module's rows (order slips, ordered dishes, set meals, bills, table
 * sessions, deposits, prices and table groups) through the query helpers inherited from
 * TableAdapterBase: GetData fills a typed table, Scalar returns one value, Execute runs a
 * statement and Update saves a changed table under a table name. Each adapter holds no state of
 * its own, so its methods can be called in any order. Values go in as @p0, @p1 and so on, in
 * argument order. A session can have other sessions merged into it through PrimaryArrangedTableId,
 * and several queries pull those in with the session. Order slips are returned with their dishes
 * and set meal already attached.
 */
using System;

namespace Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters
{
    /// <summary>
    /// Order slips (Meal_CaptainsOrders). Its two fetch methods pass their result through
    /// WithFoods, so every returned slip carries its dishes and set meal.
    /// </summary>
    public class Meal_CaptainsOrdersTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The session's slips with those of the sessions merged into it, each with its dishes and
        /// set meal as they are now.
        /// </summary>
        public MealBusinessDataSet.Meal_CaptainsOrdersDataTable GetDataByArrangedTableId(Guid arrangedTableId)
        {
            // The subquery adds the slips of every session whose PrimaryArrangedTableId is this
            // id. All slips are sorted together by OrderDatetime, so merged slips interleave by
            // time and are not grouped by session.
            return WithFoods(GetData<MealBusinessDataSet.Meal_CaptainsOrdersDataTable>("select * from dbo.Meal_CaptainsOrders where ArrangedTableId = @p0 "
                + "or ArrangedTableId in (select Id from dbo.Meal_ArrangedTables where PrimaryArrangedTableId = @p0) order by OrderDatetime", arrangedTableId));
        }

        public MealBusinessDataSet.Meal_CaptainsOrdersDataTable GetDataById(Guid id)
        {
            // Goes through WithFoods as well, so an unknown id gives an empty table and no further
            // queries.
            return WithFoods(GetData<MealBusinessDataSet.Meal_CaptainsOrdersDataTable>("select * from dbo.Meal_CaptainsOrders where Id = @p0", id));
        }

        /// <summary>
        /// Runs two more queries for each slip, so the cost grows with the number of slips.
        /// OrderFoods gets every dish of the slip. CaptainsOrders4Suit gets the first set-meal row,
        /// or null when the slip has none; any further set-meal rows of the same slip are dropped.
        /// The same table object is returned, changed in place.
        /// </summary>
        private static MealBusinessDataSet.Meal_CaptainsOrdersDataTable WithFoods(MealBusinessDataSet.Meal_CaptainsOrdersDataTable slips)
        {
            foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow slip in slips)
            {
                slip.OrderFoods = new Meal_OrderFoodsTableAdapter().GetFoodsByCaptainsOrderId(slip.Id);
                MealBusinessDataSet.Meal_CaptainsOrders4SuitsDataTable suits = new Meal_CaptainsOrders4SuitsTableAdapter().GetDataByCaptainsOrderId(slip.Id);
                slip.CaptainsOrders4Suit = suits.Count > 0 ? suits[0] : null;
            }
            return slips;
        }

        public int CountByOrdererAndSequenceNo(Guid arrangedTableId, Guid ordererId, string sequenceNo)
        {
            // All three values must match. For example, a count above 0 tells the caller that this
            // orderer already has a slip with this sequence number in this session. Merged
            // sessions are not looked at.
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_CaptainsOrders where ArrangedTableId = @p0 and OrdererId = @p1 and SequenceNo = @p2",
                arrangedTableId, ordererId, sequenceNo));
        }

        /// <summary>
        /// The EmployeeNo or EmployeeName (returnColumn) of the employee who took the table's
        /// first slip.
        /// </summary>
        public string GetFirstOrderer(Guid arrangedTableId, string returnColumn)
        {
            // Any returnColumn other than exactly "EmployeeName", null included, selects
            // EmployeeNo, so only those two columns can end up in the query text. Only this
            // session's slips are searched, not those of sessions merged into it, and the one with
            // the earliest OrderDatetime wins.
            return (string)Scalar("select e." + (returnColumn == "EmployeeName" ? "EmployeeName" : "EmployeeNo")
                + " from dbo.Meal_CaptainsOrders c join dbo.Employees e on e.Id = c.OrdererId where c.ArrangedTableId = @p0 order by c.OrderDatetime limit 1", arrangedTableId);
        }

        public int Update(MealBusinessDataSet.Meal_CaptainsOrdersDataTable table)
        {
            // Saves the rows changed in the table under the Meal_CaptainsOrders name, and returns
            // the count that the base Update reports.
            return Update(table, "Meal_CaptainsOrders");
        }

        /// <summary>
        /// The slips of the business date with the handheld's sequence number.
        /// </summary>
        public int CountByPDANo(DateTime businessDate, string PDANo)
        {
            // The business date comes from the slip's session, not from the slip. The time of day
            // is dropped with .Date, so any moment of the day gives the same count.
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_CaptainsOrders c join dbo.Meal_ArrangedTables a on a.Id = c.ArrangedTableId "
                + "where a.BusinessDate = @p0 and c.PDANo = @p1", businessDate.Date, PDANo));
        }
    }

    /// <summary>
    /// Ordered dishes (Meal_OrderFoods). Its queries cover kitchen state, returns, reservations,
    /// sums and the table a dish belongs to.
    /// </summary>
    public class Meal_OrderFoodsTableAdapter : TableAdapterBase
    {
        public MealBusinessDataSet.Meal_OrderFoodsDataTable GetFoodsByCaptainsOrderId(Guid captainsOrderId)
        {
            // Sorted by SequenceNo first, so OrderDatetime only decides between dishes that share
            // a sequence number.
            return GetData<MealBusinessDataSet.Meal_OrderFoodsDataTable>("select * from dbo.Meal_OrderFoods where CaptainsOrderId = @p0 order by SequenceNo, OrderDatetime", captainsOrderId);
        }

        /// <summary>
        /// The session's (and the sessions merged into it) dishes sent to the kitchen and not made
        /// yet.
        /// </summary>
        public MealBusinessDataSet.Meal_OrderFoodsDataTable GetSubmitAndNotComplete(Guid arrangedTableId)
        {
            // The inner join drops any dish that has no KitchenFoods row. A dish stays only while
            // its kitchen row is not complete and has more ordered than returned. For example, 3
            // ordered and 1 returned is kept, while 3 ordered and 3 returned is dropped. Return
            // rows themselves are excluded by "not o.IsReturnSale".
            return GetData<MealBusinessDataSet.Meal_OrderFoodsDataTable>("select o.* from dbo.Meal_OrderFoods o join dbo.KitchenFoods k on k.OrderFoodId = o.Id "
                + "where o.ArrangedTableId in (select Id from dbo.Meal_ArrangedTables where PrimaryArrangedTableId = @p0 or Id = @p0) and o.IsSubmitted and not o.IsReturnSale "
                + "and not k.IsComplete and k.OrderQuantity > k.ReturnQuantity order by o.OrderDatetime", arrangedTableId);
        }

        /// <summary>
        /// The session's dishes sent to the kitchen and not started yet (起菜).
        /// </summary>
        public MealBusinessDataSet.Meal_OrderFoodsDataTable GetSubmitAndNotServing(Guid arrangedTableId)
        {
            // Unlike GetSubmitAndNotComplete, this uses "not exists", so a submitted dish with no
            // kitchen row is still included. A dish is dropped as soon as either its own IsServing
            // flag or any of its kitchen rows' IsServing flag is set.
            return GetData<MealBusinessDataSet.Meal_OrderFoodsDataTable>("select o.* from dbo.Meal_OrderFoods o "
                + "where o.ArrangedTableId in (select Id from dbo.Meal_ArrangedTables where PrimaryArrangedTableId = @p0 or Id = @p0) and o.IsSubmitted and not o.IsReturnSale "
                + "and not o.IsServing and not exists (select 1 from dbo.KitchenFoods k where k.OrderFoodId = o.Id and k.IsServing) order by o.OrderDatetime", arrangedTableId);
        }

        /// <summary>
        /// The returns of a dish.
        /// </summary>
        public MealBusinessDataSet.Meal_OrderFoodsDataTable GetReturnFoodsByReactOnId(Guid reactOnId)
        {
            // Return rows point back to the dish they return through ReactOnId, so a dish returned
            // in two steps gives two rows, oldest first.
            return GetData<MealBusinessDataSet.Meal_OrderFoodsDataTable>("select * from dbo.Meal_OrderFoods where ReactOnId = @p0 and IsReturnSale order by OrderDatetime", reactOnId);
        }

        public MealBusinessDataSet.Meal_OrderFoodsDataTable GetReturnFoodsByCaptainsOrderId(Guid captainsOrderId)
        {
            // Only return rows are listed here, unlike GetFoodsByCaptainsOrderId, which lists
            // every dish of the slip.
            return GetData<MealBusinessDataSet.Meal_OrderFoodsDataTable>("select * from dbo.Meal_OrderFoods where CaptainsOrderId = @p0 and IsReturnSale order by OrderDatetime", captainsOrderId);
        }

        /// <summary>
        /// A reservation's dishes as dishes to order (the food's name, number, type and size).
        /// </summary>
        public MealBusinessDataSet.Meal_OrderFoodsDataTable GetReservedFoods(Guid reservedOrderId)
        {
            // Each row's Id is the reservation line's Id, not a new ordered-dish id. Both
            // Dues4Food and Charge4Food are set to quantity times price rounded to 2 places, for
            // example 3 × 12.333 = 36.999 becomes 37.00. OrderDatetime is the database's local
            // time when the query runs, not when the dish was reserved.
            return GetData<MealBusinessDataSet.Meal_OrderFoodsDataTable>("select r.Id, r.FoodId, f.FoodTypeId, f.FoodNo, f.FoodName, t.FoodTypeNo, t.FoodTypeName, f.Specification, "
                + "r.Quantity, r.Price, round(r.Quantity * r.Price, 2) as Dues4Food, round(r.Quantity * r.Price, 2) as Charge4Food, localtimestamp as OrderDatetime "
                + "from dbo.Reserved_OrderFoods r join dbo.Foods f on f.Id = r.FoodId join dbo.FoodTypes t on t.Id = f.FoodTypeId where r.ReservedOrderId = @p0 order by f.FoodNo", reservedOrderId);
        }

        /// <summary>
        /// What the dishes ordered in the dining area in the period come to.
        /// </summary>
        public decimal SumDuesByArea(DateTime businessDate, int businessHourId, string diningAreaId)
        {
            // An empty or null diningAreaId becomes "%", and since the area id is cast to text,
            // that matches every area. Any other value must equal the area id's text form. A
            // period with no dishes gives 0 through coalesce rather than null.
            return Convert.ToDecimal(Scalar("select coalesce(sum(o.Dues4Food), 0) from dbo.Meal_OrderFoods o join dbo.Meal_ArrangedTables a on a.Id = o.ArrangedTableId "
                + "join dbo.DiningTables t on t.Id = a.DiningTableId where a.BusinessDate = @p0 and a.BusinessHourId = @p1 and cast(t.DiningAreaId as text) like @p2",
                businessDate.Date, businessHourId, string.IsNullOrEmpty(diningAreaId) ? "%" : diningAreaId));
        }

        /// <summary>
        /// What the bill's consignment (or other) dishes are charged; the returns counted only
        /// with all.
        /// </summary>
        public decimal SumConsignment(Guid billId, bool isConsignment, bool all)
        {
            // When all is true, the "@p2 or" test passes for every row, so return rows are summed
            // together with sales. When all is false, only rows that are not returns are added. A
            // bill with no matching dishes gives 0.
            return Convert.ToDecimal(Scalar("select coalesce(sum(o.Charge4Food), 0) from dbo.Meal_OrderFoods o join dbo.Meal_ArrangedTables a on a.Id = o.ArrangedTableId "
                + "where a.BillId = @p0 and o.IsConsignment = @p1 and (@p2 or not o.IsReturnSale)", billId, isConsignment, all));
        }

        /// <summary>
        /// The card whose points paid dishes of the table's open session; null when none did.
        /// </summary>
        public object GetScoreExchangeCardNo(Guid diningTableId)
        {
            // Only sessions with Status 2 on this table are searched. "limit 1" returns a single
            // card number even when several cards paid, with no order given, so which one comes
            // back is not fixed.
            return Scalar("select c.ClubCardNo from dbo.Meal_ScoreExchangeFood e join dbo.ClubCards c on c.Id = e.ClubCardId join dbo.Meal_OrderFoods o on o.Id = e.OrderFoodId "
                + "join dbo.Meal_ArrangedTables a on a.Id = o.ArrangedTableId where a.DiningTableId = @p0 and a.Status = 2 limit 1", diningTableId);
        }

        public int CountAll()
        {
            // Counts every ordered-dish row in the database, return rows included.
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_OrderFoods"));
        }

        public MealBusinessDataSet.Meal_OrderFoodsDataTable GetDataById(Guid id)
        {
            // An unknown id gives an empty table, not null.
            return GetData<MealBusinessDataSet.Meal_OrderFoodsDataTable>("select * from dbo.Meal_OrderFoods where Id = @p0", id);
        }

        /// <summary>
        /// The table the ordered dish was ordered at; null when there is no such dish.
        /// </summary>
        public Guid? GetDiningTableId(Guid id)
        {
            // The dish's session supplies the table.
            return (Guid?)Scalar("select a.DiningTableId from dbo.Meal_OrderFoods o join dbo.Meal_ArrangedTables a on a.Id = o.ArrangedTableId where o.Id = @p0", id);
        }

        /// <summary>
        /// How many earlier sessions the ordered dish's table had on the same business date
        /// (the table was opened again).
        /// </summary>
        public int CountEarlierSessions(Guid id)
        {
            // Each earlier session e must be on the same table, have an earlier ArrangeDatetime,
            // and have a bill whose BusinessDate equals that of this session's bill. The count is
            // one row per such session. For example, a dish in the table's third session that day
            // gives 2. The date comparison uses the bills' dates, not the sessions'.
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_OrderFoods o join dbo.Meal_ArrangedTables a on a.Id = o.ArrangedTableId join dbo.Meal_Bills b on b.Id = a.BillId "
                + "join dbo.Meal_ArrangedTables e on e.DiningTableId = a.DiningTableId and e.ArrangeDatetime < a.ArrangeDatetime join dbo.Meal_Bills eb on eb.Id = e.BillId and eb.BusinessDate = b.BusinessDate "
                + "where o.Id = @p0", id));
        }
    }
}

namespace Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters
{
    public class V_Foods4OrderTableAdapter : TableAdapterBase
    {
        public MealBusinessDataSet.V_Foods4OrderDataTable GetData()
        {
            // Every row of the V_Foods4Order view, sorted by FoodNo, with no area filter.
            return GetData<MealBusinessDataSet.V_Foods4OrderDataTable>("select * from dbo.V_Foods4Order order by FoodNo");
        }

        /// <summary>
        /// The dishes orderable in the area: all but those set as not valid there.
        /// </summary>
        public MealBusinessDataSet.V_Foods4OrderDataTable GetDataByAreaId(Guid areaId)
        {
            // A food with no FoodRegions row for this area is still orderable. Only a row that
            // sets IsValid to false for the area removes the food.
            return GetData<MealBusinessDataSet.V_Foods4OrderDataTable>("select * from dbo.V_Foods4Order where Id not in "
                + "(select FoodId from dbo.FoodRegions where RegionId = @p0 and not IsValid) order by FoodNo", areaId);
        }
    }

    /// <summary>
    /// Set meals on a slip. Both fetch methods share the Select prefix, so every row they return
    /// carries SuitProfitRate.
    /// </summary>
    public class Meal_CaptainsOrders4SuitsTableAdapter : TableAdapterBase
    {
        public MealBusinessDataSet.Meal_CaptainsOrders4SuitsDataTable GetDataByCaptainsOrderId(Guid captainsOrderId)
        {
            // Select ends with a space, which is why the where clause can be appended to it
            // directly.
            return GetData<MealBusinessDataSet.Meal_CaptainsOrders4SuitsDataTable>(Select + "where s.CaptainsOrderId = @p0", captainsOrderId);
        }

        /// <summary>
        /// Every column, and the set meal's profit rate: what it sells for less what its dishes
        /// cost (their cost prices), over what it sells for.
        /// </summary>
        private const string Select = "select s.*, case when s.Price4Suit * s.Quantity = 0 then 0 else round((s.Price4Suit * s.Quantity - coalesce((select sum(o.Quantity * x.CostPrice) "
            + "from dbo.Meal_OrderFoods o join dbo.FoodsExpandAttribute x on x.FoodId = o.FoodId where o.CaptainsOrderId = s.CaptainsOrderId), 0)) / (s.Price4Suit * s.Quantity), 4) end as SuitProfitRate "
            + "from dbo.Meal_CaptainsOrders4Suits s ";

        public MealBusinessDataSet.Meal_CaptainsOrders4SuitsDataTable GetDataById(Guid id)
        {
            // Same column set and profit rate as GetDataByCaptainsOrderId, picked by the set-meal
            // row's own Id.
            return GetData<MealBusinessDataSet.Meal_CaptainsOrders4SuitsDataTable>(Select + "where s.Id = @p0", id);
        }

        public int UpdateDiscount(Guid id, int discount)
        {
            // Writes only Discount on that one row. The return value is the number of rows
            // changed, so 0 means the id was not found.
            return Execute("update dbo.Meal_CaptainsOrders4Suits set Discount = @p1 where Id = @p0", id, discount);
        }

        public int UpdateClubPriceDis(Guid id, decimal clubPriceDis)
        {
            // Writes only ClubPriceDis. It returns 0 when there is no row with that id.
            return Execute("update dbo.Meal_CaptainsOrders4Suits set ClubPriceDis = @p1 where Id = @p0", id, clubPriceDis);
        }

        public int UpdatePricePromotionDis(Guid id, decimal pricePromotionDis, Guid pricePromotionId)
        {
            // Writes the amount and the promotion id together in one statement, so both are
            // changed at once.
            return Execute("update dbo.Meal_CaptainsOrders4Suits set PricePromotionDis = @p1, PricePromotionId = @p2 where Id = @p0", id, pricePromotionDis, pricePromotionId);
        }
    }

    /// <summary>
    /// Bills (Meal_Bills). It covers lookups, counts, invoice fields and print counters.
    /// </summary>
    public class Meal_BillsTableAdapter : TableAdapterBase
    {
        public MealBusinessDataSet.Meal_BillsDataTable GetDataById(Guid id)
        {
            return GetData<MealBusinessDataSet.Meal_BillsDataTable>("select * from dbo.Meal_Bills where Id = @p0", id);
        }

        public string GetNoByArrangedTableId(Guid arrangedTableId)
        {
            // The bill is reached through the session's BillId. When the session is not found, no
            // value comes back, and the cast passes that on.
            return (string)Scalar("select b.No from dbo.Meal_Bills b join dbo.Meal_ArrangedTables a on a.BillId = b.Id where a.Id = @p0", arrangedTableId);
        }

        public int Update(MealBusinessDataSet.Meal_BillsDataTable table)
        {
            // Saves the changed bill rows under the Meal_Bills name.
            return Update(table, "Meal_Bills");
        }

        public int CountNotCarriedOver()
        {
            // Counts the bills whose IsCarryover flag is false.
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_Bills where not IsCarryover"));
        }

        public int CountAll()
        {
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_Bills"));
        }

        public int UpdateInvoice(Guid billId, bool isInvoiced, string invoiceNo, decimal invoiceAmount)
        {
            // Sets all three invoice fields in one statement, so they are written together even
            // when isInvoiced is false.
            return Execute("update dbo.Meal_Bills set IsInvoiced = @p1, InvoiceNo = @p2, InvoiceAmount = @p3 where Id = @p0", billId, isInvoiced, invoiceNo, invoiceAmount);
        }

        public Guid? GetIdByNo(string no)
        {
            // Finds a bill by its No. When no bill has that number, no value comes back, and the
            // cast to Guid? passes that on.
            return (Guid?)Scalar("select Id from dbo.Meal_Bills where No = @p0", no);
        }

        /// <summary>
        /// The charge items of the bill's tables (DiningTablesChargeItems).
        /// </summary>
        public int CountChargeItems(Guid billId)
        {
            // Charge items are matched by dining table, not by session. A table with two sessions
            // on the same bill has its items counted once for each session.
            return Convert.ToInt32(Scalar("select count(*) from dbo.DiningTablesChargeItems d join dbo.Meal_ArrangedTables a on a.DiningTableId = d.DiningTableId where a.BillId = @p0", billId));
        }

        /// <summary>
        /// The timed-consumption states of the bill's sessions (the running ones only with notStopped).
        /// </summary>
        public int CountTimeStates(Guid billId, bool notStopped)
        {
            // When notStopped is false, "not @p1" is true, so every state row of the bill's
            // sessions is counted. When it is true, only rows that are the last state and not
            // stopped are counted.
            return Convert.ToInt32(Scalar("select count(*) from dbo.ArrangedTableState s join dbo.Meal_ArrangedTables a on a.Id = s.ArrangedTableId "
                + "where a.BillId = @p0 and (not @p1 or (s.IsLastState and not s.IsStopTime))", billId, notStopped));
        }

        /// <summary>
        /// Counts a print of the bill: a checkout bill (PayBillPrintCount) or a check (PrintTimes).
        /// </summary>
        public int IncreasePrintTimes(Guid billId, bool isPayBill)
        {
            // The column is raised inside the database, not set from a value read earlier, so two
            // prints made at the same time both get counted.
            return Execute(isPayBill ? "update dbo.Meal_Bills set PayBillPrintCount = PayBillPrintCount + 1 where Id = @p0"
                : "update dbo.Meal_Bills set PrintTimes = PrintTimes + 1 where Id = @p0", billId);
        }
    }

    /// <summary>
    /// Table sessions (Meal_ArrangedTables). It finds sessions by id, table, status, bill, merge,
    /// reservation and period.
    /// </summary>
    public class Meal_ArrangedTablesTableAdapter : TableAdapterBase
    {
        public MealBusinessDataSet.Meal_ArrangedTablesRow GetARow(Guid id)
        {
            MealBusinessDataSet.Meal_ArrangedTablesDataTable table = GetData<MealBusinessDataSet.Meal_ArrangedTablesDataTable>("select * from dbo.Meal_ArrangedTables where Id = @p0", id);
            // Turns "no row" into null, so callers test for null instead of checking an empty
            // table.
            return table.Count == 0 ? null : table[0];
        }

        /// <summary>
        /// The table's session now: open or settled and not cleared, the latest.
        /// </summary>
        public MealBusinessDataSet.Meal_ArrangedTablesRow GetCurrentByDiningTableId(Guid diningTableId)
        {
            // "order by Status" puts a Status 2 session before a Status 8 one. Only within the
            // same status does the latest ArrangeDatetime decide. A table with neither status
            // gives null.
            MealBusinessDataSet.Meal_ArrangedTablesDataTable table = GetData<MealBusinessDataSet.Meal_ArrangedTablesDataTable>(
                "select * from dbo.Meal_ArrangedTables where DiningTableId = @p0 and Status in (2, 8) order by Status, ArrangeDatetime desc limit 1", diningTableId);
            return table.Count == 0 ? null : table[0];
        }

        public MealBusinessDataSet.Meal_ArrangedTablesDataTable GetDataByStatus(short status)
        {
            // All sessions with that status across every table and date, oldest first.
            return GetData<MealBusinessDataSet.Meal_ArrangedTablesDataTable>("select * from dbo.Meal_ArrangedTables where Status = @p0 order by ArrangeDatetime", status);
        }

        public MealBusinessDataSet.Meal_ArrangedTablesDataTable GetDataByBillId(Guid billId)
        {
            return GetData<MealBusinessDataSet.Meal_ArrangedTablesDataTable>("select * from dbo.Meal_ArrangedTables where BillId = @p0 order by ArrangeDatetime", billId);
        }

        public MealBusinessDataSet.Meal_ArrangedTablesDataTable GetDataByPrimaryArrangedTableId(Guid primaryArrangedTableId)
        {
            // Lists the sessions merged into the given one. The primary session itself is left
            // out, since its own PrimaryArrangedTableId is not its id.
            return GetData<MealBusinessDataSet.Meal_ArrangedTablesDataTable>("select * from dbo.Meal_ArrangedTables where PrimaryArrangedTableId = @p0 order by ArrangeDatetime", primaryArrangedTableId);
        }

        public MealBusinessDataSet.Meal_ArrangedTablesDataTable GetDataByAssociatedOrderId(Guid associatedOrderId)
        {
            return GetData<MealBusinessDataSet.Meal_ArrangedTablesDataTable>("select * from dbo.Meal_ArrangedTables where AssociatedOrderId = @p0 order by ArrangeDatetime", associatedOrderId);
        }

        public MealBusinessDataSet.Meal_ArrangedTablesDataTable GetDataByDiningTableAndAssociatedOrder(Guid diningTableId, Guid associatedOrderId)
        {
            // Newest first, so row 0 is the latest session of this table for the reservation.
            return GetData<MealBusinessDataSet.Meal_ArrangedTablesDataTable>("select * from dbo.Meal_ArrangedTables where DiningTableId = @p0 and AssociatedOrderId = @p1 order by ArrangeDatetime desc", diningTableId, associatedOrderId);
        }

        public MealBusinessDataSet.Meal_ArrangedTablesDataTable GetDataByDiningTableStatusAndPeriod(Guid diningTableId, short status, DateTime businessDate, int businessHourId)
        {
            // Only the date part of businessDate is compared. Rows are newest first, so row 0 is
            // the latest matching session.
            return GetData<MealBusinessDataSet.Meal_ArrangedTablesDataTable>("select * from dbo.Meal_ArrangedTables where DiningTableId = @p0 and Status = @p1 and BusinessDate = @p2 "
                + "and BusinessHourId = @p3 order by ArrangeDatetime desc", diningTableId, status, businessDate.Date, businessHourId);
        }

        public int Update(MealBusinessDataSet.Meal_ArrangedTablesDataTable table)
        {
            // Saves the changed session rows under the Meal_ArrangedTables name.
            return Update(table, "Meal_ArrangedTables");
        }

        /// <summary>
        /// The reservations from today on that hold the second table and are not the first
        /// table's session's reservation.
        /// </summary>
        public int CountOtherReservations(Guid primaryTableId, Guid combineTableId)
        {
            // "is distinct from" also compares nulls. When the first table has no Status 2
            // session, the subquery yields null. In that case every reservation on the second
            // table with a non-null AssociatedOrderId is counted, and those with a null one are
            // not. Only reservations dated today or later, by the database's current_date, are
            // counted.
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_ArrangedTables r where r.DiningTableId = @p1 and r.Status = 4 and r.BusinessDate >= current_date "
                + "and r.AssociatedOrderId is distinct from (select a.AssociatedOrderId from dbo.Meal_ArrangedTables a where a.DiningTableId = @p0 and a.Status = 2 limit 1)",
                primaryTableId, combineTableId));
        }
    }

    public class Meal_TastesTableAdapter : TableAdapterBase
    {
        public MealBusinessDataSet.Meal_TastesDataTable GetDataByOrderFoodId(Guid orderFoodId)
        {
            // Tastes attached to one ordered dish.
            return GetData<MealBusinessDataSet.Meal_TastesDataTable>("select * from dbo.Meal_Tastes where OrderFoodId = @p0", orderFoodId);
        }

        /// <summary>
        /// The tastes set for the whole table session (not for one dish).
        /// </summary>
        public MealBusinessDataSet.Meal_TastesDataTable GetDataByArrangedTableId(Guid arrangedTableId)
        {
            // "OrderFoodId is null" keeps out the tastes tied to single dishes of the same
            // session.
            return GetData<MealBusinessDataSet.Meal_TastesDataTable>("select * from dbo.Meal_Tastes where ArrangedTableId = @p0 and OrderFoodId is null", arrangedTableId);
        }
    }

    public class Meal_AvoidCertainsTableAdapter : TableAdapterBase
    {
        public MealBusinessDataSet.Meal_AvoidCertainsDataTable GetDataByOrderFoodId(Guid orderFoodId)
        {
            // Avoidance notes attached to one ordered dish.
            return GetData<MealBusinessDataSet.Meal_AvoidCertainsDataTable>("select * from dbo.Meal_AvoidCertains where OrderFoodId = @p0", orderFoodId);
        }

        public MealBusinessDataSet.Meal_AvoidCertainsDataTable GetDataByArrangedTableId(Guid arrangedTableId)
        {
            // As with tastes, only rows with no OrderFoodId are returned, so notes on single
            // dishes are left out.
            return GetData<MealBusinessDataSet.Meal_AvoidCertainsDataTable>("select * from dbo.Meal_AvoidCertains where ArrangedTableId = @p0 and OrderFoodId is null", arrangedTableId);
        }
    }

    public class Meal_OrderFoodProductionMethodsTableAdapter : TableAdapterBase
    {
        public MealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable GetDataByOrderFoodId(Guid orderFoodId)
        {
            // Production methods chosen for one ordered dish, in no set order.
            return GetData<MealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable>("select * from dbo.Meal_OrderFoodProductionMethods where OrderFoodId = @p0", orderFoodId);
        }
    }

    public class Meal_PaymentListTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The bill's paid lines (part payments, isPartPay) or its checkout's lines not paid yet.
        /// </summary>
        public MealBusinessDataSet.Meal_PaymentListDataTable GetDataByBillId(Guid billId, bool isPartPay)
        {
            // isPartPay is compared straight against IsPayed. True returns the paid lines and
            // false returns the unpaid ones, oldest PayDatetime first.
            return GetData<MealBusinessDataSet.Meal_PaymentListDataTable>("select * from dbo.Meal_PaymentList where BillId = @p0 and IsPayed = @p1 order by PayDatetime", billId, isPartPay);
        }
    }

    public class Meal_FoodDiscountSettingTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The discount promotions' rates per dish type on the day.
        /// </summary>
        public MealBusinessDataSet.Meal_FoodDiscountSettingDataTable GetPromotionDiscount(DateTime queryDateTime)
        {
            // Only promotions that are not inactive, and whose BeginDate to EndDate range includes
            // the day (both ends included), give rows. The time of queryDateTime is dropped, so
            // any hour of the day gives the same rates.
            return GetData<MealBusinessDataSet.Meal_FoodDiscountSettingDataTable>("select d.Id, cast('00000000-0000-0000-0000-000000000000' as uuid) as BillId, d.FoodTypeId, d.Discount "
                + "from dbo.Meal_PromotionDetails4Discounts d join dbo.Meal_Promotion4Discounts p on p.Id = d.Promotion4DiscountsId "
                + "where not p.IsInActive and @p0 between p.BeginDate and p.EndDate", queryDateTime.Date);
        }

        public MealBusinessDataSet.Meal_FoodDiscountSettingDataTable GetDataByBillId(Guid billId)
        {
            // Reads the discount settings already stored for one bill.
            return GetData<MealBusinessDataSet.Meal_FoodDiscountSettingDataTable>("select * from dbo.Meal_FoodDiscountSetting where BillId = @p0", billId);
        }
    }

    public class ScoreCompensateTableAdapter : TableAdapterBase
    {
        public MealBusinessDataSet.ScoreCompensateDataTable GetDataByBillId(Guid billId)
        {
            // Rows for the bill, oldest OperateDatetime first.
            return GetData<MealBusinessDataSet.ScoreCompensateDataTable>("select * from dbo.ScoreCompensate where BillId = @p0 order by OperateDatetime", billId);
        }

        public int DeleteByBillId(Guid billId)
        {
            // Removes every row of the bill at once and returns how many were deleted.
            return Execute("delete from dbo.ScoreCompensate where BillId = @p0", billId);
        }
    }

    /// <summary>
    /// Deposits (MealDeposit). They are found by bill, by reservation, or by reservation or
    /// session.
    /// </summary>
    public class MealDepositTableAdapter : TableAdapterBase
    {
        public MealBusinessDataSet.MealDepositDataTable GetDataByBillId(Guid billId)
        {
            return GetData<MealBusinessDataSet.MealDepositDataTable>("select * from dbo.MealDeposit where BillId = @p0 order by DepositDatetime", billId);
        }

        public MealBusinessDataSet.MealDepositDataTable GetDataByReservedOrderId(Guid reservedOrderId)
        {
            return GetData<MealBusinessDataSet.MealDepositDataTable>("select * from dbo.MealDeposit where ReservedOrderId = @p0 order by DepositDatetime", reservedOrderId);
        }

        public MealBusinessDataSet.MealDepositDataTable GetDataByReservedOrderOrArrangedTable(Guid reservedOrderId, Guid arrangedTableId)
        {
            // Either match is enough. A deposit tied to the reservation, the session, or both,
            // appears once, sorted by DepositDatetime.
            return GetData<MealBusinessDataSet.MealDepositDataTable>("select * from dbo.MealDeposit where ReservedOrderId = @p0 or ArrangedTableId = @p1 order by DepositDatetime",
                reservedOrderId, arrangedTableId);
        }

        public int Update(MealBusinessDataSet.MealDepositDataTable table)
        {
            // Saves the changed deposit rows under the MealDeposit name.
            return Update(table, "MealDeposit");
        }
    }

    public class ClubPriceFoodsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The dishes' member prices of the card type: its price type's price (Price2 to Price5).
        /// </summary>
        public MealBusinessDataSet.ClubPriceFoodsDataTable GetFoods(Guid clubCardTypeId)
        {
            // The cross join with a single card-type row gives one row per active food. A type
            // that is missing, or whose MealClubPriceType is outside 1 to 4, gives an empty table.
            // The types map 1 to Price2, 2 to Price3, 3 to Price4, and 4 (the else branch) to
            // Price5. SpecificationNo is always 0.
            return GetData<MealBusinessDataSet.ClubPriceFoodsDataTable>("select f.Id as foodid, 0 as SpecificationNo, "
                + "case t.MealClubPriceType when 1 then f.Price2 when 2 then f.Price3 when 3 then f.Price4 else f.Price5 end as Price "
                + "from dbo.Foods f cross join dbo.ClubCardTypes t where t.Id = @p0 and t.MealClubPriceType between 1 and 4 and not f.IsInActive", clubCardTypeId);
        }

        /// <summary>
        /// The set meals' member prices of the card type: a set meal has one price for all.
        /// </summary>
        public MealBusinessDataSet.ClubPriceFoodsDataTable GetSuits(Guid clubCardTypeId)
        {
            // The same card-type check as GetFoods decides whether any rows come back. Once it
            // passes, every active set meal is listed at its own Price, whatever the price type.
            return GetData<MealBusinessDataSet.ClubPriceFoodsDataTable>("select s.Id as foodid, 0 as SpecificationNo, s.Price from dbo.Suits s cross join dbo.ClubCardTypes t "
                + "where t.Id = @p0 and t.MealClubPriceType between 1 and 4 and not s.IsInActive", clubCardTypeId);
        }

        public int GetFoodExchangeScores(Guid foodId)
        {
            // The outer coalesce turns both an unknown food id and a null ExchangeScores into 0.
            return Convert.ToInt32(Scalar("select coalesce((select ExchangeScores from dbo.Foods where Id = @p0), 0)", foodId));
        }

        public int GetSuitExchangeScores(Guid suitId)
        {
            // Returns 0 for an unknown set meal or one with no ExchangeScores.
            return Convert.ToInt32(Scalar("select coalesce((select ExchangeScores from dbo.Suits where Id = @p0), 0)", suitId));
        }
    }

    public class Meal_ufnGetPromotionFoodsTableAdapter : TableAdapterBase
    {
        public MealBusinessDataSet.Meal_ufnGetPromotionFoodsDataTable GetData(DateTime dateTime)
        {
            // The full dateTime, time of day included, goes to the database function. Unlike most
            // methods here, it is not cut to .Date.
            return GetData<MealBusinessDataSet.Meal_ufnGetPromotionFoodsDataTable>("select * from dbo.Meal_ufnGetPromotionFoods(@p0)", dateTime);
        }

        public int CountActive()
        {
            // Uses the database's local time, not the caller's clock.
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_ufnGetPromotionFoods(localtimestamp)"));
        }
    }

    /// <summary>
    /// Links between tables joined into groups (CombinedTables). Each link pairs a primary table
    /// with a combined one.
    /// </summary>
    public class CombinedTablesTableAdapter : TableAdapterBase
    {
        public MealBusinessDataSet.CombinedTablesDataTable GetData()
        {
            // Every link, oldest CombinedDatetime first.
            return GetData<MealBusinessDataSet.CombinedTablesDataTable>("select * from dbo.CombinedTables order by CombinedDatetime");
        }

        /// <summary>
        /// The links of the group the table is in.
        /// </summary>
        public MealBusinessDataSet.CombinedTablesDataTable GetDataByDiningTableId(Guid diningTableId)
        {
            // First finds the primary of every link in which the table appears on either side,
            // then returns all links under those primaries. For example, if A is primary with B
            // and C, asking for C returns both A–B and A–C. A table in no group gives an empty
            // table.
            return GetData<MealBusinessDataSet.CombinedTablesDataTable>("select * from dbo.CombinedTables where PrimaryDiningTableId in "
                + "(select PrimaryDiningTableId from dbo.CombinedTables where CombinedDiningTableId = @p0 or PrimaryDiningTableId = @p0) order by CombinedDatetime", diningTableId);
        }

        public int Delete(Guid primaryDiningTableId, Guid combinedDiningTableId)
        {
            // Removes the single link named by both ids. Other links of the same group stay.
            return Execute("delete from dbo.CombinedTables where PrimaryDiningTableId = @p0 and CombinedDiningTableId = @p1", primaryDiningTableId, combinedDiningTableId);
        }
    }

    public class CombinedTablesAmountTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// What each table of the bill ordered.
        /// </summary>
        public MealBusinessDataSet.CombinedTablesAmountDataTable GetDataByBillId(Guid billId)
        {
            // The left join keeps a session that has no dishes, and coalesce turns its sums into
            // 0. The grouping is per session, so a table with two sessions on the bill gives two
            // rows.
            return GetData<MealBusinessDataSet.CombinedTablesAmountDataTable>("select a.BillId, a.Id as ArrangedTableId, a.DiningTableId, t.DiningTableNo, t.DiningTableName, "
                + "coalesce(sum(o.Dues4Food), 0) as Dues4Food, coalesce(sum(o.Charge4Food), 0) as Charge4Food from dbo.Meal_ArrangedTables a join dbo.DiningTables t on t.Id = a.DiningTableId "
                + "left join dbo.Meal_OrderFoods o on o.ArrangedTableId = a.Id where a.BillId = @p0 group by a.BillId, a.Id, a.DiningTableId, t.DiningTableNo, t.DiningTableName", billId);
        }
    }

    public class V_DiningTablesTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The tables in use with their status in the business date and period that meet the
        /// condition (on the columns of dbo.ufnV_DiningTables; its values bind from @p2 on), in
        /// their floor-plan order.
        /// </summary>
        public MealBusinessDataSet.V_DiningTablesDataTable GetData(DateTime businessDate, int businessHourId, string condition, params object[] values)
        {
            // Builds the value list so that the business date is @p0 and the period is @p1. The
            // caller's values follow as @p2, @p3 and so on. With no values, the array holds just
            // the two.
            object[] all = new object[values.Length + 2];
            all[0] = businessDate.Date;
            all[1] = businessHourId;
            values.CopyTo(all, 2);
            // condition goes directly after "where", so it must be a non-empty predicate. Rows
            // with SortNo 0 sort last, and the rest by SortNo and then DiningTableNo. For example,
            // SortNo values 3, 0 and 1 come out as 1, 3, 0.
            return GetData<MealBusinessDataSet.V_DiningTablesDataTable>("select * from dbo.ufnV_DiningTables(cast(@p0 as date), @p1) where " + condition
                + " order by case when SortNo = 0 then 1 else 0 end, SortNo, DiningTableNo", all);
        }
    }

    public class CashierCounterSeatRateTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The share of the counter's seats (its areas' tables; all tables for a counter with no
        /// area) taken by the guests of the sessions opened in the business date and period.
        /// </summary>
        public decimal? CashierCounterSeatRate(Guid cashierCounterId, DateTime businessDate, int businessHourId)
        {
            // CTE t holds the active tables in the counter's areas. If the counter has no area
            // rows, t holds every active table. Adults and children of Status 2 and 8 sessions in
            // the period are added up. The cast to numeric keeps the division from being integer
            // division, which would give 0 for 10 guests over 40 seats. That example gives 0.25,
            // rounded to 4 places. When t has no seats, the case has no else branch and yields
            // null.
            object rate = Scalar("with t as (select * from dbo.DiningTables where not IsInActive and (DiningAreaId in (select DiningAreaId from dbo.CashierCounterDiningAreas "
                + "where CashierCounterId = @p0) or not exists (select 1 from dbo.CashierCounterDiningAreas where CashierCounterId = @p0))) "
                + "select case when (select sum(NumberOfSeats) from t) > 0 then round(cast((select coalesce(sum(a.NumberOfAdults + a.NumberOfChildren), 0) from dbo.Meal_ArrangedTables a "
                + "where a.DiningTableId in (select Id from t) and a.BusinessDate = @p1 and a.BusinessHourId = @p2 and a.Status in (2, 8)) as numeric) / (select sum(NumberOfSeats) from t), 4) end",
                cashierCounterId, businessDate.Date, businessHourId);
            // A null from Scalar becomes a null rate, and any other value is converted to decimal.
            return rate == null ? (decimal?)null : Convert.ToDecimal(rate);
        }
    }
}
