/*
 * Exports daily payment totals as tab-separated text files for a store settlement interface, and
 * keeps the settings and export log that drive the export. All settings and logs are read and
 * written through the shared iDBBelleza object. SaveHLDocnos finds the highest serial already
 * logged and calls CreateTxt for each date not yet exported. CreateTxt writes one line per
 * payment-collection row and advances the serial, and SaveHLDocnos then logs the last serial used
 * for that date. GetPay splits each amount into columns using the method categories built by
 * GetPayMethodsByHL.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using static Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet;
using Obneza.Common;
using static Obneza.HsHotelDAL.HotelBaseInfoDataSet;

namespace Obneza.Meal
{
    /// <summary>
    /// 结账接口
    /// </summary>
    public static class Belleza
    {
        #region 属性

        /// <summary>
        /// Settings are stored as key/value pairs through iDBBelleza. Each get reads the stored
        /// value again instead of caching it, and setters can only be called inside this assembly.
        /// </summary>
        public static string HLStorecode
        {
            get
            {
                string result = iDBBelleza.GetValue("Storecode");
                return result;
            }
            internal set
            {
                iDBBelleza.SetValue("Storecode", value);
            }
        }

        public static string HLPlu
        {
            get
            {
                string result = iDBBelleza.GetValue("Plu");
                return result;
            }
            internal set
            {
                iDBBelleza.SetValue("Plu", value);
            }
        }
        /// <summary>
        /// Folder that CreateTxt joins with a backslash, the store code and the date to form the
        /// output file path.
        /// </summary>
        public static string HLOutPath
        {
            get
            {
                string result = iDBBelleza.GetValue("OutPath");
                return result;
            }

            internal set
            {
                iDBBelleza.SetValue("OutPath", value);
            }
        }
        public static string FtpServerIp
        {
            get
            {
                string result = iDBBelleza.GetValue("FtpServerIp");
                return result;
            }
            internal set
            {
                iDBBelleza.SetValue("FtpServerIp", value);
            }
        }
        public static string UserName
        {
            get
            {
                string result = iDBBelleza.GetValue("UserName");
                return result;
            }
            internal set
            {
                iDBBelleza.SetValue("UserName", value);
            }
        }
        public static string PassWord
        {
            get
            {
                string result = iDBBelleza.GetValue("PassWord");
                return result;
            }
            internal set
            {
                iDBBelleza.SetValue("PassWord", value);
            }
        }

        /// <summary>
        /// Merges the full payment method list with the saved interface settings. Methods named 现金,
        /// 会员卡, 签单 and 挂客房账 are left out. A method with a saved row takes that row's flags, and any
        /// other method gets a new row with both flags false. These new rows exist only in the
        /// returned table until the setter saves them.
        /// </summary>
        public static IBelleZaPaymentMethodsDataTable HLPaymentMethod
        {
            get
            {
                HsHotelDAL.HotelBaseInfoDataSet.PaymentMethodsDataTable defaultPayTable = new PaymentMethod().GetPaymentMethods();
                IBelleZaPaymentMethodsDataTable result = new IBelleZaPaymentMethodsDataTable();
                IBelleZaPaymentMethodsDataTable saveData = iDBBelleza.GetPaymentMethods();
                foreach (PaymentMethodsRow row in defaultPayTable)
                {
                    if (row.PaymentMethodName == "现金" ||
                        row.PaymentMethodName == "会员卡" ||
                        row.PaymentMethodName == "签单" ||
                        row.PaymentMethodName == "挂客房账")
                        continue;
                    // Only the first saved row found for a method is used.
                    DataRow[] drs = saveData.Select("PaymentMethodId = '" + row.Id + "'");
                    if (drs.Length > 0)
                    {
                        result.ImportRow((IBelleZaPaymentMethodsRow)drs[0]);
                    }
                    else
                    {
                        IBelleZaPaymentMethodsRow newRow = result.NewIBelleZaPaymentMethodsRow();
                        newRow.Id = Guid.NewGuid();
                        newRow.PaymentMethodId = row.Id;
                        newRow.Is4China = false;
                        newRow.Is4Fremdness = false;
                        result.AddIBelleZaPaymentMethodsRow(newRow);
                    }
                }
                return result;
            }
            internal set
            {
                iDBBelleza.SetPayments(value);
            }
        }

        /// <summary>
        /// Loaded from the data layer on every access, so each use returns a separate table.
        /// </summary>
        public static IBelleZaExportLogsDataTable HLDocnos
        {
            get
            {
                return iDBBelleza.GetDocnos();
            }
        }
        /// <summary>
        /// Exports each date in datelist that has no log entry yet and records the serial reached
        /// for it. Dates with no payment rows produce no file and no entry.
        /// </summary>
        public static void SaveHLDocnos(IList<DateTime> datelist)
        {
            IBelleZaExportLogsDataTable docnoTable = HLDocnos;
            // Serials are S plus nine digits, so an ordinal string comparison finds the
            // numerically largest. This value is the starting floor when the log is empty.
            string max = "S000000000";

            foreach (IBelleZaExportLogsRow row in docnoTable)
            {
                if (row.ExportedSerialNo.CompareTo(max) > 0)
                {
                    max = row.ExportedSerialNo;
                }
            }

            foreach (DateTime item in datelist)
            {
                // Looks for an entry with this date in a newly loaded copy of the log, not in
                // docnoTable.
                DataRow[] drs = ((DataTable)HLDocnos).Select("ExportedDate = '" + item + "'");
                if (drs.Length == 0)
                {
                    //创建txt文件
                    if (CreateTxt(item, ref max) > 0)
                    {
                        // CreateTxt advances max by one per payment row. Starting from S000000010
                        // with three rows, the entry stores S000000013, the last serial written
                        // into that day's file.
                        IBelleZaExportLogsRow newRow = docnoTable.NewIBelleZaExportLogsRow();
                        newRow.ExportedSerialNo = max;
                        newRow.Id = Guid.NewGuid();
                        newRow.ExportedDate = item;
                        docnoTable.AddIBelleZaExportLogsRow(newRow);
                    }
                }
            }

            // Saves only when at least one date was added.
            if (((DataTable)docnoTable).GetChanges() != null)
            {
                iDBBelleza.SetDocnos(docnoTable);
            }
        }
        private static string GetDocnoByDate(IBelleZaExportLogsRow dr)
        {
            string result = string.Empty;
            result = dr.ExportedSerialNo;
            return result;
        }
        #endregion

        #region 方法

        /// <summary>
        /// Writes one line per payment-collection row of BusinessDate to a file and returns the row
        /// count. It returns 0 without writing when there are no rows. Docno is advanced once per
        /// row and is left at the last serial used.
        /// </summary>
        public static int CreateTxt(DateTime BusinessDate, ref string Docno)
        {
            IBelleZaExportLogsDataTable table = HLDocnos;

            PaymentCollectionsDataTable payCollTable = new PaymentCollectionsDataTable();
            string str = string.Empty;

            payCollTable = iDBBelleza.GetPayAmount(BusinessDate);
            if (payCollTable.Rows.Count <= 0)
            {
                return 0;
            }
            decimal cash, card, charge, other, empty, sum;

            foreach (PaymentCollectionsRow row in payCollTable)
            {
                // Serial example: S000000041 trims to 41 and becomes 42, which is rebuilt with the
                // S prefix through CommonMethod.AddZero. A serial already at 999999999 throws
                // here, before any file is written.
                double docno = Convert.ToDouble(Docno.TrimStart('S'));
                if (docno < 999999999)
                {
                    Docno = "S" + CommonMethod.AddZero(9, (docno + 1).ToString());
                }
                else
                {
                    throw new Exception("已经超过最大编号“S999999999”");
                }

                cash = GetPay(EnumBellezaPayMethod.CASH, row);
                card = GetPay(EnumBellezaPayMethod.CHINA, row);
                charge = GetPay(EnumBellezaPayMethod.NOCHINA, row);
                other = GetPay(EnumBellezaPayMethod.OTHER, row);
                // The twelfth field is always written as 0.00, and sum adds the four categories.
                empty = 0;
                sum = cash + card + charge + other;

                // Thirteen tab-separated fields ending in CRLF: store code, fixed 01, date as
                // yyyy/MM/dd, fixed 2359, serial, Plu, an empty field, then cash, card, charge,
                // other, zero and sum with two decimals.
                str += string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}\t{10}\t{11}\t{12}\r\n",
                    HLStorecode, "01",
                    BusinessDate.Year.ToString() + "/" + BusinessDate.Month.ToString("00") + "/" + BusinessDate.Day.ToString("00"),
                    "2359", Docno, HLPlu, string.Empty, cash.ToString("0.00"),
                    card.ToString("0.00"), charge.ToString("0.00"), other.ToString("0.00"), empty.ToString("0.00"), sum.ToString("0.00"));
            }

            {

                //文件路径
                string Path = HLOutPath + "\\" + HLStorecode + BusinessDate.ToString("yyyyMMdd") + ".txt";
                // Write errors are rethrown as a new exception carrying a Chinese prefix and the
                // original message only.
                try
                {
                    CommonMethod.WriteFile(Path, str);
                }
                catch (Exception ex)
                {
                    throw new Exception("写入txt文件时出错，" + ex.Message);
                }
                // The row count tells SaveHLDocnos whether a log entry should be added.
                return payCollTable.Rows.Count;
            }
        }
        public static void CreateTxt(IList<DateTime> datelist)
        {
        }

        /// <summary>
        /// 计算结帐付款方式业务营业额
        /// </summary>
        private static decimal GetPay(EnumBellezaPayMethod payMethod, PaymentCollectionsRow payRow)
        {
            // Adds the row's PayAmount once for each method in the category whose PaymentMethodNo
            // matches, so a row outside the category yields 0.
            decimal result = 0.00m;
            // The category list is rebuilt from the data layer on each call, which is four times
            // per payment row in CreateTxt.
            IList<PaymentMethodsRow> methods = GetPayMethodsByHL(payMethod);
            foreach (PaymentMethodsRow row in methods)
            {
                if (payRow.PaymentMethodNo.Equals(row.PaymentMethodNo))
                {
                    result += payRow.PayAmount;
                }
            }
            return result;
        }
        /// <summary>
        /// 获取客房餐饮相对于结账接口匹配的付款方式
        /// </summary>
        private static IList<PaymentMethodsRow> GetPayMethodsByHL(EnumBellezaPayMethod payMethod)
        {
            IList<PaymentMethodsRow> result = new List<PaymentMethodsRow>();
            HsHotelDAL.HotelBaseInfoDataSet.PaymentMethodsDataTable methods = new PaymentMethod().GetPaymentMethods();
            IBelleZaPaymentMethodsDataTable HLPayTb = iDBBelleza.GetPaymentMethods();
            // CASH is the method named 现金. CHINA and NOCHINA are the methods whose saved settings
            // set Is4China or Is4Fremdness. OTHER is every non-cash method that has no saved row
            // or has neither flag set.
            switch (payMethod)
            {
                case EnumBellezaPayMethod.CASH:
                    foreach (PaymentMethodsRow row in methods)
                    {
                        if (row.PaymentMethodName == "现金")
                        {
                            result.Add(row);
                        }
                    }
                    break;
                case EnumBellezaPayMethod.CHINA:
                    foreach (IBelleZaPaymentMethodsRow row in HLPayTb)
                    {
                        if (row.Is4China)
                        {
                            result.Add(methods.FindById(row.PaymentMethodId));
                        }
                    }
                    break;
                case EnumBellezaPayMethod.NOCHINA:
                    foreach (IBelleZaPaymentMethodsRow row in HLPayTb)
                    {
                        if (row.Is4Fremdness)
                        {
                            result.Add(methods.FindById(row.PaymentMethodId));
                        }
                    }
                    break;
                case EnumBellezaPayMethod.OTHER:
                    foreach (PaymentMethodsRow row in methods)
                    {
                        if (row.PaymentMethodName == "现金")
                        {
                            continue;
                        }
                        // A method with no saved settings row counts as OTHER.
                        DataRow[] drs = HLPayTb.Select("PaymentMethodId = '" + row.Id + "'");
                        if (drs.Length > 0)
                        {
                            IBelleZaPaymentMethodsRow nrow = (IBelleZaPaymentMethodsRow)drs[0];
                            if (nrow.Is4Fremdness || nrow.Is4China)
                            {
                                continue;
                            }
                        }
                        result.Add(row);
                    }
                    break;
                default:
                    break;
            }
            return result;
        }
        #endregion

        #region 字段
        /// <summary>
        /// Created once with the type and shared by every static member for all settings, logs and
        /// payment queries.
        /// </summary>
        private static IDBBelleza iDBBelleza = new Obneza.Meal.DBBelleza();
        #endregion
    }
}
