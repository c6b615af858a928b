using System.Text;

namespace Obneza.Common
{
    /// <summary>
    /// The spelling code of a name: the first letter of each character's pinyin (GB2312 level-1
    /// characters, found by their place in the code table), letters and digits as they are.
    /// </summary>
    public static class Spell
    {
        private static readonly int[] starts = { 0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6, 0xC0AC, 0xC2E8, 0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1, 0xD7FA };
        private const string letters = "ABCDEFGHJKLMNOPQRSTWXYZ";

        public static string GetSpell(string text)
        {
            Encoding gb2312 = Encoding.GetEncoding(936);
            StringBuilder spell = new StringBuilder();
            foreach (char c in text)
            {
                if (c < 0x80)
                {
                    if (char.IsLetterOrDigit(c))
                    {
                        spell.Append(char.ToUpper(c));
                    }
                    continue;
                }
                byte[] bytes = gb2312.GetBytes(c.ToString());
                int code = bytes.Length == 2 ? bytes[0] * 256 + bytes[1] : 0;
                for (int i = 0; i < letters.Length; i++)
                {
                    if (code >= starts[i] && code < starts[i + 1])
                    {
                        spell.Append(letters[i]);
                        break;
                    }
                }
            }
            return spell.ToString();
        }
    }
}
