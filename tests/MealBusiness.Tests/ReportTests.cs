using System;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;
using Xunit;

namespace MealBusiness.Tests
{
    [Collection("Database")]
    public class ReportTests
    {
        private static void Sql(string format, params object[] args)
        {
            DBHelper.ExecuteNonQuery(string.Format(format, args));
        }

        /// <summary>
        /// A bill with its totals; each table is its guests and its slips (return slip or not,
        /// then the dishes' amounts, a consignment dish marked "C").
        /// </summary>
        private static Guid Bill(DateTime day, bool settled, string totals, params int[] guestsPerTable)
        {
            Guid id = Guid.NewGuid();
            Sql("insert into dbo.Meal_Bills (Id, BusinessDate, IsCheckedOut, VolumeOfConsumption, DiscountCategory, DiscountValue, GratisValue, DerateValue, Oddment) "
                + "values ('{0}', '{1:yyyy-MM-dd}', {2}, {3})", id, day, settled, totals);
            foreach (int guests in guestsPerTable)
            {
                Sql("insert into dbo.Meal_ArrangedTables (Id, BillId, NumberOfAdults) values ('{0}', '{1}', {2})", Guid.NewGuid(), id, guests);
            }
            return id;
        }

        private static void Dish(Guid billId, Guid slipType, string dues, bool consignment)
        {
            Guid order = Guid.NewGuid();
            Sql("insert into dbo.Meal_CaptainsOrders (Id, ArrangedTableId, CaptainsOrderId, OrderDatetime) "
                + "select '{0}', Id, '{1}', localtimestamp from dbo.Meal_ArrangedTables where BillId = '{2}' limit 1", order, slipType, billId);
            Sql("insert into dbo.Meal_OrderFoods (Id, CaptainsOrderId, FoodId, Quantity, Dues4Food, IsConsignment) values ('{0}', '{1}', '{2}', 1, {3}, {4})",
                Guid.NewGuid(), order, Guid.NewGuid(), dues, consignment);
        }

        private static void Pay(Guid billId, string method, string amount)
        {
            Sql("insert into dbo.Meal_PaymentList (BillId, PaymentMethodId, PayAmount) select '{0}', Id, {1} from dbo.PaymentMethods where PaymentMethodName = '{2}'", billId, amount, method);
        }

        [Fact]
        public void DaySummaryCountsTheBillsSettledThatDay()
        {
            DateTime day = new DateTime(2031, 5, 17);
            Sql("insert into dbo.PaymentMethods (PaymentMethodNo, PaymentMethodName) values ('R1', '报表现金'), ('R2', '报表微信')");
            Guid normal = Guid.NewGuid(), returns = Guid.NewGuid();
            Sql("insert into dbo.CaptainsOrders (Id, CaptainsOrderNo, CaptainsOrderName, IsReturnSales) values ('{0}', 'R1', '报表点菜单', false), ('{1}', 'R2', '报表退菜单', true)", normal, returns);

            // 300 with a member-card discount of 20, gifts 15, derate 10, oddment 0.5; two tables.
            Guid first = Bill(day, true, "300, 1, 20, 15, 10, 0.5", 3, 2);
            Pay(first, "报表现金", "200");
            Pay(first, "报表微信", "54.5");
            Dish(first, normal, "30", true);
            // 100 with an approved discount of 5; one table, a dish of 18 returned.
            Guid second = Bill(day, true, "100, 4, 5, 0, 0, 0", 3);
            Pay(second, "报表现金", "95");
            Dish(second, returns, "-18", false);
            // Not settled, and settled the next day: neither counts.
            Pay(Bill(day, false, "1000, 0, 0, 0, 0, 0", 9), "报表现金", "1000");
            Pay(Bill(day.AddDays(1), true, "500, 0, 0, 0, 0, 0", 9), "报表微信", "500");

            MealBuesinessSendMessage summary = new MealBuesinessSendMessage();
            try
            {
                summary.GetMealBuessiness(day);
            }
            finally
            {
                // The slip types are the floor tests' list too.
                Sql("delete from dbo.CaptainsOrders where Id in ('{0}', '{1}')", normal, returns);
            }

            Assert.Equal(400m, summary.ChargeAmount);
            Assert.Equal(8m, summary.GuestCount);
            Assert.Equal(50m, summary.PerCharge);
            Assert.Equal(10m, summary.DerateCount);
            Assert.Equal(25m, summary.DiscountCount);
            Assert.Equal(15m, summary.SumGratis);
            Assert.Equal(0.5m, summary.SumOddment);
            Assert.Equal(new[] { "报表现金295.00", "报表微信54.50" }, summary.PayList);
            Assert.Equal(349.5m, summary.PayAmount);
            Assert.Equal(3m, summary.TableCount);
            Assert.Equal(18m, summary.SumReturn);
            Assert.Equal(30m, summary.GoodsSum);
        }
    }
}
