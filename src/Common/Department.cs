/*
 * The base class answers the module-specific lists (GetDepartments, GetBarsOrKitchens, GetKichens,
 * GetBars) with empty tables, so they return rows only when a subclass overrides them. Module
 * lists, report views, deletes and saves go to the database here. The type search calls the
 * virtual GetDvwDepartmentByModuleCode, so overriding that method changes the search too.
 */
using System;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.EmployeeDataSetTableAdapters;

namespace Obneza.Common
{
    /// <summary>
    /// Departments; each business module (MealDepartments, ...) picks its own in a subclass.
    /// </summary>
    public class Department
    {
        public virtual EmployeeDataSet.DepartmentsDataTable GetDepartments()
        {
            // An empty table with the right columns rather than null, so callers can bind it or
            // count it without a null check.
            return new EmployeeDataSet.DepartmentsDataTable();
        }

        public EmployeeDataSet.DepartmentsDataTable GetModuleDeparments(EnumDepartmentBusinessType businessType)
        {
            // The enum name itself, for example "MealDepartments", is the BusinessType value
            // matched.
            return new DepartmentsTableAdapter().GetDataByBusinessType(businessType.ToString());
        }

        public virtual EmployeeDataSet.DepartmentsDataTable GetBarsOrKitchens()
        {
            return new EmployeeDataSet.DepartmentsDataTable();
        }

        public virtual EmployeeDataSet.DepartmentsDataTable GetKichens()
        {
            return new EmployeeDataSet.DepartmentsDataTable();
        }

        public virtual EmployeeDataSet.DepartmentsDataTable GetBars()
        {
            return new EmployeeDataSet.DepartmentsDataTable();
        }

        public virtual EmployeeDataSet.Departments4ReportDataTable GetDvwDepartmentByModuleCode(string strModuleCode)
        {
            return new Departments4ReportTableAdapter().GetDataByModuleCode(strModuleCode);
        }

        /// <summary>
        /// The module's first department of this type; null for none.
        /// </summary>
        public virtual EmployeeDataSet.Departments4ReportRow GetRowDepartmentByModuleCodeATypeId(Guid typeId, string strModuleCode)
        {
            foreach (EmployeeDataSet.Departments4ReportRow row in GetDvwDepartmentByModuleCode(strModuleCode))
            {
                // Rows with no department type are skipped; when several rows match, the first in
                // the table's order wins.
                if (!row.IsDepartmentTypeIdNull() && row.DepartmentTypeId == typeId)
                {
                    return row;
                }
            }
            return null;
        }

        public virtual int DeleteRowDataByDepartId(Guid departId)
        {
            return new DepartmentsTableAdapter().DeleteById(departId);
        }

        public int Update(EmployeeDataSet.DepartmentsDataTable table)
        {
            // Saves every pending change in the table, not just one row.
            return new DepartmentsTableAdapter().Update(table);
        }
    }
}
