/*
 * Drives the handheld-terminal calls of PDABaseOperation and then checks the rows they left in the
 * database. The first test builds a three-table floor with Floor and seeds dishes, a set meal, a
 * return reason and a saving member card. It then runs one table from login through ordering, a
 * return, a move, a join, a derate and a cash checkout inside Ui.Answering, whose returned list
 * must stay empty. The out parameters ok and fail carry each call's text, and dining carries the
 * table state between calls. The second test seeds codes that break the handheld's numbering rules
 * and expects CheckDownLoadInfo to report each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;
using Xunit;

namespace MealBusiness.Tests
{
    /// <summary>
    /// The handheld terminals' calls (PDABaseOperation) as the wireless-listener server makes them.
    /// </summary>
    [Collection("Database")]
    public class HandheldTests
    {
        /// <summary>
        /// Handheld calls take table numbers, while Floor hands out table Ids, so the number is
        /// read from the table row.
        /// </summary>
        private static string TableNo(Guid table)
        {
            return (string)Floor.Scalar("select DiningTableNo from dbo.DiningTables where Id = '{0}'", table);
        }

        [Fact]
        public void AWaiterRunsATableFromTheHandheldFromLoginToCheckout()
        {
            Floor floor = new Floor(3);
            string t0 = TableNo(floor.Tables[0]), t1 = TableNo(floor.Tables[1]), t2 = TableNo(floor.Tables[2]);
            FoodDataSet.FoodsRow fish = floor.Dish("清蒸鱼", 68m), greens = floor.Dish("炒时蔬", 18m);
            // tag gives codes unique to each run. suitNo is its first two characters, reasonNo is
            // "1" followed by the tag from its fifth character on, and cardNo is "C" followed by
            // the whole tag.
            string tag = Ordering.Tag(), suitNo = tag.Substring(0, 2), reasonNo = "1" + tag.Substring(4), cardNo = "C" + tag;
            Guid cardType = Guid.NewGuid();
            // The greens' number holds the fish's: a return of fish counts the fish alone.
            Floor.Sql("update dbo.Foods set FoodNo = '{0}9' where Id = '{1}'", fish.FoodNo, greens.Id);
            // The handheld's codes must be unique (see the download check): other tests' dishes and set meals are put away.
            Floor.Sql("update dbo.Foods set IsInActive = true where FoodTypeId <> '{0}'; update dbo.Suits set IsInActive = true", floor.Type.Id);
            // Any set meal with the same number is dropped first, then one is added whose single
            // item is the greens at 30. The charge item and food type rows are inserted only when
            // missing. All other return reasons are deactivated, and the new reason takes the tag
            // as its numeric Id.
            Floor.Sql("delete from dbo.Suits where SuitNo = '{0}'; insert into dbo.Suits (Id, SuitNo, SuitName, NumberOfGuests, Price) values ('{1}', '{0}', '双人餐', 2, 30);"
                + "insert into dbo.SuitDetails (Id, SuitId, FoodId, Price, Quantity, SortOrder) values (gen_random_uuid(), '{1}', '{2}', 30, 1, 1);"
                + "insert into dbo.ChargeItems (Id, No, ChargeItemsName) select gen_random_uuid(), 'ct', '套餐' where not exists (select 1 from dbo.ChargeItems where No = 'ct');"
                + "insert into dbo.FoodTypes (Id, FoodTypeNo, FoodTypeName) select gen_random_uuid(), '99', '临时菜' where not exists (select 1 from dbo.FoodTypes where FoodTypeNo = '99');"
                + "update dbo.ReturnSales set IsInActive = true; insert into dbo.ReturnSales (Id, ReturnSalesNo, Description) values ({3}, '{4}', '上错菜')",
                suitNo, Guid.NewGuid(), greens.Id, tag, reasonNo);
            // The password is stored through HotelPassword.EncryptPasswordDES, and the card gets a
            // balance of 500 and a validity one year ahead. The card read below accepts "666" and
            // refuses "000".
            Floor.Sql("insert into dbo.ClubCardTypes (Id, ClubCardTypeNo, ClubCardTypeName, IsSaving) values ('{0}', '{1}', '储值卡', true); insert into dbo.Customers (Id, CustomerName, No) values ('{0}', '李四', '');"
                + "insert into dbo.ClubCards (Id, ClubCardNo, ClubCardTypeId, OwnerId, Balance, Status, Password, ValidDate) values (gen_random_uuid(), '{1}', '{0}', '{0}', 500, '2', '{2}', localtimestamp + interval '1 year')",
                cardType, cardNo, HotelPassword.EncryptPasswordDES("666"));
            EmployeeDataSet.EmployeesRow waiter = Floor.Employee("小王");
            // The waiter gets the return, pay-over and derate permits but no gift permit, and the
            // GratisAFood refusal below depends on that.
            foreach (string permit in new[] { "ReturnFood", "PayOver", "Derate" })
            {
                Ordering.Holds(waiter.EmployeeNo, permit, string.Empty);
            }
            string pda = "P" + tag, ok = null, fail = null, receipt = null;
            Dining dining = null;

            List<string> shown = Ui.Answering(DialogResult.OK, () =>
            {
                // Login: a wrong password is refused; the terminal is bound to the waiter.
                Assert.False(PDABaseOperation.LoginPDA(waiter.EmployeeNo, "321", pda, "AP1", out ok, out fail));
                Assert.Equal("用户名或密码错误\r\n", fail);
                // The correct password is "123". Each fail text checked in this test ends in CRLF.
                Assert.True(PDABaseOperation.LoginPDA(waiter.EmployeeNo, "123", pda, "AP1", out ok, out fail));
                Assert.Equal("小王", ok);
                Assert.True(new TerminalEmployee().LoginPDA(waiter.EmployeeNo, "123", pda, "AP1", out ok, out fail));

                // The table opens once; dishes and a set meal are ordered by their handheld codes.
                PDABaseOperation.mNewmealBusiness = Ordering.Engine();
                Assert.True(PDABaseOperation.OpenTable(t0, waiter.EmployeeNo, 4, pda, out ok, out fail), fail);
                // A second OpenTable on the same table fails because the table is already in use.
                Assert.False(PDABaseOperation.OpenTable(t0, waiter.EmployeeNo, 4, pda, out ok, out fail));
                // CheckTableNumber fills dining, which the order, return and query calls then take
                // as the table's state.
                Assert.True(PDABaseOperation.CheckTableNumber(t0, false, out dining, out fail), fail);
                Dictionary<string, string> codes = PDABaseOperation.GetFoodNoDictionary();
                // The handheld code is the food number passed through CommonMethod.AddZero with
                // width 5. The same form keys the codes dictionary.
                string fishCode = CommonMethod.AddZero(5, fish.FoodNo, true);
                // Orders 2 of the fish with a comment. A null row means refusal, and fail then
                // holds the reason.
                MealBusinessDataSet.Meal_OrderFoodsRow row = PDABaseOperation.GreatAOrderFoodsRow(pda, fishCode, "2", "", "不要葱", "", "0", dining, codes, out fail);
                Assert.True(row != null, fail);
                Assert.True(PDABaseOperation.GreatAOrder(t0, "0001", pda, 1, dining, new List<MealBusinessDataSet.Meal_OrderFoodsRow> { row }, out ok, out fail), fail);
                // The set meal is found in codes under "T00" followed by its two-character number.
                Assert.True(PDABaseOperation.GreatAOrder(t0, "0002", pda, codes["T00" + suitNo], "1", "", dining, out fail), fail);
                Assert.True(PDABaseOperation.SetDiningSetting(t0, "靠窗", pda, new List<MealBusinessBaseInfoDataSet.TastesRow>(), new List<MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow>(), out ok, out fail), fail);

                // A return by its reason code; a gift needs its permit; a one-off dish.
                Assert.False(PDABaseOperation.ReturnAFood(t0, pda, fishCode, "3", "份", reasonNo.Substring(1), codes, PDABaseOperation.GetCancellReasonDictionary(), dining, out ok, out fail));
                Assert.Equal("退菜失败，退菜数量3大于可退数量2.00\r\n", fail);
                // Returning 1 adds a return row of -1 fish that carries the reason, as the row
                // check after the lambda shows.
                Assert.True(PDABaseOperation.ReturnAFood(t0, pda, fishCode, "1", "份", reasonNo.Substring(1), codes, PDABaseOperation.GetCancellReasonDictionary(), dining, out ok, out fail), fail);
                Assert.False(PDABaseOperation.GratisAFood(t0, fishCode, "1", "份", pda, codes, dining, out ok, out fail));
                Assert.Equal("没有赠菜权限。\r\n", fail);
                // A one-off dish is given by name, unit, quantity 1 and price 88, with no code.
                Assert.True(PDABaseOperation.AddATempFood(pda, t0, "", "只", "时价虾", "1", "88", "0", "", dining, out ok, out fail), fail);

                // What the handheld's screen shows; a hurry and a dish marked done.
                Assert.True(PDABaseOperation.CheckTableNumber(t0, false, out dining, out fail), fail);
                Assert.True(PDABaseOperation.QueryOrder(t0, dining, out ok, out fail));
                // The total is 186: 2 fish at 68 less 1 returned gives 68, plus the set meal at
                // 30, plus the one-off dish at 88.
                Assert.StartsWith(t0 + "账单：\r\n合计：186\r\n", ok);
                Assert.True(PDABaseOperation.QueryVacantTableByType("00", out ok, out fail));
                Assert.Contains(t1 + "\r\n", ok);
                // t0 is now in use, so it is missing from the vacant list for type "00", while t1
                // is listed.
                Assert.DoesNotContain(t0 + "\r\n", ok);
                Assert.True(PDABaseOperation.QueryAllVacantTable(out ok, out fail));
                Assert.Contains((string)Floor.Scalar("select DiningAreaName from dbo.DiningAreas where Id = '{0}'", floor.Area), ok);
                Assert.True(PDABaseOperation.QueryVacantTableByTableNo(t0, out ok, out fail));
                Assert.Equal(t0 + " 餐台目前状态：\r\n正在就餐\r\n", ok);
                Assert.True(PDABaseOperation.HurryFoodByTable(t0, dining, out ok, out fail), fail);
                // Kitchen completion takes the plain food number, not the padded handheld code.
                Assert.True(PDABaseOperation.KitchenCompleteFood(pda, t0, fish.FoodNo, out fail), fail);

                // The guests move to another table, and a third table joins them.
                Assert.True(PDABaseOperation.ChangeTable(t0, t1, pda, out ok, out fail), fail);
                Assert.True(PDABaseOperation.OpenTable(t2, waiter.EmployeeNo, 2, pda, out ok, out fail), fail);
                // t2 is opened and then joined to t1, so the bill ends up with exactly t1 and t2.
                Assert.True(PDABaseOperation.CombineTables(t2, t1, pda, out ok, out fail), fail);

                // A derate, the member's card read (by its password), then the bill paid in cash.
                Assert.True(PDABaseOperation.UnconstraineDisCount(pda, t1, "", "10", 1, out fail), fail);
                Assert.False(PDABaseOperation.ReadClubCard(true, pda, t1, cardNo, "000", out fail));
                Assert.Equal("会员卡：" + cardNo + "输入密码错误!", fail);
                Assert.True(PDABaseOperation.ReadClubCard(true, pda, t1, cardNo, "666", out fail), fail);
                // The second line of the read text gives the table padded by CommonMethod.AddSpace
                // to width 8, then the total, derate and amount due in fixed-width columns:
                // 186.00, 10.00 and 176.00.
                Assert.Equal(CommonMethod.AddSpace(8, t1) + "186.00   10.00    176.00   ", fail.Split('\n')[1].TrimEnd('\r'));
                // Each payment line is the method name padded to 9, the amount padded to 9, then
                // 60 spaces. CheckOut reports its result in fail even on success.
                PDABaseOperation.CheckOut(pda, t1, new List<string> { "Cash".PadRight(9) + "176".PadRight(9) + new string(' ', 60) }, out receipt, out fail);
                Assert.Equal("结账成功！", fail);
            });
            Assert.Empty(shown);

            // dining was last filled inside the lambda, so this is the bill of the moved and
            // joined table.
            Guid bill = dining.ArrangedTable.BillId;
            // Rows are ordered by name in C collation, then by quantity. They are the one-off
            // dish, the -1 fish return carrying the tag as its reason Id, the 2 ordered fish with
            // their comment, and the greens of the set meal.
            Assert.Equal(new object[] { "时价虾", 1m, false, DBNull.Value, string.Empty, "清蒸鱼", -1m, true, int.Parse(tag), "不要葱", "清蒸鱼", 2m, false, DBNull.Value, "不要葱", "炒时蔬", 1m, false, DBNull.Value, string.Empty },
                DBHelper.ExecuteQuery(string.Format("select f.FoodName, f.Quantity, f.IsReturnSale, f.ReturnReasonId, coalesce(f.Comment, '') from dbo.Meal_OrderFoods f join dbo.Meal_ArrangedTables a on a.Id = f.ArrangedTableId "
                    + "where a.BillId = '{0}' order by f.FoodName collate \"C\", f.Quantity", bill)).Rows.Cast<System.Data.DataRow>().SelectMany(r => r.ItemArray));
            Assert.Equal("靠窗", Floor.Scalar("select Comment from dbo.Meal_ArrangedTables where Id = '{0}'", dining.ArrangedTable.Id));
            // The hurry notice is recorded against the original table, where it was sent before
            // the move.
            Assert.Contains(Floor.Notices(floor.Tables[0]), n => n.PrintCause == EnumPrintCause.HurryFood);
            Assert.Equal(1L, Floor.Scalar("select count(*) from dbo.Meal_KitchenCompleteFoods k join dbo.Meal_OrderFoods f on f.Id = k.OrderFoodId where f.FoodId = '{0}' and k.IsComplete", fish.Id));
            Assert.Equal(new object[] { t1, t2 }, DBHelper.ExecuteQuery(string.Format("select t.DiningTableNo from dbo.Meal_ArrangedTables a join dbo.DiningTables t on t.Id = a.DiningTableId "
                + "where a.BillId = '{0}' order by 1", bill)).Rows.Cast<System.Data.DataRow>().Select(r => r[0]));
            Assert.Equal(EnumDiningTableStatus.Vacant, Floor.Status(floor.Tables[0]));
            // The bill is settled with the derate of 10 and 176 paid, and the cash payment row
            // holds the same 176.
            Assert.Equal(new object[] { true, 10m, 176m }, DBHelper.ExecuteQuery(string.Format("select IsCheckedOut, DerateValue, PayAmount from dbo.Meal_Bills where Id = '{0}'", bill)).Rows[0].ItemArray);
            Assert.Equal(176m, (decimal)Floor.Scalar("select p.PayAmount from dbo.Meal_PaymentList p join dbo.PaymentMethods m on m.Id = p.PaymentMethodId where p.BillId = '{0}' and m.PaymentMethodName = '现金'", bill));
            Assert.Contains("现金:176.00", receipt);
        }

        [Fact]
        public void TheDownloadCheckListsCodesTheHandheldCannotTakeApart()
        {
            FoodDataSet.FoodTypesRow type = Dishes.AddType("海鲜");
            // four and two are short codes cut from tag. Each seeded pair therefore differs only
            // by a leading zero or by its leading digit.
            string tag = Ordering.Tag(), four = "5" + tag.Substring(3), two = tag.Substring(4);
            Guid[] ids = { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
            // One row is seeded for each rule: a dish and a set meal with long numbers, a dish
            // pair that matches once zero-padded, a set meal whose number starts with zero, two
            // return reasons sharing their last two digits, and two dining areas sharing their
            // last two digits.
            Floor.Sql("insert into dbo.Foods (Id, FoodNo, FoodTypeId, FoodName, Price) values ('{0}', '9{3}', '{2}', '长号菜', 1), ('{1}', '0{4}', '{2}', '甲菜', 1), ('{5}', '{4}', '{2}', '乙菜', 1);"
                + "insert into dbo.Suits (Id, SuitNo, SuitName, NumberOfGuests, Price) values ('{0}', '0{6}', '零头套餐', 1, 1), ('{1}', '9{3}', '长号套餐', 1, 1);"
                + "update dbo.ReturnSales set IsInActive = true; insert into dbo.ReturnSales (Id, ReturnSalesNo, Description) values ({3}, '1{7}', '太咸'), ({3} + 1, '2{7}', '太淡');"
                + "insert into dbo.DiningAreas (Id, DiningAreaNo, DiningAreaName) values ('{0}', '19{8}', '东区'), ('{1}', '29{8}', '西区')",
                ids[0], ids[1], type.Id, tag, four, ids[2], tag.Substring(3), two, tag.Substring(5));
            try
            {
                // The report is built for EnumOrderFoodControls.YBSPad, and each expected line
                // below starts after a CRLF.
                string report = PDABaseOperation.CheckDownLoadInfo(EnumOrderFoodControls.YBSPad);

                Assert.Contains("\r\n9" + tag + " 长号菜 编号超过5位", report);
                Assert.Contains("\r\n" + four + " 乙菜 与 0" + four + " 甲菜 补零后编号相同", report);
                Assert.Contains("\r\n0" + tag.Substring(3) + " 零头套餐 编号大于两位，首位不能为零", report);
                Assert.Contains("\r\n9" + tag + " 长号套餐 编号大于四位", report);
                Assert.Contains("退菜原因规则：编号是3位数字，导出时截取后两位\r\n2" + two + " 太淡 与 1" + two + " 太咸 截取后两位编号后相同", report);
                Assert.Contains("\r\n29" + tag.Substring(5) + " 西区 与 19" + tag.Substring(5) + " 东区 截取后两位编号后相同", report);
            }
            finally
            {
                // The finally block deactivates or deletes the seeded rows even when an assertion
                // fails, so the clashing codes do not reach later tests that run the same check.
                Floor.Sql("update dbo.Foods set IsInActive = true where FoodTypeId = '{0}'; delete from dbo.Suits where Id in ('{1}', '{2}'); delete from dbo.DiningAreas where Id in ('{1}', '{2}');"
                    + "update dbo.ReturnSales set IsInActive = true", type.Id, ids[0], ids[1]);
            }
        }
    }
}
