/*
 * Exercises the pricing tables through their business classes against the shared database. The
 * tables covered are discount schemes with per-dish-type rates, derate reasons, group-buy coupons,
 * percentage promotions, and electronic scale plates with the plate-to-dish map. Discount schemes
 * are found by scheme id, by approving employee and by club card. Each part follows the same
 * cycle: take the next number, add rows to a typed table, save, read back and delete. The
 * numbering asserts check that saving a number makes the next one larger by one.
 */
using System;
using System.Linq;
using Obneza.Common;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;
using Xunit;

namespace MealBusiness.Tests
{
    [Collection("Database")]
    public class PricingTests
    {
        [Fact]
        public void DiscountSchemesAreSavedWithTheirRatesAndFoundForTheApproverAndTheClubCard()
        {
            // Validity windows are built from the server's date rather than the local clock.
            DateTime today = HsHotelEnvironment.GetServerDatetime().Date;
            FoodDataSet.FoodTypesRow type = Dishes.AddType("折扣菜");
            EmployeeDataSet.EmployeesRow approver = null;
            // Fills approver with the logged-in employee's row; its Id ties the staff scheme to
            // that employee.
            new Operator().Login("001", "123", ref approver);
            FoodDiscount discounts = new FoodDiscount();
            FoodDataSet.FoodDiscountsDataTable table = new FoodDataSet.FoodDiscountsDataTable();
            string no = string.Empty, error;
            // Puts the next free scheme number into no; a false result means no number was given,
            // and error says why.
            Assert.True(discounts.GetCurrentNo(ref no, out error));
            // Valid from yesterday to tomorrow, so today lies inside the window and five days on
            // lies outside it.
            FoodDataSet.FoodDiscountsRow staff = table.AddFoodDiscountsRow(Guid.NewGuid(), no, "员工八折", 3, today.AddDays(-1), today.AddDays(1), false, approver.Id, true, false);
            staff.FoodDiscountSetting = new FoodDataSet.FoodDiscountSettingDataTable();
            // One rate row for the test dish type, storing 80 as the scheme's discount for it.
            staff.FoodDiscountSetting.AddFoodDiscountSettingRow(Guid.NewGuid(), staff.Id, type.Id, 80);
            // Saves the scheme together with its rate rows and returns 1 for the one scheme row
            // written.
            Assert.Equal(1, discounts.Update(staff));

            Assert.Equal(80, discounts.GetAFoodDiscount(staff.Id).FoodDiscountSetting[0].Discount);
            Assert.Equal("折扣菜", discounts.GetAFoodDiscountSettings(staff.Id)[0].FoodTypeName);
            bool unconstrained, limited;
            // Finds the scheme through the employee it belongs to; the two flags come back as
            // asserted for this scheme.
            Assert.Equal(staff.Id, discounts.GetAFoodDiscount(approver.Id, out unconstrained, out limited).Id);
            Assert.True(unconstrained);
            Assert.False(limited);
            Assert.True(discounts.CheckOperatorDiscount(approver.Id, today, out error));
            // Five days on is past the end date, so the check fails with a validity message.
            Assert.False(discounts.CheckOperatorDiscount(approver.Id, today.AddDays(5), out error));
            Assert.Contains("不在有效期内", error);

            // Cleared as before the first call, so the next number is taken fresh.
            no = string.Empty;
            discounts.GetCurrentNo(ref no, out error);
            FoodDataSet.FoodDiscountsRow member = table.AddFoodDiscountsRow(Guid.NewGuid(), no, "会员九折", 2, today.AddDays(-30), today.AddDays(30), false, Guid.Empty, false, false);
            // Stores no employee, so this scheme is reached only through a club card type.
            member.SetEmployeeIdNull();
            member.FoodDiscountSetting = new FoodDataSet.FoodDiscountSettingDataTable();
            member.FoodDiscountSetting.AddFoodDiscountSettingRow(Guid.NewGuid(), member.Id, type.Id, 90);
            discounts.Update(member);
            Guid cardType = Guid.NewGuid();
            // Links a card type to the member scheme and card VIP0088 to that type, so a lookup by
            // card number goes from card to type to scheme.
            DBHelper.ExecuteNonQuery(string.Format("insert into dbo.ClubCardTypes (Id, FoodDiscountId) values ('{0}', '{1}'); insert into dbo.ClubCards (Id, ClubCardNo, ClubCardTypeId) values ('{2}', 'VIP0088', '{0}')", cardType, member.Id, Guid.NewGuid()));
            FoodDataSet.FoodDiscountsRow forCard = discounts.GetAFoodDiscount("VIP0088");
            Assert.Equal("会员九折", forCard.FoodDiscountName);
            Assert.Equal(90, forCard.FoodDiscountSetting[0].Discount);
            // A card number with no row gives null.
            Assert.Null(discounts.GetAFoodDiscount("VIP9999"));

            // Deleting returns the row count; the scheme is then gone while the staff scheme stays
            // listed.
            Assert.Equal(1, discounts.DeleteAFoodDiscount(member.Id));
            Assert.Null(discounts.GetAFoodDiscount(member.Id));
            Assert.Contains(staff.Id, discounts.GetFoodDiscount().Cast<FoodDataSet.FoodDiscountsRow>().Select(d => d.Id));
        }

