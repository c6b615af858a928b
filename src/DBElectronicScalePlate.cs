/*
 * Loads and saves electronic-scale plate rows: getMealPlate returns the whole table, and
 * UpDataPlate passes a table to a new adapter, which writes that table's pending row changes.
 */
using Obneza.HsHotelDAL.MealDAL.InterfaceDataSetTableAdapters;
using static Obneza.HsHotelDAL.MealDAL.InterfaceDataSet;

namespace Obneza.Meal
{
    public class DBElectronicScalePlate : IElectronicScalePlate
    {
        public void UpDataPlate(Meal_ElectronicScalePlateDataTable dt)
        {
            new Meal_ElectronicScalePlateTableAdapter().Update(dt);
        }

        public Meal_ElectronicScalePlateDataTable getMealPlate()
        {
            return new Meal_ElectronicScalePlateTableAdapter().GetData();
        }
    }
}
