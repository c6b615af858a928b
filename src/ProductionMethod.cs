/*
 * Gives callers one entry point for production-method data and kitchen bill sort settings by
 * passing every call, unchanged, to a single DBProductionMethod held by each instance.
 */
using System.ServiceProcess;
using System.Xml.Serialization;

using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;


namespace Obneza.Meal
{
    public class ProductionMethod
    {
        /// <summary>
        /// Created with each ProductionMethod object and used by every member; this class adds no
        /// caching or checks of its own.
        /// </summary>
        private IProductionMethod productionMethod = new DBProductionMethod();

        /// <summary>
        /// CurrentValue is passed by reference so the data layer can replace it; the bool result
        /// and ErrorMsg come straight from that call.
        /// </summary>
        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            return productionMethod.GetCurrentNo(ref CurrentValue, out ErrorMsg);
        }

        /// <summary>
        /// 获取基础数据的做法
        /// </summary>
        public FoodDataSet.ProductionMethodsDataTable GetProductionMethod()
        {
            return productionMethod.GetProductionMethods();
        }

        public FoodDataSet.ProductionMethodViewDataTable GetProductionMethodView()
        {
            return productionMethod.GetProductionMethodView();
        }

        /// <summary>
        /// 更新做法
        /// </summary>
        public int Update(FoodDataSet.ProductionMethodsDataTable productionMethods)
        {
            return productionMethod.Update(productionMethods);
        }


        public int DeleteDoMethodById(int DoMethodId)
        {
            return productionMethod.DeleteDoMethodById(DoMethodId);
        }

        public FoodDataSet.ProductionMethodsRow GetOneRowByDoMethodId(int DoMethodId)
        {
            return productionMethod.GetOneRowByDoMethodId(DoMethodId);
        }

        public FoodDataSet.ProductionMethods4FoodDataTable GetAllPm4Food()
        {
            return productionMethod.GetAllPm4Food();
        }

        public ProductionDataSet.Production_KitChenBillSortDataTable GetKitChenBillSort()
        {
            return productionMethod.GetKitChenBillSort();
        }

        /// <summary>
        /// Nothing is returned, so this method does not report whether the save succeeded.
        /// </summary>
        public void SaveKitChenBillSort(ProductionDataSet.Production_KitChenBillSortDataTable mDT)
        {
            productionMethod.SaveKitChenBillSort(mDT);
        }
    }
}
