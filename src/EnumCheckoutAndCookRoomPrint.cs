namespace Obneza.Meal
{
    /// <summary>
    /// What a checkout prints: nothing, or also the kitchen slips of dishes not yet submitted.
    /// </summary>
    public enum EnumCheckoutAndCookRoomPrint
    {
        checkoutAndCookRoomPrintOff = 0,
        PrintCookRoom = 1
    }
}
