/*
 * Writes text to a serial display. The port is opened once at 9600 baud with GB2312 encoding and
 * kept in a static field. Each call then sends an initialisation string, a second-line label
 * chosen by the display type, and a third-line command carrying the text with its two-digit
 * length. Any error, including a port that cannot be opened or a null text, is swallowed.
 */
using System.IO.Ports;
using System.Text;

namespace Obneza.Meal
{
    internal static class HengXinZhiNeng
    {
        private const int BAUD_RATE = 9600;

        private static string text;

        private static PoleDisplayType type;

        private static SerialPort serialPort = null;

        private static string PORT_NAME = "COM3";

        /// <summary>
        /// 横行 商显
        /// </summary>
        /// <param name="_text"></param>
        /// <param name="_type"></param>
        /// <param name="portName"></param>
        public static void Display(string _text, PoleDisplayType _type, string portName)
        {
            text = _text;
            type = _type;
            PORT_NAME = portName;

            try
            {
                // The port is created only on the first call, so a portName passed later is stored
                // but the already open port keeps its original name.
                if (serialPort == null)
                {
                    serialPort = new SerialPort(PORT_NAME, BAUD_RATE, Parity.None, 8);
                    // GB2312 lets the Chinese labels be sent as two-byte characters.
                    serialPort.Encoding = Encoding.GetEncoding("GB2312");
                    serialPort.Open();
                }
                if (serialPort.IsOpen)
                {
                    // 初始化
                    serialPort.Write("EM301");

                    // 第2行显示
                    if (type == PoleDisplayType.Payment)
                    {
                        serialPort.Write("EM20400" + "收款");
                    }
                    else
                    {
                        serialPort.Write("EM20400" + "合计");
                    }

                    // 第3行显示
                    string length = "0";
                    // The length field is two digits. Text "12.50" has 5 characters, so the
                    // command becomes EM2 + 05 + 01 + 12.50; text of 100 or more characters yields
                    // three digits.
                    if (text.Length < 10) { length = "0" + text.Length.ToString(); }
                    else { length = text.Length.ToString(); }
                    serialPort.Write("EM2" + length + "01" + text);
                }
            }
            catch
            {
            }
        }
    }
}
