/*
 * Supplies the restaurant side's view of departments: GetDepartments narrows the base Department
 * list to the meal business type, and every other lookup here starts from that list. The bar,
 * kitchen and combined filters each fetch the list again and copy the matching rows into a new
 * table with the same schema, so callers get a separate table rather than the fetched one. The
 * report and delete members pass straight through to the base class.
 */
using System;
using Obneza.HsHotelDAL;
using Obneza.Common;

namespace Obneza.Meal
{
    /// <summary>
    /// 给公共存取数据使用的参数表重写的类
    /// </summary>
    public class MealDepartments : Department
    {
        /// <summary>
        /// 取得某营业部门（分类经营点与档口）
        /// MealDepartments 营业部门
        /// </summary>
        /// <returns></returns>
        public override EmployeeDataSet.DepartmentsDataTable GetDepartments()
        {
            // Every filter and lookup below calls this, so changing the business type here changes
            // what all of them see.
            return base.GetModuleDeparments(EnumDepartmentBusinessType.MealDepartments);
        }
        public EmployeeDataSet.DepartmentsRow GetADepartment(Guid DepartmentId)
        {
            // Fetches the whole list again on each call and looks up the key there; an id that is
            // not a meal department gives null rather than an exception.
            return this.GetDepartments().FindById(DepartmentId);
        }
        /// <summary>
        /// 取得餐饮营业部门中的经营点与档口
        /// </summary>
        /// <returns></returns>
        public override EmployeeDataSet.DepartmentsDataTable GetBarsOrKitchens()
        {
            EmployeeDataSet.DepartmentsDataTable dtTab = this.GetDepartments();
            // An empty table with the same typed schema that is filled only with the matching
            // rows; if nothing matches, the caller gets an empty table, not null.
            EmployeeDataSet.DepartmentsDataTable dtTmpTab = new EmployeeDataSet.DepartmentsDataTable();

            foreach (EmployeeDataSet.DepartmentsRow row in dtTab)
            {
                // A row flagged as both bar and kitchen is still imported once, since the test is
                // a single or.
                if (row.IsBar || row.IsKitchen)
                {
                    // ImportRow copies the values and row state into the new table, so the
                    // returned rows are not the ones held in dtTab.
                    dtTmpTab.ImportRow(row);
                }
            }
            return dtTmpTab;
        }
        /// <summary>
        /// 取得餐饮营业部门中的档口
        /// </summary>
        /// <returns></returns>
        public override EmployeeDataSet.DepartmentsDataTable GetKichens()
        {
            EmployeeDataSet.DepartmentsDataTable dtTab = this.GetDepartments();
            EmployeeDataSet.DepartmentsDataTable dtTmpTab = new EmployeeDataSet.DepartmentsDataTable();

            foreach (EmployeeDataSet.DepartmentsRow row in dtTab)
            {
                // Uses the same copy pattern as GetBarsOrKitchens but keeps kitchen rows only.
                if (row.IsKitchen)
                {
                    dtTmpTab.ImportRow(row);
                }
            }
            return dtTmpTab;
        }
        /// <summary>
        /// 搜索栏加载时，用到的
        /// </summary>
        /// <returns></returns>
        public override EmployeeDataSet.DepartmentsDataTable GetBars()
        {
            EmployeeDataSet.DepartmentsDataTable dtTab = this.GetDepartments();
            EmployeeDataSet.DepartmentsDataTable dtTmpTab = new EmployeeDataSet.DepartmentsDataTable();

            foreach (EmployeeDataSet.DepartmentsRow row in dtTab)
            {
                // Keeps bar rows only; a department that is both bar and kitchen appears here and
                // also in GetKichens.
                if (row.IsBar)
                {
                    dtTmpTab.ImportRow(row);
                }
            }
            return dtTmpTab;
        }
        /// <summary>
        /// 按moduleCode取得部门报表数据
        /// </summary>
        /// <param name="strModuleCode"></param>
        /// <returns></returns>
        public override EmployeeDataSet.Departments4ReportDataTable GetDvwDepartmentByModuleCode(string strModuleCode)
        {
            // This override adds no meal filter, so the result is whatever the base returns for
            // the module code.
            return base.GetDvwDepartmentByModuleCode(strModuleCode);
        }
        /// <summary>
        /// 按ID与moduleCode取得部门报表数据行
        /// </summary>
        /// <param name="typeId"></param>
        /// <param name="strModuleCode"></param>
        /// <returns></returns>
        public override EmployeeDataSet.Departments4ReportRow GetRowDepartmentByModuleCodeATypeId(Guid typeId, string strModuleCode)
        {
            return base.GetRowDepartmentByModuleCodeATypeId(typeId, strModuleCode);
        }
        public override int DeleteRowDataByDepartId(Guid departId)
        {
            // Passes the id to the base class and returns its result unchanged.
            return base.DeleteRowDataByDepartId(departId);
        }
    }
}
