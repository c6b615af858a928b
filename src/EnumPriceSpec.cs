namespace Obneza.Meal
{
    /// <summary>
    /// A dish's price level (ApplicablePriceSpec): 1 is its Price, 2 to 4 its Price2 to Price4.
    /// </summary>
    public enum EnumPriceSpec
    {
        Price1 = 1
    }
}
