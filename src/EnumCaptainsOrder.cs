namespace Obneza.Meal
{
    /// <summary>
    /// L赠送   F反送
    /// </summary>
    public enum EnumCaptainsOrder
    {
        L,
        F
    }
}
