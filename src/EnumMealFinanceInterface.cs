namespace Obneza.Meal
{
    /// <summary>
    /// The accounting package the financial data go to (MealEnvironment.MealFinanceInterface).
    /// </summary>
    public enum EnumMealFinanceInterface
    {
        None,
        管家婆接口
    }
}
