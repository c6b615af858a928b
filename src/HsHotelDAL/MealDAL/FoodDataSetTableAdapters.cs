/*
 * Data-access adapters for the dish catalogue: dish types, dishes, their extra attributes,
 * specifications and cooking methods, statistics types, alternatives, discount schemes, promotion
 * rates, group-buy coupons and parent dish types. Every class derives from TableAdapterBase and
 * hands SQL text to its GetData, Scalar, Execute, Update and NextNo helpers. Values go as
 * positional @p0, @p1 and so on, in argument order, so a new filter has to be added both to the
 * SQL and at the same position in the argument list. Reads fill typed FoodDataSet tables, and
 * saves pass a changed table to Update with its database table name.
 */
using System;

namespace Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters
{
    public class FoodTypesTableAdapter : TableAdapterBase
    {
        public FoodDataSet.FoodTypesDataTable GetDiscountTypes()
        {
            // Dish types and charge items come back as one list of the FoodTypesDataTable shape.
            // Charge items fill EnableAddToSuit and IsServing with false, and "order by 2" sorts
            // the whole union by its second column, FoodTypeNo or No. Any column added to one half
            // of the union needs a matching column in the other half.
            return GetData<FoodDataSet.FoodTypesDataTable>("select Id, FoodTypeNo, FoodTypeName, EnableAddToSuit, IsServing from dbo.FoodTypes "
                + "union all select Id, No, ChargeItemsName, false, false from dbo.ChargeItems order by 2");
        }

        public FoodDataSet.FoodTypesDataTable GetData()
        {
            return GetData<FoodDataSet.FoodTypesDataTable>("select * from dbo.FoodTypes order by FoodTypeNo");
        }

        public FoodDataSet.FoodTypesDataTable GetDataById(Guid id)
        {
            return GetData<FoodDataSet.FoodTypesDataTable>("select * from dbo.FoodTypes where Id = @p0", id);
        }

        public FoodDataSet.FoodTypesDataTable GetDataByNo(string foodTypeNo)
        {
            return GetData<FoodDataSet.FoodTypesDataTable>("select * from dbo.FoodTypes where FoodTypeNo = @p0", foodTypeNo);
        }

        /// <summary>
        /// The types assigned to the cashier counter.
        /// </summary>
        public FoodDataSet.FoodTypesDataTable GetDataByCashierCounterId(Guid cashierCounterId)
        {
            // A dish type linked to the counter by more than one CashierCounterFoodTypes row
            // appears once per link, because this is a join rather than an IN filter.
            return GetData<FoodDataSet.FoodTypesDataTable>("select t.* from dbo.FoodTypes t join dbo.CashierCounterFoodTypes c on c.FoodTypeId = t.Id "
                + "where c.CashierCounterId = @p0 order by t.FoodTypeNo", cashierCounterId);
        }

        public int Update(FoodDataSet.FoodTypesDataTable table)
        {
            return Update(table, "FoodTypes");
        }

        public string GetNextNo(string current)
        {
            return NextNo("FoodTypes", "FoodTypeNo", current);
        }

        public FoodDataSet.FoodTypesDataTable GetDataByIsServing(bool isServing)
        {
            // Matches IsServing exactly, so rows whose IsServing is null are in neither the true
            // list nor the false list.
            return GetData<FoodDataSet.FoodTypesDataTable>("select * from dbo.FoodTypes where IsServing = @p0 order by FoodTypeNo", isServing);
        }
    }

    public class FoodsTableAdapter : TableAdapterBase
    {
        public FoodDataSet.FoodsDataTable GetData()
        {
            return GetData<FoodDataSet.FoodsDataTable>("select * from dbo.Foods order by FoodNo");
        }

        public FoodDataSet.FoodsDataTable GetDataByActive(bool isActive)
        {
            // The comparison is inverted. isActive true keeps rows whose IsInActive is not true,
            // which are the active dishes. isActive false keeps the inactive ones. Rows with a
            // null IsInActive fail the <> test either way.
            return GetData<FoodDataSet.FoodsDataTable>("select * from dbo.Foods where IsInActive <> @p0 order by FoodNo", isActive);
        }

