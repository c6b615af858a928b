/*
 * Reads the suit order rows of one dining area through a generated table adapter; DBMakeSuit is
 * the database implementation of IMakeSuit.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MealMakeSuitDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface IMakeSuit
    {
        MealMakeSuitDataSet.SuitOrderDataTable GetSuitOrders(Guid? AreaId);
    }

    public class DBMakeSuit : IMakeSuit
    {
        public MealMakeSuitDataSet.SuitOrderDataTable GetSuitOrders(Guid? AreaId)
        {
            return new SuitOrderTableAdapter().GetDataByAreaId(AreaId);
        }
    }
}
