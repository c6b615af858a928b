namespace Obneza.Meal
{
    /// <summary>
    /// The log of printing failures (TxtLogs).
    /// </summary>
    public static class PrintErrorsLog
    {
        public static void FunctionErrorslog(string message, string detail)
        {
            TxtLogs.Write("PrintErrors", message + "：" + detail);
        }
    }
}
