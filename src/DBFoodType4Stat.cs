/*
 * Reads and writes food statistical categories through a generated table adapter, creating a new
 * adapter on each call and keeping no state between calls. GetCurrentNo supplies the next number
 * from the value passed in.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface IFoodType4Stat
    {
        FoodDataSet.FoodType4StatsDataTable GetFoodType4Stats();
        int Update(FoodDataSet.FoodType4StatsDataTable foodType4Stats);
        bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg);
        FoodDataSet.FoodType4StatsRow GetFoodType4Stat(Guid foodType4StatId);
    }

    public class DBFoodType4Stat : IFoodType4Stat
    {
        public FoodDataSet.FoodType4StatsDataTable GetFoodType4Stats()
        {
            return new FoodType4StatsTableAdapter().GetData();
        }

        public int Update(FoodDataSet.FoodType4StatsDataTable foodType4Stats)
        {
            return new FoodType4StatsTableAdapter().Update(foodType4Stats);
        }

        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            ErrorMsg = string.Empty;
            // The passed value is replaced by the adapter's next number, and true is returned on
            // every path that returns.
            CurrentValue = new FoodType4StatsTableAdapter().GetNextNo(CurrentValue);
            return true;
        }

        public FoodDataSet.FoodType4StatsRow GetFoodType4Stat(Guid foodType4StatId)
        {
            FoodDataSet.FoodType4StatsDataTable table = new FoodType4StatsTableAdapter().GetDataById(foodType4StatId);
            // Only the first match is returned, and null when there is none, so callers must
            // check.
            return table.Count == 0 ? null : table[0];
        }
    }
}
