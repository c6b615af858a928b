namespace Obneza.Common
{
    /// <summary>
    /// Values shared across the program while it runs.
    /// </summary>
    public static class StaticResourceClass
    {
        /// <summary>
        /// The table (number and name) of the table card read last (TerminalEmployee.GetDiningTableCard).
        /// </summary>
        public static string LianXinTableNum;

        public static string LianXinTableName;
    }
}
