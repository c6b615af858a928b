/*
 * Reads and updates the kitchen's per-dish rows for kitchen displays and lists, and moves those
 * rows when tables change. The V_KitchenFoods queries go through the View property, whose GetData
 * takes the kitchen site as @p0 and then a where fragment whose own values bind from @p1 upward.
 * The fragments filter by session (ArrangeTableId), or by table or dish number plus business date.
 * Writes run inside DBDining.Run, which hands each lambda a transaction, or go through adapter
 * commands that insert, return or re-point rows. Wherever a business date is bound, it is cut to
 * .Date.
 */
using System;
using System.Data;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MealKitchenDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// The kitchen's rows (KitchenFoods): what each kitchen has to make, by table and by dish.
    /// A kitchen site of Guid.Empty means every kitchen.
    /// </summary>
    public interface IKitchenFoods
    {
        MealKitchenDataSet.V_KitchenDiningTablesDataTable GetKitchenDiningTablesByKitchenSite(Guid kitchenSite, DateTime businessDate);
        MealKitchenDataSet.V_KitchenDiningTablesDataTable GetKitchenDiningTablesByDiningArea(Guid diningArea, DateTime businessDate);
        MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoods(Guid kitchenSite, string diningTableNo, string foodNo, bool isComplete, DateTime businessDate);
        MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoods(Guid kitchenSite, string foodNo, bool isComplete, DateTime businessDate);
        MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoodsByComplete(Guid kitchenSite, Guid arrangeTable, bool isComplete);
        MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoodsByComplete(Guid kitchenSite, string diningTableNo, bool isComplete, DateTime businessDate);
        MealKitchenDataSet.V_KitchenFoodsDataTable GetV_ReturnKitchenFoods(Guid kitchenSite, Guid arrangeTable);
        MealKitchenDataSet.V_KitchenFoodsDataTable GetV_ReturnKitchenFoods(Guid kitchenSite, string diningTableNo, DateTime businessDate);
        MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoodsByOverTime(Guid kitchenSite, Guid arrangeTable);
        MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoodsByOverTime(Guid kitchenSite, string diningTableNo, DateTime businessDate);
        MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoodsByArrangeTable(Guid kitchenSite, Guid arrangeTable);
        MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoodsByDiningTable(Guid kitchenSite, string diningTableNo, DateTime businessDate);
        MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoodsByArrangeTableId(Guid arrangeTableId, int businessHourId, DateTime businessDate, bool isComplete);
        MealKitchenDataSet.KitchenFoodsRow GetAKitchenFood(Guid id);
        MealKitchenDataSet.KitchenFoodsRow GetAKitchenFoodByOrderFood(Guid orderFoodId);
        MealKitchenDataSet.V_KitchenFoodsRow GetAV_KitchenFoodByOrderFood(Guid orderFoodId);
        MealKitchenDataSet.KitchenFoodsDataTable GetKitchenFoodsByArrangeTableId(Guid arrangeTableId);
        void UpdateKitchenFood(MealKitchenDataSet.KitchenFoodsRow kitchenFood);
        void UpdateKitchenFood(MealKitchenDataSet.KitchenFoodsDataTable kitchenFoods);
        void KitchenSumbitAFood(Guid orderFoodId);
        void KitchenReturnAFood(Guid orderFoodId);
        void UpdateKitchenFoodsDiningTable(Guid newArrangeTableId, Guid oldArrangeTableId, Guid newTableId, string newTableNo, string newTableName, DateTime arrangeDateTime);
        void UpdateKitchenFoodsDiningTableBySplitTable(Guid newArrangeTableId, Guid oldArrangeTableId, Guid newTableId, string newTableNo, string newTableName, DateTime arrangeDateTime);
        MealKitchenDataSet.KitchenFoodsListDataTable GetKitchenFoodsList(Guid kitchenSiteId, DateTime businessDate, Guid foodId);
        MealKitchenDataSet.KitchenFoodsSumDataTable GetKitchenFoodsSum(Guid kitchenSiteId, DateTime businessDate);
        /// <summary>
        /// chefId and kitchenWaiterId are nullable, and one pair of values is applied to every dish
        /// in the list.
        /// </summary>
        void CompleteKitchenFoods(MealKitchenDataSet.KitchenFoodsListDataTable foods, Guid kitchenSiteId, Guid? chefId, Guid? kitchenWaiterId);
        MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable GetKitchenCompleteFoodsByArrId(Guid arrangedTableId);
        void SaveKitchenCompleteFood(MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable completeFoods);
    }

    public class DBKitchenFoods : IKitchenFoods
    {
        /// <summary>
        /// Returns a new adapter on every read, so calls share no adapter state.
        /// </summary>
        private static V_KitchenFoodsTableAdapter View
        {
            get { return new V_KitchenFoodsTableAdapter(); }
        }

        public MealKitchenDataSet.V_KitchenDiningTablesDataTable GetKitchenDiningTablesByKitchenSite(Guid kitchenSite, DateTime businessDate)
        {
            // businessDate is cut to its date so that day's rows match whatever time the caller
            // passes; kitchenSite is bound once as @p0 and used twice in the fragment.
            return new V_KitchenDiningTablesTableAdapter().GetData("(@p0 = '00000000-0000-0000-0000-000000000000' or KitchenSiteId = @p0) and BusinessDate = @p1", kitchenSite, businessDate.Date);
        }

        public MealKitchenDataSet.V_KitchenDiningTablesDataTable GetKitchenDiningTablesByDiningArea(Guid diningArea, DateTime businessDate)
        {
            // No kitchen filter is applied here: this returns every kitchen's tables in the dining
            // area on that day.
            return new V_KitchenDiningTablesTableAdapter().GetData("DiningAreaId = @p0 and BusinessDate = @p1", diningArea, businessDate.Date);
        }

        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoods(Guid kitchenSite, string diningTableNo, string foodNo, bool isComplete, DateTime businessDate)
        {
            // View.GetData binds the kitchen site itself as @p0, so the fragment's own values
            // start at @p1 and follow the order of the arguments after it; inserting a value means
            // renumbering every value after it.
            return View.GetData(kitchenSite, "DiningTableNo = @p1 and FoodNo = @p2 and IsComplete = @p3 and BusinessDate = @p4", diningTableNo, foodNo, isComplete, businessDate.Date);
        }

        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoods(Guid kitchenSite, string foodNo, bool isComplete, DateTime businessDate)
        {
            // Matches a dish by its number across every table of that kitchen and day.
            return View.GetData(kitchenSite, "FoodNo = @p1 and IsComplete = @p2 and BusinessDate = @p3", foodNo, isComplete, businessDate.Date);
        }

        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoodsByComplete(Guid kitchenSite, Guid arrangeTable, bool isComplete)
        {
            // The session Id alone fixes the seating, so no date is bound; the table-number
            // variants add BusinessDate because a table number alone does not pick out one day.
            return View.GetData(kitchenSite, "ArrangeTableId = @p1 and IsComplete = @p2", arrangeTable, isComplete);
        }

        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoodsByComplete(Guid kitchenSite, string diningTableNo, bool isComplete, DateTime businessDate)
        {
            return View.GetData(kitchenSite, "DiningTableNo = @p1 and IsComplete = @p2 and BusinessDate = @p3", diningTableNo, isComplete, businessDate.Date);
        }

        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_ReturnKitchenFoods(Guid kitchenSite, Guid arrangeTable)
        {
            // ReturnQuantity > 0 keeps any dish with a return, even a partial one: a dish ordered
            // 3 times with 1 returned qualifies.
            return View.GetData(kitchenSite, "ArrangeTableId = @p1 and ReturnQuantity > 0", arrangeTable);
        }

        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_ReturnKitchenFoods(Guid kitchenSite, string diningTableNo, DateTime businessDate)
        {
            return View.GetData(kitchenSite, "DiningTableNo = @p1 and ReturnQuantity > 0 and BusinessDate = @p2", diningTableNo, businessDate.Date);
        }

        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoodsByOverTime(Guid kitchenSite, Guid arrangeTable)
        {
            // IsOverTime is tested as a boolean column, so no value is bound for it and
            // arrangeTable stays @p1.
            return View.GetData(kitchenSite, "ArrangeTableId = @p1 and IsOverTime", arrangeTable);
        }

        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoodsByOverTime(Guid kitchenSite, string diningTableNo, DateTime businessDate)
        {
            // The date narrows the table number to one day, as in the other table-number queries.
            return View.GetData(kitchenSite, "DiningTableNo = @p1 and IsOverTime and BusinessDate = @p2", diningTableNo, businessDate.Date);
        }

        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoodsByArrangeTable(Guid kitchenSite, Guid arrangeTable)
        {
            return View.GetData(kitchenSite, "ArrangeTableId = @p1", arrangeTable);
        }

        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoodsByDiningTable(Guid kitchenSite, string diningTableNo, DateTime businessDate)
        {
            return View.GetData(kitchenSite, "DiningTableNo = @p1 and BusinessDate = @p2", diningTableNo, businessDate.Date);
        }

        /// <summary>
        /// The session's dishes in every kitchen, done or not; the business period and date are
        /// those the session's dishes were sent in (any, for a session that ran over periods).
        /// </summary>
        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoodsByArrangeTableId(Guid arrangeTableId, int businessHourId, DateTime businessDate, bool isComplete)
        {
            // All kitchens are searched, and OrderQuantity > ReturnQuantity leaves out dishes
            // returned in full: ordered 2 and returned 2 is dropped, while ordered 2 and returned
            // 1 is kept.
            return View.GetData(Guid.Empty, "ArrangeTableId = @p1 and IsComplete = @p2 and OrderQuantity > ReturnQuantity", arrangeTableId, isComplete);
        }

        public MealKitchenDataSet.KitchenFoodsRow GetAKitchenFood(Guid id)
        {
            MealKitchenDataSet.KitchenFoodsDataTable table = new KitchenFoodsTableAdapter().GetDataById(id);
            return table.Count == 0 ? null : table[0];
        }

        public MealKitchenDataSet.KitchenFoodsRow GetAKitchenFoodByOrderFood(Guid orderFoodId)
        {
            MealKitchenDataSet.KitchenFoodsDataTable table = new KitchenFoodsTableAdapter().GetDataByOrderFoodId(orderFoodId);
            // If several rows share the dish, only the first is returned; null is returned when
            // there are none.
            return table.Count == 0 ? null : table[0];
        }

        public MealKitchenDataSet.V_KitchenFoodsRow GetAV_KitchenFoodByOrderFood(Guid orderFoodId)
        {
            // Searches every kitchen, since only the dish is known.
            MealKitchenDataSet.V_KitchenFoodsDataTable table = View.GetData(Guid.Empty, "OrderFoodId = @p1", orderFoodId);
            return table.Count == 0 ? null : table[0];
        }

        public MealKitchenDataSet.KitchenFoodsDataTable GetKitchenFoodsByArrangeTableId(Guid arrangeTableId)
        {
            return new KitchenFoodsTableAdapter().GetDataByArrangeTableId(arrangeTableId);
        }

        public void UpdateKitchenFood(MealKitchenDataSet.KitchenFoodsRow kitchenFood)
        {
            // AcceptChanges follows Run, so if the write throws, the row keeps its pending changes
            // for another attempt.
            DBDining.Run(transaction => TableAdapterBase.UpdateRow(transaction, kitchenFood, "KitchenFoods"));
            kitchenFood.AcceptChanges();
        }

        public void UpdateKitchenFood(MealKitchenDataSet.KitchenFoodsDataTable kitchenFoods)
        {
            // One transaction covers every row, and rows marked deleted are never passed to
            // UpdateRow.
            DBDining.Run(transaction =>
            {
                foreach (MealKitchenDataSet.KitchenFoodsRow kitchenFood in kitchenFoods)
                {
                    if (kitchenFood.RowState != DataRowState.Deleted)
                    {
                        TableAdapterBase.UpdateRow(transaction, kitchenFood, "KitchenFoods");
                    }
                }
            });
            // This line is reached only when every row was written without an exception.
            kitchenFoods.AcceptChanges();
        }

        /// <summary>
        /// The dish becomes the kitchen's: a row for its table and kitchen, once.
        /// </summary>
        public void KitchenSumbitAFood(Guid orderFoodId)
        {
            new KitchenFoodsTableAdapter().InsertFromOrderFood(orderFoodId);
        }

        /// <summary>
        /// A return (its row's ReactOnId is the dish) takes its quantity off the dish's kitchen row.
        /// </summary>
        public void KitchenReturnAFood(Guid orderFoodId)
        {
            new KitchenFoodsTableAdapter().AddReturn(orderFoodId);
        }

        /// <summary>
        /// The session's kitchen rows go to another session and table (a table moved or merged),
        /// saying where they came from.
        /// </summary>
        public void UpdateKitchenFoodsDiningTable(Guid newArrangeTableId, Guid oldArrangeTableId, Guid newTableId, string newTableNo, string newTableName, DateTime arrangeDateTime)
        {
            // MoveTo binds the new session, table Id, table number, table name and time as @p0 to
            // @p4, and the fragment's value as @p5. Here @p5 is the old session, so all of its
            // rows move.
            new KitchenFoodsTableAdapter().MoveTo(newArrangeTableId, newTableId, newTableNo, newTableName, arrangeDateTime, "ArrangeTableId = @p5", oldArrangeTableId);
        }

        /// <summary>
        /// The kitchen rows of the dishes of the session taken out of a merge go back to it and its
        /// table.
        /// </summary>
        public void UpdateKitchenFoodsDiningTableBySplitTable(Guid newArrangeTableId, Guid oldArrangeTableId, Guid newTableId, string newTableNo, string newTableName, DateTime arrangeDateTime)
        {
            // A row moves only when its ordered dish already points at the new session (@p0), so
            // the dishes in Meal_OrderFoods must be reassigned before this runs or nothing moves.
            // Rows belonging to the other sessions stay with the merge.
            new KitchenFoodsTableAdapter().MoveTo(newArrangeTableId, newTableId, newTableNo, newTableName, arrangeDateTime,
                "ArrangeTableId = @p5 and OrderFoodId in (select Id from dbo.Meal_OrderFoods where ArrangedTableId = @p0)", oldArrangeTableId);
        }

        public MealKitchenDataSet.KitchenFoodsListDataTable GetKitchenFoodsList(Guid kitchenSiteId, DateTime businessDate, Guid foodId)
        {
            // Cutting to .Date keeps the time of day out of the query.
            return new KitchenFoodsListTableAdapter().GetData(kitchenSiteId, businessDate.Date, foodId);
        }

        public MealKitchenDataSet.KitchenFoodsSumDataTable GetKitchenFoodsSum(Guid kitchenSiteId, DateTime businessDate)
        {
            // Uses the same adapter as GetKitchenFoodsList, through its GetSum query, covering the
            // whole kitchen and day rather than one dish.
            return new KitchenFoodsListTableAdapter().GetSum(kitchenSiteId, businessDate.Date);
        }

        /// <summary>
        /// Marks the listed dishes done in the kitchen, in one transaction.
        /// </summary>
        public void CompleteKitchenFoods(MealKitchenDataSet.KitchenFoodsListDataTable foods, Guid kitchenSiteId, Guid? chefId, Guid? kitchenWaiterId)
        {
            DBDining.Run(transaction =>
            {
                foreach (MealKitchenDataSet.KitchenFoodsListRow food in foods)
                {
                    // Deleted list rows are skipped; only Id is read from each row, so no other
                    // column of the list is written back.
                    if (food.RowState != DataRowState.Deleted)
                    {
                        // The 'not IsComplete' guard leaves a dish that is already done with its
                        // first completion time, chef, waiter and quantity, so repeating the call
                        // changes nothing. KitQuantity becomes what is still owed, e.g. ordered 5
                        // and returned 2 gives 3. localtimestamp takes the database's clock as of
                        // the transaction's start.
                        TableAdapterBase.Execute(transaction, "update dbo.KitchenFoods set IsComplete = true, CompleteDateTime = localtimestamp, Chef = @p1, KitchenWaiter = @p2, "
                            + "KitQuantity = OrderQuantity - ReturnQuantity where Id = @p0 and not IsComplete", food.Id, chefId, kitchenWaiterId);
                    }
                }
            });
        }

        public MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable GetKitchenCompleteFoodsByArrId(Guid arrangedTableId)
        {
            return new Meal_KitchenCompleteFoodsTableAdapter().GetDataByArrangedTableId(arrangedTableId);
        }

        public void SaveKitchenCompleteFood(MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable completeFoods)
        {
            // The generated adapter writes each completion row according to its RowState.
            new Meal_KitchenCompleteFoodsTableAdapter().Update(completeFoods);
        }
    }
}
