namespace Obneza.Meal
{
    /// <summary>
    /// The payment groups of the HL sales file: cash, domestic card, foreign card and other.
    /// </summary>
    public enum EnumBellezaPayMethod
    {
        CASH,
        CHINA,
        NOCHINA,
        OTHER
    }
}
