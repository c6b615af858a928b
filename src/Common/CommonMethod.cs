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
        /// Writes text to a new or replaced file.
        /// </summary>
        public static void WriteFile(string path, string text)
        {
            File.WriteAllText(path, text);
        }
    }
}
