/*
 * Pairs an integer status with a message object of any type.
 */
namespace Obneza.Meal
{
    public class RequestResult
    {
        public int status { get; set; }
        public object Msg { get; set; }
    }
}
