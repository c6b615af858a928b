namespace Obneza.HsHotelDAL
{
    /// <summary>
    /// The run log under the data layer's name: the same log as CheckRuntimesLog.
    /// </summary>
    public static class RunTimeLogs
    {
        public static void RunLog(string filesuffix, string functionName, string mComment)
        {
            Obneza.Meal.CheckRuntimesLog.RunLog(filesuffix, functionName, mComment);
        }

        /// <summary>
        /// The timing log (CheckRuntimesLog.RunTimeLog) of a step of the function.
        /// </summary>
        public static void RunTimeLog(string filesuffix, string functionName, string mComment, bool isFirst)
        {
            Obneza.Meal.CheckRuntimesLog.RunTimeLog(functionName + "：" + mComment, isFirst);
        }
    }
}