        [Fact]
        public void DerateReasonsCouponsAndPromotionsAreNumberedListedSavedAndDeleted()
        {
            Deration derations = new Deration();
            MealBusinessBaseInfoDataSet.DerationsDataTable reasons = derations.GetDerations();
            string no = string.Empty, error;
            derations.GetCurrentNo(ref no, out error);
            // Ids above 700 keep these rows apart from any others in the table; 702 is added with
            // its flag set.
            reasons.AddDerationsRow(701, no, "老顾客抹零", false);
            derations.Update(reasons);
            no = string.Empty;
            derations.GetCurrentNo(ref no, out error);
            reasons.AddDerationsRow(702, no, "已停用", true);
            derations.Update(reasons);
            // With true, the list leaves out the flagged reason, so of the two only 701 remains.
            Assert.Equal(new[] { 701 }, derations.GetDerations(true).Cast<MealBusinessBaseInfoDataSet.DerationsRow>().Select(d => d.Id).Where(id => id > 700));
            // The all-rows lookup still finds the flagged reason.
            Assert.Equal("已停用", derations.GetADerationInAll(702).DerationName);
            Assert.Equal(1, derations.DeleteADerationById(702));

            MealGroupon groupons = new MealGroupon();
            // Numbers run separately for each coupon kind.
            string couponNo = groupons.GetGrouponNo(EnumMealGroupon.套餐券);
            FoodDataSet.Meal_GroupBuyCouponsDataTable coupons = groupons.GetGroupon(EnumMealGroupon.套餐券);
            FoodDataSet.Meal_GroupBuyCouponsRow coupon = coupons.AddMeal_GroupBuyCouponsRow(Guid.NewGuid(), couponNo, "双人套餐券", "美团", (int)EnumMealGroupon.套餐券, 100m, 80m, false);
            groupons.SaveGrouponData(coupons);
            // A number counts as taken when another coupon of the same kind holds it. The coupon's
            // own id is excluded from the check, and a coupon of a different kind does not clash.
            Assert.True(groupons.ExistGrouponNo(EnumMealGroupon.套餐券, Guid.NewGuid(), couponNo));
            Assert.False(groupons.ExistGrouponNo(EnumMealGroupon.套餐券, coupon.Id, couponNo));
            Assert.False(groupons.ExistGrouponNo(EnumMealGroupon.代金券, Guid.NewGuid(), couponNo));
            Assert.True(groupons.ExistGrouponName(EnumMealGroupon.套餐券, Guid.NewGuid(), "双人套餐券"));
            Assert.Contains("美团", groupons.GetPlatFormsName());
            // After saving, the next number is one above the saved one; for example, 5 is followed
            // by 6.
            Assert.Equal(int.Parse(couponNo) + 1, int.Parse(groupons.GetGrouponNo(EnumMealGroupon.套餐券)));
            groupons.DeleteGrouponById(coupon.Id);
            Assert.DoesNotContain(coupon.Id, groupons.GetGroupon(EnumMealGroupon.套餐券).Cast<FoodDataSet.Meal_GroupBuyCouponsRow>().Select(c => c.Id));

            FoodDataSet.FoodTypesRow type = Dishes.AddType("特惠菜");
            Promotion4Discounts promotions = new Promotion4Discounts();
            string promotionNo = string.Empty;
            Assert.True(promotions.GetPromotionNo(ref promotionNo, out error));
            // Promotion numbers are DP followed by eight digits; the next one adds one to the
            // digits, so DP00000041 would be followed by DP00000042.
            Assert.Matches("^DP[0-9]{8}$", promotionNo);
            PromotionDataSet.Meal_Promotion4DiscountsDataTable schemes = new PromotionDataSet.Meal_Promotion4DiscountsDataTable();
            PromotionDataSet.Meal_Promotion4DiscountsRow scheme = schemes.AddMeal_Promotion4DiscountsRow(Guid.NewGuid(), promotionNo, "周末特惠", DateTime.Today, DateTime.Today.AddDays(2), false);
            PromotionDataSet.Meal_PromotionDetails4DiscountsDataTable rates = new PromotionDataSet.Meal_PromotionDetails4DiscountsDataTable();
            rates.AddMeal_PromotionDetails4DiscountsRow(Guid.NewGuid(), scheme.Id, type.Id, 85);
            // Saves the scheme and its per-type rates in one call, with 85 as the rate for the
            // test type.
            promotions.UpDateMealPromotion4Discounts(schemes, rates);
            Assert.Equal(85, promotions.GetVPromotion4DiscountsById(scheme.Id)[0].Discount);
            Assert.Single(promotions.GetPromotionDetails4DiscountsById(scheme.Id));
            string nextNo = string.Empty;
            promotions.GetPromotionNo(ref nextNo, out error);
            Assert.Equal(long.Parse(promotionNo.Substring(2)) + 1, long.Parse(nextNo.Substring(2)));
            // Deleting the scheme also removes its rate rows.
            promotions.DeletePromotion4Discounts(scheme);
            Assert.Empty(promotions.GetPromotion4DiscountsById(scheme.Id));
            Assert.Empty(promotions.GetPromotionDetails4DiscountsById(scheme.Id));
        }

