/*
 * Reads the takeaway platform types, and the order numbers that ordering platforms attached to a
 * table session. Both adapters pass their SQL to TableAdapterBase and write nothing.
 */
namespace Obneza.HsHotelDAL.MealDAL.MKTakeAwayDataSetTableAdapters
{
    public class Meal_TakeAwayPlatTypesTableAdapter : TableAdapterBase
    {
        public MKTakeAwayDataSet.Meal_TakeAwayPlatTypesDataTable GetData()
        {
            // This method and GetAllTakeAwayPlatTypes read the same rows and differ only in order:
            // this one sorts by PlatTypeNo, the other by Id.
            return GetData<MKTakeAwayDataSet.Meal_TakeAwayPlatTypesDataTable>("select * from dbo.Meal_TakeAwayPlatTypes order by PlatTypeNo");
        }

        public MKTakeAwayDataSet.Meal_TakeAwayPlatTypesDataTable GetAllTakeAwayPlatTypes()
        {
            return GetData<MKTakeAwayDataSet.Meal_TakeAwayPlatTypesDataTable>("select * from dbo.Meal_TakeAwayPlatTypes order by Id");
        }
    }
}

namespace Obneza.HsHotelDAL.MealDAL.MKTakeAwayDataSetTableAdapters
{
    /// <summary>
    /// The ordering platforms' order numbers that came to a table session.
    /// </summary>
    public class Meal_MobileOrederIdListTableAdapter : TableAdapterBase
    {
        public MKTakeAwayDataSet.Meal_MobileOrederIdListDataTable GetDataByArrangedTableId(System.Guid arrangedTableId)
        {
            // Filters only on ArrangedTableId and has no ORDER BY, so the database decides the row
            // order.
            return GetData<MKTakeAwayDataSet.Meal_MobileOrederIdListDataTable>("select * from dbo.Meal_MobileOrederIdList where ArrangedTableId = @p0", arrangedTableId);
        }
    }
}
