/*
 * Declares an empty class with no members or behaviour.
 */
namespace Obneza.Meal
{
    public class SuitDetailsInfo
    {
    }
}
