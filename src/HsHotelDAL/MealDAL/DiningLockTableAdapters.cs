namespace Obneza.HsHotelDAL.MealDAL.DiningLockTableAdapters
{
    public class DiningLockTableAdapter : TableAdapterBase
    {
        public DiningLock.DiningLocksDataTable GetDataByTableNo(string tableNo)
        {
            return GetData<DiningLock.DiningLocksDataTable>("select * from dbo.DiningLock where TableNo = @p0", tableNo);
        }

        /// <summary>
        /// Takes the table's lock, or renews it when this operator at this computer holds it;
        /// 0 when someone else holds it.
        /// </summary>
        public int Lock(string tableNo, string operatorNo, string computer)
        {
            return Execute("insert into dbo.DiningLock (TableNo, OpearatorNo, Computer, LockTime) values (@p0, @p1, @p2, localtimestamp) "
                + "on conflict (TableNo) do update set LockTime = excluded.LockTime "
                + "where DiningLock.OpearatorNo = excluded.OpearatorNo and DiningLock.Computer = excluded.Computer", tableNo, operatorNo, computer);
        }

        /// <summary>
        /// How many locks are held on the table (a cashier working on it).
        /// </summary>
        public int? CheckCanPay(string tableNo)
        {
            return System.Convert.ToInt32(Scalar("select count(*) from dbo.DiningLock where TableNo = @p0", tableNo));
        }

        public int UnLock(string computer, string operatorNo)
        {
            return Execute("delete from dbo.DiningLock where Computer = @p0 and OpearatorNo = @p1", computer, operatorNo);
        }

        public int UnLock(string computer, string operatorNo, string tableNo)
        {
            return Execute("delete from dbo.DiningLock where Computer = @p0 and OpearatorNo = @p1 and TableNo = @p2", computer, operatorNo, tableNo);
        }
    }
}
