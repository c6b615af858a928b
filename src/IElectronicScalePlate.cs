using static Obneza.HsHotelDAL.MealDAL.InterfaceDataSet;

namespace Obneza.Meal
{
    /// <summary>
    /// The store of the scale plates (name and weight in kilograms).
    /// </summary>
    public interface IElectronicScalePlate
    {
        void UpDataPlate(Meal_ElectronicScalePlateDataTable dt);

        Meal_ElectronicScalePlateDataTable getMealPlate();
    }
}
