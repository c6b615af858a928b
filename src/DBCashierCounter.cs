/*
 * Reads and writes cashier counters and the dining areas assigned to them. Each call goes through
 * a new table adapter, and nothing is kept between calls. A counter can be found by Id, by IP
 * address or by management region, and single-row lookups give null when nothing matches.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface ICashierCounter
    {
        bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg);

        AreasManageDataSet.CashierCountersDataTable GetCashierCounters();

        int Update(AreasManageDataSet.CashierCountersRow cashierCounter);

        AreasManageDataSet.DiningAreasDataTable GetDiningAreas(AreasManageDataSet.CashierCountersRow cashierCounter);

        AreasManageDataSet.CashierCountersRow GetCashierCounter(string counterIP);

        AreasManageDataSet.CashierCountersRow GetCashierCounterById(Guid CashierCounterId);

        int DeleteCashierCounterById(Guid CashierCounterId);

        AreasManageDataSet.CashierCountersDataTable GetCashierCountersByMRegionId(Guid manageRegionId);
    }

    public class DBCashierCounter : ICashierCounter
    {
        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            // ErrorMsg is always empty and the result is always true, so adapter errors surface
            // only as exceptions.
            ErrorMsg = string.Empty;
            // The adapter derives the next counter number from the value passed in, and that
            // number replaces CurrentValue.
            CurrentValue = new CashierCountersTableAdapter().GetNextNo(CurrentValue);
            return true;
        }

        public AreasManageDataSet.CashierCountersDataTable GetCashierCounters()
        {
            return new CashierCountersTableAdapter().GetData();
        }

        public int Update(AreasManageDataSet.CashierCountersRow cashierCounter)
        {
            // The row's whole owning table is handed to the adapter, so every pending change in
            // that table is written, not just this one counter.
            return new CashierCountersTableAdapter().Update((AreasManageDataSet.CashierCountersDataTable)cashierCounter.Table);
        }

        /// <summary>
        /// The areas assigned to the counter; none assigned gives an empty table.
        /// </summary>
        public AreasManageDataSet.DiningAreasDataTable GetDiningAreas(AreasManageDataSet.CashierCountersRow cashierCounter)
        {
            // Only the counter's Id is taken from the row; its other columns play no part.
            return new DiningAreasTableAdapter().GetDataByCashierCounterId(cashierCounter.Id);
        }

        public AreasManageDataSet.CashierCountersRow GetCashierCounter(string counterIP)
        {
            AreasManageDataSet.CashierCountersDataTable table = new CashierCountersTableAdapter().GetDataByIPAddress(counterIP);
            // Lookup by the machine's IP address string. If two counters share an address only the
            // first returned row is used, and no match gives null.
            return table.Count == 0 ? null : table[0];
        }

        public AreasManageDataSet.CashierCountersRow GetCashierCounterById(Guid CashierCounterId)
        {
            AreasManageDataSet.CashierCountersDataTable table = new CashierCountersTableAdapter().GetDataById(CashierCounterId);
            return table.Count == 0 ? null : table[0];
        }

        public int DeleteCashierCounterById(Guid CashierCounterId)
        {
            // Returns the number of deleted rows, which is 0 when the Id is unknown.
            return new CashierCountersTableAdapter().DeleteById(CashierCounterId);
        }

        public AreasManageDataSet.CashierCountersDataTable GetCashierCountersByMRegionId(Guid manageRegionId)
        {
            // Gives every counter of one management region, or an empty table.
            return new CashierCountersTableAdapter().GetDataByManageRegionId(manageRegionId);
        }
    }
}
