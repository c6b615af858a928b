/*
 * Tracks which operator at which computer holds each dining table, through DiningLockTableAdapter.
 * Lock first tries the adapter's lock. When that affects no row, it asks CheckLock for the current
 * holder and then either throws or retries. The two UnLock overloads differ only in whether a
 * table number is passed on.
 */
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.DiningLockTableAdapters;

namespace Obneza.Meal
{
    public interface IDiningLock
    {
        void Lock(string tableNo, string operatorNo, string computer);

        void UnLock(string computer, string operatorNo);

        void UnLock(string computer, string operatorNo, string tableNo);

        bool CheckLock(string tableNo, out Obneza.HsHotelDAL.MealDAL.DiningLock.DiningLockRow row);
    }

    /// <summary>
    /// A table's lock (DiningLock table) is held by one operator at one computer.
    /// </summary>
    public class DBDiningLock : IDiningLock
    {
        /// <summary>
        /// Throws LockException naming the holder when another operator or computer holds the table.
        /// </summary>
        public void Lock(string tableNo, string operatorNo, string computer)
        {
            // A result of 0 rows affected leads to the holder check below. Any other result
            // returns at once.
            if (new DiningLockTableAdapter().Lock(tableNo, operatorNo, computer) == 0)
            {
                Obneza.HsHotelDAL.MealDAL.DiningLock.DiningLockRow holder;
                if (CheckLock(tableNo, out holder))
                {
                    throw new LockException(tableNo, holder.OpearatorNo, holder.Computer);
                }
                // No holder row was found, so the whole attempt is repeated by calling Lock again
                // with the same arguments.
                Lock(tableNo, operatorNo, computer);
            }
        }

        public void UnLock(string computer, string operatorNo)
        {
            new DiningLockTableAdapter().UnLock(computer, operatorNo);
        }

        public void UnLock(string computer, string operatorNo, string tableNo)
        {
            new DiningLockTableAdapter().UnLock(computer, operatorNo, tableNo);
        }

        public bool CheckLock(string tableNo, out Obneza.HsHotelDAL.MealDAL.DiningLock.DiningLockRow row)
        {
            Obneza.HsHotelDAL.MealDAL.DiningLock.DiningLocksDataTable table = new DiningLockTableAdapter().GetDataByTableNo(tableNo);
            // Only the first row for the table number is used. When there is none, row is null and
            // false is returned.
            row = table.Count == 0 ? null : table[0];
            return row != null;
        }
    }
}
