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
        /// Pads value with spaces to width bytes of the system's default encoding (where a Chinese
        /// character takes more than one): after it when atEnd, else before it, e.g. (8, "其他",
        /// false) right-aligns the name. A value as wide or wider is kept as it is.
        /// </summary>
        public static string AddSpace(int width, string value, bool atEnd)
        {
            int count = width - Encoding.Default.GetByteCount(value);
            if (count <= 0)
            {
                return value;
            }
            return atEnd ? value + new string(' ', count) : new string(' ', count) + value;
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