        public FoodDataSet.FoodsDataTable GetDataById(Guid id)
        {
            // The correlated subquery adds ModifyQuantity4Submit from FoodsExpandAttribute. When a
            // dish has several attribute rows, limit 1 without an order by takes any one of them.
            // coalesce gives false when there is no row or the value is null.
            return GetData<FoodDataSet.FoodsDataTable>("select f.*, coalesce((select x.ModifyQuantity4Submit from dbo.FoodsExpandAttribute x where x.FoodId = f.Id limit 1), false) "
                + "as ModifyQuantity4Submit from dbo.Foods f where f.Id = @p0", id);
        }

        public FoodDataSet.FoodsDataTable GetDataByFoodTypeId(Guid foodTypeId)
        {
            return GetData<FoodDataSet.FoodsDataTable>("select * from dbo.Foods where FoodTypeId = @p0 order by FoodNo", foodTypeId);
        }

        public FoodDataSet.FoodsDataTable GetDataByTiaoMa(string tiaoMa)
        {
            // Exact match on TiaoMa with no pattern. Several dishes sharing a value all come back.
            return GetData<FoodDataSet.FoodsDataTable>("select * from dbo.Foods where TiaoMa = @p0", tiaoMa);
        }

        public FoodDataSet.FoodsDataTable GetDataByHavePhoto()
        {
            // A dish counts when any of its photo rows holds a small or a large photo. The IN
            // filter returns each dish once, however many photo rows it has.
            return GetData<FoodDataSet.FoodsDataTable>("select * from dbo.Foods where Id in (select FoodId from dbo.FoodPhotos "
                + "where SmallPhoto is not null or LargePhoto is not null) order by FoodNo");
        }

        /// <summary>
        /// The dishes no chef is assigned to.
        /// </summary>
        public FoodDataSet.FoodsDataTable GetDataExceptChef()
        {
            // A dish linked to a chef by any Chef4Foods row is left out, however many links it
            // has.
            return GetData<FoodDataSet.FoodsDataTable>("select * from dbo.Foods where Id not in (select FoodId from dbo.Chef4Foods) order by FoodNo");
        }

        public FoodDataSet.FoodsDataTable GetDataByNoAndName(string foodNo, string foodName)
        {
            // No wildcards are added here. The caller passes LIKE patterns, and text without % or
            // _ must match exactly.
            return GetData<FoodDataSet.FoodsDataTable>("select * from dbo.Foods where FoodNo like @p0 and FoodName like @p1 order by FoodNo", foodNo, foodName);
        }

        /// <summary>
        /// Text filters are LIKE patterns ("%" for any); a null flag is not applied.
        /// </summary>
        public FoodDataSet.FoodsDataTable Query(string foodTypeName, string foodNo, string foodName, string spell, string specification, bool? isBasis, bool? isDisableDiscount, bool? isNeedSubmit, bool? isCurrentPriceDishes, bool? isConsignment, bool? hasDefaultQuantity, bool? isInActive, bool? onTouchScreen, string selfFood)
        {
            // Each flag is cast with ::boolean so a null argument still has a type, and "is null
            // or" then drops that filter. For example, isBasis null with onTouchScreen true
            // returns touch-screen dishes whatever their IsBasis. The inner join leaves out dishes
            // without a matching FoodTypes row. SelfFood is coalesced to '' so "%" also matches a
            // null SelfFood, while a null in the other text columns fails their LIKE.
            return GetData<FoodDataSet.FoodsDataTable>("select f.* from dbo.Foods f join dbo.FoodTypes t on t.Id = f.FoodTypeId "
                + "where t.FoodTypeName like @p0 and f.FoodNo like @p1 and f.FoodName like @p2 and f.Spell like @p3 and f.Specification like @p4 "
                + "and (@p5::boolean is null or f.IsBasis = @p5) and (@p6::boolean is null or f.IsDisableDiscount = @p6) "
                + "and (@p7::boolean is null or f.IsNeedSubmit = @p7) and (@p8::boolean is null or f.IsCurrentPriceDishes = @p8) "
                + "and (@p9::boolean is null or f.IsConsignment = @p9) and (@p10::boolean is null or f.HasDefaultQuantity = @p10) "
                + "and (@p11::boolean is null or f.IsInActive = @p11) and (@p12::boolean is null or f.OnTouchScreen = @p12) "
                + "and coalesce(f.SelfFood, '') like @p13 order by f.FoodNo",
                foodTypeName, foodNo, foodName, spell, specification, isBasis, isDisableDiscount, isNeedSubmit, isCurrentPriceDishes, isConsignment, hasDefaultQuantity, isInActive, onTouchScreen, selfFood);
        }

