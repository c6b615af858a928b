/*
 * Contract that writes one dish-discount row for an operator number and returns an int.
 */
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    public interface IMealEmpowerment
    {
        int UpdateActions4FoodDiscount(string opertorNo, FoodDataSet.FoodDiscountsRow foodDiscount);
    }
}
