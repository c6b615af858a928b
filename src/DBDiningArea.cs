/*
 * Reads and writes dining areas through a new table adapter created on each call. Area rows and
 * next numbers come from DiningAreasTableAdapter, and view rows (V_DiningAreas), by id or by
 * manage region, come from V_DiningAreasTableAdapter. No state is kept between calls.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters;

namespace Obneza.Meal
{
    public class DBDiningArea
    {
        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            // The method always reports success with an empty ErrorMsg. CurrentValue is replaced
            // by whatever next number GetNextNo derives from the value passed in.
            ErrorMsg = string.Empty;
            CurrentValue = new DiningAreasTableAdapter().GetNextNo(CurrentValue);
            return true;
        }

        public AreasManageDataSet.DiningAreasDataTable GetDiningAreas()
        {
            return new DiningAreasTableAdapter().GetData();
        }

        public int Update(AreasManageDataSet.DiningAreasDataTable diningAreas)
        {
            // Returns the adapter's count of rows written from the passed table.
            return new DiningAreasTableAdapter().Update(diningAreas);
        }

        public AreasManageDataSet.DiningAreasRow GetADiningArea(Guid diningAreaId)
        {
            AreasManageDataSet.DiningAreasDataTable table = new DiningAreasTableAdapter().GetDataById(diningAreaId);
            // Only the first matching row is returned, or null when no area has that id.
            return table.Count == 0 ? null : table[0];
        }

        public AreasManageDataSet.V_DiningAreasDataTable GetAV_DiningAreas()
        {
            return new V_DiningAreasTableAdapter().GetData();
        }

        public int DeleteDiningAreasById(Guid DiningAreasId)
        {
            return new DiningAreasTableAdapter().DeleteById(DiningAreasId);
        }

        public AreasManageDataSet.V_DiningAreasDataTable GetV_DiningAreasById(Guid DiningAreasId)
        {
            return new V_DiningAreasTableAdapter().GetDataById(DiningAreasId);
        }

        public AreasManageDataSet.V_DiningAreasDataTable GetDiningAreasByMRegionId(Guid manageRegionId)
        {
            return new V_DiningAreasTableAdapter().GetDataByManageRegionId(manageRegionId);
        }
    }
}
