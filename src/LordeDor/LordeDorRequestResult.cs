namespace Obneza.Meal.LordeDor
{
    /// <summary>
    /// Holds the outcome of a request to the LordeDor service; each field is kept as text.
    /// </summary>
    public class LordeDorRequestResult
    {
        public string returnValue { get; set; }
        public string Error { get; set; }
        public string ErrCode { get; set; }
    }
}