        [Fact]
        public void ScalePlatesAndThePlateToDishMapAreListedSavedAndDeletedByPlate()
        {
            ElectronicScalePlate plates = new ElectronicScalePlate();
            InterfaceDataSet.Meal_ElectronicScalePlateDataTable plateTable = plates.getMealPlate();
            InterfaceDataSet.Meal_ElectronicScalePlateRow plate = plateTable.AddMeal_ElectronicScalePlateRow(Guid.NewGuid(), "大圆盘", 0.35m);
            // Saving the same table again writes the changed weight, so 0.35 becomes 0.4.
            plates.UpDataPlate(plateTable);
            plate.Weight = 0.4m;
            plates.UpDataPlate(plateTable);
            Assert.Equal(0.4m, plates.getMealPlate().FindById(plate.Id).Weight);

            FoodDataSet.FoodsRow dish = Dishes.Add(Dishes.AddType("称重菜"), "白灼虾", 98m);
            CommonInterface trays = new CommonInterface();
            InterfaceDataSet.Meal_CorrelationFoodAndPlateDataTable map = trays.GetAllPlateData();
            // Two plate UIDs map to one dish; deleting by one UID leaves the other's mapping in
            // place.
            map.AddMeal_CorrelationFoodAndPlateRow("E2000017", dish.Id);
            map.AddMeal_CorrelationFoodAndPlateRow("E2000018", dish.Id);
            trays.UpdataPlateAndFood(map);
            Assert.Equal(dish.Id, trays.GetAllPlateData().GetFoodIdByPlateUId("E2000017").FoodId);
            trays.DeletePlateAndFoodByPlateUId("E2000017");
            map = trays.GetAllPlateData();
            Assert.Null(map.GetFoodIdByPlateUId("E2000017"));
            Assert.NotNull(map.GetFoodIdByPlateUId("E2000018"));

            // The id is kept first because a DataRow marked deleted throws when its values are
            // read.
            Guid plateId = plate.Id;
            plate.Delete();
            // Saving the table while the row is marked deleted removes the plate.
            plates.UpDataPlate(plateTable);
            Assert.Null(plates.getMealPlate().FindById(plateId));
        }
    }
}
