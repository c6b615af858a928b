using System;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// Dish types, and the types a cashier counter sells.
    /// </summary>
    public class FoodType
    {
        public FoodDataSet.FoodTypesDataTable GetFoodTypes()
        {
            return new FoodTypesTableAdapter().GetData();
        }

        public FoodDataSet.FoodTypesRow GetAFoodType(Guid foodTypeId)
        {
            FoodDataSet.FoodTypesDataTable table = new FoodTypesTableAdapter().GetDataById(foodTypeId);
            return table.Count == 0 ? null : table[0];
        }

        public FoodDataSet.FoodTypesRow GetAFoodType(string foodTypeNo)
        {
            FoodDataSet.FoodTypesDataTable table = new FoodTypesTableAdapter().GetDataByNo(foodTypeNo);
            return table.Count == 0 ? null : table[0];
        }

        /// <summary>
        /// The types assigned to the counter; every type for a counter with none assigned (or no
        /// counter).
        /// </summary>
        public FoodDataSet.FoodTypesDataTable GetFoodTypes(AreasManageDataSet.CashierCountersRow cashierCounterRow)
        {
            FoodDataSet.FoodTypesDataTable table = cashierCounterRow == null ? null : new FoodTypesTableAdapter().GetDataByCashierCounterId(cashierCounterRow.Id);
            return table == null || table.Count == 0 ? new FoodTypesTableAdapter().GetData() : table;
        }

        /// <summary>
        /// The counter's types whose dishes may (or may not) be added to a set meal.
        /// </summary>
        public FoodDataSet.FoodTypesDataTable GetFoodTypes(AreasManageDataSet.CashierCountersRow cashierCounterRow, bool EnableAddToSuit)
        {
            FoodDataSet.FoodTypesDataTable table = GetFoodTypes(cashierCounterRow);
            foreach (FoodDataSet.FoodTypesRow row in table.Select("EnableAddToSuit <> " + EnableAddToSuit))
            {
                table.RemoveFoodTypesRow(row);
            }
            table.AcceptChanges();
            return table;
        }

        /// <summary>
        /// The dish types (isServing false) or the service items (true).
        /// </summary>
        public FoodDataSet.FoodTypesDataTable GetFoodTypes(bool isServing)
        {
            return new FoodTypesTableAdapter().GetDataByIsServing(isServing);
        }

        /// <summary>
        /// What a discount scheme sets a rate for: the dish types and the charge items (fw, fj,
        /// zd, ct ...), these with their number and name as FoodTypeNo and FoodTypeName.
        /// </summary>
        public FoodDataSet.FoodTypesDataTable QueryDiscountType()
        {
            return new FoodTypesTableAdapter().GetDiscountTypes();
        }
    }
}
