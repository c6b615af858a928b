/*
 * Reads the take-away plate types by creating a new table adapter on each call and returning the
 * adapter's whole result table through the interface.
 */
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MKTakeAwayDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface IDiningTable4TakeAway
    {
        MKTakeAwayDataSet.Meal_TakeAwayPlatTypesDataTable GetTakeAwayPlatTypes();
    }

    public class DBDiningTable4TakeAway : IDiningTable4TakeAway
    {
        public MKTakeAwayDataSet.Meal_TakeAwayPlatTypesDataTable GetTakeAwayPlatTypes()
        {
            return new Meal_TakeAwayPlatTypesTableAdapter().GetData();
        }
    }
}
