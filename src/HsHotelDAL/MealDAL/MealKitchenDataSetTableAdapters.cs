/*
 * Reads and writes the kitchen's tables and views through TableAdapterBase: each method builds one
 * SQL statement and passes it to GetData, Execute or Update with its arguments, which bind in
 * order as @p0, @p1 and on. EstimateFoods holds dish limits per business date and period,
 * V_EstimateFoods is used to search them, and Chef4Foods links chefs to dishes. An ordered dish
 * becomes a KitchenFoods row through InsertFromOrderFood. AddReturn reduces that row, MoveTo moves
 * it to another table, and DeleteByOrderFoodId removes it. KitchenFoodsListTableAdapter reads from
 * the same rows what is still to be made. Most date arguments are cut to their day with .Date
 * before binding, so they match the stored business date.
 */
using System;

namespace Obneza.HsHotelDAL.MealDAL.MealKitchenDataSetTableAdapters
{
    public class EstimateFoodsTableAdapter : TableAdapterBase
    {
        public MealKitchenDataSet.EstimateFoodsDataTable GetData()
        {
            return GetData<MealKitchenDataSet.EstimateFoodsDataTable>("select * from dbo.EstimateFoods order by BusinessDate, BusinessHourId");
        }

        public MealKitchenDataSet.EstimateFoodsDataTable GetDataById(Guid id)
        {
            return GetData<MealKitchenDataSet.EstimateFoodsDataTable>("select * from dbo.EstimateFoods where Id = @p0", id);
        }

        /// <summary>
        /// Finds the limit for one dish in one period of one day; .Date drops the time, so a value
        /// such as 14:30 on that day still matches the stored date.
        /// </summary>
        public MealKitchenDataSet.EstimateFoodsDataTable GetDataByFood(Guid foodId, int businessHourId, DateTime businessDate)
        {
            return GetData<MealKitchenDataSet.EstimateFoodsDataTable>("select * from dbo.EstimateFoods where FoodId = @p0 and BusinessHourId = @p1 and BusinessDate = @p2",
                foodId, businessHourId, businessDate.Date);
        }

        public MealKitchenDataSet.EstimateFoodsDataTable GetDataByBusinessHour(int businessHourId, DateTime businessDate)
        {
            return GetData<MealKitchenDataSet.EstimateFoodsDataTable>("select * from dbo.EstimateFoods where BusinessHourId = @p0 and BusinessDate = @p1",
                businessHourId, businessDate.Date);
        }

        /// <summary>
        /// Writes one limit by its state: a new row is inserted, a changed one updated, a deleted
        /// one removed; what has been sold stays as it is.
        /// </summary>
        public int Save(System.Data.DataRowState state, Guid id, Guid foodId, int businessHourId, DateTime businessDate, decimal estimateQuantity, string comment)
        {
            // Each row state maps to one statement, and the method returns what Execute gives for
            // it; Unchanged and Detached rows fall to default, write nothing and return 0.
            switch (state)
            {
                case System.Data.DataRowState.Added:
                    return Execute("insert into dbo.EstimateFoods (Id, FoodId, BusinessHourId, BusinessDate, EstimateQuantity, Comment) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                        id, foodId, businessHourId, businessDate.Date, estimateQuantity, comment);
                case System.Data.DataRowState.Modified:
                    // The Id (@p0) only selects the row, and every other column is overwritten, so
                    // the caller must pass the whole current row and not just the changed fields.
                    return Execute("update dbo.EstimateFoods set FoodId = @p1, BusinessHourId = @p2, BusinessDate = @p3, EstimateQuantity = @p4, Comment = @p5 where Id = @p0",
                        id, foodId, businessHourId, businessDate.Date, estimateQuantity, comment);
                case System.Data.DataRowState.Deleted:
                    return DeleteById(id);
                default:
                    return 0;
            }
        }

        public int DeleteById(Guid id)
        {
            return Execute("delete from dbo.EstimateFoods where Id = @p0", id);
        }

        public int DeleteBeforeBusinessDate(DateTime businessDate)
        {
            // Only strictly earlier dates go: with the 10th given, rows of the 9th and before are
            // deleted and the 10th's are kept.
            return Execute("delete from dbo.EstimateFoods where BusinessDate < @p0", businessDate.Date);
        }
    }

    public class V_EstimateFoodsTableAdapter : TableAdapterBase
    {
        public MealKitchenDataSet.V_EstimateFoodsDataTable GetData()
        {
            return GetData<MealKitchenDataSet.V_EstimateFoodsDataTable>("select * from dbo.V_EstimateFoods order by BusinessDate, BusinessHourNo, FoodNo");
        }

