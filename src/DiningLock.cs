/*
 * Keeps two operators from ordering at the same table at once. An instance records a table, an
 * operator and a computer, by default the current ones. Lock and UnLock pass these to a
 * database-backed lock store and do nothing on PDA clients. The UnLock overloads release a lock
 * only when the current operator on the current computer matches the recorded pair, and otherwise
 * throw, unless clear is set. IsEnable asks the store for the table's lock row and reports who
 * holds it.
 */
using System;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    /// <summary>
    /// 加锁类，防止其它操作员对同一台号进行开台上菜操作。
    /// </summary>
    public class DiningLock
    {
        /// <summary>
        /// 锁操作的电脑名称
        /// </summary>
        public string Computer;

        /// <summary>
        /// 锁定台位号
        /// </summary>
        public string TableNo;

        /// <summary>
        /// 谁操作锁定的，解锁的时候也需要是同一个谁才可以解锁
        /// </summary>
        public string OperatorNo;

        /// <summary>
        /// Set to DateTime.Now in the constructor, including for instances that IsEnable builds
        /// from a stored row.
        /// </summary>
        public DateTime Locktime;

        /// <summary>
        /// Fills the operator and computer from the current environment, so callers supply only the
        /// table.
        /// </summary>
        public DiningLock(string tableNo) : this(tableNo, HsHotelEnvironment.CurrentOperator.EmployeeNo, HsHotelEnvironment.ClientComputerName) { }

        /// <summary>
        /// Each instance creates its own store object.
        /// </summary>
        private IDiningLock iDiningLock = new DBDiningLock();

        private DiningLock(string tableNo, string operatorNo, string computer)
        {
            this.TableNo = tableNo;
            this.Computer = computer;
            this.OperatorNo = operatorNo;
            Locktime = DateTime.Now;
        }


        /// <summary>
        /// 锁定
        /// </summary>
        public void Lock()
        {
            // On a PDA no lock is recorded at all.
            if (!MealEnvironment.IsPDA)
                iDiningLock.Lock(this.TableNo, this.OperatorNo, this.Computer);
        }

        /// <summary>
        /// 解锁
        /// </summary>
        public void UnLock()
        {
            // Releases by computer and operator only, with no table given; on a PDA this neither
            // unlocks nor throws.
            if (!MealEnvironment.IsPDA && this.Computer == HsHotelEnvironment.ClientComputerName && this.OperatorNo == HsHotelEnvironment.CurrentOperator.EmployeeNo)
                iDiningLock.UnLock(this.Computer, this.OperatorNo);
            else if (!MealEnvironment.IsPDA)
            {
                throw new Exception("只能由" + this.OperatorNo + "通过收银台" + this.Computer + "解锁");
            }
        }

        /// <summary>
        /// 解锁单个台位
        /// </summary>
        public void UnLock(string tableNo)
        {
            if (!MealEnvironment.IsPDA && this.Computer == HsHotelEnvironment.ClientComputerName && this.OperatorNo == HsHotelEnvironment.CurrentOperator.EmployeeNo)
                iDiningLock.UnLock(this.Computer, this.OperatorNo, tableNo);
            else if (!MealEnvironment.IsPDA)
            {
                throw new Exception("只能由" + this.OperatorNo + "通过收银台" + this.Computer + "解锁");
            }
        }
        /// <summary>
        /// 解锁单个台位,clear=true去掉电脑名、操作员的限制
        /// </summary>
        public void UnLock(string tableNo, bool clear)
        {
            // With clear set, both the identity check and the PDA check are skipped, so the store
            // is called even on a PDA.
            if (clear)
            {
                iDiningLock.UnLock(this.Computer, this.OperatorNo, tableNo);
            }
            else
            {
                if (!MealEnvironment.IsPDA && this.Computer == HsHotelEnvironment.ClientComputerName && this.OperatorNo == HsHotelEnvironment.CurrentOperator.EmployeeNo)
                    iDiningLock.UnLock(this.Computer, this.OperatorNo, tableNo);
                else if (!MealEnvironment.IsPDA)
                {
                    throw new Exception("只能由" + this.OperatorNo + "通过收银台" + this.Computer + "解锁");
                }
            }            
        }

        /// <summary>
        /// 判断是否可以点菜操作
        /// </summary>
        /// <returns></returns>
        public bool IsEnable(bool IsIgnoreLock, out DiningLock diningLock)
        {
            Obneza.HsHotelDAL.MealDAL.DiningLock.DiningLockRow row;

            // A true result means a lock row exists for this table, and row holds its details.
            bool result = iDiningLock.CheckLock(this.TableNo, out row);

            if (result)
            {
                diningLock = new DiningLock(row.TableNo, row.OpearatorNo, row.Computer);
                // The lock is usable only if it belongs to this same operator and computer; the
                // same operator on another computer gets false.
                return row.OpearatorNo == this.OperatorNo && row.Computer == this.Computer;
            }
            diningLock = null;
            // With no lock row the table is free and no holder is returned.
            return true;
        }

        public override string ToString()
        {
            // Names the holder, so it suits the lock returned by IsEnable.
            return "操作员" + this.OperatorNo + "正在计算机“" + this.Computer + "”上操作台位" + this.TableNo + "，暂不能操作！";
        }
    }
}
