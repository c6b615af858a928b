/*
 * Runs a restaurant waiting queue: it picks a wait table type from a party size, makes and saves
 * wait numbers, changes the status of saved wait entries, and reads queue lists and visit counts,
 * all through one WaitTable data-access object. The business date is read once in the constructor,
 * and every query and every new row in the instance uses it. The three number-taking methods all
 * call CreateWaitNo first and then write one new details row. The status methods each load a row
 * by its ID, change fields on it and save the same table back. RemindToWXCustomers builds on
 * getWaitStatusByNo to decide how many leading entries to return.
 */
using System;
using System.Text;
using System.Data;
using System.Security.Cryptography;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;
namespace Obneza.Meal
{
    /// <summary>
    /// 微信排队
    /// </summary>
    public class WXTakeWait
    {
        /// <summary>
        /// Shared scratch table that getWaitStatusByNo replaces with the entries ahead of the
        /// looked-up wait; GetRepastCount declares its own local of the same name and does not
        /// touch this field.
        /// </summary>
        WaitTableDataSet.Wait_WaitDetailsDataTable dtWaitDetailsTemp = new WaitTableDataSet.Wait_WaitDetailsDataTable();
        /// <summary>
        /// Set from MealEnvironment.BusinessHour at the start of each number-taking method and read
        /// only for BusinessHourNo when the new row is filled.
        /// </summary>
        MealBusinessBaseInfoDataSet.BussinessHoursRow nowHoueRow;
        /// <summary>
        /// Starts as today's date but is replaced in the constructor.
        /// </summary>
        DateTime mCurrentDate = DateTime.Now.Date;
        WaitTable mWaitTable = new WaitTable();
        public WXTakeWait()
        {
            // The business date for "Meal" comes from WaitTable; nothing else reassigns it, so a
            // long-lived instance keeps this value after the business day changes.
            mCurrentDate = mWaitTable.GetCurrentBusinessDate("Meal");
        }
        /// <summary>
        /// 通过等位ID获取排在前边的等位人数
        /// </summary>
        /// <param name="waitId">等位ID</param>
        /// <param name="waitPeople">排在前边的等位数</param>
        /// <returns>false 获取信息失败</returns>
        public bool getWaitStatusByNo(Guid waitId, ref int waitPeople)
        {
            // Reset first so every false return leaves waitPeople at 0.
            waitPeople = 0;
            WaitTableDataSet.Wait_WaitDetailsRow row = null;
            //获取等位详细
            WaitTableDataSet.Wait_WaitDetailsDataTable dtWaitDetails = mWaitTable.GetWaitDetailsById(waitId);
            if (dtWaitDetails.Rows.Count > 0)
            {
                row = dtWaitDetails[0];
            }
            // With no details row for the ID there is no type to count within, so the lookup
            // fails.
            if (row == null)
            {
                return false;
            }
            // Counts only entries of the same wait table type on the current business date that
            // GetWaitPeopleBeforeSelf returns for this ID; the table is also kept in the shared
            // field.
            dtWaitDetailsTemp = mWaitTable.GetWaitPeopleBeforeSelf(mCurrentDate.Date, row.WaitTableTypeID, waitId);
            // A null result counts as failure; an empty table gives true with 0 ahead.
            if (dtWaitDetailsTemp != null)
            {
                waitPeople = dtWaitDetailsTemp.Rows.Count;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 创建排队号码
        /// </summary>
        /// <param name="repastpeople">用餐人数</param>
        /// <returns>排队号码</returns>
        public string CreateWaitNo(int repastpeople,ref Guid mWaitTableTypeId)
        {
            WaitTableDataSet.Wait_WaitTableTypeDataTable dtWaitTable = null;
            WaitTableDataSet.Wait_WaitTableTypeRow drowWaitTable = null;
            // Cleared up front so callers can detect by Guid.Empty that no type was chosen; it is
            // set as soon as a type row is found, before the number is made, so a failed number
            // with a chosen type comes back as an empty string with a non-empty ID.
            mWaitTableTypeId = Guid.Empty;
            int maxLength = 0;
            string where = "";
            string WaitNo = string.Empty;
            int intMinPeople = 0;
            int intMaxPeople = 0;
            // Only types not marked stopped take part; with none, the method returns an empty
            // string and Guid.Empty.
            dtWaitTable = mWaitTable.GetWaitTable4IsStopFalse();
            if (dtWaitTable.Rows.Count > 0)
            {
                // Finds the overall smallest MinPeopleNumber and largest MaxPeopleNumber over all
                // active types, seeding both from the first row.
                for (int i = 0; i < dtWaitTable.Rows.Count; i++)
                {
                    if (i == 0)
                    {
                        intMinPeople = dtWaitTable[i].MinPeopleNumber;
                        intMaxPeople = dtWaitTable[i].MaxPeopleNumber;
                    }
                    else
                    {
                        if (dtWaitTable[i].MinPeopleNumber < intMinPeople)
                        {
                            intMinPeople = dtWaitTable[i].MinPeopleNumber;
                        }
                        if (dtWaitTable[i].MaxPeopleNumber > intMaxPeople)
                        {
                            intMaxPeople = dtWaitTable[i].MaxPeopleNumber;
                        }
                    }
                }
                // Party sizes at or beyond the overall bounds go to the first or last row as the
                // query returned them, so that row order decides which type takes the extremes.
                // Example: types 1-2, 3-4, 5-8 give min 1 and max 8; 0 or 1 people take the first
                // row, 8 or 10 take the last.
                if (repastpeople <= intMinPeople)
                {
                    drowWaitTable = dtWaitTable[0];
                }
                else if (repastpeople >= intMaxPeople)
                {
                    drowWaitTable = dtWaitTable[dtWaitTable.Rows.Count - 1];
                }
                else
                {
                    // Between the bounds the first row whose inclusive range holds the party size
                    // wins; with types 1-2, 3-4, 5-8 a party of 3 takes 3-4. A size that falls in
                    // a gap between two ranges matches nothing and leaves the row null.
                    foreach (WaitTableDataSet.Wait_WaitTableTypeRow item in dtWaitTable.Rows)
                    {
                        if (item.MinPeopleNumber <= repastpeople && item.MaxPeopleNumber >= repastpeople)
                        {
                            drowWaitTable = item;
                            break;
                        }
                    }
                }
                if (drowWaitTable!= null)
                {
                    mWaitTableTypeId = drowWaitTable.Id;
                    try
                    {
                        // maxLength is the prefix length plus WaitEnvironment.WaitNumberLength,
                        // e.g. a two-character prefix and a length of 3 give 5. The filter limits
                        // GetWaitNo to numbers of this type on the current business date.
                        maxLength = drowWaitTable.prefix.Length + WaitEnvironment.WaitNumberLength;
                        where = "where (BuessinessDate = '" + mCurrentDate.Date.ToString("yyyy-MM-dd HH:mm:ss") + "') AND (WaitTableTypeID = '" + mWaitTableTypeId.ToString() + "')";
                        // When a prefix exists the filter also keeps only numbers starting with
                        // it, with single quotes doubled for the SQL literal.
                        if (drowWaitTable.prefix != null && drowWaitTable.prefix.Length > 0)
                        {
                            where += "And WaitNumber like '" + drowWaitTable.prefix.Replace("'", "''") + "%'";
                        }
                        //获取新的排队号码
                        mWaitTable.GetWaitNo(drowWaitTable.prefix, where, maxLength, ref WaitNo);//获取排队号码
                    }
                    catch (Exception e)
                    {
                        // Errors are only logged; the method still returns WaitNo as it stands.
                        TxtLogs.Write("CreateWaitNo", e.Message);
                    }
                }
                else
                {
                    // Reached when the party size falls between the ranges of all active types.
                    TxtLogs.Write("CreateWaitNo", "drowWaitTable 为Null");
                }
                
            }
            return WaitNo;
        }

        /// <summary>
        /// 获取排队号码
        /// </summary>
        /// <param name="repastpeople"></param>
        /// <param name="mobile"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public bool GetWaitNo(Guid mCustomerId,int repastpeople, string mobile, ref string errorMessage, ref string WaitNo, ref string WaitId)
        {
            // All out values are cleared first so every false return hands back empty strings.
            errorMessage = string.Empty;
            WaitId = string.Empty;
            WaitNo = string.Empty;
            WaitTableDataSet.Wait_WaitDetailsDataTable dtWaitDetails = new WaitTableDataSet.Wait_WaitDetailsDataTable();
            WaitTableDataSet.Wait_WaitDetailsRow drowWaitDetails = null;
            Guid mWaitTableTypeId = Guid.Empty;
            string waitNoTemp = string.Empty;
            //获取当前营业日信息
            nowHoueRow = MealEnvironment.BusinessHour;
            // The type check comes before the number check, so a party size with no matching type
            // reports 未找到等位信息 even though the number is also empty.
            waitNoTemp = CreateWaitNo(repastpeople, ref mWaitTableTypeId);
            if (mWaitTableTypeId == Guid.Empty)
            {
                errorMessage = "未找到等位信息";
                return false;
            }
            if (string.IsNullOrEmpty(waitNoTemp))
            {
                errorMessage = "生成等位编号失败";
                return false;
            }
            try
            {
                //保存等位详细表
                drowWaitDetails = dtWaitDetails.NewWait_WaitDetailsRow();
                // The new row gets the instance's business date, a fresh ID, WaitStatus 1 and
                // CallTimes 0.
                drowWaitDetails.BuessinessDate = mCurrentDate.Date;
                drowWaitDetails.id = Guid.NewGuid();
                drowWaitDetails.WaitStatus = 1;
                drowWaitDetails.Mobile = mobile;
                drowWaitDetails.PeopleNumber = Convert.ToInt32(repastpeople);
                // This overload alone stores the customer ID; it uses WaitSource 4 and leaves
                // IsNeedCallPrint false, where the two GetWaitNo4Bussiness overloads use sources 2
                // and 1 with IsNeedCallPrint true.
                drowWaitDetails.CustomerId = mCustomerId;
                drowWaitDetails.WaitSource = 4;
                drowWaitDetails.CallTimes = 0;
                drowWaitDetails.IsNeedCallSound = false;
                drowWaitDetails.IsNeedCallPrint = false;
                drowWaitDetails.IsNeedOpenTablePrint = false;
                drowWaitDetails.WaitNumber = waitNoTemp;
                drowWaitDetails.WaitTableTypeID = mWaitTableTypeId;
                drowWaitDetails.RandN = RandN();
                // OccurTime comes from the server clock; RemindToWXCustomers later passes its date
                // to GetWaitTopData.
                drowWaitDetails.OccurTime = HsHotelEnvironment.GetServerDatetime();
                drowWaitDetails.ISSendMessage = false;
                drowWaitDetails.IsCreateMessage = false;
                drowWaitDetails.BusinessHourNo = nowHoueRow.BusinessHourNo;
                dtWaitDetails.AddWait_WaitDetailsRow(drowWaitDetails);
                // Saves the one-row table; WaitId and WaitNo are set only after this succeeds, so
                // a failed save returns false with both empty.
                mWaitTable.UpDataWaitDetails(dtWaitDetails);
                WaitId = drowWaitDetails.id.ToString();
                WaitNo = waitNoTemp;
                return true;
            }
            catch (Exception e)
            {
                TxtLogs.Write("GetWaitNo", e.Message);
                errorMessage = "保存等位信息失败";
                return false;
            }
        }

        /// <summary>
        /// 获取排队号码
        /// </summary>
        /// <param name="repastpeople"></param>
        /// <param name="mobile"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public bool GetWaitNo4Bussiness(int repastpeople, string mobile, ref string errorMessage, ref string WaitNo, ref string WaitId)
        {
            errorMessage = string.Empty;
            WaitId = string.Empty;
            WaitNo = string.Empty;
            WaitTableDataSet.Wait_WaitDetailsDataTable dtWaitDetails = new WaitTableDataSet.Wait_WaitDetailsDataTable();
            WaitTableDataSet.Wait_WaitDetailsRow drowWaitDetails = null;
            Guid mWaitTableTypeId = Guid.Empty;
            string waitNoTemp = string.Empty;
            //获取当前营业日信息
            nowHoueRow = MealEnvironment.BusinessHour;
            waitNoTemp = CreateWaitNo(repastpeople, ref mWaitTableTypeId);
            if (mWaitTableTypeId == Guid.Empty)
            {
                errorMessage = "未找到等位信息";
                return false;
            }
            if (string.IsNullOrEmpty(waitNoTemp))
            {
                errorMessage = "生成等位编号失败";
                return false;
            }
            try
            {
                //保存等位详细表
                drowWaitDetails = dtWaitDetails.NewWait_WaitDetailsRow();
                drowWaitDetails.BuessinessDate = mCurrentDate.Date;
                drowWaitDetails.id = Guid.NewGuid();
                drowWaitDetails.WaitStatus = 1;
                drowWaitDetails.Mobile = mobile;
                drowWaitDetails.PeopleNumber = Convert.ToInt32(repastpeople);
                // Same flow as GetWaitNo except that no customer ID is stored, WaitSource is 2 and
                // IsNeedCallPrint is true.
                drowWaitDetails.WaitSource = 2;
                drowWaitDetails.CallTimes = 0;
                drowWaitDetails.IsNeedCallSound = false;
                drowWaitDetails.IsNeedCallPrint = true;
                drowWaitDetails.IsNeedOpenTablePrint = false;
                drowWaitDetails.WaitNumber = waitNoTemp;
                drowWaitDetails.WaitTableTypeID = mWaitTableTypeId;
                drowWaitDetails.RandN = RandN();
                drowWaitDetails.OccurTime = HsHotelEnvironment.GetServerDatetime();
                drowWaitDetails.ISSendMessage = false;
                drowWaitDetails.IsCreateMessage = false;
                drowWaitDetails.BusinessHourNo = nowHoueRow.BusinessHourNo;
                dtWaitDetails.AddWait_WaitDetailsRow(drowWaitDetails);
                mWaitTable.UpDataWaitDetails(dtWaitDetails);
                WaitId = drowWaitDetails.id.ToString();
                WaitNo = waitNoTemp;
                return true;
            }
            catch (Exception e)
            {
                TxtLogs.Write("GetWaitNo4Bussiness", e.Message);
                errorMessage = "保存等位信息失败";
                return false;
            }
        }

        /// <summary>
        /// Win PC 获取取号
        /// </summary>
        /// <param name="repastpeople"></param>
        /// <param name="mobile"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public bool GetWaitNo4Bussiness(int repastpeople, string mobile, ref string errorMessage)
        {
            errorMessage = string.Empty;
            WaitTableDataSet.Wait_WaitDetailsDataTable dtWaitDetails = new WaitTableDataSet.Wait_WaitDetailsDataTable();
            WaitTableDataSet.Wait_WaitDetailsRow drowWaitDetails = null;
            Guid mWaitTableTypeId = Guid.Empty;
            string waitNoTemp = string.Empty;
            //获取当前营业日信息
            nowHoueRow = MealEnvironment.BusinessHour;
            waitNoTemp = CreateWaitNo(repastpeople, ref mWaitTableTypeId);
            if (mWaitTableTypeId == Guid.Empty)
            {
                errorMessage = "未找到等位信息";
                return false;
            }
            if (string.IsNullOrEmpty(waitNoTemp))
            {
                errorMessage = "生成等位编号失败";
                return false;
            }
            try
            {
                //保存等位详细表
                drowWaitDetails = dtWaitDetails.NewWait_WaitDetailsRow();
                drowWaitDetails.BuessinessDate = mCurrentDate.Date;
                drowWaitDetails.id = Guid.NewGuid();
                drowWaitDetails.WaitStatus = 1;
                drowWaitDetails.Mobile = mobile;
                drowWaitDetails.PeopleNumber = Convert.ToInt32(repastpeople);
                // Uses WaitSource 1; unlike the other overload it gives back neither the number
                // nor the row ID, only success and an error message.
                drowWaitDetails.WaitSource = 1;
                drowWaitDetails.CallTimes = 0;
                drowWaitDetails.IsNeedCallSound = false;
                drowWaitDetails.IsNeedCallPrint = true;
                drowWaitDetails.IsNeedOpenTablePrint = false;
                drowWaitDetails.WaitNumber = waitNoTemp;
                drowWaitDetails.WaitTableTypeID = mWaitTableTypeId;
                drowWaitDetails.RandN = RandN();
                drowWaitDetails.OccurTime = HsHotelEnvironment.GetServerDatetime();
                drowWaitDetails.ISSendMessage = false;
                drowWaitDetails.IsCreateMessage = false;
                drowWaitDetails.BusinessHourNo = nowHoueRow.BusinessHourNo;
                dtWaitDetails.AddWait_WaitDetailsRow(drowWaitDetails);
                mWaitTable.UpDataWaitDetails(dtWaitDetails);
                return true;
            }
            catch (Exception e)
            {
                TxtLogs.Write("GetWaitNo4Bussiness Win PC", e.Message);
                errorMessage = "保存等位信息失败";
                return false;
            }
        }

        /// <summary>
        /// 手机APP端取消预约信息
        /// </summary>
        /// <param name="waitId"></param>
        /// <returns></returns>
        public bool cancelWaitNo4Bussiness(Guid waitId)
        {
            WaitTableDataSet.Wait_WaitDetailsDataTable dtWaitDetails = new WaitTableDataSet.Wait_WaitDetailsDataTable();
            try
            {
                dtWaitDetails = mWaitTable.GetWaitDetailsById(waitId);
                if (dtWaitDetails.Rows.Count > 0)
                {
                    // Sets WaitStatus 4, not the 16 that cancelWaitNo uses; any exception,
                    // including from the lookup, becomes a plain false.
                    dtWaitDetails[0].WaitStatus = 4;
                    mWaitTable.UpDataWaitDetails(dtWaitDetails);
                    return true;
                }
                // An unknown ID returns false without saving.
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 取消等位号码
        /// </summary>
        /// <param name="waitId"></param>
        /// <returns></returns>
        public bool cancelWaitNo(Guid waitId)
        {
            WaitTableDataSet.Wait_WaitDetailsDataTable dtWaitDetails = new WaitTableDataSet.Wait_WaitDetailsDataTable();
            try
            {
                dtWaitDetails = mWaitTable.GetWaitDetailsById(waitId);
                if (dtWaitDetails.Rows.Count > 0)
                {
                    // The status 16 here is distinct from the 4 set by cancelWaitNo4Bussiness, so
                    // status filters such as GetWaitListByWaitStatus see the two cancellations
                    // separately.
                    dtWaitDetails[0].WaitStatus = 16;//取消
                    mWaitTable.UpDataWaitDetails(dtWaitDetails);
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 设置等位客人需要叫号。
        /// </summary>
        /// <param name="waitId"></param>
        /// <returns></returns>
        public bool callWaitNo(Guid waitId)
        {
            try
            {
                WaitTableDataSet.Wait_WaitDetailsDataTable dtWaitDetails = mWaitTable.GetWaitDetailsById(waitId);
                if (dtWaitDetails.Rows.Count > 0)
                {
                    // Each call raises the sound flag, adds one to CallTimes and overwrites
                    // FristCallTime with the server time; once CallTimes passes 1 while the status
                    // is still 1, RemindToWXCustomers returns nothing for this entry.
                    dtWaitDetails[0].IsNeedCallSound =true;
                    dtWaitDetails[0].CallTimes = dtWaitDetails[0].CallTimes + 1;
                    dtWaitDetails[0].FristCallTime = HsHotelEnvironment.GetServerDatetime();
                    mWaitTable.UpDataWaitDetails(dtWaitDetails);
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 等位客人开台
        /// </summary>
        /// <param name="waitId"></param>
        /// <returns></returns>
        public bool waitOpenTable(Guid waitId)
        {
            try
            {
                WaitTableDataSet.Wait_WaitDetailsDataTable dtWaitDetails = mWaitTable.GetWaitDetailsById(waitId);
                if (dtWaitDetails.Rows.Count > 0)
                {
                    // Only WaitStatus changes, to 2; call counts and flags stay as they were.
                    dtWaitDetails[0].WaitStatus = 2;
                    mWaitTable.UpDataWaitDetails(dtWaitDetails);
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 设置等位客人恢复等位状态
        /// </summary>
        /// <param name="waitId"></param>
        /// <returns></returns>
        public bool rollbackWaiting(Guid waitId)
        {
            try
            {
                WaitTableDataSet.Wait_WaitDetailsDataTable dtWaitDetails = mWaitTable.GetWaitDetailsById(waitId);
                if (dtWaitDetails.Rows.Count > 0)
                {
                    // Restores WaitStatus 1, the value new entries start with, without resetting
                    // CallTimes or FristCallTime.
                    dtWaitDetails[0].WaitStatus = 1;
                    mWaitTable.UpDataWaitDetails(dtWaitDetails);
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
           
        }
        /// <summary>
        /// 避免重复提醒客户
        /// </summary>
        /// <param name="waitId"></param>
        /// <returns></returns>
        public WaitTableDataSet.Wait_WaitDetailsDataTable RemindToWXCustomers(Guid waitId)
        {
            WaitTableDataSet.Wait_WaitDetailsDataTable dtWaitDetails = new WaitTableDataSet.Wait_WaitDetailsDataTable();
            int waitPeople = 0;
            try
            {
                // Only the people-ahead count is used; its bool result is not checked, and the
                // count stays 0 when it cannot be read.
                getWaitStatusByNo(waitId, ref waitPeople);
                WaitTableDataSet.Wait_WaitDetailsDataTable dt = mWaitTable.GetWaitDetailsById(waitId);
                if (dt.Rows.Count > 0)
                {
                    // Entries already called more than once and still at status 1 get an empty
                    // table.
                    if (dt[0].CallTimes > 1 && dt[0].WaitStatus == 1)
                    {
                        return dtWaitDetails;
                    }
                    // The number of leading rows asked for is 3 minus the count ahead: 0 ahead
                    // asks for the top 3, 1 ahead for 2, 2 ahead for 1, and 3 or more returns the
                    // empty table. The type, the business date and the date of the entry's
                    // OccurTime go along to GetWaitTopData.
                    if (waitPeople == 0)
                    {
                        dtWaitDetails = mWaitTable.GetWaitTopData(3, mCurrentDate.Date, dt[0].WaitTableTypeID, dt[0].OccurTime.Date);
                    }
                    else if (waitPeople == 1)
                    {
                        dtWaitDetails = mWaitTable.GetWaitTopData(2, mCurrentDate.Date, dt[0].WaitTableTypeID, dt[0].OccurTime.Date);
                    }
                    else if (waitPeople == 2)
                    {
                        dtWaitDetails = mWaitTable.GetWaitTopData(1, mCurrentDate.Date, dt[0].WaitTableTypeID, dt[0].OccurTime.Date);
                    }
                    else
                    {
                        return dtWaitDetails;
                    }
                }
                return dtWaitDetails;
            }
            catch (Exception e)
            {
                // Errors are logged and the table is returned as it stands instead of throwing.
                TxtLogs.Write("RemindToWXCustomers", e.Message);
                return dtWaitDetails;
            }
        }
        /// <summary>
        /// 获取排队列表
        /// </summary>
        /// <param name="mWaitTypeId"></param>
        /// <returns></returns>
        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitListByWaitTypeId(Guid mWaitTypeId)
        {
            WaitTableDataSet.Wait_WaitDetailsDataTable dtWaitDetails = new WaitTableDataSet.Wait_WaitDetailsDataTable();
            // Scoped to the instance's business date, like the two list methods below.
            dtWaitDetails = mWaitTable.GetWaitDetailByWaitTypeId(mWaitTypeId, mCurrentDate.Date);
            return dtWaitDetails;
        }
        /// <summary>
        /// 获取等待号码列表
        /// </summary>
        /// <param name="waitStatus"></param>
        /// <returns></returns>
        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitListByWaitStatus(int waitStatus)
        {
            WaitTableDataSet.Wait_WaitDetailsDataTable dtWaitDetails = new WaitTableDataSet.Wait_WaitDetailsDataTable();
            dtWaitDetails = mWaitTable.GetWaitDetailByWaitStatus(waitStatus, mCurrentDate.Date);
            return dtWaitDetails;

        }
        /// <summary>
        /// 获取过去的号码
        /// </summary>
        /// <returns></returns>
        public WaitTableDataSet.Wait_WaitDetailsDataTable GetPastWaitNoList()
        {
            WaitTableDataSet.Wait_WaitDetailsDataTable dtWaitDetails = new WaitTableDataSet.Wait_WaitDetailsDataTable();
            // Only the business date is passed; which entries count as past is decided by
            // GetPastWaitNoByBussinessDate.
            dtWaitDetails = mWaitTable.GetPastWaitNoByBussinessDate(mCurrentDate.Date);
            return dtWaitDetails;
        }

        /// <summary>
        /// 产生的随机数 
        /// </summary>
        /// <returns></returns>
        string RandN()
        {
            // Four bytes from the cryptographic generator are read as an unsigned 32-bit value.
            byte[] buffer = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(buffer);
            }
            uint value = BitConverter.ToUInt32(buffer, 0);
            // Modulo 8999999 gives 0 to 8999998, so the result runs from 1000000 to 9999998 and
            // always has seven digits; e.g. a value of 9000000 leaves 1 and yields 1000001. The
            // cast to int cannot overflow because the remainder is below 9000000.
            return (1000000 + (int)(value % 8999999u)).ToString();
        }
        /// <summary>
        /// 获取WaitType名称。
        /// </summary>
        /// <param name="waitId"></param>
        /// <returns></returns>
        public string GetWaitTypeName(Guid waitId)
        {
            string waitTypeName = string.Empty;
            WaitTableDataSet.Wait_WaitDetailsDataTable dtWaitDetails = mWaitTable.GetWaitDetailsById(waitId);
            // Returns an empty string when either the wait entry or its type row is missing.
            if (dtWaitDetails.Rows.Count > 0)
            {
                WaitTableDataSet.Wait_WaitTableTypeDataTable dtWaitTableType = mWaitTable.GetWaitTypeRowByTypeId(dtWaitDetails[0].WaitTableTypeID);
                if (dtWaitTableType.Rows.Count > 0)
                {
                    waitTypeName = dtWaitTableType[0].Name;
                }
            }
            return waitTypeName;
        }
        /// <summary>
        /// 获取用餐次数
        /// </summary>
        /// <param name="TelNumber"></param>
        /// <param name="mRepasCount"></param>
        public void GetRepastCount(string TelNumber, ref int mRepasCount)
        {
            Obneza.CRM.Customer mCustomer = new Obneza.CRM.Customer();
            // Always written: it becomes 1 when the phone number matches no reserved customer.
            mRepasCount = 0;
            Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSet.V_ReservedCustomersDataTable dtVReservedCustomers=  mCustomer.GetReservedCustomer(TelNumber);
            if (dtVReservedCustomers.Rows.Count > 0)
            {
                Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSet.V_ReservedCustomersRow dr = dtVReservedCustomers[0];
                // Only the first reserved-customer row is used.
                Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSet.CustomersRow mCustomerRow = mCustomer.GetACustomer(dr.Id);
                if (mCustomerRow != null)
                {
                    // A found customer gets one more than their consumption record count, e.g. 3
                    // records give 4.
                    mRepasCount = mWaitTable.GetCustomerConsumeById(mCustomerRow.Id).Rows.Count + 1;
                }
                else
                {
                    // When there is no customer row, the count falls back to wait entries under
                    // the same phone number and stays 0 if there are none.
                    WaitTableDataSet.Wait_WaitDetailsDataTable dtWaitDetailsTemp = mWaitTable.GetWaitDetailsByTel(TelNumber);
                    if (dtWaitDetailsTemp.Rows.Count > 0)
                    {
                        mRepasCount = dtWaitDetailsTemp.Rows.Count;
                    }
                }
            }
            else
            {
                mRepasCount = 1;
            }
        }
    }
}
