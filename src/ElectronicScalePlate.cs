/*
 * Passes plate table data straight through to a DBElectronicScalePlate store, writing a whole
 * table or reading one back.
 */
using static Obneza.HsHotelDAL.MealDAL.InterfaceDataSet;

namespace Obneza.Meal
{
    public class ElectronicScalePlate
    {
        private IElectronicScalePlate elecScalePlate = new DBElectronicScalePlate();

        public void UpDataPlate(Meal_ElectronicScalePlateDataTable dt)
        {
            elecScalePlate.UpDataPlate(dt);
        }

        public Meal_ElectronicScalePlateDataTable getMealPlate()
        {
            return elecScalePlate.getMealPlate();
        }
    }
}
