/*
 * Reads and writes taste rows through TastesTableAdapter, making a new adapter in every method,
 * and hands out the next taste number.
 */
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface ITaste
    {
        bool GetCurrentNo(ref string CurrentNo, out string ErrorMsg);
        MealBusinessBaseInfoDataSet.TastesDataTable GetTastes();
        int Update(MealBusinessBaseInfoDataSet.TastesDataTable tastes);
        int DeleteTasteById(int tasteId);
        MealBusinessBaseInfoDataSet.TastesRow GetTasteById(int tasteId);
    }

    public class DBTaste : ITaste
    {
        /// <summary>
        /// GetNextNo derives the next number from CurrentNo, which it replaces. The method always
        /// returns true with an empty ErrorMsg, so errors arrive as exceptions.
        /// </summary>
        public bool GetCurrentNo(ref string CurrentNo, out string ErrorMsg)
        {
            ErrorMsg = string.Empty;
            CurrentNo = new TastesTableAdapter().GetNextNo(CurrentNo);
            return true;
        }

        public MealBusinessBaseInfoDataSet.TastesDataTable GetTastes()
        {
            return new TastesTableAdapter().GetData();
        }

        public int Update(MealBusinessBaseInfoDataSet.TastesDataTable tastes)
        {
            // Sends the pending changes of tastes through the adapter and returns the affected-row
            // count the adapter reports.
            return new TastesTableAdapter().Update(tastes);
        }

        public int DeleteTasteById(int tasteId)
        {
            return new TastesTableAdapter().DeleteById(tasteId);
        }

        public MealBusinessBaseInfoDataSet.TastesRow GetTasteById(int tasteId)
        {
            MealBusinessBaseInfoDataSet.TastesDataTable table = new TastesTableAdapter().GetDataById(tasteId);
            // Returns the first row for the id, or null when no taste matches.
            return table.Count == 0 ? null : table[0];
        }
    }
}
