namespace Obneza.Common
{
    /// <summary>
    /// The place of this installation in a chain (HsHotelEnvironment.ChainType).
    /// </summary>
    public enum EnumChainType
    {
        UnDefined,
        连锁公司
    }
}
