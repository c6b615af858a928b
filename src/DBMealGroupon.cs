/*
 * Reads and writes group-buy coupon rows of the FoodDataSet through
 * Meal_GroupBuyCouponsTableAdapter, behind the IMealGroupon interface. Each method makes a fresh
 * adapter and makes one call to it. The coupon kind is passed to the adapter as the integer value
 * of EnumMealGroupon, so the listing, the next-number lookup and both duplicate checks each work
 * within one kind.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface IMealGroupon
    {
        FoodDataSet.Meal_GroupBuyCouponsDataTable GetGroupon(EnumMealGroupon mGroupon);
        string[] GetPlatFormsName();
        void DeleteGrouponById(Guid mGrouponId);
        string GetGrouponNo(EnumMealGroupon mealGroupon);
        /// <summary>
        /// Both Exist checks send the coupon's own id along with the kind, the column name and the
        /// value.
        /// </summary>
        bool ExistGrouponNo(EnumMealGroupon mMealGroupon, Guid mGrouponId, string No);
        bool ExistGrouponName(EnumMealGroupon mMealGroupon, Guid mGrouponId, string GrouponName);
        void SaveGrouponData(FoodDataSet.Meal_GroupBuyCouponsDataTable GrouponDT);
    }

    public class DBMealGroupon : IMealGroupon
    {
        public FoodDataSet.Meal_GroupBuyCouponsDataTable GetGroupon(EnumMealGroupon mGroupon)
        {
            return new Meal_GroupBuyCouponsTableAdapter().GetDataByItemType((int)mGroupon);
        }

        public string[] GetPlatFormsName()
        {
            return new Meal_GroupBuyCouponsTableAdapter().GetPlatFormsName();
        }

        public void DeleteGrouponById(Guid mGrouponId)
        {
            new Meal_GroupBuyCouponsTableAdapter().DeleteById(mGrouponId);
        }

        public string GetGrouponNo(EnumMealGroupon mealGroupon)
        {
            return new Meal_GroupBuyCouponsTableAdapter().GetNextNo((int)mealGroupon);
        }

        public bool ExistGrouponNo(EnumMealGroupon mMealGroupon, Guid mGrouponId, string No)
        {
            // The column name "No" is passed as text, so it must match the table's column exactly.
            return new Meal_GroupBuyCouponsTableAdapter().Exists((int)mMealGroupon, mGrouponId, "No", No);
        }

        public bool ExistGrouponName(EnumMealGroupon mMealGroupon, Guid mGrouponId, string GrouponName)
        {
            return new Meal_GroupBuyCouponsTableAdapter().Exists((int)mMealGroupon, mGrouponId, "GroupBuyingName", GrouponName);
        }

        public void SaveGrouponData(FoodDataSet.Meal_GroupBuyCouponsDataTable GrouponDT)
        {
            // Writes whatever added, changed or deleted rows the table holds in one Update call.
            new Meal_GroupBuyCouponsTableAdapter().Update(GrouponDT);
        }
    }
}
