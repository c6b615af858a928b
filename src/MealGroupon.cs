/*
 * Provides group-buy coupon operations: listing, platform names, numbering, duplicate checks,
 * saving and deleting. Each method forwards its arguments unchanged to the IMealGroupon data layer
 * and returns its result, adding no validation, so null or unknown input is handled entirely
 * there.
 */
using System;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    public class MealGroupon
    {

        /// <summary>
        /// Each MealGroupon builds its own DBMealGroupon when constructed, so this initializer is
        /// where storage is chosen.
        /// </summary>
        IMealGroupon iMealGroupon = new DBMealGroupon();
        /// <summary>
        /// 获取团购
        /// </summary>
        public FoodDataSet.Meal_GroupBuyCouponsDataTable GetGroupon(EnumMealGroupon mGroupon)
        {
            return iMealGroupon.GetGroupon(mGroupon);
        }

        public string[] GetPlatFormsName()
        {
            return iMealGroupon.GetPlatFormsName();
        }

        public void DeleteGrouponById(Guid mGrouponId)
        {
            iMealGroupon.DeleteGrouponById( mGrouponId);
        }

        public string GetGrouponNo(EnumMealGroupon mealGroupon)
        {
            return iMealGroupon.GetGrouponNo(mealGroupon);
        }

        /// <summary>
        /// The coupon ID travels with the number; how it affects the duplicate check is decided in
        /// the data layer.
        /// </summary>
        public bool ExistGrouponNo(EnumMealGroupon mMealGroupon, Guid mGrouponId, string No)
        {
            return iMealGroupon.ExistGrouponNo(mMealGroupon, mGrouponId, No);
        }

        public bool ExistGrouponName(EnumMealGroupon mMealGroupon, Guid mGrouponId, string GrouponName)
        {
            return iMealGroupon.ExistGrouponName(mMealGroupon, mGrouponId, GrouponName);
        }   

        /// <summary>
        /// Sends the whole table in one call.
        /// </summary>
        public void SaveGrouponData(FoodDataSet.Meal_GroupBuyCouponsDataTable GrouponDT)
        {
            iMealGroupon.SaveGrouponData(GrouponDT);
        }
    }
}
