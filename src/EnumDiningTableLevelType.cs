using System.ComponentModel;

namespace Obneza.Meal
{
    /// <summary>
    /// A table's kind (V_DiningTables.LevelType): hall table or private room.
    /// </summary>
    public enum EnumDiningTableLevelType
    {
        [Description("大厅")]
        大厅 = 0,
        [Description("包间")]
        VIP房 = 1
    }
}
