namespace Obneza.Meal
{
    /// <summary>
    /// How a cooking method is charged (ProductionMethods.IncreaseTypes): not at all, its
    /// charge per portion, or a percentage of the dish's price.
    /// </summary>
    public enum ProcessCalcMethod
    {
        不加 = 0,
        按量 = 1,
        按比例 = 2
    }

    /// <summary>
    /// The same charge kinds under the names the cooking-method buttons use.
    /// </summary>
    public enum EnumIncreaseTypes
    {
        按量加价 = 1,
        按比例加价 = 2
    }
}
