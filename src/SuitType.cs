namespace Obneza.Meal
{
    /// <summary>
    /// A set meal ordered as one (Single) or per guest.
    /// </summary>
    public enum SuitType
    {
        Single = 0,
        PerGuest = 1
    }
}
