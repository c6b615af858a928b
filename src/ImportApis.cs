/*
 * Wraps two user32 calls to work out a height from a screen metric and a rectangle, and checks
 * whether a host answers one ping by running it through a hidden cmd.exe and searching its output.
 * The two methods share no state.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace Obneza.Meal
{
    public static class ImportApis
    {
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll")]
        public static extern int GetSystemMetrics(int nIndex);//获取屏幕信息 

        [DllImport("user32.dll")]
        public static extern int SystemParametersInfo(
            int uAction,
            int uParam,
            ref RECT lpvParam,
            int fuWinIni);

        /// <summary>/// 获得任务栏高度 /// </summary>
        public static int GetWinTaskHeghit()
        {
            int width;
            RECT rect;
            rect = new RECT();
            // The native call fills rect; the result is the screen metric minus the height of
            // rect, so 1080 minus 1040 gives 40.
            SystemParametersInfo(48, 0, ref rect, 0);
            width = GetSystemMetrics(1);
            width -= (rect.Bottom - rect.Top);

            return width;
        }

        public static bool isOnLan(string clientIp)
        {
            bool isLan = true;
            // Null, empty, or any character other than letters, digits, dots, hyphens and colons
            // returns false before a process starts, so only that character set reaches the
            // command line.
            if (string.IsNullOrEmpty(clientIp) || !Regex.IsMatch(clientIp, @"^[A-Za-z0-9\.\-:]+$"))
            {
                return false;
            }
            Process cmd = new Process();
            try
            {
                cmd.StartInfo.FileName = "cmd.exe ";
                cmd.StartInfo.UseShellExecute = false;  // 不使用系统外壳程序启动进程
                cmd.StartInfo.RedirectStandardInput = true; // 重定向输入
                cmd.StartInfo.RedirectStandardOutput = true; // 重定向输出
                cmd.StartInfo.RedirectStandardError = true; // 重定向输出错误
                cmd.StartInfo.CreateNoWindow = true; // 不创建窗口
                cmd.Start();

                string cmdString = "ping -n 1 " + clientIp;
                // The ping is typed into the shell's input, and exit then ends cmd, so the wait
                // loop finishes and ReadToEnd can return.
                cmd.StandardInput.WriteLine(cmdString);
                cmd.StandardInput.WriteLine("exit ");
                while (!cmd.HasExited)
                {
                    cmd.WaitForExit(500);
                }
                string strRst = cmd.StandardOutput.ReadToEnd();
                // Only output containing TTL, which ping prints for a reply, keeps the result
                // true.
                if (!strRst.Contains("TTL"))
                {
                    isLan = false;
                }
                cmd.StandardOutput.Close();

            }
            catch 
            {

            }
            finally
            {
                try
                {
                    cmd.Close();
                    cmd.Dispose();
                }
                catch
                {

                }
            }
            // If starting or reading the process throws, isLan keeps its initial true.
            return isLan;
        }


    }
}
