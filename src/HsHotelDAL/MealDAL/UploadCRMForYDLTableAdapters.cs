/*
 * Feeds an upload job with small batches: each adapter reads the ten oldest rows still unflagged,
 * by Id or, for card saving logs, by OccurDateTime, and writes the table back through Update. The
 * flag column is IsUploaded on the log tables and UpLoad on the collection tables. Every read
 * picks unflagged rows only, so the same ten return until the caller sets the flag and saves them.
 * Meal_CreateUpLoadData fills PaymentCollection for a business date so the payment batches have
 * rows to send.
 */
using System;

namespace Obneza.HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters
{
    // The changes waiting to go to the head office, ten at a time, and the day totals built for it.

    public class CompaniesLogTableAdapter : TableAdapterBase
    {
        public UploadCRMForYDL.CompaniesLogDataTable GetTop10CompaniesForUpLoad()
        {
            return GetData<UploadCRMForYDL.CompaniesLogDataTable>("select * from dbo.CompaniesLog where not IsUploaded order by Id limit 10");
        }

        /// <summary>
        /// When the last order slip was taken; null when none was.
        /// </summary>
        public DateTime? GetLastOrderTime()
        {
            // The query touches Meal_CaptainsOrders only, taking the latest OrderDatetime across
            // all orders.
            return (DateTime?)Scalar("select max(OrderDatetime) from dbo.Meal_CaptainsOrders");
        }

        public int Update(UploadCRMForYDL.CompaniesLogDataTable table)
        {
            return Update(table, "CompaniesLog");
        }
    }

    public class CustomersLogTableAdapter : TableAdapterBase
    {
        public UploadCRMForYDL.CustomersLogDataTable GetTop10CustomeresForUpLoad()
        {
            return GetData<UploadCRMForYDL.CustomersLogDataTable>("select * from dbo.CustomersLog where not IsUploaded order by Id limit 10");
        }

        public int Update(UploadCRMForYDL.CustomersLogDataTable table)
        {
            return Update(table, "CustomersLog");
        }
    }

    public class ClubCardsLogTableAdapter : TableAdapterBase
    {
        public UploadCRMForYDL.ClubCardsLogDataTable GetTop10CardForUpLoad()
        {
            return GetData<UploadCRMForYDL.ClubCardsLogDataTable>("select * from dbo.ClubCardsLog where not IsUploaded order by Id limit 10");
        }

        public int Update(UploadCRMForYDL.ClubCardsLogDataTable table)
        {
            return Update(table, "ClubCardsLog");
        }
    }

    public class CRM_ClubCardSavingLogsTableAdapter : TableAdapterBase
    {
        public UploadCRMForYDL.CRM_ClubCardSavingLogsDataTable GetTop10CRM_ClubCardSavingLogs()
        {
            // Saving logs go oldest event first by OccurDateTime rather than by Id.
            return GetData<UploadCRMForYDL.CRM_ClubCardSavingLogsDataTable>("select * from dbo.CRM_ClubCardSavingLogs where not IsUploaded order by OccurDateTime limit 10");
        }

        public int Update(UploadCRMForYDL.CRM_ClubCardSavingLogsDataTable table)
        {
            return Update(table, "CRM_ClubCardSavingLogs");
        }
    }

    public class SundryCollectionTableAdapter : TableAdapterBase
    {
        public UploadCRMForYDL.SundryCollectionDataTable GetTop10SundryCollection()
        {
            return GetData<UploadCRMForYDL.SundryCollectionDataTable>("select * from dbo.SundryCollection where not UpLoad order by Id limit 10");
        }

        public int Update(UploadCRMForYDL.SundryCollectionDataTable table)
        {
            return Update(table, "SundryCollection");
        }

        /// <summary>
        /// Builds the day's payment totals (per payment method, of the bills settled that day)
        /// afresh; sundry, dish and customer totals come from bills and orders that carry them.
        /// </summary>
        public int Meal_CreateUpLoadData(DateTime businessDate)
        {
            // Drops only the date's unsent rows before rebuilding, so a rerun does not double
            // them; rows already flagged UpLoad are kept as they are. The delete's count is
            // discarded.
            Execute("delete from dbo.PaymentCollection where BusinessDate = @p0 and not UpLoad", businessDate);
            // Makes one row per payment method for the date's checked-out bills, summing
            // PayAmount: cash 100 and 50 plus card 80 give cash 150 and card 80. HotelNo comes
            // from one HotelBaseInfo row and the period name from the lowest BusinessHourNo, each
            // '' when missing, so every row carries that one period name whatever the bills'
            // periods were. The return is the insert's count.
            return Execute("insert into dbo.PaymentCollection (HotelNo, BusinessDate, BusinessHourName, PaymentName, Amount) "
                + "select coalesce((select HotelNo from dbo.HotelBaseInfo limit 1), ''), b.BusinessDate, "
                + "coalesce((select BusinessHourName from dbo.BussinessHours order by BusinessHourNo limit 1), ''), m.PaymentMethodName, sum(p.PayAmount) "
                + "from dbo.Meal_PaymentList p join dbo.Meal_Bills b on b.Id = p.BillId join dbo.PaymentMethods m on m.Id = p.PaymentMethodId "
                + "where b.IsCheckedOut and b.BusinessDate = @p0 group by b.BusinessDate, m.PaymentMethodName", businessDate);
        }
    }

    public class FoodSaleCollectionTableAdapter : TableAdapterBase
    {
        public UploadCRMForYDL.FoodSaleCollectionDataTable GetTop10FoodSaleCollection()
        {
            return GetData<UploadCRMForYDL.FoodSaleCollectionDataTable>("select * from dbo.FoodSaleCollection where not UpLoad order by Id limit 10");
        }

        public int Update(UploadCRMForYDL.FoodSaleCollectionDataTable table)
        {
            return Update(table, "FoodSaleCollection");
        }
    }

    public class PaymentCollectionTableAdapter : TableAdapterBase
    {
        public UploadCRMForYDL.PaymentCollectionDataTable GetTop10PaymentCollection()
        {
            // These are the rows that Meal_CreateUpLoadData builds.
            return GetData<UploadCRMForYDL.PaymentCollectionDataTable>("select * from dbo.PaymentCollection where not UpLoad order by Id limit 10");
        }

        public int Update(UploadCRMForYDL.PaymentCollectionDataTable table)
        {
            return Update(table, "PaymentCollection");
        }
    }

    public class CustomerConsumeCollectionTableAdapter : TableAdapterBase
    {
        public UploadCRMForYDL.CustomerConsumeCollectionDataTable GetTop10CustomerConsumeCollection()
        {
            return GetData<UploadCRMForYDL.CustomerConsumeCollectionDataTable>("select * from dbo.CustomerConsumeCollection where not UpLoad order by Id limit 10");
        }

        public int Update(UploadCRMForYDL.CustomerConsumeCollectionDataTable table)
        {
            return Update(table, "CustomerConsumeCollection");
        }
    }
}
