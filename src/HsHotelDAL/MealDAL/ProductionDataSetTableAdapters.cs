namespace Obneza.HsHotelDAL.MealDAL.ProductionDataSetTableAdapters
{
    public class PrintersTableAdapter : TableAdapterBase
    {
        public ProductionDataSet.PrintersDataTable GetDataByActive()
        {
            return GetData<ProductionDataSet.PrintersDataTable>("select * from dbo.Printers where not IsInActive order by PrinterName");
        }

        public ProductionDataSet.PrintersDataTable GetDataByPrinterName(string printerName)
        {
            return GetData<ProductionDataSet.PrintersDataTable>("select * from dbo.Printers where PrinterName = @p0", printerName);
        }
    }

    public class Production_KitChenBillSortTableAdapter : TableAdapterBase
    {
        public ProductionDataSet.Production_KitChenBillSortDataTable GetData()
        {
            return GetData<ProductionDataSet.Production_KitChenBillSortDataTable>("select * from dbo.Production_KitChenBillSort order by SortNo");
        }

        public int Update(ProductionDataSet.Production_KitChenBillSortDataTable table)
        {
            return Update(table, "Production_KitChenBillSort");
        }
    }
}
