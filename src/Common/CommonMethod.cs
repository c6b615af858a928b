using System.IO;
using System.Text;

namespace Obneza.Common
{
    public static class CommonMethod
    {
        /// <summary>
        /// Pads value on the left with zeros to length characters, e.g. (9, "42") gives "000000042".
        /// </summary>
        public static string AddZero(int length, string value)
        {
            return value.PadLeft(length, '0');
        }

        /// <summary>
        /// Pads value with spaces to length bytes of the system's default encoding (a wide
        /// character counts as its bytes): after the text, or before it when isAfter is false.
        /// </summary>
        public static string AddSpace(int length, string value, bool isAfter)
        {
            int spaces = length - Encoding.Default.GetByteCount(value);
            if (spaces <= 0)
            {
                return value;
            }
            return isAfter ? value + new string(' ', spaces) : new string(' ', spaces) + value;
        }

        /// <summary>
        /// Writes text to a new or replaced file.
        /// </summary>
        public static void WriteFile(string path, string text)
        {
            File.WriteAllText(path, text);
        }
    }
}
