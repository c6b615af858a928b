/*
 * Writes plain-text diagnostic logs to a TxtLogs folder beside the application, and inserts
 * operation-log rows through a table adapter. RunTimeLog measures elapsed time between calls using
 * two static timestamps shared by every caller in the process, so a timing sequence starts with
 * isFirst set to true and continues with later calls. RunLog appends free-form messages. Both name
 * their file by the server date from HsHotelEnvironment but stamp entries with the local clock,
 * and both append through AddText.
 */
using System;
using System.IO;
using System.Text;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;
using WeiShengHuoDataSetTableAdapters = Obneza.HsHotelDAL.MealDAL.WeiShengHuoDataSetTableAdapters;

namespace Obneza.Meal
{
    public static class CheckRuntimesLog
    {
        /// <summary>
        /// Set only on an isFirst call; each later call reports the total time since that moment.
        /// </summary>
        static DateTime LastDatetime = DateTime.Now;
        /// <summary>
        /// Moves forward on every call, so the first figure in a later entry is the interval since
        /// the previous call.
        /// </summary>
        static DateTime PriDatetime = DateTime.Now;

        public static void RunTimeLog(string functionName, bool isFirst)
        {
            string BaseDir = AppDomain.CurrentDomain.BaseDirectory + "TxtLogs\\";
            string FullFilename = "CheckRunTimesLog" + HsHotelEnvironment.GetServerDatetime().ToString("yyyyMMdd") + ".txt";

            if (!Directory.Exists(BaseDir))
            {
                Directory.CreateDirectory(BaseDir);
            }
            DateTime temp = DateTime.Now;
            string msg = string.Empty;
            if (isFirst)
            {
                msg = "首次运行时间为" + temp.ToString("yyyy-MM-dd hh:mm:ss");
                LastDatetime = temp;
                PriDatetime = temp;
            }
            else
            {
                // Example: a start at t followed by calls at t+200ms and t+500ms logs 200/200 and
                // then 300/500 milliseconds for interval and total.
                TimeSpan temppri = temp - PriDatetime;
                TimeSpan temppriIndex = temp - LastDatetime;
                msg = "运行耗时" + ((long)temppri.TotalMilliseconds).ToString()
                    + "毫秒总耗时" + ((long)temppriIndex.TotalMilliseconds).ToString() + "毫秒";

                PriDatetime = temp;
            }
            if (!File.Exists(BaseDir + FullFilename))
            {
                using (FileStream fs = File.Create(BaseDir + FullFilename))
                {
                    AddText(fs, functionName + ":" + msg + "\r\n");
                }
            }
            else
            {
                using (FileStream fs = new FileStream(BaseDir + FullFilename, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    AddText(fs, functionName + ":" + msg + "\r\n");
                }
            }
        }

        public static void RunLog(string filesuffix, string functionName, string mComment)
        {
            string BaseDir = AppDomain.CurrentDomain.BaseDirectory + "TxtLogs\\";
            string FullFilename = "RunLog" + HsHotelEnvironment.GetServerDatetime().ToString("yyyyMMdd") + ".txt";

            if (!Directory.Exists(BaseDir))
            {
                Directory.CreateDirectory(BaseDir);
            }
            DateTime temp = DateTime.Now;

            using (FileStream fs = new FileStream(BaseDir + FullFilename, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                AddText(fs, temp.ToString("yyyy-MM-dd HH:mm:ss") + functionName + ":" + mComment + "\r\n");
            }

        }
        private static void AddText(FileStream fs, string value)
        {
            byte[] info = new UTF8Encoding(true).GetBytes(value);
            // Seeking to the end is what makes both writers append: a FileStream opened with
            // OpenOrCreate starts at position 0, so writing there would overwrite earlier entries.
            fs.Position = fs.Length;
            fs.Write(info, 0, info.Length);
        }
        /// <summary>
        /// 操作日志写入
        /// </summary>
        /// <param name="mType"></param>
        /// <param name="mTypeName"></param>
        /// <param name="mMessage"></param>
        public static void InsertHocLog(string mType, string mTypeName, string mMessage)
        {
            // 操作日志写入
            try
            {
                // Any failure, including a database error, is swallowed so that logging never
                // raises into the caller.
                WeiShengHuoDataSetTableAdapters.Meal_HocOperateLogsTableAdapter mHocOperateLogsTableAdapter = new WeiShengHuoDataSetTableAdapters.Meal_HocOperateLogsTableAdapter();
                mHocOperateLogsTableAdapter.InsertHocOperateLog(mType, mTypeName, mMessage);
            }
            catch
            { }
        }
    }
}
