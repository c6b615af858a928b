namespace Obneza.Meal
{
    /// <summary>
    /// The price an ordered dish takes (Meal_OrderFoods.ApplicablePriceSpec): the ordinary one, the
    /// value every new order line is given.
    /// </summary>
    public enum EnumApplicablePriceSpec : byte
    {
        Normal = 1
    }
}
