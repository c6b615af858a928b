namespace Obneza.Meal
{
    /// <summary>
    /// The state of a mobile payment (Meal_AliPayLogs.Status).
    /// </summary>
    public enum EnumAliPayStatus
    {
        已付款 = 100
    }
}
