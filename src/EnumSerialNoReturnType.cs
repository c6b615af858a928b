namespace Obneza.Meal
{
    /// <summary>
    /// When the slip serial numbers start again: each day or each hour.
    /// </summary>
    public enum EnumSerialNoReturnType
    {
        Date,
        Hour
    }
}
