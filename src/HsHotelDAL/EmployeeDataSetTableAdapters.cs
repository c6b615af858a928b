/*
 * Reads and writes employees, their extension rows, departments, department types, report
 * departments and fingerprints through the shared base adapter. EmployeesTableAdapter is split
 * over two partial declarations in this file. Reads are parameterized selects returning typed
 * tables, empty when nothing matches; DepartmentsTableAdapter writes back only changed departments
 * and deletes single departments by Id.
 */
namespace Obneza.HsHotelDAL.EmployeeDataSetTableAdapters
{
    public partial class EmployeesTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The employee whose staff card (EmployeesExpand.EmployeeCardNo) has that number.
        /// </summary>
        public EmployeeDataSet.EmployeesDataTable GetDataByCardNo(string cardNo)
        {
            // The extension row shares the employee's Id; only the Employees columns are returned,
            // and a card number with no extension row gives an empty table.
            return GetData<EmployeeDataSet.EmployeesDataTable>("select e.* from dbo.Employees e join dbo.EmployeesExpand x on x.Id = e.Id where x.EmployeeCardNo = @p0", cardNo);
        }

        public EmployeeDataSet.EmployeesDataTable GetDataById(System.Guid id)
        {
            return GetData<EmployeeDataSet.EmployeesDataTable>("select * from dbo.Employees where Id = @p0", id);
        }

        public EmployeeDataSet.EmployeesDataTable GetDataByEmployeeNo(string employeeNo)
        {
            return GetData<EmployeeDataSet.EmployeesDataTable>("select * from dbo.Employees where EmployeeNo = @p0", employeeNo);
        }

        public EmployeeDataSet.EmployeesDataTable GetDataByIdAndPassword(System.Guid id, string password)
        {
            // Both the Id and the password must match the stored values, so an empty table means
            // either one is wrong.
            return GetData<EmployeeDataSet.EmployeesDataTable>("select * from dbo.Employees where Id = @p0 and Password = @p1", id, password);
        }

        public int UpdatePassword(string password, System.Guid id)
        {
            // The password comes first and the id second; returns the rows changed.
            return Execute("update dbo.Employees set Password = @p0 where Id = @p1", password, id);
        }
    }

    public class EmployeesExpandTableAdapter : TableAdapterBase
    {
        public EmployeeDataSet.EmployeesExpandDataTable GetData()
        {
            return GetData<EmployeeDataSet.EmployeesExpandDataTable>("select * from dbo.EmployeesExpand");
        }
    }
}

namespace Obneza.HsHotelDAL.EmployeeDataSetTableAdapters
{
    public partial class EmployeesTableAdapter
    {
        public EmployeeDataSet.EmployeesDataTable GetData(bool isContainInActive)
        {
            // True returns every employee, false only those not IsInActive; only these four
            // columns are read.
            return GetData<EmployeeDataSet.EmployeesDataTable>("select Id, EmployeeNo, EmployeeName, Password from dbo.Employees where @p0 or not IsInActive order by EmployeeNo", isContainInActive);
        }
    }

    public class DepartmentsTableAdapter : TableAdapterBase
    {
        public EmployeeDataSet.DepartmentsDataTable GetDataByBusinessType(string businessType)
        {
            return GetData<EmployeeDataSet.DepartmentsDataTable>("select Id, DepartmentNo, DepartmentName, Spell, DepartmentTypeId, IsKitchen, IsBar "
                + "from dbo.Departments where BusinessType = @p0 order by DepartmentNo", businessType);
        }

        /// <summary>
        /// Writes the changed rows back (departments are added and removed elsewhere).
        /// </summary>
        public int Update(EmployeeDataSet.DepartmentsDataTable table)
        {
            int count = 0;
            foreach (EmployeeDataSet.DepartmentsRow row in table)
            {
                // Only Modified rows are written; their current values go out and Id picks the
                // database row.
                if (row.RowState == System.Data.DataRowState.Modified)
                {
                    // A DBNull DepartmentTypeId is sent as null.
                    count += Execute("update dbo.Departments set DepartmentNo = @p0, DepartmentName = @p1, Spell = @p2, DepartmentTypeId = @p3, IsKitchen = @p4, IsBar = @p5 where Id = @p6",
                        row.DepartmentNo, row.DepartmentName, row.Spell, row.IsDepartmentTypeIdNull() ? (object)null : row.DepartmentTypeId, row.IsKitchen, row.IsBar, row.Id);
                }
            }
            // AcceptChanges marks every row Unchanged, so Added rows become Unchanged without
            // being written and Deleted rows are removed from the table.
            table.AcceptChanges();
            // count sums the rows each update changed.
            return count;
        }

        public int DeleteById(System.Guid id)
        {
            return Execute("delete from dbo.Departments where Id = @p0", id);
        }
    }

    public class DepartmentTypesTableAdapter : TableAdapterBase
    {
        public EmployeeDataSet.DepartmentTypesDataTable GetData()
        {
            // Department types come back ordered by name.
            return GetData<EmployeeDataSet.DepartmentTypesDataTable>("select * from dbo.DepartmentTypes order by DepartmentTypeName");
        }
    }

    public class Departments4ReportTableAdapter : TableAdapterBase
    {
        public EmployeeDataSet.Departments4ReportDataTable GetDataByModuleCode(string moduleCode)
        {
            // Report departments are read from the V_Departments4Report view for one module, in
            // department-number order.
            return GetData<EmployeeDataSet.Departments4ReportDataTable>("select * from dbo.V_Departments4Report where ModuleCode = @p0 order by DepartmentNo", moduleCode);
        }
    }

    public class FingerPrintTableAdapter : TableAdapterBase
    {
        public EmployeeDataSet.FingerPrintDataTable GetData()
        {
            // The inner join returns only fingerprints whose EmployeeId matches an employee, each
            // with that employee's number and name.
            return GetData<EmployeeDataSet.FingerPrintDataTable>("select f.FigerPrintId, e.EmployeeNo, e.EmployeeName, f.FingerPrintTempOne, f.FingerPrintTempTwo, f.FingerPrintTempThree "
                + "from dbo.FingerPrint f join dbo.Employees e on e.Id = f.EmployeeId");
        }
    }
}
