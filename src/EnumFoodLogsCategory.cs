namespace Obneza.Meal
{
    /// <summary>
    /// What a kitchen log entry records (KitchenFoodsLogs.FoodLogsCategory, a byte).
    /// </summary>
    public enum EnumFoodLogsCategory : byte
    {
        /// <summary>
        /// 催菜
        /// </summary>
        Hurry = 1,
        /// <summary>
        /// 启菜
        /// </summary>
        Serving = 2
    }
}
