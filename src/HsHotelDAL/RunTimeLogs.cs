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
        /// The same, from the checkout's timing lines; isError marks a line about a failure.
        /// </summary>
        public static void RunTimeLog(string filesuffix, string functionName, string mComment, bool isError)
        {
            RunLog(filesuffix, functionName, (isError ? "错误：" : string.Empty) + mComment);
        }
    }
}
