using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;

namespace Obneza.SystemConfiguration
{
    /// <summary>
    /// Reads the weight of the serial scales (舜华, 佳铂, 中崎). These scales send their weight
    /// without being asked, over and over, as a line of ASCII text (for example "ST,GS,+001.234kg"
    /// or "+001.234"): the number in it is the weight in kilograms. When a line's number has no
    /// decimal point, the scale's digit setting (weiShu) tells how many of its last digits are
    /// decimals. A port is opened on the first read and kept open for the next ones.
    /// </summary>
    public class ElectronicScaleClass
    {
        private static readonly Dictionary<string, SerialPort> ports = new Dictionary<string, SerialPort>();
        private static readonly Dictionary<string, StringBuilder> received = new Dictionary<string, StringBuilder>();
        private static readonly Dictionary<string, decimal> lastWeights = new Dictionary<string, decimal>();
        private static readonly Regex weightPattern = new Regex(@"[-+]?\s*\d+(\.\d+)?");

        /// <summary>
        /// The last whole line's weight in kilograms; false (with the reason) while the scale has
        /// sent no whole line or the port cannot be opened.
        /// </summary>
        public bool GetFoodQuantity(EnumElectronScale scaleType, string com, int baudRate, string weiShu, out decimal quantity, out string errText)
        {
            quantity = 0;
            errText = string.Empty;
            try
            {
                SerialPort port;
                if (!ports.TryGetValue(com, out port) || !port.IsOpen)
                {
                    port = new SerialPort(com, baudRate, Parity.None, 8, StopBits.One);
                    port.Open();
                    ports[com] = port;
                    received[com] = new StringBuilder();
                }
                if (port.BytesToRead > 0)
                {
                    received[com].Append(port.ReadExisting());
                }
                string text = received[com].ToString();
                int end = text.LastIndexOf('\n');
                if (end >= 0)
                {
                    string[] lines = text.Substring(0, end).Split('\n');
                    received[com].Remove(0, end + 1);
                    Match match = weightPattern.Match(lines[lines.Length - 1]);
                    if (match.Success)
                    {
                        lastWeights[com] = ToKilograms(match.Value.Replace(" ", ""), weiShu);
                    }
                }
                if (!lastWeights.TryGetValue(com, out quantity))
                {
                    errText = "未读到电子秤的重量";
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                errText = "读电子秤失败：" + ex.Message;
                return false;
            }
        }

        private static decimal ToKilograms(string number, string weiShu)
        {
            decimal weight = decimal.Parse(number, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
            int digits;
            if (number.IndexOf('.') < 0 && int.TryParse(weiShu, out digits))
            {
                for (int i = 0; i < digits; i++)
                {
                    weight = weight / 10;
                }
            }
            return weight;
        }
    }
}
