namespace Obneza.Meal
{
    /// <summary>
    /// Values are fixed from 0 to 4 with uint storage. Do not renumber them, because code that
    /// reads or stores the number depends on it.
    /// </summary>
    public enum PoleDisplayType : uint
    {
        /// <summary>
        /// 灭
        /// </summary>
        Dark = 0,
        /// <summary>
        /// 单价
        /// </summary>
        Price = 1,
        /// <summary>
        /// 合计
        /// </summary>
        Total = 2,
        /// <summary>
        /// 收款
        /// </summary>
        Payment = 3,
        /// <summary>
        /// 找零
        /// </summary>
        Change = 4
    }
}
