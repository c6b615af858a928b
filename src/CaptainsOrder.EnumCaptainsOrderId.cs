namespace Obneza.Meal
{
    public partial class CaptainsOrder
    {
        /// <summary>
        /// Slip types known by their number (CaptainsOrders.CaptainsOrderNo, two digits): the
        /// set-meal slip is "06", the one hidden from the ordinary slip lists.
        /// </summary>
        public enum EnumCaptainsOrderId
        {
            INCLUSION = 6
        }
    }
}
