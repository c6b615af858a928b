namespace Obneza.Meal
{
    /// <summary>
    /// 业务类型枚举
    /// </summary>
    public enum EnumBusinessType
    {
        /// <summary>
        /// 加载菜品资料
        /// </summary>
        Foods,
        /// <summary>
        /// 加载会员卡类型
        /// </summary>
        ClubCardTypes,
        /// <summary>
        /// 保留无法识别的命令ID
        /// </summary>
        ReservedId
    }
}
