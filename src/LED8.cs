using System;
using System.IO.Ports;

namespace Obneza.Meal
{
    //2400 波特率
    //无较验
    //8数据位
    //1停止位
    //数据类型
    internal class LED8
    {
        /// <summary>
        /// 串口
        /// </summary>
        static SerialPort serialPort = null;
        /// <summary>
        /// 波特率
        /// </summary>
        private const int BAUD_RATE = 2400;
        /// <summary>
        /// 串口ID
        /// </summary>
        private static string PORT_NAME = "COM1";
        /// <summary>
        /// 显示文本
        /// </summary>
        private static string text;
        /// <summary>
        /// 显示类型
        /// </summary>
        private static PoleDisplayType type;

        /// <summary>
        /// 支持屏幕显示
        /// </summary>
        /// <param name="_text">要显示的文字</param>
        /// <param name="_type">使用的命令</param>
        /// <param name="portName">端口名称</param>
        //支持屏幕显示
        //二级菜单8位32行，大字符16位16行
        public static void Display(string _text, PoleDisplayType _type, string portName)
        {
            text = _text;
            type = _type;
            PORT_NAME = portName;
            //立即显示格式
            //画面写入命令
            //显示二级菜单 ESC 3
            //显示大字符 ESC 4
            //字符串1 每个字符两个字节（2-9）
            //平滑发送分隔符 CR（^M）
            try
            {
                // The port is opened once and then reused, so a different portName on a later call
                // has no effect while the first port stays open.
                if (serialPort == null)
                {
                    // This constructor leaves stop bits at one, matching the 2400 8-N-1 settings
                    // listed above the class.
                    serialPort = new SerialPort(PORT_NAME, BAUD_RATE, System.IO.Ports.Parity.None, 8);
                    serialPort.Open();
                }

                if (serialPort.IsOpen)
                {
                    char esc = (char)27;
                    //清屏
                    serialPort.Write(esc + "@");
                    // Convert.ToInt32 sends the enum's numeric value as decimal text after ESC s,
                    // so the enum values must match the display's command digits.
                    serialPort.Write(esc + "s" + Convert.ToInt32(type));  // 切换为二级菜单
                    serialPort.Write(esc + "QA" + text + '\r');  // 显示字符串
                }
            }
            catch
            {
            }
        }

        //字符串填充空格至8位
        private static string FillString(string text)
        {
            string _text = string.Empty;
            // Left-pads to 8 characters, e.g. "12" becomes six spaces then "12". Text of 8 or more
            // characters is returned unchanged.
            for (int i = 0; i < 8 - text.Length; i++)
                _text += " ";
            _text = _text + text;
            return _text;
        }
    }
}
