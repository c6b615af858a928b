using System.ComponentModel;

namespace Obneza.Meal
{
    /// <summary>
    /// A table's status (V_DiningTables.TableStatus), one bit each. The code names each status in
    /// several ways; the names of one status share its value.
    /// </summary>
    public enum EnumDiningTableStatus
    {
        [Description("空闲")]
        Free = 1,
        [Description("空闲")]
        IDLE = Free,
        [Description("空闲")]
        Vacant = Free,
        [Description("空闲")]
        空闲 = Free,

        [Description("就餐")]
        Busy = 2,
        [Description("就餐")]
        OPEN = Busy,
        [Description("就餐")]
        Dining = Busy,
        [Description("就餐")]
        Occupied = Busy,
        [Description("就餐")]
        用餐 = Busy,
        [Description("就餐")]
        已开台 = Busy,

        [Description("预订")]
        Reserved = 4,
        [Description("预订")]
        RESERVATION = Reserved,
        [Description("预订")]
        预订 = Reserved,

        [Description("结账")]
        Settle = 8,
        [Description("结账")]
        Checkout = Settle,
        [Description("结账")]
        未打扫 = Settle,

        [Description("锁台")]
        Locked = 16,

        [Description("全部")]
        All = Free | Busy | Reserved | Settle | Locked
    }
}
