namespace Obneza.Meal
{
    /// <summary>
    /// The mall interface in use (MealEnvironment.MealInterface).
    /// </summary>
    public enum EnumMealOtherInterface
    {
        None,
        华铃接口,
        信迪接口,
        昌特接口,
        重庆点评接口,
        罗斯福接口,
        中慧接口,
        珠海微网会接口
    }
}
