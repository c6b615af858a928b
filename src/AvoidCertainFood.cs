using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// What a guest must not eat (忌口), noted on a dish as it is ordered.
    /// </summary>
    public class AvoidCertainFood
    {
        public MealBusinessBaseInfoDataSet.AvoidCertainFoodsDataTable GetAvoidCertainFoods()
        {
            return new AvoidCertainFoodsTableAdapter().GetData();
        }
    }
}
