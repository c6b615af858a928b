/*
 * Computes the charge for time-based table consumption and forwards rule and program queries,
 * saves and deletes to the data layer. ComputeTimeConsume takes a program and a stay and clips the
 * stay to the program's date window. It cuts that time into business-day segments, each starting
 * at the business begin time, and picks a rule for each segment. Neighbouring segments that share
 * a rule are merged into one span. Each span is then charged through ComputeRuleComsume, which
 * prices the minutes in one of three modes chosen by the rule and applies the rule's optional cap.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;
using System.Data;

namespace Obneza.Meal
{
    public class TimeConsume
    {
        /// <summary>
        /// Every query, save and delete in this class goes through this one data-access object,
        /// which is created with the instance.
        /// </summary>
        private ITimeConsume mTimeConsume = new DBTimeConsume();
        /// <summary>
        /// Supplies the business begin time that ComputeTimeConsume uses as the boundary between
        /// days.
        /// </summary>
        private BusinessHours businesshours = new BusinessHours();
        
        public TimeConsume()
        {
        }

        #region 时消规则设置
        /// <summary>
        /// The rule members in this region only forward to the data layer. ComputeRuleComsume reads
        /// rules back through QueryTimeConsumeRuleById and through the by-time and by-clock queries
        /// below.
        /// </summary>
        public TimeConsumeDataSet.TimeConsumeRuleDataTable QueryTimeConsumeRule(string no, string timeConsumeRuleName, string spell)
        {
            return mTimeConsume.QueryTimeConsumeRule(no, timeConsumeRuleName, spell);
        }

        public TimeConsumeDataSet.TimeConsumeRuleDataTable QueryTimeConsumeRuleById(Guid id)
        {
            return mTimeConsume.QueryTimeConsumeRuleById(id);
        }

        public void SaveTimeConsumeRule(TimeConsumeDataSet.TimeConsumeRuleRow timeConsumeRuleRow)
        {
            mTimeConsume.SaveTimeConsumeRule(timeConsumeRuleRow);
        }

        /// <summary>
        /// DeleteTimeConsumeRule does not call this check, so a caller that needs it must call it
        /// before deleting.
        /// </summary>
        public bool CheckDeleteTimeConsumeRule(Guid timeConsumeRuleId)
        {
            return mTimeConsume.CheckDeleteTimeConsumeRule(timeConsumeRuleId);
        }

        public void DeleteTimeConsumeRule(TimeConsumeDataSet.TimeConsumeRuleRow timeConsumeRuleRow)
        {
            mTimeConsume.DeleteTimeConsumeRule(timeConsumeRuleRow);
        }

        public TimeConsumeDataSet.TimeConsumeByTimeDataTable QueryTimeConsumeByTime(Guid timeConsumeRuleId)
        {
            return mTimeConsume.QueryTimeConsumeByTime(timeConsumeRuleId);
        }

        public TimeConsumeDataSet.TimeConsumeByClockDataTable QueryTimeConsumeByClock(Guid timeConsumeRuleId)
        {
            return mTimeConsume.QueryTimeConsumeByClock(timeConsumeRuleId);
        }

        #endregion

        #region 时消方案设置
        /// <summary>
        /// Program members also forward unchanged. ComputeTimeConsume reads a program through
        /// GetTimeConsumeProgramById, and reads its weekday and special-date rows through the two
        /// Query methods below.
        /// </summary>
        public TimeConsumeDataSet.TimeConsumeProgramDataTable QueryTimeConsumeProgram(string no, string timeConsumeProgramName, string spell)
        {
            return mTimeConsume.QueryTimeConsumeProgram(no, timeConsumeProgramName, spell);
        }

        public TimeConsumeDataSet.TimeConsumeProgramDataTable GetTimeConsumeProgramById(Guid id)
        {
            return mTimeConsume.GetTimeConsumeProgramById(id);
        }

        public void SaveTimeConsumeProgram(TimeConsumeDataSet.TimeConsumeProgramRow timeConsumeProgramRow)
        {
            mTimeConsume.SaveTimeConsumeProgram(timeConsumeProgramRow);
        }

        public bool CheckDeleteTimeConsumeProgram(Guid TimeConsumeProgramId)
        {
            return mTimeConsume.CheckDeleteTimeConsumeProgram(TimeConsumeProgramId);
        }

        public void DeleteTimeConsumeProgram(TimeConsumeDataSet.TimeConsumeProgramRow timeConsumeProgramRow)
        {
            mTimeConsume.DeleteTimeConsumeProgram(timeConsumeProgramRow);
        }

        public TimeConsumeDataSet.OrdinaryDateProgramDataTable QueryOrdinaryDateProgram(Guid timeConsumeProgramId)
        {
            return mTimeConsume.QueryOrdinaryDateProgram(timeConsumeProgramId);
        }

        public TimeConsumeDataSet.SpecialDateProgramDataTable QuerySpecialDateProgram(Guid timeConsumeProgramId)
        {
            return mTimeConsume.QuerySpecialDateProgram(timeConsumeProgramId);
        }

        public TimeConsumeDataSet.TimeConsumeByTimeDataTable GetTimeConsumeByTime(Guid DiningTableId, DateTime BeginTime)
        {
            return mTimeConsume.GetTimeConsumeByTime(DiningTableId, BeginTime);
        }
        #endregion

        /// <summary>
        /// 时消计费
        /// </summary>
        public decimal ComputeTimeConsume(Guid timeconsumeprogramid,DateTime arrangeddatetime, DateTime stopdatetime, int iPriceType)
        {
            // Starts at zero. Zero is also returned when the program is missing, when the stay
            // falls outside the program window, or when no segment finds a rule.
            decimal TimeConsume = new decimal(0);
            DateTime dtEndBeginTime;
            DateTime dtBeginDate, dtEndDate;
            // Minutes between arrival and the program window start. It stays 0 when arrival is
            // inside the window. It is later handed only to the first merged span, so the rule's
            // start delay is applied once.
            int delaytime = 0;
            DateTime tempcomputedate, tempcomputeend;
            DateTime tempsegmentend;
            // timeconsumerule is the rule picked for the current segment. timeconsumerule_temp is
            // the rule of the last span in dt_timess, where the empty Guid means no span is open.
            Guid timeconsumerule = new Guid();
            Guid timeconsumerule_temp = new Guid();
            int siNo = 0;
            bool blfound = false;
            DateTime dtBeginTime, dtEndTime,dtTemp;
            int intWeek = 0;
            // Working table of merged spans; each row holds a start, an end and the id of the rule
            // that prices that span.
            DataTable dt_timess = new DataTable();
            dt_timess.Clear();
            dt_timess.Columns.Add("no", typeof(System.Int32));
            dt_timess.Columns.Add("begintime", typeof(System.DateTime));
            dt_timess.Columns.Add("endtime", typeof(System.DateTime));
            dt_timess.Columns.Add("ruleid", typeof(System.Guid));
            dt_timess.Columns.Add("amount", typeof(System.Decimal));
            

            // Only the time of day of this value is used. It is combined with various dates below,
            // so every day boundary in this method falls at this clock time.
            dtEndBeginTime = Convert.ToDateTime(businesshours.GetBeginTime());
            TimeConsumeDataSet.TimeConsumeProgramDataTable dt_ConsumeProgram = this.GetTimeConsumeProgramById(timeconsumeprogramid);
            // No program for the id means no charge; otherwise only the first returned row is
            // used.
            if (dt_ConsumeProgram.Rows.Count < 1)
            {
                return TimeConsume;
            }
            DataRow dr_timess;
            TimeConsumeDataSet.TimeConsumeProgramRow row_ConsumeProgram = dt_ConsumeProgram.Rows[0] as TimeConsumeDataSet.TimeConsumeProgramRow;
            dtBeginDate = row_ConsumeProgram.BeginDate;
            dtEndDate = row_ConsumeProgram.EndDate;
            // The window runs from the begin date's business start to the business start after the
            // end date. With begin day 1, end day 3 and a 06:00 start, it runs from day 1 06:00 to
            // day 4 06:00.
            dtBeginDate = Convert.ToDateTime(dtBeginDate.ToShortDateString().ToString() + " " + dtEndBeginTime.ToShortTimeString().ToString());
            dtEndDate = Convert.ToDateTime(dtEndDate.AddDays(1).ToShortDateString().ToString() + " " + dtEndBeginTime.ToShortTimeString().ToString());
            // A stay wholly after or wholly before the window costs nothing.
            if (arrangeddatetime >= dtEndDate)
            {
                return TimeConsume;
            }
            if (stopdatetime <= dtBeginDate)
            {
                return TimeConsume;
            }
            // On arrival before the window, charging starts at the window start and the skipped
            // minutes are recorded; arriving 40 minutes early gives delaytime 40.
            if (arrangeddatetime < dtBeginDate)
            {
                TimeSpan ts = dtBeginDate - arrangeddatetime;
                delaytime = (int)ts.TotalMinutes;
                tempcomputedate = dtBeginDate;
            }
            else
            {
                tempcomputedate = arrangeddatetime;
            }
            // Time after the window end is not charged.
            if (stopdatetime > dtEndDate)
            {
                tempcomputeend = dtEndDate;
            }
            else
            {
                tempcomputeend = stopdatetime;
            }

            // Both date tables are loaded once here and then read for every segment in the loop.
            row_ConsumeProgram.OrdinaryDateProgram=this.QueryOrdinaryDateProgram(row_ConsumeProgram.Id);
            row_ConsumeProgram.SpecialDateProgram = this.QuerySpecialDateProgram(row_ConsumeProgram.Id);
            //循环计算消费
            for (DateTime tempdate = tempcomputedate; tempdate < tempcomputeend; tempdate = tempsegmentend)
            {
                // Each pass ends its segment at the next business start. With a 06:00 start, a
                // pass at 22:00 ends at 06:00 the next day, and a pass at 02:00 ends at 06:00 the
                // same day. The end is then clipped to the charged end, so the loop always moves
                // forward.
                dtTemp= Convert.ToDateTime(tempdate.ToShortDateString().ToString() + " " + dtEndBeginTime.ToShortTimeString().ToString());
                if (tempdate >= dtTemp)
                {
                    tempsegmentend = dtTemp.AddDays(1);
                }
                else
                {
                    tempsegmentend = dtTemp;
                }
                if (tempsegmentend > tempcomputeend)
                {
                    tempsegmentend = tempcomputeend;
                }
                blfound = false;
                //优先判断特殊日期
                if (row_ConsumeProgram.SpecialDateProgram.Rows.Count > 0)
                {
                    // Special dates take priority over weekdays. The first special row whose
                    // business-day range, built like the program window, contains the segment
                    // start supplies the rule. These lines reuse dtBeginDate and dtEndDate, which
                    // the window no longer needs.
                    foreach (TimeConsumeDataSet.SpecialDateProgramRow dtspecialrow in row_ConsumeProgram.SpecialDateProgram)
                    {
                        dtBeginDate = dtspecialrow.BeginDate;
                        dtBeginTime = Convert.ToDateTime(dtBeginDate.ToShortDateString().ToString() + " " + dtEndBeginTime.ToShortTimeString().ToString());
                        dtEndDate = dtspecialrow.EndDate;
                        dtEndTime = Convert.ToDateTime(dtEndDate.AddDays(1).ToShortDateString().ToString() + " " + dtEndBeginTime.ToShortTimeString().ToString());
                        if (tempdate >= dtBeginTime && tempdate < dtEndTime)
                        {
                            timeconsumerule = dtspecialrow.TimeConsumeRuleId;
                            siNo++;

                            blfound = true;
                            break;
                        }
                    }
                }

                if (!blfound)
                {
                    // A time before the business start still belongs to the previous business day,
                    // so 02:00 on a Saturday is treated as Friday.
                    if (tempdate < dtTemp)
                    {
                        intWeek = (int)(tempdate.AddDays(-1)).DayOfWeek;
                    }
                    else
                    {
                        intWeek = (int)tempdate.DayOfWeek;
                    }
                    // DayOfWeek runs from 0 for Sunday to 6 for Saturday, so WeekNo 1 matches
                    // Sunday and 7 matches Saturday. WeekNo 0 is left for the fallback below.
                    intWeek++; //计算日期的偏移量

                    foreach (TimeConsumeDataSet.OrdinaryDateProgramRow dtordinaryrow in row_ConsumeProgram.OrdinaryDateProgram)
                    {
                        if (intWeek == dtordinaryrow.WeekNo)
                        {
                            timeconsumerule = dtordinaryrow.TimeConsumeRuleId;
                            siNo++;

                            blfound = true;
                            break;
                        }
                    }
                    //如果找不到日期，再判断日期偏移量为0的情况（说明所有日期都相同，可以判断节假日）
                    if (!blfound)
                    {
                        // When no weekday row matches, a WeekNo 0 row applies to any day.
                        foreach (TimeConsumeDataSet.OrdinaryDateProgramRow dtordinaryrow in row_ConsumeProgram.OrdinaryDateProgram)
                        {
                            if (dtordinaryrow.WeekNo == 0)
                            {
                                timeconsumerule = dtordinaryrow.TimeConsumeRuleId;
                                siNo++;

                                blfound = true;
                                break;
                            }
                        }
                    }
                }

                if (blfound)
                {
                    // An empty tracker means no span is open, so a new span is started for this
                    // segment.
                    if (timeconsumerule_temp == new Guid())
                    {
                        dr_timess = dt_timess.NewRow();
                        dr_timess["no"] = siNo;
                        dr_timess["begintime"] = tempdate;
                        dr_timess["endtime"] = tempsegmentend;
                        dr_timess["ruleid"] = timeconsumerule;
                        dr_timess["amount"] = 0;
                        dt_timess.Rows.Add(dr_timess);
                        timeconsumerule_temp = timeconsumerule;
                    }
                    else if (timeconsumerule_temp == timeconsumerule)
                    {
                        // When the rule matches the previous segment, the last span is stretched
                        // instead of adding a row. A rule covering several days is therefore
                        // priced as one continuous span.
                        dr_timess = dt_timess.Rows[dt_timess.Rows.Count - 1];
                        dr_timess["endtime"] = tempsegmentend;
                    }
                    else
                    {
                        // A different rule starts a new span, so each span is priced by its own
                        // rule.
                        dr_timess = dt_timess.NewRow();
                        dr_timess["no"] = siNo;
                        dr_timess["begintime"] = tempdate;
                        dr_timess["endtime"] = tempsegmentend;
                        dr_timess["ruleid"] = timeconsumerule;
                        dr_timess["amount"] = 0;
                        dt_timess.Rows.Add(dr_timess);
                        timeconsumerule_temp = timeconsumerule;
                    }
                }
                else
                {
                    // A segment with no rule is not charged and breaks continuity. The next
                    // segment that finds a rule opens a new span, even if its rule equals the one
                    // before the gap.
                    timeconsumerule_temp = new Guid();
                }
                
            }
            // No segment found a rule, so there is no charge.
            if (dt_timess.Rows.Count < 1)
            {
                return TimeConsume;
            }
            Guid timeConsumeRuleId;
            DateTime dt_begintime;
            DateTime dt_endtime;
            foreach (DataRow dr_tiss in dt_timess.Rows)
            {
                timeConsumeRuleId = new Guid(dr_tiss["ruleid"].ToString());
                dt_begintime = Convert.ToDateTime(dr_tiss["begintime"]);
                dt_endtime = Convert.ToDateTime(dr_tiss["endtime"]);
                // Only the first span receives the real delay. Setting -1 makes ComputeRuleComsume
                // skip its start-delay step for every later span.
                if (delaytime >= 0)
                {
                    TimeConsume += ComputeRuleComsume(timeConsumeRuleId, dt_begintime, dt_endtime, delaytime, iPriceType);
                    delaytime = -1;
                }
                else
                {
                    TimeConsume += ComputeRuleComsume(timeConsumeRuleId, dt_begintime, dt_endtime, delaytime, iPriceType);
                }
            }
            return TimeConsume;
        }

        /// <summary>
        /// 时消规则计费
        /// </summary>
        public decimal ComputeRuleComsume(Guid timeconsumeruleid, DateTime begintime, DateTime endtime, int delaytime, int iPriceType)
        {
            // Charge for one rule over one span; the cap at the end of the method is applied to
            // whatever the chosen mode produced.
            decimal TimeConsume = new decimal(0);
            TimeSpan ts;
            int minutes = 0;
            decimal MultipleTime = new decimal(0);
            decimal remainder = new decimal(0);
            decimal remaindernum = new decimal(0);
            int quantity = 0;
            decimal amount = new decimal(0);
            decimal timeoutprice = new decimal(0);
            DateTime tempDateBegin=DateTime.Today;
            DateTime tempDateTimeBegin = DateTime.Today;
            DateTime tempTimeBegin = DateTime.Today;
            DateTime tempDateTimeEnd = DateTime.Today;
            decimal tempTimeConsume = new decimal(0);


            TimeConsumeDataSet.TimeConsumeRuleDataTable dt_ConsumeRule = this.QueryTimeConsumeRuleById(timeconsumeruleid);
            // An unknown rule id charges nothing.
            if (dt_ConsumeRule.Rows.Count < 1)
            {
                return new decimal(0);
            }
            TimeConsumeDataSet.TimeConsumeRuleRow row_ConsumeRule = dt_ConsumeRule.Rows[0] as TimeConsumeDataSet.TimeConsumeRuleRow;
            // A negative delaytime turns this step off. Otherwise the rule's
            // DelayedTimeOfBeginning is reduced by the minutes already spent before the window.
            // With 30 and a delay of 10, the span starts 20 minutes later; a delay of 45 leaves it
            // unchanged.
            if (delaytime >= 0)
            {
                if (row_ConsumeRule.DelayedTimeOfBeginning > delaytime)
                {
                    begintime = begintime.AddMinutes(row_ConsumeRule.DelayedTimeOfBeginning - delaytime);
                }
            }
            // A span that is empty, or shorter than the remaining delay, costs nothing.
            if (begintime >= endtime)
            {
                return new decimal(0);
            }

            // Mode 0 charges repeating periods of TimeLen minutes at one price, mode 1 prices by
            // time-of-day slots, and mode 2 by clock-count tiers. Any other value skips the
            // switch, so the charge stays zero.
            int chargedPeriod = row_ConsumeRule.ChargedByPeriod;
            switch (chargedPeriod)
            {

                case 0://按时段收费
                    ts = endtime - begintime;//金额
                    // Convert.ToInt32 rounds the span to the nearest whole minute, with midpoints
                    // going to even, before any division.
                    minutes = Convert.ToInt32(ts.TotalMinutes);
                    // Number of whole TimeLen periods in the span.
                    MultipleTime = Math.Floor(Convert.ToDecimal(minutes / row_ConsumeRule.TimeLen));
                    decimal standarPrice = new decimal(0);
                    // iPriceType 1 to 4 selects Price2 to Price5, and any other value uses Price.
                    // The same mapping picks the standard prices and clock amounts in the other
                    // modes.
                    switch (iPriceType)
                    {
                        case 1:
                            standarPrice = row_ConsumeRule.Price2;
                            break;
                        case 2:
                            standarPrice = row_ConsumeRule.Price3;
                            break;
                        case 3:
                            standarPrice = row_ConsumeRule.Price4;
                            break;
                        case 4:
                            standarPrice = row_ConsumeRule.Price5;
                            break;
                        default:
                            standarPrice = row_ConsumeRule.Price;
                            break;
                    }
                    TimeConsume = MultipleTime * standarPrice;

                    //余额部分
                    remainder = Convert.ToDecimal(minutes) - MultipleTime * Convert.ToDecimal(row_ConsumeRule.TimeLen);
                    // Leftover minutes shorter than one period are charged by ChargingMethod.
                    // Method 0 charges whole MinComputeTime units, each worth
                    // MinComputeTime/TimeLen of a period. Method 1 charges a full period. Any
                    // other method charges a full period when the leftover exceeds half of
                    // TimeLen, and half a period otherwise.
                    if (remainder > 0)
                    {
                        if (row_ConsumeRule.ChargingMethod == 0)//按最少时间
                        {
                            // Take TimeLen 60, MinComputeTime 15, price 40 and 100 minutes. One
                            // period gives 40. The 40 leftover minutes give floor(40/15) = 2 units
                            // at 0.25 × 40, which adds 20, for 60 in all.
                            remaindernum = Math.Floor(Convert.ToDecimal(remainder / row_ConsumeRule.MinComputeTime));
                            decimal radio = Convert.ToDecimal(row_ConsumeRule.MinComputeTime) / Convert.ToDecimal(row_ConsumeRule.TimeLen);
                            TimeConsume += remaindernum * radio * standarPrice;
                        }
                        else if (row_ConsumeRule.ChargingMethod == 1)//不满一时段按一时段
                        {
                            TimeConsume += standarPrice;
                        }
                        else//超过半时段
                        {
                            // Exactly half a period takes the half-price branch: with TimeLen 60,
                            // 30 leftover minutes add half the price and 31 add the full price.
                            if (remainder > Convert.ToDecimal(row_ConsumeRule.TimeLen) / 2)
                            {
                                TimeConsume += standarPrice;
                            }
                            else
                            {
                                TimeConsume += standarPrice / 2;
                            }
                        }

                    }
                    break;
                case 1://按中点分段收费
                    // Loads the rule's time-of-day slots onto the row, to be read below.
                    row_ConsumeRule.TimeConsumeByTime = this.QueryTimeConsumeByTime(timeconsumeruleid);
                    decimal lastMultipleTime = 0;
                    decimal amountstandard = new decimal(0);
                    // With exactly one slot, its time range is not checked; the whole span is
                    // priced like mode 0 using that slot's standard price.
                    if (row_ConsumeRule.TimeConsumeByTime.Rows.Count == 1)
                    {
                        TimeConsumeDataSet.TimeConsumeByTimeRow row_time = row_ConsumeRule.TimeConsumeByTime.Rows[0] as TimeConsumeDataSet.TimeConsumeByTimeRow;
                        switch (iPriceType)
                        {
                            case 1:
                                amountstandard = row_time.StandardPrice2;
                                break;
                            case 2:
                                amountstandard = row_time.StandardPrice3;
                                break;
                            case 3:
                                amountstandard = row_time.StandardPrice4;
                                break;
                            case 4:
                                amountstandard = row_time.StandardPrice5;
                                break;
                            default:
                                amountstandard = row_time.StandardPrice;
                                break;
                        }
                        ts = endtime - begintime;//金额
                        minutes = Convert.ToInt32(ts.TotalMinutes);

                        MultipleTime = Math.Floor(Convert.ToDecimal(minutes / row_ConsumeRule.TimeLen));
                        TimeConsume = MultipleTime * amountstandard;
                        remainder = Convert.ToDecimal(minutes) - MultipleTime * Convert.ToDecimal(row_ConsumeRule.TimeLen);
                        if (remainder > 0)
                        {
                            if (row_ConsumeRule.ChargingMethod == 0)//按最少时间
                            {
                                remaindernum = Math.Floor(Convert.ToDecimal(remainder / row_ConsumeRule.MinComputeTime));
                                decimal radio = Convert.ToDecimal(row_ConsumeRule.MinComputeTime) / Convert.ToDecimal(row_ConsumeRule.TimeLen);
                                TimeConsume += remaindernum * radio * amountstandard;
                            }
                            else if (row_ConsumeRule.ChargingMethod == 1)//不满一时段按一时段
                            {
                                TimeConsume += amountstandard;
                            }
                            else//超过半时段
                            {
                                if (remainder > Convert.ToDecimal(row_ConsumeRule.TimeLen) / 2)
                                {
                                    TimeConsume += amountstandard;
                                }
                                else
                                {
                                    TimeConsume += amountstandard / 2;
                                }
                            }
                        }
                    }
                    else
                    {
                        // With zero or several slots, the span is walked step by step, and each
                        // step lies in one slot and is priced at that slot's price. isEndFlag
                        // marks the step that reaches endtime, and lastMultipleTime carries
                        // leftover minutes into the next slot. With no slots, no step matches and
                        // the charge stays zero.
                        bool isEndFlag = false;
                        int delayMinutes = 0;
                        for (DateTime tempDate = begintime; tempDate < endtime; tempDate = tempTimeBegin)
                        {
                            // The next step defaults to endtime. It is lowered below when a slot
                            // starts again before then, and set to the slot end when tempDate lies
                            // in a slot.
                            tempTimeBegin = endtime;
                            foreach (TimeConsumeDataSet.TimeConsumeByTimeRow dr_time in row_ConsumeRule.TimeConsumeByTime)
                            {
                                // A slot whose begin is not before its end runs past midnight, so
                                // its end is placed on the next day.
                                if (dr_time.BeginTime < dr_time.EndTime)
                                {
                                    tempDateTimeBegin = Convert.ToDateTime(tempDate.ToShortDateString().ToString() + " " + dr_time.BeginTime.ToShortTimeString().ToString());
                                    tempDateTimeEnd = Convert.ToDateTime(tempDate.ToShortDateString().ToString() + " " + dr_time.EndTime.ToShortTimeString().ToString());
                                }
                                else
                                {
                                    tempDateTimeBegin = Convert.ToDateTime(tempDate.ToShortDateString().ToString() + " " + dr_time.BeginTime.ToShortTimeString().ToString());
                                    tempDateTimeEnd = Convert.ToDateTime(tempDate.AddDays(1).ToShortDateString().ToString() + " " + dr_time.EndTime.ToShortTimeString().ToString());
                                }
                                // Moves the slot back a day so its start is never after tempDate.
                                // A slot that began the evening before can then still contain an
                                // early-morning tempDate.
                                if (tempDateTimeBegin > tempDate)
                                {
                                    tempDateTimeBegin = tempDateTimeBegin.AddDays(-1);
                                    tempDateTimeEnd = tempDateTimeEnd.AddDays(-1);
                                }
                                // Tracks the earliest next start of any slot. If tempDate lies in
                                // no slot, the walk jumps there, and because that start is always
                                // later than tempDate the loop keeps moving.
                                if (tempDateTimeBegin.AddDays(1) < tempTimeBegin)
                                {
                                    tempTimeBegin = tempDateTimeBegin.AddDays(1);
                                }
                                // Take TimeLen 60, ChargingMethod 2, slot A 10:00–18:00 at 30,
                                // slot B 18:00–10:00 at 50, and span 16:30–20:00. Step 16:30–18:00
                                // gives one period (30) and a 30-minute leftover. That leftover is
                                // at least half, so it is completed as a full period (30), and the
                                // next step starts at 18:30. That step runs to 20:00 in B: one
                                // period (50) plus 30 leftover minutes, which is not over half and
                                // adds 25, for 135 in all.
                                if (tempDate >= tempDateTimeBegin && tempDate < tempDateTimeEnd)//落在时段范围内
                                {
                                    // The step ends at the slot end or at endtime, whichever comes
                                    // first; reaching endtime marks this as the last step.
                                    if (tempDateTimeEnd >= endtime)
                                    {
                                        tempTimeBegin = endtime;
                                        isEndFlag = true;
                                    }
                                    else
                                    {
                                        tempTimeBegin = tempDateTimeEnd;
                                    }

                                    ts = tempTimeBegin - tempDate;
                                    minutes = Convert.ToInt32(ts.TotalMinutes);
                                    // Leftover minutes carried from the previous slot are added
                                    // here and then cleared, so they are priced at this slot's
                                    // rate.
                                    minutes =minutes+Convert.ToInt32(lastMultipleTime);
                                    lastMultipleTime = 0;
                                    MultipleTime = Math.Floor(Convert.ToDecimal(minutes / row_ConsumeRule.TimeLen));
                                    switch (iPriceType)
                                    {
                                        case 1:
                                            tempTimeConsume = dr_time.StandardPrice2;
                                            break;
                                        case 2:
                                            tempTimeConsume = dr_time.StandardPrice3;
                                            break;
                                        case 3:
                                            tempTimeConsume = dr_time.StandardPrice4;
                                            break;
                                        case 4:
                                            tempTimeConsume = dr_time.StandardPrice5;
                                            break;
                                        default:
                                            tempTimeConsume = dr_time.StandardPrice;
                                            break;
                                    }
                                    TimeConsume += MultipleTime * tempTimeConsume;
                                  
                                    remainder = Convert.ToDecimal(minutes) - MultipleTime * Convert.ToDecimal(row_ConsumeRule.TimeLen);                                                                      
                                    if (remainder > 0)
                                    {
                                        if (!isEndFlag)
                                        {
                                            // Minutes of the span still left after this step; they
                                            // decide whether the leftover can be settled in a
                                            // later slot.
                                            TimeSpan ts_delay = endtime - tempTimeBegin;
                                            delayMinutes = Convert.ToInt32(ts_delay.TotalMinutes);

                                            //横跨时段点处理
                                            if (remainder >= Convert.ToDecimal(row_ConsumeRule.TimeLen) / 2)//超过半时段，则加满此时段
                                            {
                                                // A leftover of at least half a period is charged as
                                                // a full period at this slot's price, and the next
                                                // step skips the minutes that completed that period.
                                                // If too little time remains for that, the remaining
                                                // minutes join the leftover and the walk ends here.
                                                if (delayMinutes > (Convert.ToDecimal(row_ConsumeRule.TimeLen) - remainder))
                                                {
                                                    TimeConsume += tempTimeConsume;
                                                    tempTimeBegin = tempTimeBegin.AddMinutes(Convert.ToDouble(Convert.ToDecimal(row_ConsumeRule.TimeLen) - remainder));
                                                }
                                                else
                                                {
                                                    remainder = remainder + delayMinutes;
                                                    isEndFlag = true;
                                                    tempTimeBegin = endtime;
                                                }
                                            }
                                            else
                                            {
                                                // A leftover under half a period is carried into the
                                                // next slot when more time than the leftover
                                                // remains. Otherwise the rest of the span is added
                                                // to the leftover and the walk ends.
                                                if (delayMinutes > remainder)
                                                {
                                                    lastMultipleTime = remainder;//保留零头，加入下一时段
                                                }
                                                else
                                                {
                                                    remainder = remainder + delayMinutes;
                                                    isEndFlag = true;
                                                    tempTimeBegin = endtime;
                                                }
                                            }
                                            
                                        }
                                        // Only the last step settles its leftover, using this
                                        // slot's price and the same ChargingMethod rules as mode
                                        // 0.
                                        if (isEndFlag)
                                        {
                                            switch (iPriceType)
                                            {
                                                case 1:
                                                    tempTimeConsume = dr_time.StandardPrice2;
                                                    break;
                                                case 2:
                                                    tempTimeConsume = dr_time.StandardPrice3;
                                                    break;
                                                case 3:
                                                    tempTimeConsume = dr_time.StandardPrice4;
                                                    break;
                                                case 4:
                                                    tempTimeConsume = dr_time.StandardPrice5;
                                                    break;
                                                default:
                                                    tempTimeConsume = dr_time.StandardPrice;
                                                    break;
                                            }
                                            if (row_ConsumeRule.ChargingMethod == 0)//按最少时间
                                            {
                                                remaindernum = Math.Floor(Convert.ToDecimal(remainder / row_ConsumeRule.MinComputeTime));
                                                decimal radio = Convert.ToDecimal(row_ConsumeRule.MinComputeTime) / Convert.ToDecimal(row_ConsumeRule.TimeLen);
                                                TimeConsume += remaindernum * radio * tempTimeConsume;
                                            }
                                            else if (row_ConsumeRule.ChargingMethod == 1)//不满一时段按一时段
                                            {
                                                TimeConsume += tempTimeConsume;
                                            }
                                            else//超过半时段
                                            {
                                                if (remainder > Convert.ToDecimal(row_ConsumeRule.TimeLen) / 2)
                                                {
                                                    TimeConsume += tempTimeConsume;
                                                }
                                                else
                                                {
                                                    TimeConsume += tempTimeConsume / 2;
                                                }
                                            }
                                        }
                                    }
                                    break;
                                }                                
                            }
                        }
                    }
                    break;
                case 2://按自然钟点收费
                    // Mode 2 charges a base amount from the clock-count tiers, then a timeout
                    // price for time beyond the chosen tier.
                    row_ConsumeRule.TimeConsumeByClock = this.QueryTimeConsumeByClock(timeconsumeruleid);
                    ts = endtime - begintime;
                    minutes = Convert.ToInt32(ts.TotalMinutes);
                    MultipleTime = Math.Floor(Convert.ToDecimal(minutes/row_ConsumeRule.TimeLen));
                    Boolean isFind=false;
                    int siNo = 0;
                    // Rows are read in table order. The first row sets the fallback amounts. Each
                    // following row whose ClockQuantity is not above the whole periods overrides
                    // them, and the walk stops at the first row above them. With rows in ascending
                    // ClockQuantity, the largest tier not above the periods is used.
                    foreach (TimeConsumeDataSet.TimeConsumeByClockRow dr_rule in row_ConsumeRule.TimeConsumeByClock)
                    {
                        siNo++;
                        if (siNo == 1)
                        {
                            quantity = dr_rule.ClockQuantity;
                            switch (iPriceType)
                            {
                                case 1:
                                    amount = dr_rule.Amount2;
                                    timeoutprice = dr_rule.TimeoutPrice2;
                                    break;
                                case 2:
                                    amount = dr_rule.Amount3;
                                    timeoutprice = dr_rule.TimeoutPrice3;
                                    break;
                                case 3:
                                    amount = dr_rule.Amount4;
                                    timeoutprice = dr_rule.TimeoutPrice4;
                                    break;
                                case 4:
                                    amount = dr_rule.Amount5;
                                    timeoutprice = dr_rule.TimeoutPrice5;
                                    break;
                                default:
                                    amount = dr_rule.Amount;
                                    timeoutprice = dr_rule.TimeoutPrice;
                                    break;
                            }
                        }

                        if (dr_rule.ClockQuantity > MultipleTime)
                        {
                            break;
                        }
                        quantity = dr_rule.ClockQuantity;
                        switch (iPriceType)
                        {
                            case 1:
                                amount = dr_rule.Amount2;
                                timeoutprice = dr_rule.TimeoutPrice2;
                                break;
                            case 2:
                                amount = dr_rule.Amount3;
                                timeoutprice = dr_rule.TimeoutPrice3;
                                break;
                            case 3:
                                amount = dr_rule.Amount4;
                                timeoutprice = dr_rule.TimeoutPrice4;
                                break;
                            case 4:
                                amount = dr_rule.Amount5;
                                timeoutprice = dr_rule.TimeoutPrice5;
                                break;
                            default:
                                amount = dr_rule.Amount;
                                timeoutprice = dr_rule.TimeoutPrice;
                                break;
                        }
                        isFind = true;
                    }

                    // No tier fits, either because the first row already exceeds the periods or
                    // because there are no rows. The charge is the first row's amount, or 0 with
                    // no rows, capped by MaxConsum.
                    if (!isFind)
                    {
                        TimeConsume = amount;
                        if (row_ConsumeRule.IsMaxConsum)
                        {
                            if (row_ConsumeRule.MaxConsum < TimeConsume)
                            {
                                return row_ConsumeRule.MaxConsum;
                            }
                        }
                        return TimeConsume;
                    }

                    TimeConsume = amount;
                    // Minutes beyond the chosen tier's ClockQuantity periods are charged at the
                    // timeout price: whole periods first, then the leftover by ChargingMethod.
                    remainder = minutes - quantity * row_ConsumeRule.TimeLen;
                    decimal multipleTimes = new decimal(0);
                    multipleTimes = Math.Floor(Convert.ToDecimal(remainder/row_ConsumeRule.TimeLen));
                    // Take TimeLen 60, tiers of 1 period at 50 and 3 periods at 120, timeout price
                    // 30, and 250 minutes. The 4 whole periods select the 3-period tier (120), and
                    // the 70 extra minutes give one timeout period (30). The 10 leftover minutes
                    // under ChargingMethod 1 add another 30, for 180 in all.
                    TimeConsume += multipleTimes * timeoutprice;

                    decimal notEnoughTime = new decimal(0);
                    decimal remainderNum = new decimal(0);
                    notEnoughTime = remainder - multipleTimes * row_ConsumeRule.TimeLen;
                    if (notEnoughTime > 0)
                    {
                        if (row_ConsumeRule.ChargingMethod == 0)//按最少时间
                        {
                            remainderNum = Math.Floor(Convert.ToDecimal(notEnoughTime / row_ConsumeRule.MinComputeTime));
                            decimal radio = Convert.ToDecimal(row_ConsumeRule.MinComputeTime) / Convert.ToDecimal(row_ConsumeRule.TimeLen);
                            TimeConsume += remainderNum * radio * timeoutprice;

                        }
                        else if (row_ConsumeRule.ChargingMethod == 1)//不满一时段按一时段
                        {
                            TimeConsume += timeoutprice;
                        }
                        else//超过半时段
                        {
                            if (notEnoughTime > Convert.ToDecimal(row_ConsumeRule.TimeLen) / 2)
                            {
                                TimeConsume += timeoutprice;
                            }
                            else
                            {
                                TimeConsume += timeoutprice / 2;
                            }
                        }
                        
                    }
                    break;
            }
            // When IsMaxConsum is set, the charge for this span never exceeds MaxConsum.
            // ComputeTimeConsume sums the capped spans, so the cap applies to each span and not to
            // the whole stay.
            if (row_ConsumeRule.IsMaxConsum)
            {
                if (row_ConsumeRule.MaxConsum < TimeConsume)
                {
                    return row_ConsumeRule.MaxConsum;
                }
            }
            return TimeConsume;
        }

    }
}