        public MealKitchenDataSet.V_EstimateFoodsDataTable GetDataByFood(Guid foodId, int businessHourId, DateTime businessDate)
        {
            return GetData<MealKitchenDataSet.V_EstimateFoodsDataTable>("select * from dbo.V_EstimateFoods where FoodId = @p0 and BusinessHourId = @p1 and BusinessDate = @p2",
                foodId, businessHourId, businessDate.Date);
        }

        /// <summary>
        /// The dish (number, name or spelling) and the period (number or name) are LIKE patterns;
        /// the business dates run from beginDate to endDate.
        /// </summary>
        public MealKitchenDataSet.V_EstimateFoodsDataTable GetDataByQuery(string food, string businessHour, DateTime beginDate, DateTime endDate)
        {
            // The same @p0 is tested against number, name and spelling, so one pattern can match
            // any of the three. No wildcards are added here, so a partial match needs a pattern
            // such as %x%. The between test includes both ends, so rows on endDate are returned.
            return GetData<MealKitchenDataSet.V_EstimateFoodsDataTable>("select * from dbo.V_EstimateFoods where (FoodNo like @p0 or FoodName like @p0 or Spell like @p0) "
                + "and (BusinessHourNo like @p1 or BusinessHourName like @p1) and BusinessDate between @p2 and @p3 order by BusinessDate, BusinessHourNo, FoodNo",
                food, businessHour, beginDate.Date, endDate.Date);
        }
    }

    public class Chef4FoodsTableAdapter : TableAdapterBase
    {
        public MealKitchenDataSet.Chef4FoodsDataTable GetData()
        {
            return GetData<MealKitchenDataSet.Chef4FoodsDataTable>("select * from dbo.Chef4Foods");
        }

        public MealKitchenDataSet.Chef4FoodsDataTable GetDataByChefId(Guid chefId)
        {
            return GetData<MealKitchenDataSet.Chef4FoodsDataTable>("select * from dbo.Chef4Foods where ChefId = @p0", chefId);
        }

        public MealKitchenDataSet.Chef4FoodsDataTable GetDataById(Guid id)
        {
            return GetData<MealKitchenDataSet.Chef4FoodsDataTable>("select * from dbo.Chef4Foods where Id = @p0", id);
        }

        public MealKitchenDataSet.Chef4FoodsDataTable GetDataByFoodId(Guid foodId)
        {
            return GetData<MealKitchenDataSet.Chef4FoodsDataTable>("select * from dbo.Chef4Foods where FoodId = @p0", foodId);
        }

        public int DeleteByChefId(Guid chefId)
        {
            // Removes all of the chef's dish links in one statement.
            return Execute("delete from dbo.Chef4Foods where ChefId = @p0", chefId);
        }
    }

    public class V_Chef4FoodsTableAdapter : TableAdapterBase
    {
        public MealKitchenDataSet.V_Chef4FoodsDataTable GetData()
        {
            return GetData<MealKitchenDataSet.V_Chef4FoodsDataTable>("select * from dbo.V_Chef4Foods order by EmployeeNo, FoodNo");
        }
    }

    public class KitchenFoodsLogsTableAdapter : TableAdapterBase
    {
        public int Update(MealKitchenDataSet.KitchenFoodsLogsRow row)
        {
            // Update takes a table, so the row is handed over through its own table (row.Table).
            return Update(row.Table, "KitchenFoodsLogs");
        }
    }

    public class Meal_KitchenCompleteFoodsTableAdapter : TableAdapterBase
    {
        public MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable GetDataByArrangedTableId(Guid arrangedTableId)
        {
            return GetData<MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable>("select * from dbo.Meal_KitchenCompleteFoods where ArrangedTableId = @p0 order by CompleteTime", arrangedTableId);
        }

        public int Update(MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable table)
        {
            return Update(table, "Meal_KitchenCompleteFoods");
        }
    }

    public class KitchenFoodsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// Takes the ordered dish off the kitchen's list.
        /// </summary>
        public int DeleteByOrderFoodId(Guid orderFoodId)
        {
            return Execute("delete from dbo.KitchenFoods where OrderFoodId = @p0", orderFoodId);
        }

        public MealKitchenDataSet.KitchenFoodsDataTable GetDataById(Guid id)
        {
            return GetData<MealKitchenDataSet.KitchenFoodsDataTable>("select * from dbo.KitchenFoods where Id = @p0", id);
        }

