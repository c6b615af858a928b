namespace Obneza.Common
{
    /// <summary>
    /// How dish data changed here is sent to the chain's server (HsHotelEnvironment.IsFoodManage).
    /// </summary>
    public enum EnumFoodsManage
    {
        /// <summary>Not sent.</summary>
        NONE,
        /// <summary>Logged for upload as soon as it is saved.</summary>
        IMMEDIATELY,
        /// <summary>Sent with the scheduled balance update.</summary>
        SCHEDULED
    }
}
