namespace Obneza.Meal
{
    /// <summary>
    /// The kind of a notice slip (AdviceNotePrintList.AdviceNoteStyle).
    /// </summary>
    public enum EnumAdviceNoteType
    {
        /// <summary>
        /// 转台
        /// </summary>
        ExchangeTable = 1,
        /// <summary>
        /// 催菜
        /// </summary>
        ExpediteFood = 2,
        /// <summary>
        /// 退套餐
        /// </summary>
        ReturnAllSuits = 3,
        /// <summary>
        /// 启菜
        /// </summary>
        ServingFood = 4
    }
}