        public MealKitchenDataSet.KitchenFoodsDataTable GetDataByOrderFoodId(Guid orderFoodId)
        {
            return GetData<MealKitchenDataSet.KitchenFoodsDataTable>("select * from dbo.KitchenFoods where OrderFoodId = @p0", orderFoodId);
        }

        public MealKitchenDataSet.KitchenFoodsDataTable GetDataByArrangeTableId(Guid arrangeTableId)
        {
            return GetData<MealKitchenDataSet.KitchenFoodsDataTable>("select * from dbo.KitchenFoods where ArrangeTableId = @p0 order by SubmitDatetime", arrangeTableId);
        }

        /// <summary>
        /// The dish's kitchen row, from the dish, its session and table, its type's kitchen, its
        /// orderer and its comment and tastes; nothing when it has one already.
        /// </summary>
        public int InsertFromOrderFood(Guid orderFoodId)
        {
            // Alias a is the dish's own arranged table and p its primary one. Session, table and
            // start time come from p, business date and period from a. The inner joins insert
            // nothing when a, p or the dining table is missing. The left joins leave KitchenSiteId
            // null without a food type and OrderName '' without an orderer. Comment4Food joins the
            // comment and the taste names with spaces, e.g. less salt plus Spicy and Mild gives
            // less salt Spicy Mild; no comment and no tastes gives null. NumberOfPerson is 2
            // adults + 1 child = 3. Because of not exists, a second call inserts nothing.
            return Execute("insert into dbo.KitchenFoods (Id, OrderFoodId, ArrangeTableId, DiningTableId, DiningTableNo, DiningTableName, DiningAreaId, FoodId, FoodNo, FoodName, "
                + "FoodTypeId, FoodTypeName, Specification, KitchenSiteId, OrderQuantity, IsServing, BusinessDate, BusinessHourId, ArrangeDatetime, SubmitDatetime, Comment4Food, "
                + "NumberOfPerson, OrderName) "
                + "select gen_random_uuid(), o.Id, p.Id, p.DiningTableId, t.DiningTableNo, t.DiningTableName, t.DiningAreaId, o.FoodId, o.FoodNo, o.FoodName, o.FoodTypeId, "
                + "coalesce(o.FoodTypeName, ''), o.Specification, ft.DepartmentId, o.Quantity, o.IsServing, a.BusinessDate, a.BusinessHourId, p.ArrangeDatetime, localtimestamp, "
                + "nullif(concat_ws(' ', nullif(o.Comment, ''), (select string_agg(x.TasteName, ' ') from dbo.Meal_Tastes m join dbo.Tastes x on x.Id = m.TasteId where m.OrderFoodId = o.Id)), ''), "
                + "p.NumberOfAdults + p.NumberOfChildren, coalesce(e.EmployeeName, '') "
                + "from dbo.Meal_OrderFoods o join dbo.Meal_ArrangedTables a on a.Id = o.ArrangedTableId join dbo.Meal_ArrangedTables p on p.Id = a.PrimaryArrangedTableId "
                + "join dbo.DiningTables t on t.Id = p.DiningTableId left join dbo.FoodTypes ft on ft.Id = o.FoodTypeId left join dbo.Employees e on e.Id = o.OrdererId "
                + "where o.Id = @p0 and not exists (select 1 from dbo.KitchenFoods k where k.OrderFoodId = o.Id)", orderFoodId);
        }

        /// <summary>
        /// Takes the return's quantity off its dish's kitchen row.
        /// </summary>
        public int AddReturn(Guid returnOrderFoodId)
        {
            // This is a PostgreSQL update … from. Row r is the one with Id @p0 and must have
            // IsReturnSale set; the kitchen row is the one whose OrderFoodId equals r.ReactOnId.
            // ReturnQuantity drops by r.Quantity, so the remaining OrderQuantity − ReturnQuantity
            // read by KitchenFoodsListTableAdapter rises by r.Quantity. An Id that is not a
            // return, or a dish with no kitchen row, changes nothing.
            return Execute("update dbo.KitchenFoods k set ReturnQuantity = k.ReturnQuantity - r.Quantity from dbo.Meal_OrderFoods r "
                + "where r.Id = @p0 and r.IsReturnSale and k.OrderFoodId = r.ReactOnId", returnOrderFoodId);
        }

