/*
 * Serves as the business layer for the restaurant waiting-queue tables. Almost every public method
 * passes its arguments straight to one IWaitTable data-access object and returns that object's
 * result unchanged. That single object is created with the class and shared by every call, and the
 * class keeps no other state. Only two methods do their own work. GetCurrentBusinessDate works out
 * which business day the server clock falls in from the configured business hours, and
 * GetVWaitView numbers each queued row by how many rows of the same queue type come just before
 * it.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    public class WaitTable
    {
        /// <summary>
        /// Created once per WaitTable instance; every delegating method below goes through this
        /// same DBWaitTable object.
        /// </summary>
        IWaitTable iWaitTable = new DBWaitTable();

        /// <summary>
        /// 获取Wait_WaitTableType表的所有信息
        /// </summary>
        /// <returns></returns>
        public WaitTableDataSet.Wait_WaitTableTypeDataTable GetWaitTypeTable()
        {
            return iWaitTable.GetWaitTable();
        }

        public WaitTableDataSet.Wait_WaitTableTypeDataTable GetWaitTable4IsStopFalse()
        {
            return iWaitTable.GetWaitTable4IsStopFalse();
        }

        /// <summary>
        /// 更新WaitTableType表
        /// </summary>
        /// <param name="dt"></param>
        public void UpdateWaitTableType(WaitTableDataSet.Wait_WaitTableTypeDataTable dt)
        {
            // Passes the caller's table on as it is; this class does no validation before the
            // write.
            iWaitTable.UpdateWaitTableType(dt);
        }

        /// <summary>
        /// 根据编码获取数量
        /// </summary>
        /// <param name="No"></param>
        /// <param name="Name"></param>
        /// <returns></returns>
        public int SelectWaitTableType(string No, string Name)
        {
            // Returns the count straight from the data layer; No and Name are forwarded unchecked.
            return iWaitTable.SelectWaitTableType(No, Name);
        }

        /// <summary>
        ///  获取Wait_WaitDetails表的所有信息
        /// </summary>
        /// <returns></returns>
        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetails()
        {
            return iWaitTable.GetWaitDetails();
        }

        /// <summary>
        /// 更新WaitDetails表
        /// </summary>
        /// <param name="dt"></param>
        public void UpDataWaitDetails(WaitTableDataSet.Wait_WaitDetailsDataTable dt)
        {
            // Forwards the whole details table in one call; this class does not look at the rows
            // it contains.
            iWaitTable.UpDataWaitDetails(dt);
        }

        /// <summary>
        /// 获取取号流水号, 根据当天 
        /// </summary>
        /// <param name="Prefix"></param>
        /// <param name="Conditions">条件</param>
        /// <returns></returns>
        public string GetWaitNo(string Prefix, string Conditions, int NoLength, ref string currentNo)
        {
            // The data layer writes the new number into currentNo through the ref parameter, so
            // the caller's variable and the return value end up holding the same string.
            iWaitTable.GetWaitNo(Prefix, Conditions, NoLength, ref currentNo);

            return currentNo;
        }

        /// <summary>
        /// 获取营业日期
        /// </summary>
        /// <param name="EmunType">操作类型</param>
        /// <returns>营业日期</returns>
        public DateTime GetCurrentBusinessDate(string EmunType)
        {
            // Starts from the local machine's clock, and this value is returned as is for any
            // EmunType other than "Meal". The comparison is an exact, case-sensitive string match.
            // The Meal path replaces this value with a date taken from the server clock.
            DateTime currentBusinessDate = DateTime.Now;//当前营业日

            if (EmunType == "Meal")
            {
                // The helper's signature requires a business-hours row, but this caller discards
                // it.
                MealBusinessBaseInfoDataSet.BussinessHoursRow currentBizHours = null;
                // The helper always assigns both out parameters, so the initial DateTime.Now is
                // overwritten on this path.
                GetCurrentBusinessDateAndHours(out currentBusinessDate, out currentBizHours);
            }

            return currentBusinessDate;
        }

        /// <summary>
        /// 获取营业日期
        /// </summary>
        /// <param name="bizDate">营业日期</param>
        /// <param name="bizHours">营业时段</param>
        private void GetCurrentBusinessDateAndHours(out DateTime bizDate, out MealBusinessBaseInfoDataSet.BussinessHoursRow bizHours)
        {
            // Stays null when no rows come back, or when more than one period exists and none of
            // them contains the current time.
            bizHours = null;

            //系统时间
            DateTime time = Obneza.Common.HsHotelEnvironment.GetServerDatetime();
            // Defaults to the server time itself, time of day included; the code below only moves
            // it back a whole day and never resets it to midnight.
            bizDate = time;

            DateTime currentBeginTime;
            DateTime currentEndTime;
            // Builds today's date as year-month-day text without zero padding. Convert.ToDateTime
            // then parses it with the current culture, together with each period's trimmed time
            // text, so an unparsable BeginTime or EndTime throws a FormatException.
            string currentDate = time.Date.Year + "-" + time.Date.Month + "-" + time.Day;

            //营业时段
            MealBusinessBaseInfoDataSet.BussinessHoursDataTable businessTimeTable = (new BusinessHours()).GetBusinessHours(true);

            // With exactly one period, that period is taken as current without looking at its
            // EndTime. Example: a BeginTime of 06:00 marked IsFirstHours and a server time of
            // 02:30 gives 02:30 < 06:00, so the business date becomes the previous day at 02:30.
            if (businessTimeTable.Count == 1)
            {
                bizHours = businessTimeTable[0];
                currentBeginTime = Convert.ToDateTime(currentDate + " " + businessTimeTable[0].BeginTime.Trim());
                if (businessTimeTable[0].IsFirstHours && time.CompareTo(currentBeginTime) < 0)
                {
                    //开门时间 --  0:00  
                    bizDate = time.AddDays(-1);
                }
            }
            else
            {
                // With zero rows the loop does nothing, which leaves bizHours null and bizDate at
                // the server time. Rows are checked in table order, and a later match overwrites
                // an earlier one.
                foreach (MealBusinessBaseInfoDataSet.BussinessHoursRow each in businessTimeTable)
                {
                    currentBeginTime = Convert.ToDateTime(currentDate + " " + each.BeginTime.Trim());
                    currentEndTime = Convert.ToDateTime(currentDate + " " + each.EndTime.Trim());;

                    // An end before the begin marks a period that crosses midnight. For example,
                    // 22:00 to 02:00 matches at 23:15 (after the begin) and at 01:00 (before the
                    // end), but not at 12:00.
                    if (currentEndTime < currentBeginTime) //跨零点
                    {
                        if (time.CompareTo(currentBeginTime) >= 0 || time.CompareTo(currentEndTime) < 0)
                        {
                            bizHours = each;
                        }
                    }
                    else
                    {
                        // A normal period is half-open: with 11:00 to 14:00, a time of 11:00
                        // matches and 14:00 does not.
                        if (time.CompareTo(currentBeginTime) >= 0 && time.CompareTo(currentEndTime) < 0)
                        {
                            bizHours = each;
                        }
                    }

                    // This check runs for every row, whether or not it matched above. The day
                    // therefore moves back whenever a period flagged IsFirstHours has not yet
                    // begun on today's server clock.
                    if (each.IsFirstHours && time.CompareTo(currentBeginTime) < 0)
                    {
                        //开门时间 --  0:00  
                        bizDate = time.AddDays(-1);
                    }
                }
            }
        }


        /// <summary>
        /// 根据等位类型Id获取该营业日的所有领号资料
        /// </summary>
        /// <returns></returns>
        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetails4Condition(DateTime buessdate, Guid WaitTypeId)
        {
            return iWaitTable.GetWaitDetails4Condition(buessdate, WaitTypeId);
        }

        /// <summary>
        /// 获取等号人中可以开台的领号资料
        /// </summary>
        /// <param name="BuessinessDate"></param>
        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaiter4Open(DateTime BuessinessDate)
        {
            return iWaitTable.GetWaiter4Open(BuessinessDate);
        }

        /// <summary>
        /// 获取等号人中等待打印的领号资料
        /// </summary>
        /// <param name="BuessinessDate"></param>
        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaiter4Print(DateTime BuessinessDate)
        {
            return iWaitTable.GetWaiter4Print(BuessinessDate);
        }

        /// <summary>
        /// 得到一条排号资料
        /// </summary>
        /// <param name="BuessinessDate">营业日期</param>
        /// <param name="WaitTypeId">派号名称ID</param>
        /// <returns></returns>
        public WaitTableDataSet.Wait_V_WaitViewDataTable GetVWaitView(DateTime BuessinessDate, Guid WaitTypeId)
        {
            string WaitTypeNo = "";
            int WaitCount = -1;
            // The numbering below depends on the order of rows from the data layer. The count
            // restarts at each change of WaitTypeNo between neighbouring rows, not once per
            // distinct type.
            WaitTableDataSet.Wait_V_WaitViewDataTable dt = iWaitTable.GetVWaitView(BuessinessDate, WaitTypeId);
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Example: rows with types A, A, A, B, A get WaitCountBefore values 0, 1, 2,
                    // 0, 0, because the last A follows a B and so starts a new run.
                    if (dt[i].WaitTypeNo != WaitTypeNo)
                    {
                        WaitTypeNo = dt[i].WaitTypeNo;
                        WaitCount = 0;
                        dt[i].WaitCountBefore = WaitCount;
                    }
                    else
                    {
                        WaitCount += 1;
                        // The values are written only into the returned rows in memory; nothing
                        // here saves them back through the data layer.
                        dt[i].WaitCountBefore = WaitCount;
                    }
                }
            }

            return dt;
        }

        /// <summary>
        /// 通过ID查找等位明细信息
        /// </summary>
        /// <param name="id">唯一id</param>
        /// <returns>Wait_WaitDetailsDataTable</returns>
        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetailsById(Guid id)
        {
            return iWaitTable.GetWaitDetailsById(id);
        }

        /// <summary>
        /// 根据Random、Number、Tel查询等位信息
        /// </summary>
        /// <param name="RandN"></param>
        /// <param name="WaitNumber"></param>
        /// <param name="Tel"></param>
        /// <param name="BuessinessDate"></param>
        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetailsByRandN(string RandN, string WaitNumber, string Tel, DateTime BuessinessDate)
        {
            // The three search values and the date are forwarded together; how an empty value
            // narrows the search is decided by the data layer.
            return iWaitTable.GetWaitDetailsByRandN(RandN, WaitNumber, Tel, BuessinessDate);

        }

        public void UpdateWaitTableTypeIncludeTable(WaitTableDataSet.Wait_WaitTableTypeIncludeTableDataTable dtTableIncludeTable)
        {
            // Forwards the table-to-type links in one call; this class makes no checks of its own.
            iWaitTable.UpdateWaitTableTypeIncludeTable(dtTableIncludeTable);
        }

        /// <summary>
        /// 根据ID得到Wait_V_TableTypeIncludeTableDataTable
        /// </summary>
        /// <param name="WaitTableTypeId"></param>
        /// <returns></returns>
        public WaitTableDataSet.Wait_V_TableTypeIncludeTableDataTable GetWaitVTableByWaitTypeId(Guid WaitTableTypeId)
        {
            return iWaitTable.GetWaitVTableByWaitTypeId(WaitTableTypeId);
        }


        public void DeleteWaitTableTypeRow(Guid Id)
        {
            // Calls the data layer's DeleteWaitTableRow, whose name differs from this public
            // method's name.
            iWaitTable.DeleteWaitTableRow(Id);
        }

        /// <summary>
        /// 排号叫号用到的开台
        /// </summary>
        /// <param name="WaitDetailsdt">领号明细数据集</param>
        /// <param name="DrowVDining">空台的数据行</param>
        /// <param name="BusinessHourId">营业时段</param>
        /// <param name="businessdate">营业日期</param>
        public void OpenTable4Wait(WaitTableDataSet.Wait_WaitDetailsDataTable WaitDetailsdt, MealBusinessDataSet.V_DiningTablesRow DrowVDining, int BusinessHourId, DateTime businessdate)
        {
            // Does no work of its own; any checks on the free-table row, the queued entries or the
            // period id happen in the data layer.
            iWaitTable.OpenTable4Wait(WaitDetailsdt, DrowVDining, BusinessHourId, businessdate);
        }

        /// <summary>
        /// 根据营业日期段获取等位明细
        /// 用于报表查询等座明细
        /// </summary>
        /// <param name="beginBuesinessDate">起始营业日</param>
        /// <param name="endBuesinessDate">结束营业日</param>
        /// <param name="WorkShiftNo">门店班次编号，“ ”为全班</param>
        /// <returns>Wait_WaitDetails4ReportDataTable</returns>
        public WaitTableDataSet.Wait_WaitDetails4ReportDataTable GetWaitDetails4Report(DateTime beginBuesinessDate, DateTime endBuesinessDate, string WorkShiftNo)
        {
            return iWaitTable.GetWaitDetails4Report(beginBuesinessDate, endBuesinessDate, WorkShiftNo);
        }

        /// <summary>
        /// 点菜结束之后,需要删除领号台的,领号信息
        /// </summary>
        /// <param name="id">要删除的领号的主id</param>
        /// <returns></returns>
        public WaitTableDataSet.Wait_WaitDetailsDataTable DelWaitDetails4ReserveOrderFoods(Guid id)
        {
            // Returns whatever table the data layer hands back for this id; this class does not
            // inspect it.
            return iWaitTable.DelWaitDetails4ReserveOrderFoods(id);
        }
        /// <summary>
        /// 根据Id得到等位类型的datatable
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public WaitTableDataSet.Wait_WaitTableTypeDataTable GetWaitTypeByNotId(System.Guid Id)
        {
            return iWaitTable.GetWaitTypeByNotId(Id);
        }

        /// <summary>
        /// 根据Id判断是否预存过
        /// </summary>
        /// <param name="CustomerId"></param>
        /// <returns></returns>
        public WaitTableDataSet.Meal_V_AllCustomerConsumeDataTable GetCustomerConsumeById(Guid CustomerId)
        {
            return iWaitTable.GetCustomerConsumeById(CustomerId);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetailsByTel(string telNo)
        {
            return iWaitTable.GetWaitDetailsByTel(telNo);
        }

        public WaitTableDataSet.Wait_WaitTableTypeSettingDataTable GetFreeReceptionTables(Guid tableTypeId)
        {
            return iWaitTable.GetFreeReceptionTables(tableTypeId);
        }

        public void UpdateWaitTypeSetting(Guid tableTypeId, WaitTableDataSet.Wait_WaitTableTypeSettingDataTable dt)
        {
            // Calls the data layer's UpdateWaitTypeTable, whose name differs from this public
            // method's name, and forwards the type id and settings table as given.
            iWaitTable.UpdateWaitTypeTable(tableTypeId,dt);
        }

        /// <summary>
        /// 根据Id 得到当前等位类型的行
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public WaitTableDataSet.Wait_WaitTableTypeDataTable GetDataByWaitTypeId(Guid Id)
        {
            return iWaitTable.GetDataByWaitTypeId(Id);
        }

        /// <summary>
        /// 更新wait_occupatytable
        /// </summary>
        /// <param name="row"></param>
        public void UpdataRowWaitOccupyTable(WaitTableDataSet.Wait_WaitOccupyTableRow row)
        {
            // Forwards a single row rather than a whole table, unlike most update methods here.
            iWaitTable.UpdataRowWaitOccupyTable(row);
        }

        /// <summary>
        /// 根据Id得到occupyTable的行,返回值为datatable
        /// </summary>
        /// <param name="tableId"></param>
        /// <returns></returns>
        public WaitTableDataSet.Wait_WaitOccupyTableDataTable GetDataByOccupyTableId(Guid tableId)
        {
            // Calls the data layer's GetDataByOccupy, whose name differs from this public method's
            // name.
            return iWaitTable.GetDataByOccupy(tableId);
        }

        public void DeleteOccupyByWaitDetailId(Guid waitDetailId)
        {
            iWaitTable.DeleteOccupyByWaitDetailId(waitDetailId);
        }
        /// <summary>
        ///  根据Id得到TableTypeIncludeTable的DataTable
        /// </summary>
        /// <param name="id"></param>
        /// <returns>Wait_WaitTableTypeIncludeTableDataTable</returns>
        public WaitTableDataSet.Wait_WaitTableTypeIncludeTableDataTable GetDataByIncludeTableId(Guid id)
        {
            return iWaitTable.GetDataByIncludeTableId(id);
        }

        /// <summary>
        /// 根据等位类型查询等位明细
        /// </summary>
        /// <returns></returns>
        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetailByWaitTypeId(Guid Id,DateTime buessinessDate)
        {
            return iWaitTable.GetWaitDetailByWaitTypeId(Id,buessinessDate);
        }
        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetailByWaitStatus(int waitStatus, DateTime buessinessDate)
        {
            // Forwards the integer status to the data layer's GetWaitDetailByWaitTypeId. The call
            // has the same name as the Guid-based query above, but it takes an int.
            return iWaitTable.GetWaitDetailByWaitTypeId(waitStatus, buessinessDate);
        }
        public WaitTableDataSet.Wait_TablesDataTable GetFreeTable(DateTime dt, int id)
        {
            return iWaitTable.GetFreeTable(dt, id);
        }
        public WaitTableDataSet.Wait_WaitDetailsByTableDataTableDataTable GetSeatTable()
        {
            return iWaitTable.GetSeatTable();
        }
        public WaitTableDataSet.Wait_WaitDetailsByTableDataTableDataTable GetSeatTableByBuesinesDate(DateTime dt)
        {
            // Same data as GetSeatTable above, limited by the given business date inside the data
            // layer.
            return iWaitTable.GetSeatTableByBuesinesDate(dt);
        }

        public WaitTableDataSet.Wait_WaitTableTypeIncludeTableDataTable GetTablesIdByTableTypeId(Guid id)
        {
            return iWaitTable.GetTablesIdByTableTypeId(id);
        }

        /// <summary>
        /// 得到派号系统的calledBack所需的数据.(当前营业日)
        /// </summary>
        /// <param name="bussinessdate"></param>
        /// <returns></returns>
        public WaitTableDataSet.Wait_WaitDetailsDataTable GetDateTimeNowDetailes(DateTime bussinessdate)
        {
            return iWaitTable.GetDateTimeNowDetailes(bussinessdate);
        }

        public int GetOccupyDataByWaitDetailId(Guid WaitDetailId)
        {
            // Returns the integer exactly as the data layer computes it; this class adds no
            // interpretation.
            return iWaitTable.GetOccupyDataByWaitDetailId(WaitDetailId);
        }

        /// <summary>
        /// 得到昨天未叫号的数据
        /// </summary>
        /// <param name="BussinessDate"></param>
        /// <returns></returns>
        public WaitTableDataSet.Wait_WaitDetailsByTableDataTableDataTable GetYesterDayWaitDetail(DateTime BussinessDate)
        {
            return iWaitTable.GetYesterDayWaitDetail(BussinessDate);
        }

        public WaitTableDataSet.Wait_WaitTablesDataTable GetPrepartWaitDetaile(DateTime BussinessDate)
        {
            return iWaitTable.GetPrepartWaitDetaile(BussinessDate);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetCalledNumber(DateTime BussinessDate)
        {
            return iWaitTable.GetCalledNumber(BussinessDate);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetSeatDownNumber(DateTime BussinessDate)
        {
            return iWaitTable.GetSeatDownNumber(BussinessDate);
        }

        /// <summary>
        /// 得到当前等位之前的等位人数
        /// </summary>
        /// <param name="mWaitTypeId">等位类型Id</param>
        /// <param name="mWaitId">等位Id</param>
        /// <returns></returns>
        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitPeopleBeforeSelf(DateTime BussinessDate, Guid mWaitTypeId, Guid mWaitId)
        {
            return iWaitTable.GetWaitPeopleBeforeSelf(BussinessDate,mWaitTypeId, mWaitId);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitTopData(int TopNo, DateTime mBussinessDate, Guid mWaitTypeId, DateTime mOccurDate)
        {
            // TopNo, the business date, the type id and the occur date are passed on unchanged.
            return iWaitTable.GetWaitTopData(TopNo,mBussinessDate, mWaitTypeId, mOccurDate);
        }

        /// <summary>
        /// 得到微信排号的排号规则商户编号
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="length"></param>
        /// <param name="CurrentValue"></param>
        /// <param name="ErrorMsg"></param>
        public bool GetCurrentNo(string TableName, int length, ref string CurrentValue, out string ErrorMsg)
        {
            // The boolean result and ErrorMsg come straight from the data layer. CurrentValue is
            // passed by ref so the data layer can read it and replace it.
            return iWaitTable.GetCurrentNo(TableName, length, ref CurrentValue, out ErrorMsg);
        }

        /// <summary>
        /// 更新微信排队营业时段
        /// </summary>
        /// <param name="dt">微信排队营业时段数据集</param>
        public void UpdateWXBussinessHour(WaitTableDataSet.Wait_WXTakeWaitBussinessHourDataTable dt)
        {
            // Forwards the business-hours table used for WeChat queueing; this class makes no
            // checks of its own.
            iWaitTable.UpdateWXBussinessHour(dt);
        }

        /// <summary>
        /// 获得微信排队营业时段数据集
        /// </summary>
        public WaitTableDataSet.Wait_WXTakeWaitBussinessHourDataTable GetWXTakeWaitBussinessHour()
        {
            // Returns the data layer's table unchanged.
            return iWaitTable.GetWXTakeWaitBussinessHour();
        }

        /// <summary>
        /// 得到以前的排号资料
        /// </summary>
        /// <param name="buessinessDate"></param>
        /// <returns></returns>
        public WaitTableDataSet.Wait_WaitDetailsDataTable GetPastWaitNoByBussinessDate(DateTime buessinessDate)
        {
            return iWaitTable.GetPastWaitNoByBussinessDate(buessinessDate);
        }

        /// <summary>
        /// 根据排号类型Id获得该排号的冲位最大值，最小值
        /// </summary>
        /// <param name="mWaitTypeId">排号类型Id</param>
        /// <returns>排号类型记录</returns>
        public WaitTableDataSet.Wait_WaitTableTypeDataTable GetWaitTypeRowByTypeId(Guid mWaitTypeId)
        {
            // Returns a table rather than a single row; an unknown id yields whatever the data
            // layer returns.
            return iWaitTable.GetWaitTypeRowByTypeId(mWaitTypeId);
        }
 
    }
}
