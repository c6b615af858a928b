/*
 * Manages which actions each employee holds, kept as EmployeeActions rows of EmployeeNo and
 * ActionId with an optional Comment, plus the gift food types allowed per employee. The action
 * reads all return the same column set, so one ActionsDataTable shape serves both the full list
 * and an employee's grants. UpdateEmployeeActions replaces one module's grants inside a
 * transaction, while SetEmployeeAction grants or withdraws a single control's action with one
 * statement.
 */
using System;
using System.Collections.Generic;
using Npgsql;

namespace Obneza.HsHotelDAL.EmpowermentDataSetTableAdapters
{
    public class ActionsTableAdapter : TableAdapterBase
    {
        public EmpowermentDataSet.ActionsDataTable GetData()
        {
            // null as Comment keeps the Comment column present, so the shape matches the employee
            // queries.
            return GetData<EmpowermentDataSet.ActionsDataTable>("select Id, ActionName, ControlName, OperateModule, PriorLevelId, null as Comment from dbo.Actions order by ControlName");
        }

        /// <summary>
        /// The actions the employee holds, each with the employee's own Comment.
        /// </summary>
        public EmpowermentDataSet.ActionsDataTable GetDataByEmployeeNo(string employeeNo)
        {
            return GetData<EmpowermentDataSet.ActionsDataTable>("select a.Id, a.ActionName, a.ControlName, a.OperateModule, a.PriorLevelId, e.Comment "
                + "from dbo.Actions a join dbo.EmployeeActions e on e.ActionId = a.Id where e.EmployeeNo = @p0 order by a.ControlName", employeeNo);
        }

        public EmpowermentDataSet.ActionsDataTable GetDataByEmployeeIdAndControlName(Guid employeeId, string controlName)
        {
            // Employees is joined to turn the Id into the EmployeeNo that the link rows use; an
            // empty table means that action is not granted.
            return GetData<EmpowermentDataSet.ActionsDataTable>("select a.Id, a.ActionName, a.ControlName, a.OperateModule, a.PriorLevelId, e.Comment "
                + "from dbo.Actions a join dbo.EmployeeActions e on e.ActionId = a.Id join dbo.Employees p on p.EmployeeNo = e.EmployeeNo "
                + "where p.Id = @p0 and a.ControlName = @p1", employeeId, controlName);
        }

        /// <summary>
        /// Replaces the employee's actions of the module by the rows given (their Comment kept), in
        /// one transaction.
        /// </summary>
        public void UpdateEmployeeActions(string employeeNo, string operateModule, List<EmpowermentDataSet.ActionsRow> actions)
        {
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // Only links to actions of this module are deleted; grants in other modules stay.
                NpgsqlCommand delete = CreateCommand(connection, "delete from dbo.EmployeeActions where EmployeeNo = @p0 "
                    + "and ActionId in (select Id from dbo.Actions where OperateModule = @p1)", new object[] { employeeNo, operateModule });
                // The command is enlisted in the transaction before it runs.
                delete.Transaction = transaction;
                delete.ExecuteNonQuery();
                foreach (EmpowermentDataSet.ActionsRow action in actions)
                {
                    // on conflict do nothing lets a repeated row in the list pass without failing;
                    // the insert does not check the action's module.
                    NpgsqlCommand insert = CreateCommand(connection, "insert into dbo.EmployeeActions (EmployeeNo, ActionId, Comment) values (@p0, @p1, @p2) on conflict do nothing",
                        new object[] { employeeNo, action.Id, action.IsCommentNull() ? null : action.Comment });
                    insert.Transaction = transaction;
                    insert.ExecuteNonQuery();
                }
                // The deletes and inserts become visible together at Commit.
                transaction.Commit();
            }
        }

        /// <summary>
        /// Grants (or withdraws) the employee the action of this control name; the rows changed.
        /// </summary>
        public int SetEmployeeAction(string employeeNo, string controlName, bool isGranted)
        {
            if (isGranted)
            {
                // Links every action with that control name; the count is 0 when no such action
                // exists or the grant is already there.
                return Execute("insert into dbo.EmployeeActions (EmployeeNo, ActionId) select @p0, Id from dbo.Actions where ControlName = @p1 on conflict do nothing", employeeNo, controlName);
            }
            // Returns the links removed, 0 when the employee did not hold the action.
            return Execute("delete from dbo.EmployeeActions where EmployeeNo = @p0 and ActionId in (select Id from dbo.Actions where ControlName = @p1)", employeeNo, controlName);
        }
    }

    public class GiftFoodType4EmployeesTableAdapter : TableAdapterBase
    {
        public EmpowermentDataSet.GiftFoodType4EmployeesDataTable GetData()
        {
            return GetData<EmpowermentDataSet.GiftFoodType4EmployeesDataTable>("select * from dbo.GiftFoodType4Employees");
        }

        public EmpowermentDataSet.GiftFoodType4EmployeesDataTable GetDataByEmployeeId(Guid employeeId)
        {
            return GetData<EmpowermentDataSet.GiftFoodType4EmployeesDataTable>("select * from dbo.GiftFoodType4Employees where EmployeeId = @p0", employeeId);
        }

        public int DeleteByEmployeeId(Guid employeeId)
        {
            return Execute("delete from dbo.GiftFoodType4Employees where EmployeeId = @p0", employeeId);
        }

        public int Update(EmpowermentDataSet.GiftFoodType4EmployeesDataTable table)
        {
            return Update(table, "GiftFoodType4Employees");
        }
    }
}