        /// <summary>
        /// The highest dish number of the type, or an empty string when it has none.
        /// </summary>
        public string GetMaxFoodNo(Guid foodTypeId)
        {
            // Sorting by length first makes "100" rank above "99", which plain text order would
            // put first. When the type has no dish, null from the cast becomes an empty string.
            return (string)Scalar("select FoodNo from dbo.Foods where FoodTypeId = @p0 order by length(FoodNo) desc, FoodNo desc limit 1", foodTypeId) ?? string.Empty;
        }

        /// <summary>
        /// The highest dish number matching the LIKE pattern, null when none does.
        /// </summary>
        public string GetMaxFoodNoLike(string foodNoPattern)
        {
            // Uses the same length-then-text order as GetMaxFoodNo. Here, no match gives null
            // instead of an empty string.
            return (string)Scalar("select FoodNo from dbo.Foods where FoodNo like @p0 order by length(FoodNo) desc, FoodNo desc limit 1", foodNoPattern);
        }

        public byte[] GetPhoto(Guid foodId, bool large)
        {
            // The flag picks one of two fixed column names for the SQL text, and only the dish id
            // travels as a parameter.
            return (byte[])Scalar("select " + (large ? "LargePhoto" : "SmallPhoto") + " from dbo.FoodPhotos where FoodId = @p0", foodId);
        }

        public int DeleteById(Guid id)
        {
            // Returns the number of rows deleted, so 0 when no dish has that Id.
            return Execute("delete from dbo.Foods where Id = @p0", id);
        }

        public int Update(FoodDataSet.FoodsDataTable table)
        {
            return Update(table, "Foods");
        }

        public string GetNextNo(string current)
        {
            // Passes the table, the number column and the caller's current number to the base
            // NextNo, which derives the result.
            return NextNo("Foods", "FoodNo", current);
        }
    }

    public class FoodsExpandAttributeTableAdapter : TableAdapterBase
    {
        public FoodDataSet.FoodsExpandAttributeDataTable GetData()
        {
            return GetData<FoodDataSet.FoodsExpandAttributeDataTable>("select * from dbo.FoodsExpandAttribute");
        }

        public FoodDataSet.FoodsExpandAttributeDataTable GetDataByFoodId(Guid foodId)
        {
            return GetData<FoodDataSet.FoodsExpandAttributeDataTable>("select * from dbo.FoodsExpandAttribute where FoodId = @p0", foodId);
        }

        public int Update(FoodDataSet.FoodsExpandAttributeDataTable table)
        {
            return Update(table, "FoodsExpandAttribute");
        }
    }

    public class V_FoodsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// Ends with a space so that the "order by" and "where" clauses appended by the methods
        /// below join it cleanly.
        /// </summary>
        private const string select = "select * from dbo.V_Foods ";

        public FoodDataSet.V_FoodsDataTable GetData()
        {
            return GetData<FoodDataSet.V_FoodsDataTable>(select + "order by FoodNo");
        }

        public FoodDataSet.V_FoodsDataTable GetDataById(Guid id)
        {
            return GetData<FoodDataSet.V_FoodsDataTable>(select + "where Id = @p0", id);
        }

        /// <summary>
        /// The dishes set for the area as valid (isValid) or not valid.
        /// </summary>
        public FoodDataSet.V_FoodsDataTable GetDataByRegionId(Guid regionId, bool isValid)
        {
            // The IN filter returns a dish once even if FoodRegions lists it for the area more
            // than once. isValid chooses between the valid and the not-valid links.
            return GetData<FoodDataSet.V_FoodsDataTable>(select + "where Id in (select FoodId from dbo.FoodRegions where RegionId = @p0 and IsValid = @p1) order by FoodNo", regionId, isValid);
        }

        public FoodDataSet.V_FoodsDataTable GetPriceFoodByRegionId(Guid regionId, bool isValid)
        {
            // Same as GetDataByRegionId, narrowed to dishes with IsCurrentPriceDishes set.
            return GetData<FoodDataSet.V_FoodsDataTable>(select + "where IsCurrentPriceDishes and Id in (select FoodId from dbo.FoodRegions where RegionId = @p0 and IsValid = @p1) order by FoodNo", regionId, isValid);
        }

