using Obneza.HsHotelDAL.MealDAL.ChangedLogsTableAdapters;
using Obneza.Meal.iDAL;

namespace Obneza.Meal.DALFactory
{
    public class DBChangedLogs : IChangedLogs
    {
        /// <summary>
        /// The newest change logged for the business (Foods, ClubCardTypes); null when none is.
        /// </summary>
        public int? GetMaxId(string key)
        {
            return new DataChangedLogsTableAdapter().GetMaxId(key);
        }
    }
}
