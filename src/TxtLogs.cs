using System;
using System.IO;

namespace Obneza.Meal
{
    /// <summary>
    /// The program's text log: each title gets a file per day under TxtLogs beside the program.
    /// </summary>
    public static class TxtLogs
    {
        public static void Write(string title, string message)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory + "TxtLogs\\";
            Directory.CreateDirectory(folder);
            File.AppendAllText(folder + title + DateTime.Now.ToString("yyyyMMdd") + ".txt",
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + message + "\r\n");
        }

        /// <summary>
        /// A log line made of what happened and its details.
        /// </summary>
        public static void WriteFile(string title, string subject, string message)
        {
            Write(title, subject + message);
        }

        /// <summary>
        /// A line of the mobile-payment log (MobilePayment<date>.txt): the step and what came of it.
        /// </summary>
        public static void WriteMobilePayment(string subject, string message)
        {
            Write("MobilePayment", subject + "：" + message);
        }
    }
}
