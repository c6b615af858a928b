namespace Obneza.Meal
{
    /// <summary>
    /// The running program's state that its hosts set (the handheld terminal's card payment).
    /// </summary>
    public static class EnvironmentClass
    {
        /// <summary>
        /// True while the handheld terminal pays a loaded bill with a member card.
        /// </summary>
        public static bool IsPdaClubCardPay { get; set; }
    }
}
