using System.ComponentModel;

namespace Obneza.Meal
{
    /// <summary>
    /// A reservation's status (ReservedOrders.Status). The code names some statuses in several
    /// ways; the names of one status share its value. A cancelled order's tables do not block
    /// another reservation (ReservedOrder.SaveReservedOrders tests it as 1).
    /// </summary>
    public enum EnumReservedStatus
    {
        [Description("已取消")]
        Cancel = 1,
        [Description("已取消")]
        已取消 = Cancel,

        [Description("预订")]
        Booked = 2,
        [Description("预订")]
        预订 = Booked,

        [Description("已确认")]
        Confirmed = 4,

        [Description("订台人")]
        TheBooker = 8,

        [Description("已入座")]
        Completed = 16,
        [Description("已入座")]
        OPEN = Completed,
        [Description("已入座")]
        Done = Completed,
        [Description("已入座")]
        已入座 = Completed,

        [Description("非预订")]
        NonReservation = 64
    }
}
