/*
 * Keeps the derations list, keyed by an integer Id and carrying an activity flag, and numbers new
 * entries through IAutoIncrease. Entries can be read all together, by activity, or one by Id, and
 * are written or deleted through a fresh adapter on each call. The two single-row lookups differ
 * in one rule: GetADerationInAllById returns any matching row, and GetADeration builds on it but
 * drops inactive rows.
 */
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface IDeration
    {
        MealBusinessBaseInfoDataSet.DerationsDataTable GetDerations();
        MealBusinessBaseInfoDataSet.DerationsDataTable GetDerations(bool isActive);
        int Update(MealBusinessBaseInfoDataSet.DerationsDataTable derations);
        MealBusinessBaseInfoDataSet.DerationsRow GetADeration(int id);
        MealBusinessBaseInfoDataSet.DerationsRow GetADerationInAllById(int id);
        int DeleteADerationById(int id);
    }

    public class DBDeration : IDeration, IAutoIncrease
    {
        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            // ErrorMsg stays empty and true is always returned.
            ErrorMsg = string.Empty;
            // The adapter's next number, worked out from the current one, replaces CurrentValue.
            CurrentValue = new DerationsTableAdapter().GetNextNo(CurrentValue);
            return true;
        }

        public MealBusinessBaseInfoDataSet.DerationsDataTable GetDerations()
        {
            return new DerationsTableAdapter().GetData();
        }

        public MealBusinessBaseInfoDataSet.DerationsDataTable GetDerations(bool isActive)
        {
            return new DerationsTableAdapter().GetDataByActive(isActive);
        }

        public int Update(MealBusinessBaseInfoDataSet.DerationsDataTable derations)
        {
            return new DerationsTableAdapter().Update(derations);
        }

        /// <summary>
        /// An active reason, or null.
        /// </summary>
        public MealBusinessBaseInfoDataSet.DerationsRow GetADeration(int id)
        {
            MealBusinessBaseInfoDataSet.DerationsRow row = GetADerationInAllById(id);
            // A missing Id and an inactive row both give null, so this method alone can't tell the
            // two cases apart.
            return row == null || row.IsInActive ? null : row;
        }

        public MealBusinessBaseInfoDataSet.DerationsRow GetADerationInAllById(int id)
        {
            MealBusinessBaseInfoDataSet.DerationsDataTable table = new DerationsTableAdapter().GetDataById(id);
            return table.Count == 0 ? null : table[0];
        }

        public int DeleteADerationById(int id)
        {
            // Deletes whatever the active flag says and returns the number of rows removed.
            return new DerationsTableAdapter().DeleteById(id);
        }
    }
}
