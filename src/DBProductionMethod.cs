/*
 * Supplies data to the production-method screens. It serves the list and view of methods, a single
 * method by id, the method-to-food links and the kitchen bill sort order. Each call goes through a
 * new generated table adapter and keeps no state. Edits go back as one Update of a whole table, or
 * as a delete by id.
 */
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL.ProductionDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface IProductionMethod
    {
        bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg);
        FoodDataSet.ProductionMethodsDataTable GetProductionMethods();
        FoodDataSet.ProductionMethodViewDataTable GetProductionMethodView();
        int Update(FoodDataSet.ProductionMethodsDataTable productionMethods);
        int DeleteDoMethodById(int DoMethodId);
        FoodDataSet.ProductionMethodsRow GetOneRowByDoMethodId(int DoMethodId);
        FoodDataSet.ProductionMethods4FoodDataTable GetAllPm4Food();
        ProductionDataSet.Production_KitChenBillSortDataTable GetKitChenBillSort();
        void SaveKitChenBillSort(ProductionDataSet.Production_KitChenBillSortDataTable mDT);
    }

    public class DBProductionMethod : IProductionMethod
    {
        /// <summary>
        /// Always returns true and leaves ErrorMsg empty. The incoming CurrentValue is handed to
        /// the adapter, and whatever it returns replaces CurrentValue.
        /// </summary>
        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            ErrorMsg = string.Empty;
            CurrentValue = new ProductionMethodsTableAdapter().GetNextNo(CurrentValue);
            return true;
        }

        public FoodDataSet.ProductionMethodsDataTable GetProductionMethods()
        {
            return new ProductionMethodsTableAdapter().GetData();
        }

        public FoodDataSet.ProductionMethodViewDataTable GetProductionMethodView()
        {
            return new ProductionMethodViewTableAdapter().GetData();
        }

        /// <summary>
        /// Returns the count the adapter reports for the added, changed and deleted rows it wrote;
        /// Unchanged rows are skipped.
        /// </summary>
        public int Update(FoodDataSet.ProductionMethodsDataTable productionMethods)
        {
            return new ProductionMethodsTableAdapter().Update(productionMethods);
        }

        public int DeleteDoMethodById(int DoMethodId)
        {
            // The adapter's result is returned as is.
            return new ProductionMethodsTableAdapter().DeleteById(DoMethodId);
        }

        public FoodDataSet.ProductionMethodsRow GetOneRowByDoMethodId(int DoMethodId)
        {
            FoodDataSet.ProductionMethodsDataTable table = new ProductionMethodsTableAdapter().GetDataById(DoMethodId);
            // Returns null when no row has the id; otherwise returns the first row the query gave.
            return table.Count == 0 ? null : table[0];
        }

        public FoodDataSet.ProductionMethods4FoodDataTable GetAllPm4Food()
        {
            return new ProductionMethods4FoodTableAdapter().GetData();
        }

        public ProductionDataSet.Production_KitChenBillSortDataTable GetKitChenBillSort()
        {
            return new Production_KitChenBillSortTableAdapter().GetData();
        }

        public void SaveKitChenBillSort(ProductionDataSet.Production_KitChenBillSortDataTable mDT)
        {
            // Saves the sort table's row changes in one Update call; unlike Update above, it
            // returns no count.
            new Production_KitChenBillSortTableAdapter().Update(mDT);
        }
    }
}
