namespace Obneza.Meal
{
    /// <summary>
    /// The handheld ordering device in use (MealEnvironment.OrderFoodControls).
    /// </summary>
    public enum EnumOrderFoodControls
    {
        None,
        YBSPad
    }
}
