namespace Obneza.Common
{
    /// <summary>
    /// The payment methods the code names by number (PaymentMethods.Id): cash, signing the bill
    /// to the customer, and the member card.
    /// </summary>
    public enum EnumPaymentMethods
    {
        Cash = 1,
        SignBill = 4,
        ClubCard = 5
    }
}
