/*
 * Exercises the meal catalogue's business classes against the shared database. The Dishes helper
 * makes dish types and dishes numbered the way the catalogue numbers them: a type takes the
 * adapter's next number, and a dish takes the next number within its type, starting at the type
 * number plus "001". The tests cover listing dishes by type and by cashier counter, repricing and
 * deleting them, and turning a dish into merchandise with its material and cost card, including
 * both refusals. They also cover set meals with details and alternatives, and saving and deleting
 * tastes, production methods, statistic types, chef assignments and cost cards. Ui.Answering
 * supplies dialog answers and collects the dialog texts.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters;
using Obneza.HsHotelDAL.StockDAL;
using Obneza.Meal;
using Obneza.Stock;
using Xunit;

namespace MealBusiness.Tests
{
    /// <summary>
    /// Dish types and dishes made as the catalogue makes them: the next number of each.
    /// </summary>
    public static class Dishes
    {
        /// <summary>
        /// Saves a new dish type through its table adapter and returns the row; callers use its
        /// FoodTypeNo as the prefix of its dishes' numbers.
        /// </summary>
        public static FoodDataSet.FoodTypesRow AddType(string name)
        {
            FoodTypesTableAdapter adapter = new FoodTypesTableAdapter();
            FoodDataSet.FoodTypesDataTable types = new FoodDataSet.FoodTypesDataTable();
            FoodDataSet.FoodTypesRow row = types.NewFoodTypesRow();
            row.Id = Guid.NewGuid();
            // Asking GetNextNo with an empty string gives the next free type number, so each call
            // makes a distinct type.
            row.FoodTypeNo = adapter.GetNextNo("");
            row.FoodTypeName = name;
            row.EnableAddToSuit = true;
            row.IsServing = false;
            types.AddFoodTypesRow(row);
            adapter.Update(types);
            return row;
        }

        /// <summary>
        /// Saves a dish through Food.Update, as the catalogue does, and fails the test if Update
        /// returns false.
        /// </summary>
        public static FoodDataSet.FoodsRow Add(FoodDataSet.FoodTypesRow type, string name, decimal price)
        {
            Food food = new Food();
            // GetCurrentNo gives the next number within the type: after two dishes of a type
            // numbered T it gives T + "003".
            string no = food.GetCurrentNo(type.Id);
            FoodDataSet.FoodsDataTable foods = new FoodDataSet.FoodsDataTable();
            FoodDataSet.FoodsRow row = foods.NewFoodsRow();
            row.Id = Guid.NewGuid();
            // An empty result is taken to mean the type has no dish yet, and T + "001" is built
            // here instead.
            row.FoodNo = no.Length == 0 ? type.FoodTypeNo + "001" : no;
            row.FoodTypeId = type.Id;
            row.FoodName = name;
            row.Specification = "份";
            row.Spell = Spell.GetSpell(name);
            // All five price levels get the same price.
            row.Price = row.Price2 = row.Price3 = row.Price4 = row.Price5 = price;
            row.Commission = 0;
            row.ProcessTime = 0;
            // IsConsignment starts false, so the dish is a plain dish until MakeMerchandise turns
            // it into merchandise.
            row.IsCurrentPriceDishes = row.IsDisableDiscount = row.IsConsignment = row.IsInActive = false;
            row.IsBasis = row.HasDefaultQuantity = row.IsNeedSubmit = row.OnTouchScreen = true;
            foods.AddFoodsRow(row);
            Assert.True(food.Update(row));
            return row;
        }
    }

    [Collection("Database")]
    public class DishTests
    {
        [Fact]
        public void DishesAreNumberedReadByTypeAndByCounterRepricedAndDeleted()
        {
            // Two types let the test see that listing by type and by counter filters out the other
            // type's dishes.
            FoodDataSet.FoodTypesRow hot = Dishes.AddType("热菜"), drinks = Dishes.AddType("饮料");
            FoodDataSet.FoodsRow chicken = Dishes.Add(hot, "宫保鸡丁", 32m), pork = Dishes.Add(hot, "鱼香肉丝", 28m), cola = Dishes.Add(drinks, "可乐", 6m);
            Assert.Equal(hot.FoodTypeNo + "001", chicken.FoodNo);
            Assert.Equal(hot.FoodTypeNo + "002", pork.FoodNo);
            Assert.Equal(hot.FoodTypeNo + "003", new Food().GetCurrentNo(hot.Id));
            // GetFoods returns only the hot dishes, in the order chicken then pork; the cola of
            // the other type is left out.
            Assert.Equal(new[] { chicken.Id, pork.Id }, new Food().GetFoods(hot.Id).Cast<FoodDataSet.FoodsRow>().Select(f => f.Id));

            AreasManageDataSet.CashierCountersDataTable counters = new AreasManageDataSet.CashierCountersDataTable();
            // A counter whose ManageRegionId is set to null. The area passed below is a fresh Guid
            // that matches nothing.
            AreasManageDataSet.CashierCountersRow bar = counters.AddCashierCountersRow(Guid.NewGuid(), "B9", "吧台", "10.9.9.9", Guid.Empty);
            bar.SetManageRegionIdNull();
            new CashierCounter().Update(bar);
            Guid area = Guid.NewGuid();
            // While the counter has no linked dish types, its order list includes the hot dish.
            Assert.Contains(chicken.Id, new Food().GetFoods4Order(area, bar).Cast<MealBusinessDataSet.V_Foods4OrderRow>().Select(f => f.Id));
            // The raw insert fills the link table's columns by position: counter id, then type id.
            DBHelper.ExecuteNonQuery(string.Format("insert into dbo.CashierCounterFoodTypes values ('{0}', '{1}')", bar.Id, drinks.Id));
            // Once only drinks are linked, the counter's order list holds just the cola.
            Assert.Equal(new[] { cola.Id }, new Food().GetFoods4Order(area, bar).Cast<MealBusinessDataSet.V_Foods4OrderRow>().Select(f => f.Id));

            // The dish is read back from the database, so Update changes the stored row rather
            // than adding one.
            FoodDataSet.FoodsRow stored = new Food().GetAFood(chicken.Id);
            stored.Price = 36m;
            Assert.True(new Food().Update(stored));
            // Reading by number finds the same dish with its new price.
            Assert.Equal(36m, new Food().GetAFood(chicken.FoodNo).Price);
            Assert.True(new Food().DeleteAFood(pork.Id));
            // After the delete, a lookup by Id returns null rather than throwing.
            Assert.Null(new Food().GetAFood(pork.Id));
        }

        /// <summary>
        /// Reads the dish back, marks it as merchandise and saves it. The material, the cost card,
        /// the question dialog and the refusals tested below all come from that Food.Update.
        /// </summary>
        private static bool MakeMerchandise(FoodDataSet.FoodsRow dish)
        {
            FoodDataSet.FoodsRow row = new Food().GetAFood(dish.Id);
            row.IsConsignment = true;
            return new Food().Update(row);
        }

        [Fact]
        public void ADishThatBecomesMerchandiseGetsItsStockMaterialAndCostCard()
        {
            FoodDataSet.FoodTypesRow wine = Dishes.AddType("酒水");
            FoodDataSet.FoodsRow beer = Dishes.Add(wine, "青岛啤酒", 12m);
            // Before the change, no material has the dish's number.
            Assert.Null(new Material().GetAMaterial(beer.FoodNo));
            Assert.True(MakeMerchandise(beer));

            // The material takes the dish's number, its name and, as KitchenUnit, the dish's unit
            // "份".
            MaterialDataSet.MaterialsRow material = new Material().GetAMaterial(beer.FoodNo);
            Assert.Equal("青岛啤酒", material.MaterialName);
            Assert.True(material.IsFood);
            Assert.Equal("份", material.KitchenUnit);
            // Exactly one material class matches the type's name, and the new material is filed
            // under it.
            MaterialDataSet.MaterialClassesRow materialClass = new MaterialClass().QueryMateClass("%", "酒水", "%").Cast<MaterialDataSet.MaterialClassesRow>().Single();
            Assert.Equal(materialClass.Id, material.MaterialClassId);
            Assert.Equal("JS", materialClass.Spell);
            FoodsCostCartsDataSet.FoodsCostCartsRow card = new FoodsCostCarts().GetAFoodsCostCartByFoodId(beer.Id);
            Assert.Equal(2, card.BusinessType);
            // The dish's cost card has a single detail line, and that line points at the new
            // material.
            Assert.Equal(material.Id, new FoodsCostCarts().GetFoodsCostDetails(card.Id).Cast<FoodsCostCartsDataSet.FoodsCostCartsDetailsRow>().Single().MaterialId);

            // A second dish of the same type finds the material class; a dish whose number a
            // material already has asks whether they are the same item.
            FoodDataSet.FoodsRow wine2 = Dishes.Add(wine, "长城干红", 88m);
            MaterialDataSet.MaterialsDataTable materials = new MaterialDataSet.MaterialsDataTable();
            // A material that already uses the new dish's number but has a different name, so the
            // save must ask whether they are one item.
            MaterialDataSet.MaterialsRow existing = materials.AddMaterialsRow(Guid.NewGuid(), materialClass.Id, wine2.FoodNo, "干红葡萄酒", "", "", "瓶", 0, 0, "0", false, false, "", false, "", 0, false, "", 0, false, false, null);
            new Material().Update(existing);
            Exception refused = null;
            // Answering No makes the save throw "物品编号重复" after the question; the dialog's text
            // must contain the same-item question.
            Assert.Contains("两者是否为同一物品", Ui.Answering(DialogResult.No, () => refused = Record.Exception(() => MakeMerchandise(wine2))).Single());
            Assert.Equal("物品编号重复", refused.Message);
            // Answering Yes lets the save go through. The existing material is marked IsFood, and
            // the dish gets a cost card.
            Ui.Answering(DialogResult.Yes, () => Assert.True(MakeMerchandise(wine2)));
            Assert.True(new Material().GetAMaterial(wine2.FoodNo).IsFood);
            Assert.NotNull(new FoodsCostCarts().GetAFoodsCostCartByFoodId(wine2.Id));

            // This dish's name matches the existing material while its number differs, so the save
            // throws and the stored dish stays non-merchandise.
            FoodDataSet.FoodsRow sameName = Dishes.Add(wine, "干红葡萄酒", 90m);
            Assert.Equal("仓库中有同名但编号不同的物品，不能将本菜例设置为商品！", Record.Exception(() => MakeMerchandise(sameName)).Message);
            Assert.False(new Food().GetAFood(sameName.Id).IsConsignment);
        }

        [Fact]
        public void SetMealsAreSavedWithTheirDishesAndAlternativesUpdatedAndDeleted()
        {
            FoodDataSet.FoodTypesRow type = Dishes.AddType("套餐菜");
            FoodDataSet.FoodsRow soup = Dishes.Add(type, "例汤", 10m), rice = Dishes.Add(type, "米饭", 2m), noodles = Dishes.Add(type, "面条", 3m);
            Suit suits = new Suit();
            string no = string.Empty, error;
            // GetCurrentNo fills no by ref with the next set number and reports any failure
            // through error.
            Assert.True(suits.GetCurrentNo(ref no, out error));
            MealBusinessBaseInfoDataSet.SuitsDataTable sets = new MealBusinessBaseInfoDataSet.SuitsDataTable();
            MealBusinessBaseInfoDataSet.SuitsRow set = sets.NewSuitsRow();
            set.Id = Guid.NewGuid();
            set.SuitNo = no;
            set.SuitName = "商务套餐";
            set.NumberOfGuests = 1;
            set.Price = 11m;
            set.IsInActive = false;
            sets.AddSuitsRow(set);
            MealBusinessBaseInfoDataSet.V_SuitDetailsDataTable details = new MealBusinessBaseInfoDataSet.V_SuitDetailsDataTable();
            // The detail rows carry Guid.Empty as their set id and 1 and 2 as their order. The
            // reads below find them under set.Id, soup first.
            details.AddV_SuitDetailsRow(Guid.NewGuid(), Guid.Empty, soup.Id, soup.FoodNo, soup.FoodName, 9m, 1m, "份", 0, true, 1);
            details.AddV_SuitDetailsRow(Guid.NewGuid(), Guid.Empty, rice.Id, rice.FoodNo, rice.FoodName, 2m, 1m, "份", 0, true, 2);
            // Update saves the set together with the given detail rows and returns 1.
            Assert.Equal(1, suits.Update(set, details));
            FoodDataSet.AlternativeFoodListDataTable alternatives = new FoodDataSet.AlternativeFoodListDataTable();
            alternatives.AddAlternativeFoodListRow(noodles.Id, noodles.FoodNo, noodles.FoodName, "份", 3m);
            // The alternatives are stored under the rice dish's id, not under the set.
            suits.SaveAlternativeFoods(alternatives, rice.Id);

            Assert.Equal("商务套餐", suits.GetASuit(no).SuitName);
            Assert.Equal(new[] { "例汤", "米饭" }, suits.GetV_SuitDetails(set.Id).Cast<MealBusinessBaseInfoDataSet.V_SuitDetailsRow>().Select(d => d.FoodName));
            Assert.Equal(noodles.Id, suits.GetAlternativeFoodList(rice.Id).Cast<FoodDataSet.AlternativeFoodListRow>().Single().FoodId);
            // Exchanging rice for noodles in this set succeeds, as noodles is a listed alternative
            // to rice.
            Assert.True(suits.ExchangeSuitFood(rice.Id, noodles.Id, set.Id));
            Assert.Equal(1m, suits.GetSuitProfitRatioDataTable().FindById(set.Id).ProfitRatio);

            set.Price = 12m;
            // The row is removed from the table instead of being marked deleted, and the stored
            // details follow the table: one remains.
            details.RemoveV_SuitDetailsRow(details[1]);
            suits.Update(set, details);
            Assert.Equal(12m, suits.GetASuit(set.Id).Price);
            Assert.Single(suits.GetSuitDetails(set.Id));

            // The Id is copied first because a row marked deleted can no longer be read.
            Guid setId = set.Id;
            set.Delete();
            // A deleted set row with null details removes the set and its details.
            suits.Update(set, null);
            Assert.Null(suits.GetASuit(no));
            Assert.Empty(suits.GetSuitDetails(setId));
            // The rice alternative outlives the set and is deleted here as one row.
            Assert.Equal(1, suits.DeleteAlternativeFoodsByFoodId(rice.Id));
        }

        [Fact]
        public void TastesMethodsStatisticTypesChefsAndCostCardsAreListedSavedAndDeleted()
        {
            Taste tastes = new Taste();
            string no = string.Empty, error;
            Assert.True(tastes.GetCurrentNo(ref no, out error));
            MealBusinessBaseInfoDataSet.TastesDataTable tasteTable = tastes.GetTastes();
            MealBusinessBaseInfoDataSet.TastesRow taste = tasteTable.NewTastesRow();
            // A fixed Id is used so the same taste can be looked up and deleted by it.
            taste.Id = 501;
            taste.TasteNo = no;
            taste.TasteName = "微辣";
            tasteTable.AddTastesRow(taste);
            Assert.Equal(1, tastes.Update(tasteTable));
            Assert.Equal("微辣", tastes.GetTasteById(501).TasteName);
            Assert.Equal(1, tastes.DeleteTasteById(501));
            Assert.Empty(tastes.GetTastes().Cast<MealBusinessBaseInfoDataSet.TastesRow>().Where(t => t.Id == 501));

            FoodDataSet.FoodTypesRow type = Dishes.AddType("凉菜");
            FoodDataSet.FoodsRow fish = Dishes.Add(type, "清蒸鱼", 68m), tofu = Dishes.Add(type, "拌豆腐", 12m);
            ProductionMethod methods = new ProductionMethod();
            no = string.Empty;
            Assert.True(methods.GetCurrentNo(ref no, out error));
            FoodDataSet.ProductionMethodsDataTable methodTable = methods.GetProductionMethod();
            FoodDataSet.ProductionMethodsRow method = methodTable.NewProductionMethodsRow();
            method.Id = 601;
            method.ProductionMethodNo = no;
            method.ProductionMethodName = "红烧";
            // The method's increase type is the 不加 member of ProcessCalcMethod, with a charge of
            // 5.
            method.IncreaseTypes = (int)ProcessCalcMethod.不加;
            method.ProcessCharge = 5m;
            method.Percentage = 0m;
            method.QuantityIncrease = 0;
            methodTable.AddProductionMethodsRow(method);
            methods.Update(methodTable);
            FoodDataSet.ProductionMethods4FoodDataTable perDish = new FoodDataSet.ProductionMethods4FoodDataTable();
            // Links the fish to method 601 through its own table adapter.
            perDish.AddProductionMethods4FoodRow(Guid.NewGuid(), fish.Id, 601);
            new ProductionMethods4FoodTableAdapter().Update(perDish);
            Assert.Equal("红烧", new Food().GetProductionMethods(fish).Cast<FoodDataSet.ProductionMethodsRow>().Single().ProductionMethodName);
            Assert.Contains(methods.GetProductionMethodView().Cast<FoodDataSet.ProductionMethodViewRow>(), v => v.FoodName == "清蒸鱼" && v.ProductionMethodName == "红烧");
            // Deleting the method also removes its link, so the fish then has no production
            // methods.
            Assert.Equal(1, methods.DeleteDoMethodById(601));
            Assert.Null(methods.GetOneRowByDoMethodId(601));
            Assert.Equal(0, new Food().GetProductionMethods(fish).Count);

            FoodType4Stat statTypes = new FoodType4Stat();
            no = string.Empty;
            Assert.True(statTypes.GetCurrentNo(ref no, out error));
            FoodDataSet.FoodType4StatsDataTable statTable = statTypes.GetFoodType4Stats();
            FoodDataSet.FoodType4StatsRow stat = statTable.AddFoodType4StatsRow(Guid.NewGuid(), no, "海鲜");
            statTypes.Update(statTable);
            Assert.Equal("海鲜", statTypes.GetFoodType4Stat(stat.Id).FoodType4StatName);
            Guid statId = stat.Id;
            // Delete marks the row, and Update on the same table removes it from the database;
            // statId is kept because the deleted row's Id can no longer be read.
            stat.Delete();
            statTypes.Update(statTable);
            Assert.Null(statTypes.GetFoodType4Stat(statId));

            EmployeeDataSet.EmployeesRow chef = null;
            // Login fills chef by ref with the stored employee whose number is "001".
            new Operator().Login("001", "123", ref chef);
            Chef4Foods chefs = new Chef4Foods();
            MealKitchenDataSet.Chef4FoodsDataTable assigned = new MealKitchenDataSet.Chef4FoodsDataTable();
            assigned.AddChef4FoodsRow(Guid.NewGuid(), chef.Id, fish.Id);
            chefs.Update(assigned);
            Assert.Equal(chef.Id, chefs.GetAChef4FoodByFoodId(fish.Id).ChefId);
            Assert.Contains(chefs.GetV_Chef4Foods().Cast<MealKitchenDataSet.V_Chef4FoodsRow>(), v => v.FoodName == "清蒸鱼" && v.EmployeeNo == chef.EmployeeNo);
            // Once a chef is assigned, the fish drops out of the dishes without a chef.
            Assert.DoesNotContain(fish.Id, new Food().GetFoodsExceptChef().Cast<FoodDataSet.FoodsRow>().Select(f => f.Id));
            // Deleting by chef id removes all of that chef's assignments.
            Assert.True(chefs.Delete(chef.Id));
            Assert.Empty(chefs.GetChef4Foods(chef.Id));

            FoodsCostCarts cards = new FoodsCostCarts();
            MaterialDataSet.MaterialClassesDataTable classes = new MaterialDataSet.MaterialClassesDataTable();
            MaterialDataSet.MaterialClassesRow dairy = classes.AddMaterialClassesRow(Guid.NewGuid(), "C77", "豆制品", "DZP", 0, null);
            new MaterialClass().Update(classes);
            MaterialDataSet.MaterialsRow bean = new MaterialDataSet.MaterialsDataTable().AddMaterialsRow(Guid.NewGuid(), dairy.Id, "M77", "嫩豆腐", "NDF", "", "块", 0, 0, "0", false, false, "", false, "", 0, true, "克", 500, false, false, null);
            new Material().Update(bean);
            // A cost card for the tofu. Its detail table is attached through
            // FoodsCostCartsDetails, and SaveAFoodsCostCart stores the card with that one line of
            // 200 g of bean curd.
            FoodsCostCartsDataSet.FoodsCostCartsRow card = new FoodsCostCartsDataSet.FoodsCostCartsDataTable().AddFoodsCostCartsRow(Guid.NewGuid(), tofu.Id, 0m, "", "切块", 0);
            card.FoodsCostCartsDetails = new FoodsCostCartsDataSet.FoodsCostCartsDetailsDataTable();
            card.FoodsCostCartsDetails.AddFoodsCostCartsDetailsRow(card.Id, bean.Id, "嫩豆腐", 200m, "克", "块", true);
            cards.SaveAFoodsCostCart(card);
            Assert.Equal("M77", cards.GetV_FoodsCostCartsDetailsById(card.Id).Cast<FoodsCostCartsDataSet.V_FoodsCostCartsDetailsRow>().Single().MaterialNo);
            Assert.Contains(card.Id, cards.QueryFoodsCostCarts(0).Cast<FoodsCostCartsDataSet.V_FoodsCostCartsRow>().Select(c => c.Id));
            // Once the card exists, the tofu is flagged IsHasCast.
            Assert.True(new Food().GetFoodsIsHasCast().FindById(tofu.Id).IsHasCast);
            cards.DeleteAFoodsCostCart(card.Id);
            Assert.Null(cards.GetAFoodsCostCart(card.Id));
            // Deleting the card also removes its details.
            Assert.Empty(cards.GetFoodsCostDetails(card.Id));
        }
    }
}
