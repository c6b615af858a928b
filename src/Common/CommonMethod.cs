using System.IO;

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
        /// Pads text with spaces to length bytes of the system's default encoding (a receipt's
        /// fixed-width column), on the right.
        /// </summary>
        public static string AddSpace(int length, string text)
        {
            return AddSpace(length, text, true);
        }

        /// <summary>
        /// The same, on the right when isRight, else on the left.
        /// </summary>
        public static string AddSpace(int length, string text, bool isRight)
        {
            int count = length - System.Text.Encoding.Default.GetByteCount(text);
            if (count <= 0)
            {
                return text;
            }
            return isRight ? text + new string(' ', count) : new string(' ', count) + text;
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
