using System;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// The one member of Food (Food.cs, of the dishes issue) that ChargeItems calls; this file
    /// gives way to Food.cs when that comes into the build.
    /// </summary>
    public class Food
    {
        /// <summary>
        /// The dish, or null when there is none with that id.
        /// </summary>
        public FoodDataSet.FoodsRow GetAFood(Guid foodId)
        {
            FoodDataSet.FoodsDataTable foods = new FoodsTableAdapter().GetDataById(foodId);
            return foods.Count > 0 ? foods[0] : null;
        }
    }
}
