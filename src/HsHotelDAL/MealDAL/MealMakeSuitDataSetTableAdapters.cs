using System;

namespace Obneza.HsHotelDAL.MealDAL.MealMakeSuitDataSetTableAdapters
{
    public class SuitOrderTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The area's set-meal orders (every area's when areaId is null), oldest first.
        /// </summary>
        public MealMakeSuitDataSet.SuitOrderDataTable GetDataByAreaId(Guid? areaId)
        {
            return GetData<MealMakeSuitDataSet.SuitOrderDataTable>("select * from dbo.SuitOrder where @p0::uuid is null or AreaId = @p0 order by OrderDatetime", areaId);
        }
    }
}
