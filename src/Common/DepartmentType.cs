/*
 * Returns every department type in one table, without any filter.
 */
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.EmployeeDataSetTableAdapters;

namespace Obneza.Common
{
    public class DepartmentType
    {
        public EmployeeDataSet.DepartmentTypesDataTable GetDepartmentTypes()
        {
            return new DepartmentTypesTableAdapter().GetData();
        }
    }
}
