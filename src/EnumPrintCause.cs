namespace Obneza.Meal
{
    /// <summary>
    /// 打印原因
    /// </summary>
    public enum EnumPrintCause
    {
        /// <summary>
        /// 下单打印
        /// </summary>
        OrderFood = 0,
        /// <summary>
        /// 催单打印
        /// </summary>
        HurryFood = 1,
        /// <summary>
        /// 退单打印
        /// </summary>
        ReturnFood = 2,
        /// <summary>
        /// 换桌打印
        /// </summary>
        ChangedTable=3,
        /// <summary>
        /// 重打
        /// </summary>
        Reprint=4,
        /// <summary>
        /// 改单重定向打印
        /// </summary>
        RedirectPrint=5,
        /// <summary>
        /// 上菜
        /// </summary>
        ServingFood=6,
        /// <summary>
        /// 打包出品
        /// </summary>
        TakeAwayPlat =7
    }
}
