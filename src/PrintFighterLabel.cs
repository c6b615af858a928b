/*
 * Prints self-service meal labels through a Sybase DataWindow DataStore whose layout is
 * fighterlabel.psr in the application base directory. IniPrintFighterLabel must run first: it
 * copies FighterMealTimes into the hour offset, creates and loads the DataStore, and sets
 * IsCanPrintFighterLabel, reporting failures through HshotelMessage instead of throwing.
 * PrintAFighterLabel then fills the label fields, adds a Code 128 B barcode of the time shifted by
 * that offset, and prints the requested copies.
 */
using System;
using Sybase.DataWindow;
using System.IO;
using Obneza.Common;
using Obneza.Generic;

namespace Obneza.Meal
{
    public class PrintFighterLabel
    {
        DataStore mDS = new DataStore();
        private bool isCanPrintFighterLabel = false;
        private string mPrinterName = string.Empty;
        private decimal mFighterMealTimes = 2;

        public bool IsCanPrintFighterLabel
        {
            get { return isCanPrintFighterLabel; }
            set { isCanPrintFighterLabel = value; }
        }
        public string PrinterName
        {
            get { return this.mPrinterName; }
            set { this.mPrinterName = value; }
        }
        public decimal FighterMealTimes
        {
            get { return this.mFighterMealTimes; }
            set { this.mFighterMealTimes = value; }
        }
        /// <summary>
        /// Double copy of FighterMealTimes for DateTime.AddHours, refreshed only in
        /// IniPrintFighterLabel, so changing FighterMealTimes later has no effect until that runs
        /// again.
        /// </summary>
        private double mMealTimes = 2;

        /// <summary>
        /// 初始化自助餐标签
        /// </summary>
        public void IniPrintFighterLabel()
        {
            mMealTimes = Convert.ToDouble(mFighterMealTimes) ;
            mDS = new Sybase.DataWindow.DataStore();
            string FormatFile = AppDomain.CurrentDomain.BaseDirectory + "fighterlabel.psr";

            try
            {
                if (File.Exists(FormatFile))
                {
                    mDS.DataWindowObject = "";
                    mDS.DataWindowObject = FormatFile;
                    IsCanPrintFighterLabel = true;
                }
                else
                {
                    IsCanPrintFighterLabel = false;
                    throw new Exception("自助餐标签格式文件不存在");
                }
            }
            catch (System.Exception ex)
            {
                // Catches both the missing-file exception above and any failure while loading the
                // layout, so nothing reaches the caller.
                IsCanPrintFighterLabel = false;
                HshotelMessage.CheckInformationMessage("加载自助餐标签失败，" + ex.Message);
            }

        }
        public void PrintAFighterLabel(string mTableNo, string mLabelType, int mPrintTimes)
        {
            DateTime printtime = Obneza.Common.HsHotelEnvironment.GetServerDatetime();
            string notime = printtime.ToString("MM.dd HH:mm");
            // The barcode value is twelve digits, year through minute, mMealTimes hours after the
            // print time; the visible time omits the year.
            string timeat2 = printtime.AddHours(mMealTimes).ToString("yyyyMMddHHmm");
            timeat2 = GetCode128B(timeat2);
            mDS.SetProperty("maintableno.Text", mTableNo);
            mDS.SetProperty("maintype.Text", mLabelType);
            mDS.SetProperty("maintime.Text", notime);
            mDS.SetProperty("maincodabar.Text", timeat2);
            mDS.SetProperty("secondtableno.Text", mTableNo);
            mDS.SetProperty("secondtype.Text", mLabelType);
            mDS.SetProperty("secondtime.Text", notime);
            if (mPrinterName != string.Empty)
            {
                mDS.PrintProperties.PrinterName = mPrinterName;
            }
            // A count of zero or less prints nothing.
            while (mPrintTimes > 0)
            {
                mDS.Print();
                mPrintTimes--;
            }
        }

        /// <summary>
        /// 将需打印信息格式化为条码C格式
        /// </summary>
        public string GetCode128C(string inputData)
        {
            string B = "";
            int i = 105;
            int iCount = 1;
            // count rises by two each pass, so it is always even and the test below always holds;
            // an odd-length input makes the last Substring throw ArgumentOutOfRangeException, and
            // non-digits throw FormatException.
            for (int count = 0; count < inputData.Length; count++, count++)
            {
                if (count % 2 == 0)
                {
                    // Checksum is start value 105 plus each two-digit pair weighted by its
                    // position; e.g. "1234" gives 105 + 12*1 + 34*2 = 185, and 185 % 103 = 82, so
                    // the check character is 82 + 32 = 'r'.
                    i += System.Convert.ToInt32(inputData.Substring(count, 2)) * iCount;
                    if (System.Convert.ToInt32(inputData.Substring(count, 2)) < 95)
                    {
                        // Values under 95 map to value + 32 and higher ones to value + 100, here
                        // and for the checksum; 12 becomes ','.
                        B = B + System.Convert.ToChar(System.Convert.ToInt32(inputData.Substring(count, 2)) + 32);
                    }
                    else
                    {
                        B = B + System.Convert.ToChar(System.Convert.ToInt32(inputData.Substring(count, 2)) + 100);
                    }
                    iCount++;
                }
            }
            i %= 103;
            if (i < 95)
            {
                i += 32;
            }
            else
            {
                i += 100;
            }
            //在此加入起始位和结束位
            B = System.Convert.ToChar(205) + B + System.Convert.ToChar(i) + System.Convert.ToChar(206);
            return B;
        }
        /// <summary>
        /// 将需打印信息格式化为条码B格式  
        /// </summary>
        public string GetCode128B(string inputData)
        {
            string B = "";
            int i = 104;
            for (int count = 0; count < inputData.Length; count++)
            {
                // Printable characters count as their code minus 32 and control characters as code
                // plus 64; unlike GetCode128C, the data characters are copied unchanged.
                if (inputData[count] >= ' ')
                {
                    // E.g. "12": 104 + 17*1 + 18*2 = 157, and 157 % 103 = 54, giving check
                    // character 54 + 32 = 'V'.
                    i += (inputData[count] - 32) * (count + 1);
                }
                else
                {
                    i += (inputData[count] + 64) * (count + 1);
                }
            }
            i %= 103;
            if (i < 95)
            {
                i += 32;
            }
            else
            {
                i += 100;
            }
            //在此加入起始位和结束位
            B = System.Convert.ToChar(204) + inputData.ToString() + System.Convert.ToChar(i) + System.Convert.ToChar(206);
            return B;
        }
        //格式化成码128A
        public string GetCode128A(string inputData)
        {
            string B = "";
            // Same as GetCode128B except for start value 103 and start character 203.
            int i = 103;
            for (int count = 0; count < inputData.Length; count++)
            {
                if (inputData[count] >= ' ')
                {
                    i += (inputData[count] - 32) * (count + 1);
                }
                else
                {
                    i += (inputData[count] + 64) * (count + 1);
                }
            }
            i %= 103;
            if (i < 95)
            {
                i += 32;
            }
            else
            {
                i += 100;
            }
            //在此加入起始位和结束位
            B = System.Convert.ToChar(203) + inputData.ToString() + System.Convert.ToChar(i) + System.Convert.ToChar(206);
            return B;
        }
    }
}
