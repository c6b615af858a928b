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
        /// The same; when intercept is set, a longer value keeps only its last length characters
        /// (a handheld code: (2, "105", true) gives "05").
        /// </summary>
        public static string AddZero(int length, string value, bool intercept)
        {
            if (intercept && value.Length > length)
            {
                return value.Substring(value.Length - length);
            }
            return AddZero(length, value);
        }

        public static string AddORInterceptZero(int length, string value)
        {
            return AddZero(length, value, true);
        }

        /// <summary>
        /// Pads value with spaces to length bytes of the system's default encoding (a receipt's
        /// fixed-width column), after the text.
        /// </summary>
        public static string AddSpace(int length, string value)
        {
            return AddSpace(length, value, true);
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
