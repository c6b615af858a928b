namespace Obneza.Common
{
    /// <summary>
    /// The edition of the product (HsHotelEnvironment.ProductionType).
    /// </summary>
    public enum EnumProductionType
    {
        Meal,
        Fastfood,
        House,
        App,
        Dining,
        Clubhouse
    }
}
