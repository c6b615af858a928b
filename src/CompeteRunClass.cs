/*
 * Runs an endless loop that competes, through database calls, for the run slot numbered by
 * RunFunctionId. While it does not hold the slot, it asks the database whether a takeover is
 * needed and, if so, tries to claim the slot with the run time it got back. Once a claim succeeds,
 * it only refreshes its run time. Each pass ends with a six-second sleep, and the method never
 * returns, so it needs a thread of its own.
 */
using System;
using System.Data.SqlClient;
using System.Threading;

namespace Obneza.Meal
{
    public class CompeteRunClass
    {
        private int mRunFunctionId=0;
        public int RunFunctionId
        {
            get { return mRunFunctionId; }
            set { mRunFunctionId = value; }
        }
        /// <summary> 
        /// 休息时间 秒
        /// </summary>
        public int SleepTimes
        {
            get { return mSleepTimes; }
            set { mSleepTimes = value; }
        }
  /// <summary> 
        /// 正在运行等待时间 秒
        /// </summary>
        public int WaitTimes
        {
            get { return mWaitTimes; }
            set { mWaitTimes = value; }
        }
  private int mSleepTimes = 3 * 10000;
  private int mWaitTimes = 3 * 100;

  /// <summary>
  /// These are filled by the database calls through ref arguments, and a null result counts as no.
  /// </summary>
  private bool? isCompeteSuccrss = false;
  private DateTime? mRunTime = DateTime.Now;
  private bool? isNeedCompete = false;
  private bool isRunFunction = false;
  private Obneza.HsHotelDAL.MealDAL.WeixinReservedTableAdapters.Meal_WXCaptainsOrdersTableAdapter taCap = new Obneza.HsHotelDAL.MealDAL.WeixinReservedTableAdapters.Meal_WXCaptainsOrdersTableAdapter();

  /// <summary>
  /// Counts failed refreshes in a row; a success resets it, and the sixth failure in a row drops
  /// the slot so the loop goes back to competing.
  /// </summary>
  int iUpdateRunTimeErr = 0;
        public void RunFuction()
  {
      while (true)
      {
          if(isRunFunction)
          {
              try
              {
                  taCap.UpdateRunTime(this.mRunFunctionId);
                  this.iUpdateRunTimeErr = 0;
              }
              catch
              {
                  this.iUpdateRunTimeErr++;
                  if (this.iUpdateRunTimeErr > 5)
                  {
                      this.isRunFunction = false;
                  }
              }
          }
          else
          {
              try
              {
              // mSleepTimes, 30000 by default, is passed as is, and the run time returned here is
              // handed back unchanged when claiming.
              taCap.Meal_CheckWeiXinThreadRunTime(this.mRunFunctionId, this.mSleepTimes, ref this.mRunTime, ref this.isNeedCompete);

              if (this.mRunTime.HasValue && this.isNeedCompete.HasValue)
              {
                  if ((this.isNeedCompete ?? false) == true)
                  {
                      taCap.Meal_UpdateWeiXinThreadRunTime(this.mRunFunctionId, this.mRunTime, ref this.isCompeteSuccrss);
                      if (this.isCompeteSuccrss.HasValue)
                      {
                          if ((this.isCompeteSuccrss ?? false) == true)
                          {
                              this.isRunFunction = true;
                          }
                      }
                  }
              }
              }
              catch
              {
                  // A failed check or takeover is tried again on the next pass.
              }
          }
          Thread.Sleep(6000);
      }
  }
    }
}
