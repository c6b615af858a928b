namespace Obneza.Meal
{
    /// <summary>
    /// The status of a reserved table's reservation (V_ReservedDiningTables.Status, the values of
    /// EnumReservedStatus).
    /// </summary>
    public enum EnumReservedDiningTableStatus
    {
        Cancel = 1
    }
}
