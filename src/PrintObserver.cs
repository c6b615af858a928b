/*
 * Reports orders that have not been received or not printed, through one shared DBPrintObserver.
 * The two counts pass straight through to it. The two info properties each load the dining table
 * view, add a DiningAreaName column to the fetched rows, and fill that column by matching each
 * row's DiningTableNo against the view. Every property read runs its queries again.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    public class PrintObserver
    {
        /// <summary>
        /// Shared static instance behind all four properties.
        /// </summary>
        static IPrintObserver ipo = new DBPrintObserver();

        public static int NotReceivedCount
        {
            get
            {
                return ipo.GetNotReceivedCount();

            }
        }

        public static int NotPrintCount
        {
            get
            {
                return ipo.GetNotPrintCount();
            }
        }

        public static ProductionDataSet.NotRecInfoDataTable NotReceivedInfo
        {
            get
            {
                DiningTable o = new DiningTable();
                MealBusinessDataSet.V_DiningTablesDataTable mDiningTable = o.GetV_DiningTables();
                ProductionDataSet.NotRecInfoDataTable mNotReceivedInfo = ipo.GetNotRecInfo();
                // The added column is not part of the typed table, so it is read and written by
                // name, as below.
                mNotReceivedInfo.Columns.Add("DiningAreaName", typeof(string));
                for (int i = 0; i < mNotReceivedInfo.Count; i++)
                {
                    ProductionDataSet.NotRecInfoRow drInfo = mNotReceivedInfo[i] as ProductionDataSet.NotRecInfoRow;
                    // Single quotes are doubled so the number fits inside the quoted filter
                    // literal; for example A'1 becomes the filter DiningTableNo = 'A''1'.
                    System.Data.DataRow[] drDiningTable = mDiningTable.Select("DiningTableNo = '" + drInfo.DiningTableNo.Replace("'", "''") + "'");
                    // A table number missing from the view gives an empty array; that row is
                    // left without an area name.
                    if (drDiningTable.Length == 0) continue;
                    // If several view rows share the number, only the first one's area is used.
                    MealBusinessDataSet.V_DiningTablesRow drTable = drDiningTable[0] as MealBusinessDataSet.V_DiningTablesRow;
                    mNotReceivedInfo[i]["DiningAreaName"] = drTable.DiningAreaName;
                }
                return mNotReceivedInfo;
            }
        }

        public static ProductionDataSet.NotPriInfoDataTable NotPrintInfo
        {
            get
            {
                DiningTable o = new DiningTable();
                MealBusinessDataSet.V_DiningTablesDataTable mDiningTable = o.GetV_DiningTables();
                ProductionDataSet.NotPriInfoDataTable mNotPrintInfo = ipo.GetNotPrintInfo();
                mNotPrintInfo.Columns.Add("DiningAreaName", typeof(string));
                for (int i = 0; i < mNotPrintInfo.Count; i++)
                {
                    ProductionDataSet.NotPriInfoRow drInfo = mNotPrintInfo[i] as ProductionDataSet.NotPriInfoRow;
                    // Same lookup as in NotReceivedInfo, applied to the not-printed rows.
                    System.Data.DataRow[] drDiningTable = mDiningTable.Select("DiningTableNo = '" + drInfo.DiningTableNo.Replace("'", "''") + "'");
                    if (drDiningTable.Length == 0) continue;
                    MealBusinessDataSet.V_DiningTablesRow drTable = drDiningTable[0] as MealBusinessDataSet.V_DiningTablesRow;
                    mNotPrintInfo[i]["DiningAreaName"] = drTable.DiningAreaName;
                }
                return mNotPrintInfo;
            }
        }

    }
}
