namespace Obneza.Production
{
    /// <summary>
    /// The kitchen slips a dish prints on, one for each printer a dish is routed to
    /// (FoodPrintOrderForm.OrderForm).
    /// </summary>
    public enum EnumFoodPrintOrderForm
    {
        /// <summary>
        /// 吧台划单
        /// </summary>
        BarSwipeFood = 1,
        /// <summary>
        /// 厨房划单
        /// </summary>
        KitchenSwipeFood = 2,
        /// <summary>
        /// 厨房出品单
        /// </summary>
        KitchenFoodProduction = 3,
        /// <summary>
        /// 备用
        /// </summary>
        Backup = 4,
        /// <summary>
        /// 其他
        /// </summary>
        Other = 5
    }
}
