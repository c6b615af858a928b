/*
 * Reads and writes dishes and their related data: dish rows and views, expand attributes,
 * production methods, photos, order lists, region assignments and open-table required dishes, plus
 * dish specifications in a second class. Each method creates a new table adapter, so no state is
 * kept between calls. Single-row lookups return the first match or null, and photos come back as
 * decoded Images. Writes either send a whole table's pending changes or, in Update, a single row
 * copied into its own table. DBFood also supplies next dish numbers through IAutoIncrease.
 */
using System;
using System.Drawing;
using System.IO;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// Dish data-access contract implemented by DBFood; GetCurrentNo and GetMaxTempFoodNo exist on
    /// the class only, not here.
    /// </summary>
    public interface IFood
    {
        FoodDataSet.FoodsDataTable GetFoods();
        FoodDataSet.FoodsDataTable GetHavePhotoFoods();
        FoodDataSet.FoodsDataTable GetFoodsExceptChef();
        FoodDataSet.FoodsDataTable GetFoods(bool isActive);
        FoodDataSet.FoodsDataTable GetFoods(Guid foodtypeId);
        FoodDataSet.FoodsDataTable GetFoods(string foodtypename, string foodNo, string foodName, string spell, string spec, bool? isBasis, bool? isDisableDiscount, bool? isNeedSubmit, bool? isCurrentPriceDishes, bool? isConsignment, bool? hasDefaultQuantity, bool? isInActive, bool? OnTouchScreen, string selfFood);
        FoodDataSet.FoodsDataTable GetFoods(string FoodNo, string FoodName);
        FoodDataSet.FoodsRow GetAFoodByTiaoMa(string tiaoma);
        FoodDataSet.FoodsRow GetAFood(Guid foodId);
        bool DeleteAFood(Guid foodId);
        int Update(FoodDataSet.FoodsRow foods);
        string GetMaxFoodNo(Guid foodTypeId);
        FoodDataSet.FoodsExpandAttributeRow GetAFoodsExpandAttribute(Guid FoodId);
        FoodDataSet.FoodsExpandAttributeDataTable GetFoodsExpandAttributes();
        void SaveFoodsExpandAttribute(FoodDataSet.FoodsExpandAttributeRow mrow);
        FoodDataSet.ProductionMethodsDataTable GetProductionMethods(FoodDataSet.FoodsRow theFood);
        Image GetSmallPhoto(Guid FoodId);
        Image GetLargePhoto(Guid FoodId);
        MealBusinessDataSet.V_Foods4OrderDataTable GetFoods4Order(Guid areaId);
        MealBusinessDataSet.V_Foods4OrderDataTable GetFoods4Order();
        FoodDataSet.V_FoodsDataTable GetFoodsView();
        FoodDataSet.V_FoodsRow GetAViewFoodById(Guid id);
        FoodDataSet.FoodsQueryDataTable GetFoodsQuery(string foodNo, string foodTypeName, string foodName, string spell, string specification, bool? isDisableDiscount, bool? isConsignment, bool? isNeedSubmit, bool? hasDefaultQuantity, bool? onTouchScreen, bool? isInActive);
        FoodDataSet.V_FoodsDataTable GetFoodsByRegionId(Guid RegionId, bool IsValid);
        FoodDataSet.V_FoodsDataTable GetAllFoodsByRegionId(Guid regionId);
        FoodDataSet.V_FoodsDataTable GetPriceFoodByRegionId(Guid regionId, bool isValid);
        FoodDataSet.V_FoodsDataTable GetAssginFoodsById(Guid regionId);
        FoodDataSet.V_FoodsDataTable GetNoAssginFoodsById(Guid regionId);
        FoodDataSet.V_FoodsIsHasCastDataTable GetFoodsIsHasCast();
        FoodDataSet.Meal_VFoodOrSuitDataTable GetVFoodOrSuit();
        FoodDataSet.Meal_OpenTableRequiredFoodsDataTable GetOpenTableRequiredFood();
        void SaveOpenTableRequired(FoodDataSet.Meal_OpenTableRequiredFoodsDataTable dtRequiredFoods);
    }

    /// <summary>
    /// Holds no fields, so each call works only through the adapter it creates.
    /// </summary>
    public class DBFood : IFood, IAutoIncrease
    {
        /// <summary>
        /// Replaces CurrentValue with the adapter's next number, derived from the value passed in,
        /// and leaves ErrorMsg empty. It returns true whenever the adapter call returns; if the
        /// adapter throws, the exception propagates rather than giving false.
        /// </summary>
        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            ErrorMsg = string.Empty;
            CurrentValue = new FoodsTableAdapter().GetNextNo(CurrentValue);
            return true;
        }

        public FoodDataSet.FoodsDataTable GetFoods()
        {
            return new FoodsTableAdapter().GetData();
        }

        public FoodDataSet.FoodsDataTable GetHavePhotoFoods()
        {
            return new FoodsTableAdapter().GetDataByHavePhoto();
        }

        public FoodDataSet.FoodsDataTable GetFoodsExceptChef()
        {
            return new FoodsTableAdapter().GetDataExceptChef();
        }

        public FoodDataSet.FoodsDataTable GetFoods(bool isActive)
        {
            return new FoodsTableAdapter().GetDataByActive(isActive);
        }

        public FoodDataSet.FoodsDataTable GetFoods(Guid foodtypeId)
        {
            return new FoodsTableAdapter().GetDataByFoodTypeId(foodtypeId);
        }

        /// <summary>
        /// Forwards all fourteen filters in this same order to the adapter's Query; the nullable
        /// flags keep null distinct from false.
        /// </summary>
        public FoodDataSet.FoodsDataTable GetFoods(string foodtypename, string foodNo, string foodName, string spell, string spec, bool? isBasis, bool? isDisableDiscount, bool? isNeedSubmit, bool? isCurrentPriceDishes, bool? isConsignment, bool? hasDefaultQuantity, bool? isInActive, bool? OnTouchScreen, string selfFood)
        {
            return new FoodsTableAdapter().Query(foodtypename, foodNo, foodName, spell, spec, isBasis, isDisableDiscount, isNeedSubmit, isCurrentPriceDishes, isConsignment, hasDefaultQuantity, isInActive, OnTouchScreen, selfFood);
        }

        public FoodDataSet.FoodsDataTable GetFoods(string FoodNo, string FoodName)
        {
            return new FoodsTableAdapter().GetDataByNoAndName(FoodNo, FoodName);
        }

        /// <summary>
        /// Looks up a dish by tiaoma; it returns null when no dish has that value and the first row
        /// when several do.
        /// </summary>
        public FoodDataSet.FoodsRow GetAFoodByTiaoMa(string tiaoma)
        {
            FoodDataSet.FoodsDataTable table = new FoodsTableAdapter().GetDataByTiaoMa(tiaoma);
            return table.Count == 0 ? null : table[0];
        }

        /// <summary>
        /// Applies the same null-or-first rule, keyed on the dish id.
        /// </summary>
        public FoodDataSet.FoodsRow GetAFood(Guid foodId)
        {
            FoodDataSet.FoodsDataTable table = new FoodsTableAdapter().GetDataById(foodId);
            return table.Count == 0 ? null : table[0];
        }

        /// <summary>
        /// Returns true only when the adapter reports at least one deleted row, so an id that
        /// matches nothing gives false rather than an exception.
        /// </summary>
        public bool DeleteAFood(Guid foodId)
        {
            return new FoodsTableAdapter().DeleteById(foodId) > 0;
        }

        /// <summary>
        /// Writes the dish's row alone (the other rows of its table stay as they are).
        /// </summary>
        public int Update(FoodDataSet.FoodsRow foods)
        {
            FoodDataSet.FoodsDataTable table = new FoodDataSet.FoodsDataTable();
            // ImportRow copies the row with its RowState and original values, so the adapter sends
            // the insert, update or delete that this one row needs. For example, a Modified row
            // produces one update and a count of 1 when the database row exists; an Unchanged row
            // sends no command and gives 0.
            table.ImportRow(foods);
            int count = new FoodsTableAdapter().Update(table);
            // The copy, not the caller's row, went through the adapter, so the caller's row is
            // accepted here to clear its pending state. This line isn't reached if the adapter
            // throws, so a failed write leaves that state in place.
            foods.AcceptChanges();
            return count;
        }

        /// <summary>
        /// Returns the highest dish number within one dish type, as the string the adapter
        /// produces.
        /// </summary>
        public string GetMaxFoodNo(Guid foodTypeId)
        {
            return new FoodsTableAdapter().GetMaxFoodNo(foodTypeId);
        }

        /// <summary>
        /// The highest dish number matching the LIKE pattern (one-off dishes: "99%"), null when
        /// none does.
        /// </summary>
        public string GetMaxTempFoodNo(string foodNoPattern)
        {
            return new FoodsTableAdapter().GetMaxFoodNoLike(foodNoPattern);
        }

        public FoodDataSet.FoodsExpandAttributeRow GetAFoodsExpandAttribute(Guid FoodId)
        {
            FoodDataSet.FoodsExpandAttributeDataTable table = new FoodsExpandAttributeTableAdapter().GetDataByFoodId(FoodId);
            return table.Count == 0 ? null : table[0];
        }

        public FoodDataSet.FoodsExpandAttributeDataTable GetFoodsExpandAttributes()
        {
            return new FoodsExpandAttributeTableAdapter().GetData();
        }

        public void SaveFoodsExpandAttribute(FoodDataSet.FoodsExpandAttributeRow mrow)
        {
            // Writes every pending change in the row's whole table, so other edited rows of that
            // table are saved as well; in contrast, Update copies a single row out first.
            new FoodsExpandAttributeTableAdapter().Update((FoodDataSet.FoodsExpandAttributeDataTable)mrow.Table);
        }

        public FoodDataSet.ProductionMethodsDataTable GetProductionMethods(FoodDataSet.FoodsRow theFood)
        {
            // Only the dish's Id is used, and a null theFood throws before the adapter is queried.
            return new ProductionMethodsTableAdapter().GetDataByFoodId(theFood.Id);
        }

        /// <summary>
        /// The second GetPhoto argument picks the photo: false here for the small one, and true in
        /// GetLargePhoto for the large one.
        /// </summary>
        public Image GetSmallPhoto(Guid FoodId)
        {
            return ToImage(new FoodsTableAdapter().GetPhoto(FoodId, false));
        }

        public Image GetLargePhoto(Guid FoodId)
        {
            return ToImage(new FoodsTableAdapter().GetPhoto(FoodId, true));
        }

        /// <summary>
        /// A null byte array gives a null Image; otherwise GDI+ decodes the bytes, and data that
        /// isn't an image makes FromStream throw.
        /// </summary>
        private static Image ToImage(byte[] photo)
        {
            // The MemoryStream is not disposed because an Image created by FromStream needs its
            // stream to stay open for as long as the image is used.
            return photo == null ? null : Image.FromStream(new MemoryStream(photo));
        }

        /// <summary>
        /// Returns the order list for one area; the overload without an area returns the whole
        /// view.
        /// </summary>
        public MealBusinessDataSet.V_Foods4OrderDataTable GetFoods4Order(Guid areaId)
        {
            return new V_Foods4OrderTableAdapter().GetDataByAreaId(areaId);
        }

        public MealBusinessDataSet.V_Foods4OrderDataTable GetFoods4Order()
        {
            return new V_Foods4OrderTableAdapter().GetData();
        }

        public FoodDataSet.V_FoodsDataTable GetFoodsView()
        {
            return new V_FoodsTableAdapter().GetData();
        }

        /// <summary>
        /// Returns a view row by id, null when absent and the first row otherwise.
        /// </summary>
        public FoodDataSet.V_FoodsRow GetAViewFoodById(Guid id)
        {
            FoodDataSet.V_FoodsDataTable table = new V_FoodsTableAdapter().GetDataById(id);
            return table.Count == 0 ? null : table[0];
        }

        /// <summary>
        /// Takes eleven filters in the order the adapter's GetData expects, which differs from the
        /// long GetFoods overload: here the dish number comes before the type name.
        /// </summary>
        public FoodDataSet.FoodsQueryDataTable GetFoodsQuery(string foodNo, string foodTypeName, string foodName, string spell, string specification, bool? isDisableDiscount, bool? isConsignment, bool? isNeedSubmit, bool? hasDefaultQuantity, bool? onTouchScreen, bool? isInActive)
        {
            return new FoodsQueryTableAdapter().GetData(foodNo, foodTypeName, foodName, spell, specification, isDisableDiscount, isConsignment, isNeedSubmit, hasDefaultQuantity, onTouchScreen, isInActive);
        }

        /// <summary>
        /// The region queries all use V_FoodsTableAdapter and return the same V_Foods row shape;
        /// this one also passes IsValid as a plain bool.
        /// </summary>
        public FoodDataSet.V_FoodsDataTable GetFoodsByRegionId(Guid RegionId, bool IsValid)
        {
            return new V_FoodsTableAdapter().GetDataByRegionId(RegionId, IsValid);
        }

        public FoodDataSet.V_FoodsDataTable GetAllFoodsByRegionId(Guid regionId)
        {
            return new V_FoodsTableAdapter().GetAssignedByRegionId(regionId);
        }

        public FoodDataSet.V_FoodsDataTable GetPriceFoodByRegionId(Guid regionId, bool isValid)
        {
            return new V_FoodsTableAdapter().GetPriceFoodByRegionId(regionId, isValid);
        }

        public FoodDataSet.V_FoodsDataTable GetAssginFoodsById(Guid regionId)
        {
            return new V_FoodsTableAdapter().GetAssignedByRegionId(regionId);
        }

        /// <summary>
        /// Counterpart of GetAssginFoodsById that queries the dishes not assigned to the region.
        /// </summary>
        public FoodDataSet.V_FoodsDataTable GetNoAssginFoodsById(Guid regionId)
        {
            return new V_FoodsTableAdapter().GetNotAssignedByRegionId(regionId);
        }

        public FoodDataSet.V_FoodsIsHasCastDataTable GetFoodsIsHasCast()
        {
            return new V_FoodsIsHasCastTableAdapter().GetData();
        }

        public FoodDataSet.Meal_VFoodOrSuitDataTable GetVFoodOrSuit()
        {
            return new Meal_VFoodOrSuitTableAdapter().GetData();
        }

        public FoodDataSet.Meal_OpenTableRequiredFoodsDataTable GetOpenTableRequiredFood()
        {
            return new Meal_OpenTableRequiredFoodsTableAdapter().GetData();
        }

        /// <summary>
        /// Writes each added, changed or deleted row of the given table; rows left Unchanged send
        /// no command.
        /// </summary>
        public void SaveOpenTableRequired(FoodDataSet.Meal_OpenTableRequiredFoodsDataTable dtRequiredFoods)
        {
            new Meal_OpenTableRequiredFoodsTableAdapter().Update(dtRequiredFoods);
        }
    }

    public interface IFoodMultiSpecification
    {
        FoodDataSet.FoodMultiSpecificationDataTable GetMultiSpeciByFoodId(Guid foodId);
        bool SaveMultiSpeci(FoodDataSet.FoodMultiSpecificationDataTable multiSpTable, Guid foodId);
    }

    /// <summary>
    /// Holds no state; each call builds its own specification adapter.
    /// </summary>
    public class DBFoodMultiSpecification : IFoodMultiSpecification
    {
        /// <summary>
        /// Returns the specification rows stored for one dish.
        /// </summary>
        public FoodDataSet.FoodMultiSpecificationDataTable GetMultiSpeciByFoodId(Guid foodId)
        {
            return new FoodMultiSpecificationTableAdapter().GetDataByFoodId(foodId);
        }

        /// <summary>
        /// Writes the dish's specifications (the rows are the dish's, foodId).
        /// </summary>
        public bool SaveMultiSpeci(FoodDataSet.FoodMultiSpecificationDataTable multiSpTable, Guid foodId)
        {
            // Sends the table's pending inserts, updates and deletes exactly as they stand in the
            // table.
            new FoodMultiSpecificationTableAdapter().Update(multiSpTable);
            return true;
        }
    }
}
