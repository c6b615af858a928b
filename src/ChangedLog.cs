/*
 * Gets the largest id for a key by forwarding the call to an IChangedLogs store that each instance
 * creates.
 */
using Obneza.Generic;
using Obneza.Meal.iDAL;
using Obneza.Meal.DALFactory;

namespace Obneza.Meal
{
    public class ChangedLog
    {
        private IChangedLogs iChangedlog = new DBChangedLogs();
        public int? MaxId(string Key)
        {
            // Passes the store's nullable result through unchanged, so a null result is not
            // replaced by a default.
            return iChangedlog.GetMaxId(Key);
        }
    }
}
