/*
 * Contract that looks up an int? by a string key, so callers must handle null.
 */
namespace Obneza.Meal.iDAL
{
    public interface IChangedLogs
    {
        int? GetMaxId(string key);
    }
}
