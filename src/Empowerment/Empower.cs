using System;
using System.Collections.Generic;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.EmpowermentDataSetTableAdapters;

namespace Obneza.Empowerment
{
    /// <summary>
    /// The employees' permissions: the actions each holds, and the dish types each may give away.
    /// </summary>
    public class Empower
    {
        public EmpowermentDataSet.ActionsDataTable GetActions()
        {
            return new ActionsTableAdapter().GetData();
        }

        public EmpowermentDataSet.ActionsDataTable GetActions(string employeeNo)
        {
            return new ActionsTableAdapter().GetDataByEmployeeNo(employeeNo);
        }

        /// <summary>
        /// The action of the control name if the employee holds it (with the employee's Comment,
        /// such as a limit); null otherwise.
        /// </summary>
        public EmpowermentDataSet.ActionsRow GetActionsByEmployeeId(Guid employeeId, string controlName)
        {
            EmpowermentDataSet.ActionsDataTable table = new ActionsTableAdapter().GetDataByEmployeeIdAndControlName(employeeId, controlName);
            return table.Count == 0 ? null : table[0];
        }

        /// <summary>
        /// The employee's actions of the module become those given.
        /// </summary>
        public void UpdateActions(string employeeNo, string operateModule, List<EmpowermentDataSet.ActionsRow> actions)
        {
            new ActionsTableAdapter().UpdateEmployeeActions(employeeNo, operateModule, actions);
        }

        /// <summary>
        /// Drops the actions of these control names from the table.
        /// </summary>
        public void GetActRemoveThese(ref EmpowermentDataSet.ActionsDataTable dt, params string[] controlNames)
        {
            foreach (string controlName in controlNames)
            {
                foreach (EmpowermentDataSet.ActionsRow row in dt.Select("ControlName = '" + controlName.Replace("'", "''") + "'"))
                {
                    dt.RemoveActionsRow(row);
                }
            }
            dt.AcceptChanges();
        }

        /// <summary>
        /// The dish types every employee may give away.
        /// </summary>
        public EmpowermentDataSet.GiftFoodType4EmployeesDataTable GetAllGiftFoodType()
        {
            return new GiftFoodType4EmployeesTableAdapter().GetData();
        }

        public EmpowermentDataSet.GiftFoodType4EmployeesDataTable GetGiftFoodTypeByEmployeeId(Guid employeeId)
        {
            return new GiftFoodType4EmployeesTableAdapter().GetDataByEmployeeId(employeeId);
        }

        public int DeleteGiftFoodTypeByEmployeeId(Guid employeeId)
        {
            return new GiftFoodType4EmployeesTableAdapter().DeleteByEmployeeId(employeeId);
        }

        public int UpdateGiftFoodType4Employee(EmpowermentDataSet.GiftFoodType4EmployeesDataTable table)
        {
            return new GiftFoodType4EmployeesTableAdapter().Update(table);
        }
    }
}
