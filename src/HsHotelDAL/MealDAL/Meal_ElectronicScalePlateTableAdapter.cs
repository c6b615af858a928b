/*
 * Reads every electronic-scale plate ordered by weight, then name, and writes a changed plate
 * table back to dbo.Meal_ElectronicScalePlate through the shared base update.
 */
namespace Obneza.HsHotelDAL.MealDAL.InterfaceDataSetTableAdapters
{
    public class Meal_ElectronicScalePlateTableAdapter : TableAdapterBase
    {
        public InterfaceDataSet.Meal_ElectronicScalePlateDataTable GetData()
        {
            return GetData<InterfaceDataSet.Meal_ElectronicScalePlateDataTable>("select * from dbo.Meal_ElectronicScalePlate order by Weight, PlateName");
        }

        public int Update(InterfaceDataSet.Meal_ElectronicScalePlateDataTable table)
        {
            return Update(table, "Meal_ElectronicScalePlate");
        }
    }
}
