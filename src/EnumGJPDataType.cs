namespace Obneza.Meal
{
    /// <summary>
    /// The item groups mapped to the accounting package's accounts: 1 income and payments, 2
    /// stock and cost, 3 club cards.
    /// </summary>
    public enum EnumGJPDataType
    {
        BusinessData = 1,
        StockAndCost = 2,
        ClubCard = 3
    }

    /// <summary>
    /// The detail groups mapped to the package's accounts: 0 trading partners (customers), 1
    /// material classes, 2 departments (kitchens), 3 suppliers.
    /// </summary>
    public enum EnumGJPDetailTypecs
    {
        CustomerType = 0,
        ClassType = 1,
        DepartmentType = 2,
        SupplierType = 3
    }
}
