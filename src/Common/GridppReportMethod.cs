using System.Drawing;

namespace Obneza.Common
{
    /// <summary>
    /// Colours as Grid++Report takes them: OLE colours (red in the low byte, then green, blue).
    /// </summary>
    public static class GridppReportMethod
    {
        public static uint ColorToOleColor(Color color)
        {
            return (uint)ColorTranslator.ToOle(color);
        }

        public static uint RGBToOleColor(byte red, byte green, byte blue)
        {
            return (uint)(red | (green << 8) | (blue << 16));
        }
    }
}
