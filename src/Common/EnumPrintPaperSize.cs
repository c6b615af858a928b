namespace Obneza.Common
{
    /// <summary>
    /// The paper a slip is printed on: 58, 76 or 120 mm rolls, or A4.
    /// </summary>
    public enum EnumPrintPaperSize
    {
        PAPER58,
        PAPER76,
        PAPER120,
        PAPERA4
    }
}
