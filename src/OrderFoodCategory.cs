namespace Obneza.Meal
{
    /// <summary>
    /// An ordered dish's category (OrderFoodCategory): Z 正常 sold, M 免 given free.
    /// </summary>
    public enum OrderFoodCategory : byte
    {
        Z = 1,
        M = 2
    }

    /// <summary>
    /// Payment methods the code knows by id (PaymentMethods.Id): 1 cash, 2 treat (招待).
    /// </summary>
    public enum PaymentId
    {
        CashId = 1,
        GiveawayId = 2
    }
}
