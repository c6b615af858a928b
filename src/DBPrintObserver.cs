using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.ProductionDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// The print monitor's counts and lists over dbo.PrintTask: not received = not yet taken by
    /// the print server (IsSended false), not printed = taken and not completed.
    /// </summary>
    public interface IPrintObserver
    {
        int GetNotReceivedCount();

        int GetNotPrintCount();

        ProductionDataSet.NotRecInfoDataTable GetNotRecInfo();

        ProductionDataSet.NotPriInfoDataTable GetNotPrintInfo();
    }

    public class DBPrintObserver : IPrintObserver
    {
        public int GetNotReceivedCount()
        {
            return new NotRecInfoTableAdapter().GetCount();
        }

        public int GetNotPrintCount()
        {
            return new NotPriInfoTableAdapter().GetCount();
        }

        public ProductionDataSet.NotRecInfoDataTable GetNotRecInfo()
        {
            return new NotRecInfoTableAdapter().GetData();
        }

        public ProductionDataSet.NotPriInfoDataTable GetNotPrintInfo()
        {
            return new NotPriInfoTableAdapter().GetData();
        }
    }
}
