/*
 * Records one kitchen food event by filling a new log row with the caller's values plus a server
 * timestamp and the current operator's id, then passing the row to the data layer.
 */
using System;
using static Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet;
using Obneza.Common;


namespace Obneza.Meal
{
    public class KitchenFoodsLogs
    {
        public void Log(string diningTableNo, Guid OrderFoodId, Guid FoodId, decimal Quantity, int BusinessHourId, DateTime BusinessDate, string Comment, EnumFoodLogsCategory enumFood)
        {
            // The row is created and added through a new table, so it carries that table's schema
            // when it is passed on.
            KitchenFoodsLogsDataTable foodLogsDataTable = new KitchenFoodsLogsDataTable();
            KitchenFoodsLogsRow foodLogsRow = foodLogsDataTable.NewKitchenFoodsLogsRow();

            foodLogsRow.Id = Guid.NewGuid();
            foodLogsRow.BusinessDate = BusinessDate;
            foodLogsRow.BusinessHourId = BusinessHourId;
            foodLogsRow.Comment = Comment;
            foodLogsRow.DiningTableNo = diningTableNo;
            foodLogsRow.FoodId = FoodId;
            foodLogsRow.OperateDateTime = HsHotelEnvironment.GetServerDatetime();
            foodLogsRow.Operator = HsHotelEnvironment.CurrentOperator.Id;
            foodLogsRow.OrderFoodId = OrderFoodId;
            foodLogsRow.Quantity = Quantity;
            // The category enum is stored as its byte value.
            foodLogsRow.FoodLogsCategory = (byte)enumFood;
            foodLogsDataTable.AddKitchenFoodsLogsRow(foodLogsRow);

            iKitchenFoodsLogs.UpdateHurryFoodsLogs(foodLogsRow);
        }


        private IKitchenFoodsLogs iKitchenFoodsLogs = new Obneza.Meal.DBKitchenFoodsLogs();
    }
}