        /// <summary>
        /// The dishes set for the area, valid or not.
        /// </summary>
        public FoodDataSet.V_FoodsDataTable GetAssignedByRegionId(Guid regionId)
        {
            // No IsValid test, so a dish with any FoodRegions row for the area is returned.
            return GetData<FoodDataSet.V_FoodsDataTable>(select + "where Id in (select FoodId from dbo.FoodRegions where RegionId = @p0) order by FoodNo", regionId);
        }

        public FoodDataSet.V_FoodsDataTable GetNotAssignedByRegionId(Guid regionId)
        {
            // Active dishes with no FoodRegions row for the area. An inactive dish without a link
            // appears neither here nor in GetAssignedByRegionId.
            return GetData<FoodDataSet.V_FoodsDataTable>(select + "where not IsInActive and Id not in (select FoodId from dbo.FoodRegions where RegionId = @p0) order by FoodNo", regionId);
        }
    }

    public class FoodsQueryTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// Text filters are LIKE patterns; a null flag is not applied.
        /// </summary>
        public FoodDataSet.FoodsQueryDataTable GetData(string foodNo, string foodTypeName, string foodName, string spell, string specification, bool? isDisableDiscount, bool? isConsignment, bool? isNeedSubmit, bool? hasDefaultQuantity, bool? onTouchScreen, bool? isInActive)
        {
            // Works like FoodsTableAdapter.Query, but over V_Foods with no IsBasis,
            // IsCurrentPriceDishes or SelfFood filter. The argument order also differs: foodNo
            // comes before foodTypeName, so the arguments of the two methods cannot be swapped one
            // for one.
            return GetData<FoodDataSet.FoodsQueryDataTable>("select * from dbo.V_Foods where FoodNo like @p0 and FoodTypeName like @p1 and FoodName like @p2 "
                + "and Spell like @p3 and Specification like @p4 and (@p5::boolean is null or IsDisableDiscount = @p5) "
                + "and (@p6::boolean is null or IsConsignment = @p6) and (@p7::boolean is null or IsNeedSubmit = @p7) "
                + "and (@p8::boolean is null or HasDefaultQuantity = @p8) and (@p9::boolean is null or OnTouchScreen = @p9) "
                + "and (@p10::boolean is null or IsInActive = @p10) order by FoodNo",
                foodNo, foodTypeName, foodName, spell, specification, isDisableDiscount, isConsignment, isNeedSubmit, hasDefaultQuantity, onTouchScreen, isInActive);
        }
    }

    public class FoodMultiSpecificationTableAdapter : TableAdapterBase
    {
        public FoodDataSet.FoodMultiSpecificationDataTable GetDataByFoodId(Guid foodId)
        {
            // Specifications of one dish, ordered by SptNo.
            return GetData<FoodDataSet.FoodMultiSpecificationDataTable>("select * from dbo.FoodMultiSpecification where FoodId = @p0 order by SptNo", foodId);
        }

        public int Update(FoodDataSet.FoodMultiSpecificationDataTable table)
        {
            return Update(table, "FoodMultiSpecification");
        }
    }

    public class V_FoodsIsHasCastTableAdapter : TableAdapterBase
    {
        public FoodDataSet.V_FoodsIsHasCastDataTable GetData()
        {
            return GetData<FoodDataSet.V_FoodsIsHasCastDataTable>("select * from dbo.V_FoodsIsHasCast order by FoodNo");
        }
    }

    public class Meal_VFoodOrSuitTableAdapter : TableAdapterBase
    {
        public FoodDataSet.Meal_VFoodOrSuitDataTable GetData()
        {
            // false sorts before true in PostgreSQL, so rows with IsSuit false come first, each
            // group ordered by No.
            return GetData<FoodDataSet.Meal_VFoodOrSuitDataTable>("select * from dbo.Meal_VFoodOrSuit order by IsSuit, No");
        }
    }

    public class Meal_OpenTableRequiredFoodsTableAdapter : TableAdapterBase
    {
        public FoodDataSet.Meal_OpenTableRequiredFoodsDataTable GetData()
        {
            return GetData<FoodDataSet.Meal_OpenTableRequiredFoodsDataTable>("select * from dbo.Meal_OpenTableRequiredFoods");
        }

        public int Update(FoodDataSet.Meal_OpenTableRequiredFoodsDataTable table)
        {
            return Update(table, "Meal_OpenTableRequiredFoods");
        }
    }

    public class ProductionMethodsTableAdapter : TableAdapterBase
    {
        public FoodDataSet.ProductionMethodsDataTable GetData()
        {
            return GetData<FoodDataSet.ProductionMethodsDataTable>("select * from dbo.ProductionMethods order by ProductionMethodNo");
        }

        public FoodDataSet.ProductionMethodsDataTable GetDataById(int id)
        {
            return GetData<FoodDataSet.ProductionMethodsDataTable>("select * from dbo.ProductionMethods where Id = @p0", id);
        }

        /// <summary>
        /// The methods offered for the dish.
        /// </summary>
        public FoodDataSet.ProductionMethodsDataTable GetDataByFoodId(Guid foodId)
        {
            // Methods are reached through the ProductionMethods4Food link table. A method linked
            // to the dish twice would appear twice.
            return GetData<FoodDataSet.ProductionMethodsDataTable>("select m.* from dbo.ProductionMethods m join dbo.ProductionMethods4Food p on p.ProductionMethodId = m.Id "
                + "where p.FoodId = @p0 order by m.ProductionMethodNo", foodId);
        }

        public int DeleteById(int id)
        {
            // Deletes one method by its integer Id. Links to it in ProductionMethods4Food are not
            // touched by this statement.
            return Execute("delete from dbo.ProductionMethods where Id = @p0", id);
        }

        public int Update(FoodDataSet.ProductionMethodsDataTable table)
        {
            return Update(table, "ProductionMethods");
        }

        public string GetNextNo(string current)
        {
            return NextNo("ProductionMethods", "ProductionMethodNo", current);
        }
    }

    public class ProductionMethods4FoodTableAdapter : TableAdapterBase
    {
        public FoodDataSet.ProductionMethods4FoodDataTable GetData()
        {
            return GetData<FoodDataSet.ProductionMethods4FoodDataTable>("select * from dbo.ProductionMethods4Food");
        }

        public int Update(FoodDataSet.ProductionMethods4FoodDataTable table)
        {
            return Update(table, "ProductionMethods4Food");
        }
    }

    public class ProductionMethodViewTableAdapter : TableAdapterBase
    {
        public FoodDataSet.ProductionMethodViewDataTable GetData()
        {
            return GetData<FoodDataSet.ProductionMethodViewDataTable>("select * from dbo.ProductionMethodView order by FoodNo, ProductionMethodNo");
        }
    }

    public class FoodType4StatsTableAdapter : TableAdapterBase
    {
        public FoodDataSet.FoodType4StatsDataTable GetData()
        {
            return GetData<FoodDataSet.FoodType4StatsDataTable>("select * from dbo.FoodType4Stats order by FoodType4StatNo");
        }

        public FoodDataSet.FoodType4StatsDataTable GetDataById(Guid id)
        {
            return GetData<FoodDataSet.FoodType4StatsDataTable>("select * from dbo.FoodType4Stats where Id = @p0", id);
        }

        public int Update(FoodDataSet.FoodType4StatsDataTable table)
        {
            return Update(table, "FoodType4Stats");
        }

        public string GetNextNo(string current)
        {
            return NextNo("FoodType4Stats", "FoodType4StatNo", current);
        }
    }

    public class AlternativeFoodsTableAdapter : TableAdapterBase
    {
        public FoodDataSet.AlternativeFoodsDataTable GetData()
        {
            return GetData<FoodDataSet.AlternativeFoodsDataTable>("select * from dbo.AlternativeFoods");
        }

        public int DeleteByFoodId(Guid foodId)
        {
            // Removes every alternative row whose FoodId is the dish. Rows where the dish is
            // itself the alternative (AlternativeFoodId) stay.
            return Execute("delete from dbo.AlternativeFoods where FoodId = @p0", foodId);
        }
    }

    public class AlternativeFoodsViewTableAdapter : TableAdapterBase
    {
        public FoodDataSet.AlternativeFoodsViewDataTable GetData()
        {
            return GetData<FoodDataSet.AlternativeFoodsViewDataTable>("select * from dbo.AlternativeFoodsView order by FoodNo, AlternativeFoodNo");
        }
    }

    public class AlternativeFoodListTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// Every active dish, as a candidate alternative.
        /// </summary>
        public FoodDataSet.AlternativeFoodListDataTable GetData()
        {
            // Id is renamed FoodId so that these rows have the same shape as GetDataByFoodId.
            return GetData<FoodDataSet.AlternativeFoodListDataTable>("select Id as FoodId, FoodNo, FoodName, Specification, Price from dbo.Foods where not IsInActive order by FoodNo");
        }

        /// <summary>
        /// The alternatives of the dish (FoodId is the alternative's).
        /// </summary>
        public FoodDataSet.AlternativeFoodListDataTable GetDataByFoodId(Guid foodId)
        {
            // The FoodId in each row is f.Id, the alternative dish, not the foodId argument.
            // Inactive alternatives are not filtered out here, unlike in GetData.
            return GetData<FoodDataSet.AlternativeFoodListDataTable>("select f.Id as FoodId, f.FoodNo, f.FoodName, f.Specification, f.Price from dbo.AlternativeFoods a "
                + "join dbo.Foods f on f.Id = a.AlternativeFoodId where a.FoodId = @p0 order by f.FoodNo", foodId);
        }
    }

    public class FoodDiscountsTableAdapter : TableAdapterBase
    {
        public FoodDataSet.FoodDiscountsDataTable GetData()
        {
            return GetData<FoodDataSet.FoodDiscountsDataTable>("select * from dbo.FoodDiscounts order by FoodDiscountNo");
        }

        public FoodDataSet.FoodDiscountsDataTable GetDataById(Guid id)
        {
            return GetData<FoodDataSet.FoodDiscountsDataTable>("select * from dbo.FoodDiscounts where Id = @p0", id);
        }

        public FoodDataSet.FoodDiscountsDataTable GetDataByEmployeeId(Guid employeeId)
        {
            // Only active schemes of the employee, ordered by number.
            return GetData<FoodDataSet.FoodDiscountsDataTable>("select * from dbo.FoodDiscounts where EmployeeId = @p0 and not IsInActive order by FoodDiscountNo", employeeId);
        }

        /// <summary>
        /// The discount of the card's type, when in force on the date.
        /// </summary>
        public FoodDataSet.FoodDiscountsDataTable GetDataByClubCardNo(string clubCardNo, DateTime businessDate)
        {
            // ClubCardTypes.FoodDiscountId is compared with the scheme Id cast to text, so the
            // link column holds the id as text. A null BeginDate or EndDate leaves that side open,
            // and both ends count as inside. For example, EndDate equal to businessDate still
            // matches.
            return GetData<FoodDataSet.FoodDiscountsDataTable>("select d.* from dbo.FoodDiscounts d join dbo.ClubCardTypes t on t.FoodDiscountId = d.Id::text "
                + "join dbo.ClubCards c on c.ClubCardTypeId = t.Id where c.ClubCardNo = @p0 and not d.IsInActive "
                + "and (d.BeginDate is null or d.BeginDate <= @p1) and (d.EndDate is null or d.EndDate >= @p1)", clubCardNo, businessDate.Date);
        }

        public int DeleteById(Guid id)
        {
            return Execute("delete from dbo.FoodDiscounts where Id = @p0", id);
        }

        public int Update(FoodDataSet.FoodDiscountsDataTable table)
        {
            return Update(table, "FoodDiscounts");
        }

        public string GetNextNo(string current)
        {
            return NextNo("FoodDiscounts", "FoodDiscountNo", current);
        }
    }

    public class FoodDiscountSettingTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The dish-type discounts of the time promotions running on the date given; a
        /// promotion's Id stands as FoodDiscountId.
        /// </summary>
        public FoodDataSet.FoodDiscountSettingDataTable GetPromotionDiscount(DateTime time)
        {
            // Promotion rows are reshaped into the FoodDiscountSetting table. The time is cast to
            // date, so the time of day is ignored, and BeginDate and EndDate are inclusive. When
            // several promotions run at once, all their rows come back ordered by BeginDate,
            // earliest first.
            return GetData<FoodDataSet.FoodDiscountSettingDataTable>("select d.Id, d.Promotion4DiscountsId as FoodDiscountId, d.FoodTypeId, d.Discount "
                + "from dbo.Meal_PromotionDetails4Discounts d join dbo.Meal_Promotion4Discounts p on p.Id = d.Promotion4DiscountsId "
                + "where not p.IsInActive and @p0::date between p.BeginDate and p.EndDate order by p.BeginDate", time);
        }

        public FoodDataSet.FoodDiscountSettingDataTable GetDiscountSettingByDiscountId(Guid foodDiscountId)
        {
            // Rates saved for one scheme, the table FoodDiscountsRow.FoodDiscountSetting holds.
            return GetData<FoodDataSet.FoodDiscountSettingDataTable>("select * from dbo.FoodDiscountSetting where FoodDiscountId = @p0", foodDiscountId);
        }
    }

    public class V_DiscountSettingTableAdapter : TableAdapterBase
    {
        public FoodDataSet.V_DiscountSettingDataTable GetDataByFoodDiscountId(Guid foodDiscountId)
        {
            // The rates of one scheme from V_DiscountSetting, ordered by FoodTypeNo.
            return GetData<FoodDataSet.V_DiscountSettingDataTable>("select * from dbo.V_DiscountSetting where FoodDiscountId = @p0 order by FoodTypeNo", foodDiscountId);
        }
    }

    public class Meal_GroupBuyCouponsTableAdapter : TableAdapterBase
    {
        public FoodDataSet.Meal_GroupBuyCouponsDataTable GetDataByItemType(int itemType)
        {
            // Coupons of one kind only, ordered by No.
            return GetData<FoodDataSet.Meal_GroupBuyCouponsDataTable>("select * from dbo.Meal_GroupBuyCoupons where ItemType = @p0 order by No", itemType);
        }

        public string[] GetPlatFormsName()
        {
            // distinct returns each platform name once, sorted.
            System.Data.DataTable names = GetData<System.Data.DataTable>("select distinct PlatFormsName from dbo.Meal_GroupBuyCoupons order by PlatFormsName");
            string[] result = new string[names.Rows.Count];
            for (int i = 0; i < result.Length; i++)
            {
                // Copies the first column of each row into the array in the query's order.
                result[i] = (string)names.Rows[i][0];
            }
            return result;
        }

        /// <summary>
        /// The number after the highest of the kind ("01" for the first).
        /// </summary>
        public string GetNextNo(int itemType)
        {
            // Same length-then-text order as the dish numbers, limited to one kind, so "10" ranks
            // above "9".
            string max = (string)Scalar("select No from dbo.Meal_GroupBuyCoupons where ItemType = @p0 order by length(No) desc, No desc limit 1", itemType);
            // A kind with no coupon yet gets "01" without calling the base. Otherwise the highest
            // number goes to the base NextNo.
            return max == null ? "01" : NextNo("Meal_GroupBuyCoupons", "No", max);
        }

        /// <summary>
        /// Whether another coupon of the kind (not id) has the value in column (No or GroupBuyingName).
        /// </summary>
        public bool Exists(int itemType, Guid id, string column, string value)
        {
            // "No" picks the No column, and any other string picks GroupBuyingName. Only the value
            // goes as a parameter. Id <> @p1 leaves out the coupon being edited, so its own value
            // is not counted as a duplicate.
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_GroupBuyCoupons where ItemType = @p0 and Id <> @p1 and "
                + (column == "No" ? "No" : "GroupBuyingName") + " = @p2", itemType, id, value)) > 0;
        }

        public int DeleteById(Guid id)
        {
            return Execute("delete from dbo.Meal_GroupBuyCoupons where Id = @p0", id);
        }

        public int Update(FoodDataSet.Meal_GroupBuyCouponsDataTable table)
        {
            return Update(table, "Meal_GroupBuyCoupons");
        }
    }
}

namespace Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters
{
    public class OP_ParentFoodTypeTableAdapter : TableAdapterBase
    {
        public FoodDataSet.OP_ParentFoodTypeDataTable GetDataByDisplay()
        {
            // The left join gives one row per parent-to-type link, and a parent with no linked
            // type gives one row with a null FoodTypeId, which GetRowByFoodTypeId skips. When a
            // type sits under several parents, that lookup returns the first in SortNo, PraentName
            // order.
            return GetData<FoodDataSet.OP_ParentFoodTypeDataTable>("select p.*, t.FoodTypeId from dbo.OP_ParentFoodType p "
                + "left join dbo.OP_ParentFoodType4FoodType t on t.ParentFoodTypeId = p.Id order by p.SortNo, p.PraentName");
        }
    }
}