        /// <summary>
        /// Moves the kitchen rows that meet the condition (its value binds as @p5) to the session
        /// and table; the table they were at is kept as where they came from.
        /// </summary>
        public int MoveTo(Guid arrangeTableId, Guid diningTableId, string diningTableNo, string diningTableName, DateTime arrangeDatetime, string condition, object value)
        {
            // Every right-hand side reads the row as it was before the update. So the case
            // compares the old DiningTableId with the new one and copies the old DiningTableNo
            // into ChangeTableComment only when the table really changes; a move within the same
            // table keeps the old comment. The condition text goes after where unchanged and its
            // value binds as @p5, e.g. ArrangeTableId = @p5 with a session's Id moves that
            // session's rows.
            return Execute("update dbo.KitchenFoods set ChangeTableComment = case when DiningTableId <> @p1 then DiningTableNo else ChangeTableComment end, "
                + "ArrangeTableId = @p0, DiningTableId = @p1, DiningTableNo = @p2, DiningTableName = @p3, ArrangeDatetime = @p4 where " + condition,
                arrangeTableId, diningTableId, diningTableNo, diningTableName, arrangeDatetime, value);
        }
    }

    public class V_KitchenFoodsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The kitchen's rows of the kitchen site (every site for Guid.Empty, @p0) that meet the
        /// condition (its values bind from @p1 on), oldest first.
        /// </summary>
        public MealKitchenDataSet.V_KitchenFoodsDataTable GetData(Guid kitchenSite, string condition, params object[] values)
        {
            // kitchenSite is put first as @p0 and the caller's values shift up by one, so values {
            // date } binds the date as @p1 and the condition must number its placeholders from 1.
            object[] all = new object[values.Length + 1];
            all[0] = kitchenSite;
            values.CopyTo(all, 1);
            // The condition is spliced in after and, so it must be a complete boolean expression;
            // rows are sorted by submit time, then by table number.
            return GetData<MealKitchenDataSet.V_KitchenFoodsDataTable>("select * from dbo.V_KitchenFoods where (@p0 = '00000000-0000-0000-0000-000000000000' or KitchenSiteId = @p0) and "
                + condition + " order by SubmitDatetime, DiningTableNo", all);
        }
    }

    public class V_KitchenDiningTablesTableAdapter : TableAdapterBase
    {
        public MealKitchenDataSet.V_KitchenDiningTablesDataTable GetData(string condition, params object[] values)
        {
            // Nothing is prepended here, so the condition's values start at @p0, unlike
            // V_KitchenFoodsTableAdapter.GetData.
            return GetData<MealKitchenDataSet.V_KitchenDiningTablesDataTable>("select * from dbo.V_KitchenDiningTables where " + condition + " order by DiningTableNo", values);
        }
    }

    public class KitchenFoodsListTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The kitchen's rows of the dish not done yet on the business date (what is left of each).
        /// </summary>
        public MealKitchenDataSet.KitchenFoodsListDataTable GetData(Guid kitchenSiteId, DateTime businessDate, Guid foodId)
        {
            // Quantity is what is left after returns, e.g. 3 ordered and 1 returned gives 2.
            // Complete rows and rows with nothing left (2 ordered, 2 returned) are skipped. The
            // site filter is the same as in V_KitchenFoodsTableAdapter.GetData. businessDate is
            // bound without .Date, so it must carry no time of day to match.
            return GetData<MealKitchenDataSet.KitchenFoodsListDataTable>("select Id, OrderFoodId, ArrangeTableId, DiningTableNo, FoodId, FoodNo, FoodName, "
                + "OrderQuantity - ReturnQuantity as Quantity, SubmitDatetime from dbo.KitchenFoods where (@p0 = '00000000-0000-0000-0000-000000000000' or KitchenSiteId = @p0) "
                + "and BusinessDate = @p1 and FoodId = @p2 and not IsComplete and OrderQuantity > ReturnQuantity order by SubmitDatetime", kitchenSiteId, businessDate, foodId);
        }

        /// <summary>
        /// How much of each dish the kitchen still has to make on the business date.
        /// </summary>
        public MealKitchenDataSet.KitchenFoodsSumDataTable GetSum(Guid kitchenSiteId, DateTime businessDate)
        {
            // Uses the same filter as GetData, then makes one row per FoodId. min(FoodNo) and
            // min(FoodName) pick one value from the group's rows, and Quantity adds up what is
            // left, e.g. rows of 3 − 1 and 2 − 0 give 4.
            return GetData<MealKitchenDataSet.KitchenFoodsSumDataTable>("select FoodId, min(FoodNo) as FoodNo, min(FoodName) as FoodName, sum(OrderQuantity - ReturnQuantity) as Quantity "
                + "from dbo.KitchenFoods where (@p0 = '00000000-0000-0000-0000-000000000000' or KitchenSiteId = @p0) and BusinessDate = @p1 and not IsComplete "
                + "and OrderQuantity > ReturnQuantity group by FoodId order by min(FoodNo)", kitchenSiteId, businessDate);
        }
    }
}
