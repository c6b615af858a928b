/*
 * Runs an automatic day-end carry-over on background threads. CompeteAutomaticCarryOver polls
 * every six seconds through a table adapter to claim or renew a run-time slot keyed 10. Once a
 * claim update succeeds, it starts RunAutomaticCarryOver a single time. That loop uses
 * CheckCanCarryOver and the min/max date helpers, which read MealEnvironment, and calls DayMove on
 * the earliest date until the check or the date range says stop. Both loops share isCarryOverStop,
 * so setting it ends both. TableStatusInfo separately holds a bill id, table id, table number,
 * waiter number and an int.
 */
using System;
using System.Threading;

namespace Obneza.Meal
{
    /// <summary>
    /// 自动日结类
    /// </summary>
    public class AutomaticCarryOver
    {
        /// <summary>
        /// 停止日结
        /// </summary>
        private bool isCarryOverStop = false;
        private int iDayMove;
        /// <summary>
        /// 实例化对象
        /// </summary>
        public AutomaticCarryOver()
        {
        }
     
        public void CompeteAutomaticCarryOver()
        {
            new Thread(delegate()
            {
                int iErrorCount = 0;
                bool holdsRun = false;
                bool isCarryOverStarted = false;
                DateTime? dRunTime = System.DateTime.Now;
                bool? bCanceled = false;
                bool? bUpdated = false;
                // If the check is negative or the start date is after the end date, the thread
                // exits before making any claim.
                int iCheck = CheckCanCarryOver();
                if (iCheck < 0)   //环境早未设置好，未能执行日结的必备条件
                {
                    return;
                }
                DateTime dStart = GetCarryOverMinDate();
                DateTime dEnd = GetCarryOverMaxDate();
                if (dStart > dEnd)
                {
                    return;
                }
                Obneza.HsHotelDAL.MealDAL.WeixinReservedTableAdapters.Meal_WXCaptainsOrdersTableAdapter weixinAd = new HsHotelDAL.MealDAL.WeixinReservedTableAdapters.Meal_WXCaptainsOrdersTableAdapter();
                // Each pass either renews a held claim (holdsRun) or tries to acquire one.
                while (!isCarryOverStop)
                {
                    if (holdsRun)
                    {
                        try
                        {
                            // A successful renewal resets the error count. After six consecutive
                            // failures, the thread drops back to acquisition mode.
                            weixinAd.UpdateRunTime(10);
                            iErrorCount = 0;
                        }
                        catch
                        {
                            iErrorCount++;
                            if (iErrorCount > 5)
                            {
                                holdsRun = false;
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            // A thrown exception sets bCanceled to null, so the update branch
                            // below is skipped for this pass.
                            weixinAd.Meal_CheckWeiXinThreadRunTime(10, 180, ref dRunTime, ref bCanceled);
                        }
                        catch
                        {
                            bCanceled = null;
                        }

                        // The update is attempted only when the check reports true. It passes back
                        // the dRunTime that the check returned.
                        if (dRunTime != null && bCanceled != null && (bool)bCanceled)
                        {
                            try
                            {
                                weixinAd.Meal_UpdateWeiXinThreadRunTime(10, dRunTime, ref bUpdated);
                            }
                            catch
                            {
                                bUpdated = null;
                            }
                            if (bUpdated != null && (bool)bUpdated)
                            {
                                // If the claim is lost and later regained, this flag stops a
                                // second carry-over thread from being started.
                                if (!isCarryOverStarted)
                                {
                                    RunAutomaticCarryOver();
                                    isCarryOverStarted = true;
                                }
                                holdsRun = true;
                            }   
                        }
                    }
                    Thread.Sleep(6000);
                }
            }) { IsBackground = true }.Start();
        }
        /// <summary>
        /// Being an instance field, this limits preloading to once per object, even when
        /// RunAutomaticCarryOver is called more than once.
        /// </summary>
        bool isFirstRun = true;
        /// <summary>
        /// 运用日结
        /// </summary>
        public void RunAutomaticCarryOver()
        {
            new Thread(delegate()
            {
                int iCheck = CheckCanCarryOver();
                DateTime dStart = GetCarryOverMinDate();
                DateTime dEnd = GetCarryOverMaxDate();

                while (!isCarryOverStop)
                {
                    // A check of 0 with a non-empty range runs DayMove. A positive check waits 100
                    // seconds and rechecks. Anything else stops both loops.
                    if (iCheck == 0 && dStart <= dEnd)        //可以执行日结
                    {
                        try
                        {
                            if (isFirstRun)
                            {
                                isFirstRun = false;
                                Obneza.Meal.TxtLogs.Write("自动日结", "预加载数据：" + dStart.ToString("yyyy-MM-dd"));
                                MealEnvironment.PrestrainDayMoveData();
                                Obneza.Meal.TxtLogs.Write("自动日结", "预加载数据结束：" + dStart.ToString("yyyy-MM-dd"));
                            }

                            Obneza.Meal.TxtLogs.Write("自动日结", "开始日结：" + dStart.ToString("yyyy-MM-dd"));
                            MealEnvironment.DayMove(dStart);
                            Obneza.Meal.TxtLogs.Write("自动日结", "日结完成：" + dStart.ToString("yyyy-MM-dd"));
                        }
                        catch (Exception e)
                        {
                            Obneza.Meal.TxtLogs.Write("自动日结", "日结错误：" + dStart.ToString("yyyy-MM-dd") + " " + e.Message);
                        }
                        // After each attempt, success or logged failure, the loop waits ten
                        // seconds and then refreshes the check and the start date. dEnd keeps its
                        // value from thread start. If DayMove failed and the minimum date is
                        // unchanged, the same date is retried.
                        Thread.Sleep(10000);

                        iCheck = CheckCanCarryOver();
                        dStart = GetCarryOverMinDate();
                    }
                    else if (iCheck > 0 && dStart <= dEnd)     //不可以执行日结
                    {
                        // Only iCheck is refreshed here. Both dates stay as they were.
                        Thread.Sleep(1000 * 100);

                        iCheck = CheckCanCarryOver();
                    }
                    else
                    {
                        // Setting this shared flag also ends the loop in
                        // CompeteAutomaticCarryOver.
                        isCarryOverStop = true;
                    }
                }
            }) { IsBackground = true }.Start();
        }
        /// <summary>
        /// 检查是否可以执行日结
        /// </summary>
        /// <returns>int</returns>
        public int CheckCanCarryOver()     //可以执行日结条件：=0
        {

            DateTime dNow = Obneza.Common.HsHotelEnvironment.GetServerDatetime();
            // Returns 2 while server time is less than five minutes past MealEnvironment.RunTime.
            // For example, a RunTime at 10:00 and a server time of 10:03 give 2, so
            // RunAutomaticCarryOver waits.
            if ((dNow - MealEnvironment.RunTime).TotalMinutes < 5)
            {
                return 2;
            }
            return MealEnvironment.CheckCanDayMove(MealEnvironment.BusinessDate);
        }
        /// <summary>
        /// 获取可以日结的最小日期
        /// </summary>
        /// <returns>DateTime</returns>
        public DateTime GetCarryOverMinDate()
        {
            return MealEnvironment.GetMinBusinessDate(MealEnvironment.BusinessDate);
        }
        /// <summary>
        /// 获取可以日结的最大日期
        /// </summary>
        /// <returns>DateTime</returns>
        public DateTime GetCarryOverMaxDate()
        {
            int iRemainDays = MealEnvironment.MealRemainDays;
            // Subtracts MealRemainDays plus one from the business date. For example, with 3
            // remaining days the end is four days before the business date, and the time of day is
            // then cleared.
            DateTime dEnd = MealEnvironment.BusinessDate.AddDays(-1 * iRemainDays - 1);
            return dEnd.Date;
        }
    }
    /// <summary>
    /// 桌台状态日志
    /// </summary>
    public class TableStatusInfo
    {
        /// <summary>
        /// Copies each argument into the matching auto-property.
        /// </summary>
        public TableStatusInfo(Guid BillId, Guid TableId, string TableNo, string WaiterNo, int Audlts)
        {
            this.billId = BillId;
            this.tableId = TableId;
            this.tableNo = TableNo;
            this.waiterNo = WaiterNo;
            this.audlts = Audlts;
        }
        public Guid billId
        {
            get;
            set;
        }
        public Guid tableId
        {
            get;
            set;
        }
        public string tableNo
        {
            get;
            set;
        }
        public string waiterNo
        {
            get;
            set;
        }
        public int audlts
        {
            get;
            set;
        }
    }
}
