/*
 * Runs a watchdog on its own thread. Every 300 seconds it compares the server time with the
 * timestamp in the second ';'-separated part of the helper cloud token, and launches the transfer
 * program when the gap exceeds 60 seconds. The static MonitorStatic flag is shared by all
 * instances, and ThreadWait polls it between half-second sleeps so that clearing it ends the loop
 * quickly.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Obneza.Common;
namespace Obneza.Meal
{
    public class MonitorHelper
    {
        /// <summary>
        /// Static, so clearing this one flag stops every monitor started in the process.
        /// </summary>
        public static bool MonitorStatic = true;               //好助手程序是否正常运行 默认为true
        private Thread monitorThread;//守护线程
        private DateTime dbDatetime = DateTime.Now;
        /// <summary>
        /// 启动守护
        /// </summary>
        public void StartMonitor()
        {
            // A thread created this way is a foreground thread by default, so the process keeps
            // running until MonitorStatic becomes false.
            monitorThread = new Thread(ListenMonitorHelper);
            monitorThread.Start();
        }
        /// <summary>
        /// 启动好助手的传输模块的守护线程
        /// </summary>
        private void ListenMonitorHelper()
        {
            while (MonitorStatic)
            {
                //在ThreadWait(300)之前之传输进程异常退出，那么当ThreadWait方法执行完毕之后，数据传输进程再次启动
                if (!this.ThreadWait(300))
                {
                    // Leaving here means the flag was cleared during the wait, so no check runs
                    // after a stop request.
                    return;
                }
                try
                {
                    //获取数据库当前日期
                    dbDatetime = HsHotelEnvironment.GetServerDatetime();
                    string token = HsHotelEnvironment.HelperCloudToken;
                    if (!string.IsNullOrEmpty(token))
                    {
                        string[] tmp = token.Split(';');
                        // The token must hold at least two ';'-separated parts with a parseable
                        // date second; otherwise the exception is logged and the watchdog goes on.
                        TimeSpan span = dbDatetime - Convert.ToDateTime(tmp[1]);
                        //如果上次传输时间间隔大于60秒，这可能表明数据库连接已经断掉或者传输进程异常，那么启动好助手
                        if (span.TotalSeconds > 60.0)
                        {
                            // Nothing records the launch, so if the token's timestamp is not
                            // refreshed the program is launched again after every 300-second wait.
                            Process.Start("好助手数据传输启动.exe");
                        }
                    }
                }
                catch (Exception e)
                {
                    TxtLogs.Write("MonitorHelper",e.Message);
                }
            }
        }
        private bool ThreadWait(int Second)
        {
            // 300 seconds become 600 sleeps of 500 ms; splitting the wait lets a cleared
            // MonitorStatic end it within half a second instead of after the full wait.
            int MaxCount = (Second * 1000) / 500;
            for (int iCount = 0; iCount < MaxCount; iCount++)
            {
                if(!MonitorStatic)
                {
                    return false;
                }
                Thread.Sleep(500);
            }
            return true;
        }
    }
}
