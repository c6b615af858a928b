using System;

namespace Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSetTableAdapters
{
    public class FoodsCostCartsTableAdapter : TableAdapterBase
    {
        public FoodsCostCartsDataSet.FoodsCostCartsDataTable GetData()
        {
            return GetData<FoodsCostCartsDataSet.FoodsCostCartsDataTable>("select * from dbo.FoodsCostCarts");
        }

        public FoodsCostCartsDataSet.FoodsCostCartsDataTable GetDataById(Guid id)
        {
            return GetData<FoodsCostCartsDataSet.FoodsCostCartsDataTable>("select * from dbo.FoodsCostCarts where Id = @p0", id);
        }

        public FoodsCostCartsDataSet.FoodsCostCartsDataTable GetDataByFoodId(Guid foodId)
        {
            return GetData<FoodsCostCartsDataSet.FoodsCostCartsDataTable>("select * from dbo.FoodsCostCarts where FoodId = @p0", foodId);
        }
    }

    public class FoodsCostCartsDetailsTableAdapter : TableAdapterBase
    {
        public FoodsCostCartsDataSet.FoodsCostCartsDetailsDataTable GetDataByFoodsCostCartsId(Guid foodsCostCartsId)
        {
            return GetData<FoodsCostCartsDataSet.FoodsCostCartsDetailsDataTable>("select * from dbo.FoodsCostCartsDetails where FoodsCostCartsId = @p0", foodsCostCartsId);
        }
    }

    public class V_FoodsCostCartsTableAdapter : TableAdapterBase
    {
        public FoodsCostCartsDataSet.V_FoodsCostCartsDataTable GetDataByBusinessType(int businessType)
        {
            return GetData<FoodsCostCartsDataSet.V_FoodsCostCartsDataTable>("select * from dbo.V_FoodsCostCarts where coalesce(BusinessType, 0) = @p0 order by FoodNo", businessType);
        }

        /// <summary>
        /// The same for the business type given as text.
        /// </summary>
        public FoodsCostCartsDataSet.V_FoodsCostCartsDataTable QueryFoodsCostCarts(string businessType)
        {
            return GetDataByBusinessType(int.Parse(businessType));
        }
    }

    public class V_FoodsCostCartsDetailsTableAdapter : TableAdapterBase
    {
        public FoodsCostCartsDataSet.V_FoodsCostCartsDetailsDataTable GetDataByFoodsCostCartsId(Guid foodsCostCartsId)
        {
            return GetData<FoodsCostCartsDataSet.V_FoodsCostCartsDetailsDataTable>("select * from dbo.V_FoodsCostCartsDetails where FoodsCostCartsId = @p0 order by MaterialNo", foodsCostCartsId);
        }
    }

    public class MaterialProcessingsTableAdapter : TableAdapterBase
    {
        public FoodsCostCartsDataSet.MaterialProcessingsDataTable GetData()
        {
            return GetData<FoodsCostCartsDataSet.MaterialProcessingsDataTable>("select * from dbo.MaterialProcessings order by ProcessingName");
        }
    }

    public class V_MaterialProcessingStandardsTableAdapter : TableAdapterBase
    {
        public FoodsCostCartsDataSet.V_MaterialProcessingStandardsDataTable GetDataById(Guid id)
        {
            return GetData<FoodsCostCartsDataSet.V_MaterialProcessingStandardsDataTable>("select * from dbo.V_MaterialProcessingStandards where Id = @p0", id);
        }
    }

    public class V_MaterialProcessingDetailsTableAdapter : TableAdapterBase
    {
        public FoodsCostCartsDataSet.V_MaterialProcessingDetailsDataTable GetDataByStandardsId(Guid standardsId)
        {
            return GetData<FoodsCostCartsDataSet.V_MaterialProcessingDetailsDataTable>("select * from dbo.V_MaterialProcessingDetails where MaterialProcessingStandardsId = @p0 order by MaterialNo", standardsId);
        }
    }
}
