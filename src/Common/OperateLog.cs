using Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters;

namespace Obneza.Common
{
    /// <summary>
    /// The operation log (OperateLogs): who did what, in which module, when and where.
    /// UploadCRMForYDL holds one and writes nothing to it.
    /// </summary>
    public class OperateLog
    {
        /// <summary>
        /// A line by the current operator.
        /// </summary>
        public void Log(string module, string operation, string message)
        {
            Log(HsHotelEnvironment.CurrentOperator == null ? string.Empty : HsHotelEnvironment.CurrentOperator.EmployeeNo, module, operation, message);
        }

        public void Log(string employeeNo, string module, string operation, string message)
        {
            new OperateLogsTableAdapter().Insert(module, employeeNo, HsHotelEnvironment.ClientComputerName, HsHotelEnvironment.ClientIp, operation, message);
        }
    }
}
