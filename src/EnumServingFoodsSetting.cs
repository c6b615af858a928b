namespace Obneza.Meal
{
    /// <summary>
    /// The serving mode as the kitchen reads it (the same values as EnumServingSetting):
    /// on call (叫起), by dish type, at once (即起).
    /// </summary>
    public enum EnumServingFoodsSetting
    {
        Order = 0,
        Sort = 1,
        Do = 2
    }
}
