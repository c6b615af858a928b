/*
 * Checks a set of business-hour rows and works out which business date and which hour row apply at
 * a given moment. Data reads and writes are passed to an IBusinessHours data-access object. Times
 * are compared only by time of day: Validate turns them into ticks since midnight, and the date
 * methods put them on the date of the reference time. The business date goes back one day while
 * the reference time is before the start of the row flagged as the first period. Reserved times
 * are stored in their own table, one row per business hour, and are read through a view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Common;


namespace Obneza.Meal
{
    public class BusinessHours
    {
        private DateTime bizDate;
        private MealBusinessBaseInfoDataSet.BussinessHoursRow bizHour;

        /// <summary>
        /// Each instance makes its own data-access object, and every data method below passes
        /// straight to it. The date methods also build a new BusinessHours to load the active rows.
        /// </summary>
        private IBusinessHours businessHours = new DBBusinessHours();

        #region 私有类
        /// <summary>
        /// A time-of-day interval stored as ticks since midnight, where Stop may be smaller than
        /// Start when the interval runs past midnight.
        /// </summary>
        private class StartStop : IComparable
        {
            private long start;

            public long Start
            {
                get { return start; }
                set { start = value; }
            }
            private long stop;

            public long Stop
            {
                get { return stop; }
                set { stop = value; }
            }
            public StartStop(long start, long stop)
            {
                this.Start = start;
                this.Stop = stop;
            }

            /// <summary>
            /// Subtracts each end separately, so the result is a pair of offsets rather than an
            /// interval. For example, [100,300] minus [40,50] gives [60,250].
            /// </summary>
            public static StartStop operator -(StartStop s1, StartStop s2)
            {
                return new StartStop(s1.Start - s2.Start, s1.Stop - s2.Stop);
            }

            /// <summary>
            /// Returns the first region that fully holds the interval, ends included, or null if
            /// none does. It does not handle regions that wrap past midnight.
            /// </summary>
            public static StartStop Contain(List<StartStop> bigRefions, StartStop startStop)
            {
                foreach (StartStop region in bigRefions)
                {

                    if (startStop.Start >= region.Start && startStop.Stop <= region.Stop)
                    {
                        return region;
                    }
                }

                return null;
            }

            /// <summary>
            /// Takes each interval out of the big regions one by one. The region that holds it is
            /// removed, and any part left before or after it is added back. For example, big
            /// [0,100] and regions [0,40],[40,100]: the first step leaves [40,100] and the second
            /// leaves nothing, so the result is true. It returns false as soon as an interval fits
            /// no region, or if any piece is left at the end. The caller's bigRefions list is
            /// changed in place.
            /// </summary>
            public static bool IsCoinCide(List<StartStop> bigRefions, List<StartStop> regions)
            {
                foreach (StartStop r in regions)
                {
                    StartStop re = StartStop.Contain(bigRefions, r);

                    if (re != null)
                    {
                        bigRefions.Remove(re);

                        if (re.Start != r.Start)
                        {
                            bigRefions.Add(new StartStop(re.start, r.start));
                        }

                        if (re.Stop != r.Stop)
                        {
                            bigRefions.Add(new StartStop(r.Stop, re.Stop));
                        }
                    }
                    else
                    {

                        return false;
                    }
                }

                if (bigRefions.Count == 0)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Orders by Start, smallest first. When Start is equal, this one comes first only if
            /// its Stop is smaller; otherwise the result is 0. The final -1 covers the case where
            /// this Start is smaller.
            /// </summary>
            public int CompareTo(object obj)
            {
                if (this.Start - (obj as StartStop).Start > 0)
                {
                    return 1;
                }
                else if (this.Start - (obj as StartStop).Start == 0 && this.Stop < (obj as StartStop).Stop)
                {
                    return -1;

                }
                else if (this.Start - (obj as StartStop).Start == 0 && this.Start == (obj as StartStop).Start)
                {
                    return 0;
                }

                return -1;
            }


        }
        #endregion

        /// <summary>
        /// Only active rows that are not deleted are counted. Each BeginTime and EndTime string is
        /// turned into ticks since midnight, so 06:30 becomes 6.5 × 36,000,000,000 =
        /// 234,000,000,000 ticks.
        /// </summary>
        public bool Validate(MealBusinessBaseInfoDataSet.BussinessHoursDataTable businessHourses, ref string errorMessage)
        {
            List<StartStop> startStopList = new List<StartStop>();
            int cntFirst = 0;
            MealBusinessBaseInfoDataSet.BussinessHoursRow firstHour = null;
            foreach (MealBusinessBaseInfoDataSet.BussinessHoursRow row in businessHourses)
            {
                if (row.RowState != DataRowState.Deleted && !row.IsInActive)
                {
                    if (row.IsFirstHours)
                    {
                        cntFirst++;
                        firstHour = row;
                    }

                    DateTime beginDate = System.Convert.ToDateTime(row.BeginTime);
                    DateTime endDate = System.Convert.ToDateTime(row.EndTime);
                    long start = beginDate.Ticks - beginDate.Date.Ticks;
                    long stop = endDate.Ticks - endDate.Date.Ticks;
                    startStopList.Add(new StartStop(start, stop));
                }
            }

            // Zero or several first-period rows are both rejected, which also means firstHour is
            // never null below.
            if (cntFirst != 1)
            {
                errorMessage = "日营业开始时段有且只有一个";

                return false;
            }

            // The first period must fit within one calendar day. For example, 22:00 to 06:00 fails
            // here, while 06:00 to 14:00 passes.
            if (System.Convert.ToDateTime(firstHour.BeginTime) > System.Convert.ToDateTime(firstHour.EndTime))
            {
               errorMessage ="日营业开始时段不能跨越零点";

               return false;
            }

            // After sorting by start, a single row with equal start and end counts as covering the
            // whole day.
            startStopList.Sort();
            if (startStopList.Count == 1 && startStopList[0].Start == startStopList[0].Stop)
            {
                return true;
            }

            // Each interval must end exactly where the next one begins, and none of the earlier
            // ones may have zero length. Then the last end must meet the first start to close the
            // day. For example, 06-14, 14-22, 22-06 chains as 14=14 and 22=22, and the last end 06
            // equals the first start 06, so it passes.
            if (startStopList.Count > 1)
            {
                for (int i = 0; i < startStopList.Count - 1; i++)
                {
                    if (startStopList[i].Stop != startStopList[i + 1].Start || startStopList[i].Start == startStopList[i].Stop)
                    {
                        errorMessage = "营业时段有重叠或者未覆盖24小时";
                        return false;
                    }
                }
                if (startStopList[0].Start != startStopList[startStopList.Count - 1].Stop)
                {
                    errorMessage = "营业时段有重叠或者未覆盖24小时";
                    return false;
                }

                return true;
            }
            
            // Reached by an empty list, or by a single row whose start and end differ.
            errorMessage = "营业时段有重叠或者未覆盖24小时";
            return false;
        }

        public MealBusinessBaseInfoDataSet.BussinessHoursDataTable GetBusinessHours()
        {
            return businessHours.GetBusinessHours();
        }

        /// <summary>
        /// Looks at every row the data layer returns, with no active filter, and takes the first
        /// one flagged as first period. It returns "00:00:00" when there is none.
        /// </summary>
        public string GetBeginTime()
        {
            string beginTime = "00:00:00";
            foreach (MealBusinessBaseInfoDataSet.BussinessHoursRow row in businessHours.GetBusinessHours())
            {
                if (row.IsFirstHours)
                {
                    beginTime = row.BeginTime;
                    break;
                }
            }

            return beginTime;
        }

        public MealBusinessBaseInfoDataSet.BussinessHoursDataTable GetBusinessHours(bool IsActive)
        {
            return businessHours.GetBusinessHours(IsActive);
        }

        public Int32 Update(MealBusinessBaseInfoDataSet.BussinessHoursDataTable businessHourses)
        {
            return businessHours.Update(businessHourses);
        }
        #region IAutoIncrease 成员

        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            return businessHours.GetCurrentNo(ref CurrentValue, out ErrorMsg);
        }

        #endregion

        public MealBusinessBaseInfoDataSet.BussinessHoursRow GetABusinessHour(int hourId)
        {
            return this.businessHours.GetABusinessHour(hourId);
        }

        /// <summary>
        /// 获取当前预定的营业日期
        /// </summary>
        public void getCurrentBusinessDateAndHours(out DateTime bizDate, out MealBusinessBaseInfoDataSet.BussinessHoursRow bizHours)
        {
            // Uses the server clock, not the local clock. If there are no active rows, bizHours
            // stays null and bizDate is the server time itself.
            bizHours = null;
            DateTime currentTime = HsHotelEnvironment.GetServerDatetime();
            bizDate = currentTime;

            DateTime begin;
            DateTime end;
            // Builds a year-month-day string without zero padding, so each row's time string can
            // be read as a time on today's date.
            string strDate = currentTime.Date.Year.ToString() + "-" + currentTime.Date.Month + "-" + currentTime.Day;

            MealBusinessBaseInfoDataSet.BussinessHoursDataTable businessHourses = new BusinessHours().GetBusinessHours(true);

            // With only one active row, that row is always the current hour, with no range check.
            // The date still goes back a day when that row is the first period and now is before
            // its start.
            if (businessHourses.Count == 1)
            {
                bizHours = businessHourses[0];
                begin = System.Convert.ToDateTime(strDate + " " + businessHourses[0].BeginTime.Trim());

                if (businessHourses[0].IsFirstHours && currentTime.CompareTo(begin) < 0)
                {
                    bizDate = currentTime.AddDays(-1);
                }

                return;
            }

            foreach (MealBusinessBaseInfoDataSet.BussinessHoursRow businessHour in businessHourses)
            {
                begin = System.Convert.ToDateTime(strDate + " " + businessHour.BeginTime.Trim());
                end = System.Convert.ToDateTime(strDate + " " + businessHour.EndTime.Trim());

                // An end earlier than the start means the row runs past midnight. Such a row
                // matches from its start to midnight, or from midnight to its end. Other rows
                // match the half-open range [begin, end). If several rows match, the last one
                // wins.
                if (end < begin)
                {
                    //营业时间跨零点
                    if (currentTime.CompareTo(begin) >= 0 || currentTime.CompareTo(end) < 0)
                    {
                        bizHours = businessHour;
                    }

                }
                else
                {
                    //营业时间不跨零点
                    if (currentTime.CompareTo(begin) >= 0 && currentTime.CompareTo(end) < 0)
                    {
                        bizHours = businessHour;
                    }
                }

                // Before the first period starts, the business date is the day before. For
                // example, with the first period at 06:00 and the time 02:00 on the 5th, bizDate
                // is 02:00 on the 4th. The time of day is kept.
                if (businessHour.IsFirstHours && currentTime.CompareTo(begin) < 0)
                {
                    bizDate = currentTime.AddDays(-1);
                }
            }
        }
        /// <summary>
        /// 获取当前预定的营业日期
        /// </summary>
        private static void GetCurrentBusinessDateAndHours(out DateTime bizDate,out MealBusinessBaseInfoDataSet.BussinessHoursRow bizHours)
        {
            // Same steps as the public instance method above, made static so that
            // GetCurrentBusinessDate and GetCurrentBusinessHours can call it without an instance.
            bizHours = null;
            DateTime currentTime = HsHotelEnvironment.GetServerDatetime();
            bizDate = currentTime;

            DateTime begin;
            DateTime end;
            string strDate = currentTime.Date.Year.ToString() + "-" + currentTime.Date.Month + "-" + currentTime.Day;

            MealBusinessBaseInfoDataSet.BussinessHoursDataTable businessHourses = new MealBusinessBaseInfoDataSet.BussinessHoursDataTable();
            businessHourses = new BusinessHours().GetBusinessHours(true);

            if (businessHourses.Count == 1)
            {
                bizHours = businessHourses[0];
                begin = System.Convert.ToDateTime(strDate + " " + businessHourses[0].BeginTime.Trim());

                if (businessHourses[0].IsFirstHours && currentTime.CompareTo(begin) < 0)
                {
                    bizDate = currentTime.AddDays(-1);
                }

                return;
            }

            foreach (MealBusinessBaseInfoDataSet.BussinessHoursRow businessHour in businessHourses)
            {
                begin = System.Convert.ToDateTime(strDate + " " + businessHour.BeginTime.Trim());
                end = System.Convert.ToDateTime(strDate + " " + businessHour.EndTime.Trim());

                if (end < begin)
                {
                    //营业时间跨零点
                    if (currentTime.CompareTo(begin) >= 0 || currentTime.CompareTo(end) < 0)
                    {
                        bizHours = businessHour;
                    }

                }
                else
                {
                    //营业时间不跨零点
                    if (currentTime.CompareTo(begin) >= 0 && currentTime.CompareTo(end) < 0)
                    {
                        bizHours = businessHour;
                    }
                }

                if (businessHour.IsFirstHours && currentTime.CompareTo(begin) < 0)
                {
                    bizDate = currentTime.AddDays(-1);
                }
            }
        }
        /// <summary>
        /// 获取当前预定的营业日期
        /// </summary>
        public static DateTime GetCurrentBusinessDate()
        {
            // The starting values only satisfy the compiler, because the out call replaces both
            // with results based on server time.
            DateTime bizDate = System.DateTime.Now;
            MealBusinessBaseInfoDataSet.BussinessHoursRow businessHour = null;
            GetCurrentBusinessDateAndHours(out bizDate, out businessHour);
            return bizDate;
        }

        public static MealBusinessBaseInfoDataSet.BussinessHoursRow GetCurrentBusinessHours()
        {

            DateTime bizDate = System.DateTime.Now;
            MealBusinessBaseInfoDataSet.BussinessHoursRow businessHour = null;
            GetCurrentBusinessDateAndHours(out bizDate, out businessHour);
            return businessHour;

        }

        /// <summary>
        /// 获取当前预定的营业日期
        /// </summary>
        public void GetBusinessDateAndHours(ref DateTime bizDate,out MealBusinessBaseInfoDataSet.BussinessHoursRow bizHours)
        {
            // Same matching as above, but the time passed in is used instead of the server clock.
            // Through ref, the caller's value becomes the previous day when that time is before
            // the first period.
            bizHours = null;
            DateTime currentTime = bizDate;
            DateTime begin;
            DateTime end;
            string strDate = currentTime.Date.Year.ToString() + "-" + currentTime.Date.Month + "-" + currentTime.Day;

            MealBusinessBaseInfoDataSet.BussinessHoursDataTable businessHourses = new BusinessHours().GetBusinessHours(true);

            if (businessHourses.Count == 1)
            {
                bizHours = businessHourses[0];
                begin = System.Convert.ToDateTime(strDate + " " + businessHourses[0].BeginTime.Trim());

                if (businessHourses[0].IsFirstHours && currentTime.CompareTo(begin) < 0)
                {
                    bizDate = currentTime.AddDays(-1);
                }

                return;
            }

            foreach (MealBusinessBaseInfoDataSet.BussinessHoursRow businessHour in businessHourses)
            {
                begin = System.Convert.ToDateTime(strDate + " " + businessHour.BeginTime.Trim());
                end = System.Convert.ToDateTime(strDate + " " + businessHour.EndTime.Trim());

                if (end < begin)
                {
                    //营业时间跨零点
                    if (currentTime.CompareTo(begin) >= 0 || currentTime.CompareTo(end) < 0)
                    {
                        bizHours = businessHour;
                    }

                }
                else
                {
                    //营业时间不跨零点
                    if (currentTime.CompareTo(begin) >= 0 && currentTime.CompareTo(end) < 0)
                    {
                        bizHours = businessHour;
                    }
                }

                if (businessHour.IsFirstHours && currentTime.CompareTo(begin) < 0)
                {
                    bizDate = currentTime.AddDays(-1);
                }
            }
        }

        public MealBusinessBaseInfoDataSet.V_ReservedTimeWithBusinessHoursDataTable GetV_ReservedTime4BusinessHours()
        {
            return businessHours.GetV_ReservedTime4BusinessHours();
        }

        /// <summary>
        /// A null or empty table does nothing, and view rows without a ReservedTime are skipped.
        /// The view row's Id is the business-hour key. An existing stored row gets the new time;
        /// otherwise a row is created in a local table with that key. Each row is saved on its own
        /// as it is handled.
        /// </summary>
        public void Update(MealBusinessBaseInfoDataSet.V_ReservedTimeWithBusinessHoursDataTable mTable)
        {
            if (mTable != null && mTable.Count > 0)
            {
                MealBusinessBaseInfoDataSet.ReservedTimeWithBusinessHoursDataTable nTable = new MealBusinessBaseInfoDataSet.ReservedTimeWithBusinessHoursDataTable();

                foreach (MealBusinessBaseInfoDataSet.V_ReservedTimeWithBusinessHoursRow vRow in mTable)
                {
                    if (!vRow.IsReservedTimeNull())
                    {
                        MealBusinessBaseInfoDataSet.ReservedTimeWithBusinessHoursRow nRow = this.businessHours.GetAReservedTime4BusinessHour(vRow.Id);

                        if (nRow != null)
                        {
                            nRow.ReservedTime = vRow.ReservedTime;
                        }
                        else
                        {
                            nRow = nTable.NewReservedTimeWithBusinessHoursRow();
                            nRow.BusinessHourId = vRow.Id;
                            nRow.ReservedTime = vRow.ReservedTime;
                            nTable.AddReservedTimeWithBusinessHoursRow(nRow);
                        }

                        businessHours.Update(nRow); 
                    }
                }

            }
        }

        /// <summary>
        /// DefaultReservedTime is the stored reserved time if there is one, and the hour's
        /// BeginTime if not. When no view row exists, both the result and DefaultReservedTime are
        /// null.
        /// </summary>
        public MealBusinessBaseInfoDataSet.V_ReservedTimeWithBusinessHoursRow GetReservedTime4BusinessHour(int businessHourId,out string DefaultReservedTime)
        {
            DefaultReservedTime = null;
            MealBusinessBaseInfoDataSet.V_ReservedTimeWithBusinessHoursRow mRow = businessHours.GetAV_ReservedTime4BusinessHour(businessHourId);
            if (mRow != null)
            {
                if (mRow.IsReservedTimeNull())
                {
                    DefaultReservedTime = mRow.BeginTime;
                }
                else
                {
                    DefaultReservedTime = mRow.ReservedTime;
                }
            }
            return mRow;
        }

        public MealBusinessBaseInfoDataSet.BussinessHoursDataTable GetBusinessHoursByRegionId(Guid regionId, bool isValid)
        {
            return businessHours.GetBusinessHoursByRegionId(regionId,isValid);
        }
    }
}
