using System;

namespace Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSetTableAdapters
{
    public class Meal_TerminalEmployeeTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// Registers the terminal, or binds it afresh, to the employee (none for null).
        /// </summary>
        public int Meal_InsertTerminal(string terminalNo, Guid? employeeId)
        {
            return Execute("insert into dbo.Meal_TerminalEmployee (TerminalNo, EmployeeId) values (@p0, @p1) "
                + "on conflict (TerminalNo) do update set EmployeeId = excluded.EmployeeId", terminalNo, employeeId);
        }

        /// <summary>
        /// The terminal at this address ("IP" or "IP:port"; terminals are kept by the part before the colon).
        /// </summary>
        public TerminalEmployeeDataSet.Meal_TerminalEmployeeDataTable GetDataByPdaIP(string ip)
        {
            return GetData<TerminalEmployeeDataSet.Meal_TerminalEmployeeDataTable>("select * from dbo.Meal_TerminalEmployee where TerminalNo = split_part(@p0, ':', 1)", ip);
        }

        public TerminalEmployeeDataSet.Meal_TerminalEmployeeDataTable GetDataByPdaNo(string terminalNo)
        {
            return GetData<TerminalEmployeeDataSet.Meal_TerminalEmployeeDataTable>("select * from dbo.Meal_TerminalEmployee where TerminalNo = @p0", terminalNo);
        }
    }

    public class View_DiningTableCardsTableAdapter : TableAdapterBase
    {
        public TerminalEmployeeDataSet.View_DiningTableCardsDataTable GetData()
        {
            return GetData<TerminalEmployeeDataSet.View_DiningTableCardsDataTable>("select * from dbo.View_DiningTableCards order by No");
        }

        /// <summary>
        /// The other tables that already carry this card.
        /// </summary>
        public TerminalEmployeeDataSet.View_DiningTableCardsDataTable GetDataByCardNo(string cardNo, Guid tableId)
        {
            return GetData<TerminalEmployeeDataSet.View_DiningTableCardsDataTable>("select * from dbo.View_DiningTableCards where CardNo = @p0 and Id <> @p1", cardNo, tableId);
        }

        public TerminalEmployeeDataSet.View_DiningTableCardsDataTable GetDataByTableCard(string cardNo)
        {
            return GetData<TerminalEmployeeDataSet.View_DiningTableCardsDataTable>("select * from dbo.View_DiningTableCards where CardNo = @p0", cardNo);
        }

        /// <summary>
        /// Removes the card rows left over: blank cards and cards of tables that are gone.
        /// </summary>
        public int DeleteDiningTableCards()
        {
            return Execute("delete from dbo.Meal_DiningTableCards where CardNo = '' or Id not in (select Id from dbo.DiningTables)");
        }
    }

    public class Meal_DiningTableCardsTableAdapter : TableAdapterBase
    {
        public TerminalEmployeeDataSet.Meal_DiningTableCardsDataTable GetData()
        {
            return GetData<TerminalEmployeeDataSet.Meal_DiningTableCardsDataTable>("select * from dbo.Meal_DiningTableCards");
        }

        public TerminalEmployeeDataSet.Meal_DiningTableCardsDataTable GetDataById(Guid id)
        {
            return GetData<TerminalEmployeeDataSet.Meal_DiningTableCardsDataTable>("select * from dbo.Meal_DiningTableCards where Id = @p0", id);
        }

        public int Update(TerminalEmployeeDataSet.Meal_DiningTableCardsDataTable table)
        {
            return Update(table, "Meal_DiningTableCards");
        }

        /// <summary>
        /// Every table's number becomes its card number; the cards set before are dropped.
        /// </summary>
        public int SetDiningTableNoAsTableCard()
        {
            return Execute("delete from dbo.Meal_DiningTableCards; insert into dbo.Meal_DiningTableCards (Id, CardNo, CardPWD) select Id, DiningTableNo, '' from dbo.DiningTables");
        }
    }

    public class Empowerment_ActionsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The employees who hold the action, each with their limit (Comment).
        /// </summary>
        public TerminalEmployeeDataSet.Empowerment_ActionsDataTable GetDataByControlName(string controlName)
        {
            return GetData<TerminalEmployeeDataSet.Empowerment_ActionsDataTable>("select * from dbo.Empowerment_Actions where ControlName = @p0 order by EmployeeNo", controlName);
        }
    }
}
