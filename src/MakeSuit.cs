/*
 * Builds the suit order list for an area from the data layer's rows, keeping every row whose
 * status is not 2 and, of status 2 rows, only those in the current business date and hour.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;
namespace Obneza.Meal
{
    /// <summary>
    /// 组合菜式接单操作
    /// </summary>
    public class MakeSuit
    {
        IMakeSuit iMakeSuit = new DBMakeSuit();

        public MealMakeSuitDataSet.SuitOrderDataTable GetSuitOrders(Guid? AreaId)
        {
            MealMakeSuitDataSet.SuitOrderDataTable dtSuitOrders = new MealMakeSuitDataSet.SuitOrderDataTable();
            foreach (MealMakeSuitDataSet.SuitOrderRow row in iMakeSuit.GetSuitOrders(AreaId))
            {
                if (row.Status == 2)
                {
                    if (row.BusinessDate.Equals(MealEnvironment.BusinessDate.Date))
                    {
                        if (row.BusinessHourId.Equals(MealEnvironment.BusinessHour.Id))
                        {
                            // Status 2 rows show their arrange time as their order time; the
                            // source row is changed before ImportRow, so the copy carries the new
                            // value.
                            row.OrderDatetime = row.ArrangeDatetime;
                            dtSuitOrders.ImportRow(row);
                        }
                    }
                }
                else
                {
                    dtSuitOrders.ImportRow(row);
                }
            }
            return dtSuitOrders;
        }
    }
}
