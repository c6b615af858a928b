using System;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    /// <summary>
    /// What a reservation brings to the table when it is opened.
    /// </summary>
    public class ProcessReservation
    {
        /// <summary>
        /// The deposits paid with the reservation become paid lines of the opened table's bill.
        /// </summary>
        public void HandlePrestoreData(Guid reservedOrderId, Guid billId, Guid diningTableId)
        {
            MealBusinessDataSet.Meal_ArrangedTablesRow arrangedTable = new MealBusiness().GetAMeal_ArrangedTable(diningTableId, reservedOrderId);
            if (arrangedTable != null)
            {
                new MealBusiness().ImportMealDeposit(reservedOrderId, arrangedTable.Id, billId);
            }
        }
    }
}
