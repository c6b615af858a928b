/*
 * Runs a background loop that uploads queued bill records and operation log rows to a remote
 * service through WXMessage, and lets callers queue bills with AddWhyUpDataLog. Both paths use the
 * shared mUMTa adapter. Each pass of the loop first makes sure branch info is loaded. It then
 * either uploads work and refreshes a stored run time, or tries to claim the running role by
 * checking and then updating that run time. The sleep between passes depends on whether this is
 * the first pass and whether a row was processed.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.WeixinReservedTableAdapters;
using Obneza.HsHotelDAL.MealDAL.WeiShengHuoDataSetTableAdapters;
using System.Threading;
using Obneza.Common;

namespace Obneza.Meal
{
    public class CRMInterfaceClass
    {
        /// <summary>
        /// Returns at once, because all work runs on a new background thread that does not keep the
        /// process alive. Each call starts another thread with its own local state, but every
        /// thread shares the mUMTa and mwxMessage fields.
        /// </summary>
        public void UpLoadBillInfo()
        {
            Thread thread = new Thread(() =>
            {
                Meal_WXCaptainsOrdersTableAdapter mUserInfoTa = new Meal_WXCaptainsOrdersTableAdapter();
                Meal_HocOperateLogsTableAdapter mUserNoTa = new Meal_HocOperateLogsTableAdapter();
                // Counts consecutive failures of UpdateRunTime. The sixth failure in a row sets
                // isRun to false, so the thread goes back to competing.
                int timeErr = 0;
                bool isRun = false;
                DateTime? runTime = DateTime.Now;
                bool? isRun2 = false;
                bool? isRun3 = false;
                bool isOne = true;//是否是第一次执行。用于准备时间。
                bool isWork = false;//是否在工作。用于决定休眠时长。
                // Counts consecutive failed GetBranchInfo calls. Each failure is followed by a
                // two-minute sleep. The sixth failure makes the check on the next pass true (6 >
                // 5), and the thread exits for good.
                int mErr = 0;
                TxtLogs.Write("好会员", "开始竞争运行好会员上传账单信息线程");
                while (true)
                {
                    if (mErr > 5)
                    {
                        return;
                    }
                    // Branch info is requested only while WxUId is empty. A true result lets the
                    // pass continue whether or not WxUId was filled.
                    if (MealEnvironment.WxUId == string.Empty)
                    {
                        string mErrInfo = string.Empty;
                        bool mRel = mwxMessage.GetBranchInfo(out mErrInfo);
                        if (!mRel)
                        {
                            TxtLogs.Write("好会员", "获取分店信息失败" + mErrInfo);
                            mErr += 1;
                            System.Threading.Thread.Sleep(120000);
                            continue;
                        }
                    }
                    // Reached either after a successful fetch or when WxUId was already set, so
                    // only unbroken runs of failures count toward exiting.
                    mErr = 0;
                    if (isRun)
                    {
                        try
                        {
                            // Cleared on every pass so the sleep choice reflects only this pass.
                            isWork = false;
                            //WhyPay and Log
                            #region WhyPay
                            WeiShengHuoDataSet.Meal_WhyUpdateMsgDataTable wHyTa = mUMTa.GetOneNoUpData();
                            // Only the first returned row is handled, so each pass uploads at most
                            // one bill and one log row.
                            if (wHyTa != null && wHyTa.Rows.Count > 0)
                            {
                                WeiShengHuoDataSet.Meal_WhyUpdateMsgRow row = wHyTa[0];
                                bool mPayOk = true;
                                try
                                {
                                    mwxMessage.UpdateWhyPayInfo(row.BillId, row.UserInfo);
                                }
                                catch (Exception ex)
                                {
                                    mPayOk = false;
                                    TxtLogs.Write("好会员", "上传账单信息失败" + ex.Message);
                                }
                                // The bill row is marked complete only after UpdateWhyPayInfo
                                // returns. If that call throws, the row is marked with an error
                                // so it cannot block the ones behind it.
                                if (mPayOk)
                                {
                                    mUMTa.UpdateComplete(row.Id);
                                }
                                else
                                {
                                    // Both flags are set on the row and saved through the data
                                    // table, unlike the success path, which updates by id.
                                    row.IsHappenErr = true;
                                    row.IsUpdate = true;
                                    mUMTa.Update(wHyTa);
                                }
                                isWork = true;
                            }
                            #endregion
                            #region Log
                            WeiShengHuoDataSet.Meal_HocOperateLogsDataTable log = mUserNoTa.GetOneNoUpdateLog();
                            if (log != null && log.Rows.Count > 0)
                            {
                                isWork = true;
                                WeiShengHuoDataSet.Meal_HocOperateLogsRow lRow = log[0];
                                // Log upload reports failure through its return value rather than
                                // an exception. Success and failure are recorded by id through
                                // different adapter calls.
                                bool result = mwxMessage.UpdateWhyLogs(lRow);
                                if (result == true)
                                {
                                    mUserNoTa.UpdateLog(lRow.Id);
                                }
                                else
                                {
                                    mUserNoTa.UpdateErr(lRow.Id);
                                }
                            }
                            #endregion
                        }
                        catch (Exception)
                        {
                        }
                        // Runs even when the upload block threw, because that catch swallows every
                        // exception. This refresh therefore happens on every pass while running.
                        try
                        {
                            mUserInfoTa.UpdateRunTime(5);
                            timeErr = 0;
                        }
                        catch
                        {
                            timeErr += 1;
                            if (timeErr > 5)
                            {
                                isRun = false;
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                        // runTime and isRun2 come back by reference. runTime starts as the local
                        // clock, and the returned value is what gets passed to the update call
                        // below.
                        mUserInfoTa.Meal_CheckWeiXinThreadRunTime(5, 300, ref runTime, ref isRun2);
                        // If either returned value is null, this pass does nothing further and the
                        // thread keeps competing.
                        if (runTime.HasValue && isRun2.HasValue)
                        {
                            #region
                            if (isRun2 == true)
                            {
                                mUserInfoTa.Meal_UpdateWeiXinThreadRunTime(5, runTime, ref isRun3);
                                #region
                                // isRun becomes true only when the update reports success, so both
                                // calls must succeed before uploads begin.
                                if (isRun3 == true)
                                {
                                    isRun = true;
                                    //更新成功继续运行（成为任务执行线程）
                                }
                                else
                                {
                                    //更新失败继续竞争
                                    TxtLogs.Write("好会员", "竞争失败");
                                }
                                #endregion
                            }
                            #endregion
                        }
                        }
                        catch (Exception ex)
                        {
                            TxtLogs.Write("好会员", "竞争运行线程失败" + ex.Message);
                        }
                    }
                    // The first pass always sleeps 10 seconds. After that, the sleep is 10 seconds
                    // when a row was processed and 120 seconds otherwise. isWork is only set while
                    // running, so a competing thread waits 120 seconds after its first pass.
                    if (isOne)
                    {
                        System.Threading.Thread.Sleep(10 * 1000);
                        isOne = false;
                    }
                    else if (isWork)
                    {
                        System.Threading.Thread.Sleep(10 * 1000);
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(120 * 1000);
                    }
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }
        /// <summary>
        /// Created along with the instance and shared by the worker thread and AddWhyUpDataLog.
        /// </summary>
        Meal_WhyUpdateMsgTableAdapter mUMTa = new Meal_WhyUpdateMsgTableAdapter();
        WXMessage mwxMessage = new WXMessage();
        /// <summary>
        /// 记录待向微生活上传的账单信息
        /// </summary>
        public void AddWhyUpDataLog(Guid mBillId, string mUserInfo)
        {
            // A fresh table holding one new row makes Update insert only this bill. The timestamp
            // comes from the server rather than the local clock, and all three flags start false,
            // which marks the row as not yet uploaded.
            WeiShengHuoDataSet.Meal_WhyUpdateMsgDataTable mTable = new WeiShengHuoDataSet.Meal_WhyUpdateMsgDataTable();
            WeiShengHuoDataSet.Meal_WhyUpdateMsgRow mRow = mTable.NewMeal_WhyUpdateMsgRow();
            mRow.BillId = mBillId;
            mRow.UserInfo = mUserInfo;
            mRow.AddDateTime =Obneza.Common.HsHotelEnvironment.GetServerDatetime();
            mRow.IsUpdate = false;
            mRow.IsReverse = false;
            mRow.IsHappenErr = false;
            mTable.AddMeal_WhyUpdateMsgRow(mRow);
            mUMTa.Update(mTable);
        }
    }
}
