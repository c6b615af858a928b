using System;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.PromotionDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// The data centre's gift records of member cards. There is one database here, which is the
    /// centre as well, so the records are its Meal_GiftsList rows.
    /// </summary>
    public class UpCenterDataTable4Meal
    {
        public PromotionDataSet.Meal_GiftsListDataTable GetCustomerGiftByClubCardId(Guid clubCardId)
        {
            return new Meal_GiftsListTableAdapter().GetDataByClubCardId(clubCardId);
        }

        /// <summary>
        /// Writes the changed gift records of the branch back to the centre.
        /// </summary>
        public bool UpdateCustomerGifts2DataCenter(string branchNo, PromotionDataSet.Meal_GiftsListDataTable gifts)
        {
            new Meal_GiftsListTableAdapter().Update(gifts);
            return true;
        }
    }
}
