namespace Obneza.Common
{
    /// <summary>
    /// The operation log of the hotel layer; UploadCRMForYDL holds one and writes nothing to it.
    /// </summary>
    public class OperateLog
    {
        /// <summary>
        /// Writes one entry: the module, what was done (its tag) and the text, with the
        /// operator and this computer.
        /// </summary>
        public void Log(string operateModule, string tag, string description)
        {
            new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.OperateLogsTableAdapter().Insert(operateModule,
                HsHotelEnvironment.CurrentOperator == null ? string.Empty : HsHotelEnvironment.CurrentOperator.EmployeeNo,
                HsHotelEnvironment.ClientComputerName, HsHotelEnvironment.ClientIp, tag, description);
        }
    }
}
