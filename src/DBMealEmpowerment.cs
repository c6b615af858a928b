using Obneza.HsHotelDAL.EmpowermentDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    public class DBMealEmpowerment : IMealEmpowerment
    {
        /// <summary>
        /// The operator holds the unconstrained-discount action (DicountUnconstrained) exactly when
        /// the discount scheme is unconstrained; the rows changed.
        /// </summary>
        public int UpdateActions4FoodDiscount(string opertorNo, FoodDataSet.FoodDiscountsRow foodDiscount)
        {
            return new ActionsTableAdapter().SetEmployeeAction(opertorNo, "DicountUnconstrained", foodDiscount.IsDiscountUnconstrained);
        }
    }
}
