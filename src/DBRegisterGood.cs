/*
 * Handles registered-goods bills. It reads bills through a view by id, number or remaining amount,
 * or by several search conditions, numbers new bills from the server date, and saves a bill
 * together with its lines. Both saves write the bill table first and the lines second in one
 * Npgsql transaction, so the two are committed together or rolled back together.
 * GetBackRegisterGood first sets each bill's take-back time and returned flag from its lines, then
 * does the same two-table save.
 */
using System;
using Npgsql;
using Obneza.Common;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.RegisterGoodDataSetTableAdapters;

namespace Obneza.Meal
{
    public class DBRegisterGood : IRegisterGood
    {
        public RegisterGoodDataSet.V_RegisterBillDataTable GetVRegisterBill()
        {
            return new V_RegisterBillTableAdapter().GetData();
        }

        public RegisterGoodDataSet.V_RegisterBillDataTable GetVRegisterBillById(Guid billId)
        {
            return new V_RegisterBillTableAdapter().GetDataById(billId);
        }

        public RegisterGoodDataSet.V_RegisterBillDataTable GetVRegisterBillByNo(string no)
        {
            return new V_RegisterBillTableAdapter().GetDataByNo(no);
        }

        public RegisterGoodDataSet.V_RegisterBillDataTable GetVregisterBill4RemainAmount()
        {
            return new V_RegisterBillTableAdapter().GetData4RemainAmount();
        }

        /// <summary>
        /// Writes the bill and its lines (added, changed and deleted rows) together. The rows'
        /// states tell what to write, whatever the flag.
        /// </summary>
        public void UpDateRegisterGood(RegisterGoodDataSet.RegisterBillDataTable registerBill, RegisterGoodDataSet.RegisterBillDetailsDataTable registerBillDetails, string flag)
        {
            // Bills are written before their lines in one transaction; an exception in either
            // write skips Commit, and disposing the transaction rolls both back.
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                TableAdapterBase.Update(registerBill, "Meal_RegisterBill", transaction);
                TableAdapterBase.Update(registerBillDetails, "Meal_RegisterBillDetails", transaction);
                transaction.Commit();
            }
        }

        /// <summary>
        /// The next bill number: the prefix, the server's date (yyyyMMdd) and a serial of four
        /// digits that follows the day's highest.
        /// </summary>
        public void GetRegisterBillNo(string prefix, ref string currentNo)
        {
            // The stem is the prefix plus the server day's eight date digits, so serials start
            // again at 0001 each day.
            string stem = prefix + HsHotelEnvironment.GetServerDatetime().ToString("yyyyMMdd");
            // GetMaxNo is given the stem and returns the highest number found for it, or null.
            string maxNo = new RegisterBillTableAdapter().GetMaxNo(stem);
            // Null means no bill yet for the stem, so the serial is 1. Otherwise the text after
            // the stem must parse as an integer: a maximum of the stem followed by "0007" leaves
            // "0007", which gives 8 and a new number ending in "0008". After 9999 the "0000"
            // format gives five digits.
            int serial = maxNo == null ? 1 : Convert.ToInt32(maxNo.Substring(stem.Length)) + 1;
            currentNo = stem + serial.ToString("0000");
        }

        public RegisterGoodDataSet.RegisterBillDataTable GetRegisterBillById(Guid id)
        {
            return new RegisterBillTableAdapter().GetDataById(id);
        }

        /// <summary>
        /// Takes goods back: the lines carry what remains of each goods (RemainAmount). The bill
        /// gets the time taken back and counts as returned once nothing of it remains.
        /// </summary>
        public void GetBackRegisterGood(RegisterGoodDataSet.RegisterBillDataTable registerBill, RegisterGoodDataSet.RegisterBillDetailsDataTable registerBillDetails)
        {
            DateTime now = HsHotelEnvironment.GetServerDatetime();
            // Each bill scans every detail row for its own lines. Deleted rows are skipped first,
            // because reading their columns would throw.
            foreach (RegisterGoodDataSet.RegisterBillRow bill in registerBill)
            {
                bool remains = false;
                foreach (RegisterGoodDataSet.RegisterBillDetailsRow detail in registerBillDetails)
                {
                    if (detail.RowState != System.Data.DataRowState.Deleted && detail.BillId == bill.Id && detail.RemainAmount > 0)
                    {
                        remains = true;
                    }
                }
                // Every bill in the table gets the same take-back time, even if goods remain.
                // IsReturn becomes true only when no line of the bill has RemainAmount above zero,
                // so a bill with no lines counts as returned.
                bill.GetBackDateTime = now;
                bill.IsReturn = !remains;
            }
            // Saved exactly as in UpDateRegisterGood: bills, then lines, in one transaction.
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                TableAdapterBase.Update(registerBill, "Meal_RegisterBill", transaction);
                TableAdapterBase.Update(registerBillDetails, "Meal_RegisterBillDetails", transaction);
                transaction.Commit();
            }
        }

        public RegisterGoodDataSet.V_RegisterBillDataTable GetVregisterBill4RemainAmountPrint(string searchString)
        {
            return new V_RegisterBillTableAdapter().GetData4RemainAmountPrint(searchString);
        }

        public RegisterGoodDataSet.V_AllRegisterBillDataTable GetVAllRegisterBillByCondition(string customerName, string clubCardNo, string employeeName, string tel, DateTime beginTime, DateTime endTime, string goodsName)
        {
            return new V_AllRegisterBillTableAdapter().GetDataByCondition(customerName, clubCardNo, employeeName, tel, beginTime, endTime, goodsName);
        }
    }
}
