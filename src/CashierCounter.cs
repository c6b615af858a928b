/*
 * Forwards cashier counter queries and updates to the ICashierCounter data object held in a field.
 * Two methods add their own logic: GetDiningAreas falls back to the full dining area list when a
 * counter has none, and GetCashierCounter tries several identifiers in turn and logs its progress.
 */
using System;

using Obneza.HsHotelDAL;
using Obneza.Common;
using Obneza.Generic;
using Obneza.HsHotelDAL.MealDAL;


namespace Obneza.Meal
{
    public class CashierCounter
    {
        /// <summary>
        /// Each CashierCounter instance creates its own data object, and every method in this class
        /// goes through it.
        /// </summary>
        private ICashierCounter iCounter = new DBCashierCounter();

        /// <summary>
        /// CurrentValue is passed by ref, so the data layer can both read and replace it.
        /// </summary>
        public bool GetCurrentNo(ref string CurrentValue,out string ErrorMsg)
        {
            return iCounter.GetCurrentNo(ref CurrentValue, out ErrorMsg);
        }

        public AreasManageDataSet.CashierCountersDataTable GetCashierCounters()
        {
            return iCounter.GetCashierCounters();
        }

        public int Update(AreasManageDataSet.CashierCountersRow cashierCounter)
        {
            return iCounter.Update(cashierCounter);
        }


        public AreasManageDataSet.DiningAreasDataTable GetDiningAreas(AreasManageDataSet.CashierCountersRow cashierCounter)
        {
            AreasManageDataSet.DiningAreasDataTable diningAreatable = iCounter.GetDiningAreas(cashierCounter);
            // A null or empty table is replaced by every dining area from DiningArea, so callers
            // never get an empty set here.
            if (diningAreatable == null || diningAreatable.Count == 0)
            {
                return new DiningArea().GetDiningAreas();
            }
            return diningAreatable; 
        }

        /// <summary>
        /// Unlike GetDiningAreas, the data layer's result is returned as is, which may be null or
        /// empty.
        /// </summary>
        public AreasManageDataSet.DiningAreasDataTable GetRealDiningAreas(AreasManageDataSet.CashierCountersRow cashierCounter)
        {
            return iCounter.GetDiningAreas(cashierCounter);
        }


        public AreasManageDataSet.CashierCountersRow GetCashierCounter(string[] counterIP)
        {
            foreach (string theM in counterIP)
            {
                RunTimeLogs.RunLog("CashierCounter", "CashierCounter",theM);
            }
            AreasManageDataSet.CashierCountersRow theCashierCounter = null;
            // Array order sets priority. If only the second of two entries matches, the first
            // lookup returns null, the loop goes on, and the second row is returned.
            for (int i = 0; i < counterIP.Length; i++)
            {
                RunTimeLogs.RunLog("CashierCounter", "CashierCounter", counterIP[i]);
                theCashierCounter = iCounter.GetCashierCounter(counterIP[i]);
                if (theCashierCounter != null)
                {
                    RunTimeLogs.RunLog("CashierCounter", "CashierCounter", counterIP[i] + "获取到收银台" + theCashierCounter.CashierCounterName);
                    break;
                }
            }
            // This is null when the array is empty or no entry matches.
            return theCashierCounter;
        }


        public AreasManageDataSet.CashierCountersRow GetCashierCounterById(Guid CashierCounterId)
        {
            return iCounter.GetCashierCounterById(CashierCounterId);
        }

        public int DeleteCashierCounterById(Guid CashierCounterId)
        {
            return iCounter.DeleteCashierCounterById(CashierCounterId);
        }


        public AreasManageDataSet.CashierCountersDataTable GetCashierCountersByMRegionId(Guid manageRegionId)
        {
            return iCounter.GetCashierCountersByMRegionId(manageRegionId);
        }
    }
}
