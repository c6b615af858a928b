/*
 * Food-type statistics are read, saved, looked up by id and numbered by passing each call straight
 * to a database-backed IFoodType4Stat created with the instance, with no logic added here.
 */
using System;
using Obneza.HsHotelDAL.MealIDAL;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    public class FoodType4Stat
    {
        private IFoodType4Stat foodType4Stat = new DBFoodType4Stat();
        public FoodDataSet.FoodType4StatsDataTable GetFoodType4Stats()
        {
            return foodType4Stat.GetFoodType4Stats();
        }

        public int Update(FoodDataSet.FoodType4StatsDataTable foodType4Stats)
        {
            return foodType4Stat.Update(foodType4Stats);
        }

        /// <summary>
        /// CurrentValue and ErrorMsg are filled by the data layer, and its bool result comes back
        /// unchanged.
        /// </summary>
        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            return foodType4Stat.GetCurrentNo(ref  CurrentValue, out  ErrorMsg);
        }

        public FoodDataSet.FoodType4StatsRow GetFoodType4Stat(Guid foodType4StatId)
        {
            return foodType4Stat.GetFoodType4Stat(foodType4StatId);
        }
    }
}
