/*
 * Serves dining-table data to the meal screens by passing most calls to data-access objects and
 * adding a few in-memory steps of its own. Most methods go straight to iTable and fill in the
 * current business date and hour from the environment at call time. The reservation-aware queries
 * join iTable rows with reservation rows from mReservedOrder, and either drop the reserved tables
 * or keep only them. The combined-table methods read the primary/combined pairs from dbCombine
 * again on every call and match them against busy-table rows. RoomsStatusCount loads the current
 * cashier counter's tables into the vdiningTemp field and sums them into a dictionary of counts
 * and rates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using Obneza.Common;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using System.Data;
using System.Collections.Generic;
using Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters;
namespace Obneza.Meal
{
    /// <summary>
    /// 业务逻辑类DiningTable 的摘要说明
    /// </summary>
    public class DiningTable
    {
        #region 数据访问层类实例变量
        /// <summary>
        /// Reservation data access. Only the methods that filter tables by their reservations use
        /// it, plus CheckReservedTable.
        /// </summary>
        private ReservedOrder mReservedOrder = new ReservedOrder();
        #endregion

        #region 主键生成服务业务逻辑
        public bool GetCurrentNo(ref string CurrentValue,out string ErrorMsg)
        {
            // CurrentValue is passed by reference, so iTable may rewrite the caller's variable.
            // The bool result and ErrorMsg come straight from that call.
            return iTable.GetCurrentNo(ref CurrentValue, out ErrorMsg);
        }

        #endregion

        #region 数据库服务的处理过程

        #region 类型定义及用到的变量

        /// <summary>
        /// iTable serves every table query and update in this class. dbMealBusiness and dbCombine
        /// are two separate DBMealBusiness instances: the first is used only for
        /// CheckCombineReserveTable, the second only for reading the combined-table pairs.
        /// </summary>
        private IDiningTable iTable = new DBDiningTable();
        private IMealBusiness dbMealBusiness = new DBMealBusiness();
        private ICombineTables dbCombine = new DBMealBusiness();
        #endregion

        #region 供第三方调用时的数据库处理过程

        #region DiningTable 代理方法
        /// <summary>
        /// 获取所有的台位信息
        /// </summary>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.AreasManageDataSet.DiningTablesDataTable GetDiningTables()
        {
            // Returns the stored table records with no business date or hour. This differs from
            // the V_ status queries further down, which depend on both.
            return iTable.GetDiningTables();
        }
        /// <summary>
        /// 根据指定的AreaId获取指定区域的台位信息
        /// </summary>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.AreasManageDataSet.DiningTablesDataTable GetDiningTables(Guid areaId)
        {
            // Same plain records as the overload above, limited to one area and still not tied to
            // a business date.
            return iTable.GetDiningTables(areaId);
        }
        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="dingingTables"></param>
        /// <returns></returns>
        public int Update(HsHotelDAL.MealDAL.AreasManageDataSet.DiningTablesDataTable dingingTables)
        {
            return iTable.Update(dingingTables);
        }
        /// <summary>
        /// 保存单条记录
        /// </summary>
        /// <param name="diningtablesrow"></param>
        public void SaveDiningTables(HsHotelDAL.MealDAL.AreasManageDataSet.DiningTablesRow diningtablesrow)
        {
            iTable.SaveDiningTables(diningtablesrow);
        }

        /// <summary>
        /// 获得指定台位的收费台位群信息
        /// </summary>
        /// <param name="diningtablesid"></param>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.AreasManageDataSet.DiningTablesChargeItemsDataTable GetDiningTablesChargeItems(Guid diningtablesid)
        {
            // The charge items are looked up by table Id only. No business date or hour takes
            // part.
            return iTable.GetDiningTablesChargeItems(diningtablesid);
        }

        /// <summary>
        /// 获取台位的视图，包括台位的状态，报警等信息
        /// </summary>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.AreasManageDataSet.V_DiningTablesDataTable QueryDiningTables()
        {
            return iTable.QueryDiningTables();
        }
        /// <summary>
        /// 获取指定区域的台位状态信息
        /// </summary>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTables(Guid areaId)
        {
            // Table status depends on business date and hour, so both are read from the
            // environment when the method runs. A caller needing another date uses the overload
            // that takes the date and hour explicitly.
            return iTable.GetV_DiningTables(areaId, HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id);
        }

        /// <summary>
        /// 获取组合台位的台位状态信息
        /// </summary>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningCombineTables()
        {
            return null;
        }
        /// <summary>
        /// 取得指定的CashierCounterId的台位当前状态视图表。
        /// </summary>
        /// <param name="cashierCounterId"></param>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesByCashierCounter(Guid cashierCounterId)
        {
            // Starts as null but is always replaced. It becomes either the query result or an
            // empty table, so the catch never lets null escape from a failed query.
            HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable dtvDining = null;
            try
            {
                dtvDining= iTable.GetV_DiningTablesByCashierCounter(cashierCounterId, HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id);
            }
            catch(Exception ex)
            {
                // Any exception is logged and turned into an empty table. Callers such as
                // RoomsStatusCount then iterate zero rows instead of failing, so a broken query
                // looks like a counter with no tables.
                TxtLogs.Write("获取台位状态", "出现错误，" + ex.Message);
                dtvDining =new HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable();
            }
            
            return dtvDining;
        }
        /// <summary>
        /// 获取所有的台位状态信息
        /// </summary>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTables()
        {
            return iTable.GetV_DiningTables(HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id);
        }

        /// <summary>
        /// 获取指定状态的台位状态信息
        /// </summary>
        /// <param name="tableStatus"></param>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTables(EnumDiningTableStatus diningTableStatus, HsHotelDAL.MealDAL.AreasManageDataSet.CashierCountersRow cashierCounter)
        {
            HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable result;

            // Areas assigned to the counter. When it has none, the counter-filtered result is
            // thrown away below and the query is repeated without the counter, so a counter
            // without areas sees every table.
            HsHotelDAL.MealDAL.AreasManageDataSet.DiningAreasDataTable areaTmp = new CashierCounter().GetRealDiningAreas(cashierCounter);

            // Enum.IsDefined is true only for statuses declared in EnumDiningTableStatus, All
            // among them (the data access gives it as every table not locked). Any other value,
            // a combined flag, goes to the else branch, where everything else throws.
            if (Enum.IsDefined(typeof(EnumDiningTableStatus), diningTableStatus))
            {
                // The counter-filtered query runs before the area count is checked. When the
                // counter has no areas, this query is still issued and its result discarded.
                result = iTable.GetV_DiningTablesByStatus(HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id, diningTableStatus, cashierCounter);
                if (areaTmp.Count <= 0)
                {
                    // No areas for this counter: the same status is queried over all tables for
                    // the current date and hour.
                    return iTable.GetV_DiningTablesByStatus(HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id, diningTableStatus);
                }
                return result;
            }
            else
            {
                if ((int)diningTableStatus == (int)EnumDiningTableStatus.All)
                {
                    //所有非锁台的台位状态，即不显示锁台的台位状态
                    result = iTable.GetV_DiningTablesByNonStatus(HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id, EnumDiningTableStatus.Locked, cashierCounter);
                    if (areaTmp.Count <= 0)
                    {
                        // Same fallback as in the first branch: with no areas, every non-locked
                        // table is returned regardless of counter.
                        return iTable.GetV_DiningTablesByNonStatus(HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id, EnumDiningTableStatus.Locked);
                    }
                    return result;
                }
                else
                {
                    throw new Exception("暂不支持此台位状态组合");
                }
            }

        }

        /// <summary>
        /// 获取指定区域的单独台位状态信息
        /// </summary>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetIndependentV_DiningTables(Guid areaId)
        {
            // Area-limited query that goes through iTable's independent-table method instead of
            // the general status view, using the current date and hour.
            return iTable.GetIndependentV_DiningTables(areaId, HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id);
        }

        /// <summary>
        /// 获取指定台位的状态信息
        /// </summary>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesRow GetAV_DiningTable(Guid tableId)
        {
            // Current business date and hour; the next overload lets the caller supply both.
            return iTable.GetAV_DiningTable(tableId, HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id);
        }
        /// <summary>
        /// 获取指定台位的状态信息
        /// </summary>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesRow GetAV_DiningTable(Guid tableId, DateTime businessDate, int businessHourId)
        {
            return iTable.GetAV_DiningTable(tableId, businessDate, businessHourId);
        }

        /// <summary>
        /// 获取指定区域指定状态的台位状态信息
        /// </summary>
        /// <param name="areaId"></param>
        /// <param name="tableStatus"></param>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTables(Guid areaId, EnumDiningTableStatus tableStatus)
        {
            // The status enum is converted to its int value before it reaches iTable.
            return iTable.GetV_DiningTablesbyAreaANDStatus(areaId, HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id, (int)tableStatus);
        }

        /// <summary>
        /// 取得指定状态下的单独台位的状态信息
        /// </summary>
        /// <param name="tableStatus"></param>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetIndependentV_DiningTables(EnumDiningTableStatus tableStatus)
        {
            // Unlike the area overload, the status goes through as the enum itself, not converted
            // to int.
            return iTable.GetIndependentV_DiningTables(tableStatus, HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id);
        }

        /// <summary>
        /// 获取指定状态的台位状态信息
        /// </summary>
        /// <param name="tableStatus"></param>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTables(EnumDiningTableStatus diningTableStatus)
        {
            // Unlike the overload with a cashier counter, any status goes straight through, with
            // no area fallback and no special case for All.
            return iTable.GetV_DiningTables(diningTableStatus, HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id);
        }
        /// <summary>
        /// 根据指定的tableNo获取台位
        /// </summary>
        /// <param name="tableNo"></param>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.AreasManageDataSet.DiningTablesRow GetADiningTable(string tableNo)
        {
            // The lookup is by table number. CheckReservedTable treats a null result as an unknown
            // number.
            return iTable.GetADiningTable(tableNo);
        }
        /// <summary>
        /// 取得在当今营业时间及营业日的第一个空闲台位
        /// </summary>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesRow GetFirstDiningTable()
        {
            // Asks for the first table with status Free for the current date and hour. Which row
            // counts as first is decided by that query.
            return iTable.GetFirstDiningTable(HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id, EnumDiningTableStatus.Free);
        }
        /// <summary>
        /// 获取指定区域指定营业日，指定营业时间的台位状态信息
        /// </summary>
        /// <param name="areaId"></param>
        /// <param name="BusinessDate"></param>
        /// <param name="BusinessHour"></param>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesWithNoReservedbyArea(Guid areaId, DateTime businessDate, int BusinessHourId, Guid? reservedOrderId)
        {
            // Starts from every table in the area for the given date and hour. Reserved tables are
            // then removed from this same table object, not from a copy.
            HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable mV_DiningTables = iTable.GetV_DiningTables(areaId, businessDate, BusinessHourId);

            if (mV_DiningTables != null && mV_DiningTables.Count > 0)
            {
                // reservedOrderId is passed unchanged to the reservation query. The rows it
                // returns decide which tables are removed.
                HsHotelDAL.MealDAL.MealReservedDataSet.V_ReservedDiningTablesDataTable mV_ReservedDiningTables = mReservedOrder.GetV_ReservedDiningTables(areaId, businessDate, BusinessHourId, reservedOrderId);
                foreach (HsHotelDAL.MealDAL.MealReservedDataSet.V_ReservedDiningTablesRow mReservedDiningTable in mV_ReservedDiningTables)
                {
                    // A cancelled reservation leaves its table in the list; any other status
                    // removes it. Example: tables T1 to T5 with reservations on T2 (booked) and T4
                    // (cancelled) leave T1, T3, T4 and T5.
                    if (mReservedDiningTable.Status != (int)EnumReservedDiningTableStatus.Cancel)
                    {

                        // The Guid is written into a DataTable.Select filter as a quoted string,
                        // which matches the Id column by value. Only the first match is removed. A
                        // table already removed by an earlier reservation row simply yields no
                        // match.
                        DataRow[] mDRs = mV_DiningTables.Select("Id='" + mReservedDiningTable.DiningTableId + "'");
                        if (mDRs != null && mDRs.Length > 0)
                        {
                            mV_DiningTables.RemoveV_DiningTablesRow(mDRs[0] as HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesRow);
                        }
                    }
                }

            }

            // If iTable returns null or an empty table, it comes back as it was and reservations
            // are never queried.
            return mV_DiningTables;
        }
        /// <summary>
        /// 获取指定有区域指定营业日，指定营业时间的台位状态信息
        /// </summary>
        /// <param name="areaId"></param>
        /// <param name="BusinessDate"></param>
        /// <param name="BusinessHour"></param>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesWithNoReservedByCashierCount(DateTime businessDate, int BusinessHourId, Guid? reservedOrderId)
        {
            // Same filtering as the area version, but over every table for the date and hour. No
            // cashier counter is passed anywhere in this method.
            HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable mV_DiningTables = iTable.GetV_DiningTables(businessDate, BusinessHourId);

            if (mV_DiningTables != null && mV_DiningTables.Count > 0)
            {
                HsHotelDAL.MealDAL.MealReservedDataSet.V_ReservedDiningTablesDataTable mV_ReservedDiningTables = mReservedOrder.GetV_ReservedDiningTables(businessDate, BusinessHourId, reservedOrderId);
                foreach (HsHotelDAL.MealDAL.MealReservedDataSet.V_ReservedDiningTablesRow mReservedDiningTable in mV_ReservedDiningTables)
                {
                    if (mReservedDiningTable.Status != (int)EnumReservedDiningTableStatus.Cancel)
                    {

                        // Same Select lookup as above. Removing from mV_DiningTables is allowed
                        // here because the loop runs over the reservation rows, not over this
                        // table.
                        DataRow[] mDRs = mV_DiningTables.Select("Id='" + mReservedDiningTable.DiningTableId + "'");
                        if (mDRs != null && mDRs.Length > 0)
                        {
                            mV_DiningTables.RemoveV_DiningTablesRow(mDRs[0] as HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesRow);
                        }
                    }
                }

            }

            return mV_DiningTables;
        }
        /// <summary>
        /// 获取指定营业日，指定营业时间的台位状态信息
        /// </summary>
        /// <param name="BusinessDate"></param>
        /// <param name="BusinessHour"></param>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTables(Guid areaId, DateTime businessDate, int BusinessHour)
        {
            // Plain pass-through with an explicit date and hour; no reservation filtering.
            return iTable.GetV_DiningTables(areaId, businessDate, BusinessHour);
        }

        /// <summary>
        /// 获取指定营业日，指定营业时间的台位状态信息
        /// </summary>
        /// <param name="BusinessDate"></param>
        /// <param name="BusinessHour"></param>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTables(DateTime businessDate, int BusinessHour)
        {
            return iTable.GetV_DiningTables(businessDate, BusinessHour);
        }
        /// <summary>
        /// 获取指定区域指定营业日，指定营业时间的台位状态信息
        /// </summary>
        /// <param name="areaId"></param>
        /// <param name="BusinessDate"></param>
        /// <param name="BusinessHour"></param>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTables(Guid areaId, DateTime businessDate, int businessHour, bool isReserved)
        {
            // The source rows for the area, date and hour. Which of them are returned depends on
            // isReserved.
            HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable mV_DiningTables = iTable.GetV_DiningTables(areaId, businessDate, businessHour);

            HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable mV_DiningTablesTmp = new HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable();
            // When isReserved is false, the method returns iTable's own table object, and the
            // empty table made above is dropped. When it is true, a new table holds copies of only
            // the tables named in a reservation row.
            if (isReserved == false)
            {
                mV_DiningTablesTmp = mV_DiningTables;
            }
            else
            {

                // Unlike the WithNoReserved methods, reservation status is not checked here, so
                // cancelled reservation rows also pick their table.
                HsHotelDAL.MealDAL.MealReservedDataSet.V_ReservedDiningTablesDataTable mV_ReservedDiningTables = mReservedOrder.GetV_ReservedDiningTables(areaId, businessDate, businessHour);
                if (mV_ReservedDiningTables != null && mV_ReservedDiningTables.Count > 0)
                {
                    foreach (HsHotelDAL.MealDAL.MealReservedDataSet.V_ReservedDiningTablesRow mReservedDiningTable in mV_ReservedDiningTables)
                    {
                        // The whole table list is scanned once for each reservation row. A table
                        // named by two reservation rows is matched twice, and ImportRow is called
                        // for it each time.
                        foreach (HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesRow mDiningTable in mV_DiningTables)
                        {
                            if (mDiningTable.Id == mReservedDiningTable.DiningTableId)
                            {
                                // ImportRow copies the row with its values and state into the
                                // result. Later edits to the result do not touch mV_DiningTables.
                                mV_DiningTablesTmp.ImportRow(mDiningTable);
                            }
                        }

                    }
                }

            }

            return mV_DiningTablesTmp;

        }
        /// <summary>
        /// Same as the area overload, but covers every table and every reservation for the given
        /// date and hour.
        /// </summary>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTables(DateTime businessDate, int businessHour, bool isReserved)
        {
            HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable mV_DiningTables = iTable.GetV_DiningTables(businessDate, businessHour);

            HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable mV_DiningTablesTmp = new HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable();
            if (isReserved == false)
            {
                mV_DiningTablesTmp = mV_DiningTables;
            }
            else
            {
                HsHotelDAL.MealDAL.MealReservedDataSet.V_ReservedDiningTablesDataTable mV_ReservedDiningTables = mReservedOrder.GetV_ReservedDiningTables(businessDate, businessHour);
                if (mV_ReservedDiningTables != null && mV_ReservedDiningTables.Count > 0)
                {
                    foreach (HsHotelDAL.MealDAL.MealReservedDataSet.V_ReservedDiningTablesRow mReservedDiningTable in mV_ReservedDiningTables)
                    {
                        foreach (HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesRow mDiningTable in mV_DiningTables)
                        {
                            if (mDiningTable.Id == mReservedDiningTable.DiningTableId)
                            {
                                mV_DiningTablesTmp.ImportRow(mDiningTable);
                            }
                        }

                    }
                }

            }

            return mV_DiningTablesTmp;

        }

        /// <summary>
        /// 获取指定id的arrangeTable
        /// </summary>
        /// <param name="id">arrangeTable的Id</param>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesRow GetAV_DiningTableByArrangeTableId(Guid arrangeId)
        {
            // Looks up the status row through an arranged-table Id instead of a table Id, with no
            // date or hour argument.
            return iTable.GetAV_DiningTableByArrangeTableId(arrangeId);
        }

        /// <summary>
        /// 检查预留台位的有效性
        /// </summary>
        /// <param name="tableNo"></param>
        /// <param name="businessDate"></param>
        /// <param name="businessHour"></param>
        /// <param name="ErrorMsg"></param>
        /// <returns></returns>
        public bool CheckReservedTable(string tableNo, DateTime businessDate, int businessHour, out string ErrorMsg, out Guid? tableId)
        {
            ErrorMsg = string.Empty;
            // The table is looked up by number first, so an unknown number fails before any
            // reservation query runs.
            HsHotelDAL.MealDAL.AreasManageDataSet.DiningTablesRow mDiningTableRow = this.GetADiningTable(tableNo);
            if (mDiningTableRow == null)
            {
                ErrorMsg = tableNo + "台位号不存在";
                tableId = null;
                return false;
            }

            // Any reservation row returned for the table on that date and hour fails the check.
            // The row's status is not examined here.
            HsHotelDAL.MealDAL.MealReservedDataSet.V_ReservedDiningTablesRow mV_ReservedDiningTableRow = mReservedOrder.GetAV_ReservedDiningTableByTableId(mDiningTableRow.Id, businessDate, businessHour);
            if (mV_ReservedDiningTableRow != null)
            {
                ErrorMsg = tableNo + "已有预订";
                tableId = null;
                return false;
            }
            // On success, tableId carries the table's Id so the caller need not look it up again.
            // On either failure it is null and ErrorMsg starts with the table number.
            tableId = mDiningTableRow.Id;
            return true;
        }
        #endregion

        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesByArea(Guid AreaId, EnumDiningTableStatus status)
        {
            // Same call and arguments as GetV_DiningTables(Guid, EnumDiningTableStatus): current
            // date and hour, status passed as int.
            return iTable.GetV_DiningTablesbyAreaANDStatus(AreaId, HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id, (int)status);
        }

        public int DeleteDiningTableById(Guid diningTalbeId)
        {
            // The int comes back from iTable unchanged; this layer adds no checks before deleting.
            return iTable.DeleteDiningTableById(diningTalbeId);
        }

        /// <summary>
        /// 获取所有的V_DiningTable信息
        /// </summary>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.AreasManageDataSet.V_DiningTablesDataTable GetAllV_DiningTables()
        {
            return iTable.GetAllV_DiningTables();
        }

        /// <summary>
        /// 根据台位Id获取指定的V_DiningTable信息
        /// </summary>
        /// <param name="diningTalbeId"></param>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.AreasManageDataSet.V_DiningTablesRow GetV_DiningTableById(Guid diningTalbeId)
        {
            return iTable.GetV_DiningTableById(diningTalbeId);
        }

        public HsHotelDAL.MealDAL.AreasManageDataSet.V_DiningTablesDataTable GetDiningAreasByMRegionId(Guid manageRegionId)
        {
            // Despite the name, the return type is the table view, filtered by the management
            // region Id given.
            return iTable.GetDiningAreasByMRegionId(manageRegionId);
        }

        #region 组合台位和主台位处理
        /// <summary>
        /// 获取主台位的Id列表，若台位没有组合的话 ，那么获取的Id列表是空的
        /// </summary>
        /// <returns></returns>
        public IList<Guid> GetPrimaryDiningTableId()
        {

            // Collects the distinct primary table Ids from the CombinedTables rows in first-seen
            // order. The Contains check keeps duplicates out, so a primary paired with three
            // combined tables appears once.
            IList<Guid> mPrimaryDiningTableId = (IList<Guid>)new List<Guid>();

            // The pairs are queried again on every call, with nothing cached. IsPrimaryDiningTable
            // and the related helpers each go back to the data layer.
            HsHotelDAL.MealDAL.MealBusinessDataSet.CombinedTablesDataTable dtCombine = dbCombine.GetCombinedTables();

            foreach (HsHotelDAL.MealDAL.MealBusinessDataSet.CombinedTablesRow dr in dtCombine)
            {
                if (!mPrimaryDiningTableId.Contains(dr.PrimaryDiningTableId))
                {
                    mPrimaryDiningTableId.Add(dr.PrimaryDiningTableId);
                }
            }

            return mPrimaryDiningTableId;
        }

        /// <summary>
        /// 获取主台位的营业台位状态信息，若台位没有组合的话，那麽获取到的也是一个空的表
        /// </summary>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetPrimaryDiningTable()
        {
            HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable mV_DiningTables = new HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable();
            // Only tables that are Busy for the current date and hour are considered. A primary in
            // any other status is left out, so an empty result does not prove there are no
            // combinations.
            HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable mV_DiningTablesTmp = GetV_DiningTables(EnumDiningTableStatus.Busy);
            IList<Guid> mPrimaryDinginTableIdList = GetPrimaryDiningTableId();
            foreach (HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesRow mDiningTableRow in mV_DiningTablesTmp)
            {
                if (mPrimaryDinginTableIdList.Contains(mDiningTableRow.Id))
                {
                    // The row is copied into the new table, so the source rows stay in
                    // mV_DiningTablesTmp.
                    mV_DiningTables.ImportRow(mDiningTableRow);
                }
            }


            return mV_DiningTables;

        }

        /// <summary>
        /// 获取组合台位的Id列表，若台位没有组合的话 ，那么获取的Id列表是空的
        /// </summary>
        /// <returns></returns>
        public IList<Guid> GetCombinedDiningTableId()
        {

            // Same distinct collection as GetPrimaryDiningTableId, but over the
            // CombinedDiningTableId column.
            IList<Guid> mCombinedDiningTableId = (IList<Guid>)new List<Guid>();

            HsHotelDAL.MealDAL.MealBusinessDataSet.CombinedTablesDataTable dtCombine = dbCombine.GetCombinedTables();

            foreach (HsHotelDAL.MealDAL.MealBusinessDataSet.CombinedTablesRow dr in dtCombine)
            {
                if (!mCombinedDiningTableId.Contains(dr.CombinedDiningTableId))
                {
                    mCombinedDiningTableId.Add(dr.CombinedDiningTableId);
                }
            }

            return mCombinedDiningTableId;
        }

        /// <summary>
        /// 获取组合台位的营业台位状态信息，若台位没有组合的话，那麽获取到的也是一个空的表
        /// </summary>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetCombinedDiningTable()
        {
            HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable mV_DiningTables = new HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable();
            // Busy tables again; a combined table in any other status is not returned.
            HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable mV_DiningTablesTmp = GetV_DiningTables(EnumDiningTableStatus.Busy);
            IList<Guid> mCombinedDinginTableIdList = GetCombinedDiningTableId();
            foreach (HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesRow mDiningTableRow in mV_DiningTablesTmp)
            {
                if (mCombinedDinginTableIdList.Contains(mDiningTableRow.Id))
                {
                    mV_DiningTables.ImportRow(mDiningTableRow);
                }
            }


            return mV_DiningTables;

        }

        /// <summary>
        /// 获取指定主/组合台位的组合列表中的台位的台位状态信息
        /// </summary>
        /// <param name="diningTableId"></param>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetCombinedDiningTable(Guid diningTableId)
        {
            HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable mV_DiningTables = new HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable();
            HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable mV_DiningTablesTmp = GetV_DiningTables(EnumDiningTableStatus.Busy);
            // The group of the given table, whether it is a primary or a combined one. The result
            // keeps a row only if its Id is in that list, so the primary appears only when it is
            // also recorded as a combined Id.
            IList<Guid> mCombinedDinginTableIdList = GetCombinedDiningTableId(diningTableId);
            foreach (HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesRow mDiningTableRow in mV_DiningTablesTmp)
            {
                if (mCombinedDinginTableIdList.Contains(mDiningTableRow.Id))
                {
                    mV_DiningTables.ImportRow(mDiningTableRow);
                }
            }

            return mV_DiningTables;
        }

        /// <summary>
        /// 获取指定主/组合台位的组合列表中的台位的Id列表
        /// </summary>
        /// <param name="diningTableId"></param>
        /// <returns></returns>
        public IList<Guid> GetCombinedDiningTableId(Guid TableId)
        {
            // Stays Guid.Empty unless a primary is found below.
            Guid PrimaryTableId = Guid.Empty;

            IList<Guid> mCombinedDiningTableId = (IList<Guid>)new List<Guid>();

            // Fetched before IsPrimaryDiningTable and GetPrimaryDiningTableId(Guid), which both
            // query the pairs again, so one call reads them up to three times.
            HsHotelDAL.MealDAL.MealBusinessDataSet.CombinedTablesDataTable dtCombine = dbCombine.GetCombinedTables();

            // The group's primary is resolved first: the Id itself if it is a primary, otherwise
            // the primary recorded for it as a combined table.
            if (!this.IsPrimaryDiningTable(TableId))
            {
                Guid? _PrimaryTableId = GetPrimaryDiningTableId(TableId);
                if (_PrimaryTableId != null)
                {
                    PrimaryTableId = _PrimaryTableId.Value;
                }
            }
            else
            {
                PrimaryTableId = TableId;
            }

            // Collects the combined Ids of every row under that primary. Example: with rows (P, A)
            // and (P, B), passing A resolves to P and returns [A, B]; passing P returns the same
            // list. P itself is never added.
            foreach (HsHotelDAL.MealDAL.MealBusinessDataSet.CombinedTablesRow dr in dtCombine)
            {
                if (dr.PrimaryDiningTableId == PrimaryTableId)
                {
                    if (!mCombinedDiningTableId.Contains(dr.CombinedDiningTableId))
                    {
                        mCombinedDiningTableId.Add(dr.CombinedDiningTableId);
                    }
                }
            }

            return mCombinedDiningTableId;
        }

        /// <summary>
        /// 是否主台位
        /// </summary>
        /// <param name="diningTableId"></param>
        /// <returns></returns>
        public bool IsPrimaryDiningTable(Guid diningTableId)
        {
            // True when the Id is the primary of at least one pair. Each call queries every pair.
            if (GetPrimaryDiningTableId().Contains(diningTableId))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否组合台位
        /// </summary>
        /// <param name="diningTableId"></param>
        /// <returns></returns>
        public bool IsCombinedDiningTable(Guid diningTableId)
        {
            // True when the Id appears as the combined side of any pair, again with a fresh query
            // per call.
            if (GetCombinedDiningTableId().Contains(diningTableId))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 检查两个台位是否已经有预定
        /// </summary>
        /// <param name="mPririTableId"></param>
        /// <param name="mCombineTableId"></param>
        /// <returns></returns>
        public bool CheckCombineReserveTable(Guid mPririTableId, Guid mCombineTableId)
        {

            // The whole check runs in dbMealBusiness; the bool comes back as it is returned.
            return dbMealBusiness.CheckCombineReserveTable(mPririTableId, mCombineTableId);

        }

        /// <summary>
        /// 根据组合台位的Id ，获取相关的主台位的Id
        /// </summary>
        /// <param name="diningTableId"></param>
        /// <returns></returns>
        public Guid? GetPrimaryDiningTableId(Guid combinedTableId)
        {
            Guid? temp;

            temp = null;

            HsHotelDAL.MealDAL.MealBusinessDataSet.CombinedTablesDataTable dtCombine = dbCombine.GetCombinedTables();

            // The scan never stops early, so if a combined Id appears under several primaries, the
            // last row in table order wins. The result is null when the Id appears in no row.
            foreach (HsHotelDAL.MealDAL.MealBusinessDataSet.CombinedTablesRow dr in dtCombine)
            {
                if (dr.CombinedDiningTableId.Equals(combinedTableId))
                {
                    temp = dr.PrimaryDiningTableId;
                }
            }

            return temp;
        }
        #endregion
        #endregion

        /// <summary>
        /// 依各房态条件取所有的台位信息
        /// </summary>
        public Dictionary<string, string> RoomsStatusCount()
        {
            // Replaces whatever an earlier call left in the vdiningTemp field. Because the fetch
            // swallows errors, a failed query gives all-zero counts instead of an exception.
            vdiningTemp = this.GetV_DiningTablesByCashierCounter(MealEnvironment.atCashierCounter.Id);
            RunTimeLogs.RunTimeLog("台位刷新", "台位刷新", "GetV_DiningTablesByCashierCounter完毕", false);
            // Every tally is a decimal, so the division for RoomsRate below does not truncate as
            // integer division would.
            decimal OpenCount = 0;//可用房数
            decimal tempTableAmount = 0;//台桌可用数量
            decimal tempRoomAmount = 0;//包厢可用桌
            decimal usedCount = 0;//使用桌数
            decimal TableUsedCount = 0;//台桌使用桌数
            decimal RoomUsedCount = 0;//包厢桌数
            decimal reserveCount = 0;//预定台数
            decimal TableReserveCount = 0;//台桌预定桌数
            decimal RoomReserveCount = 0;//包厢预定桌数
            decimal ClearCount = 0;//清台台数
            decimal ClearTableCount = 0;//清台台桌数
            decimal ClearRoomCount = 0;//清台包厢桌数
            decimal RoomsRate = 0;//上座率
            decimal NumberOfAdults = 0;//人数
            // Each row falls into at most one of Free, Reserved, Busy and Locked by its
            // TableStatus. Rows with any other status count only toward AllCount further down.
            foreach (HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesRow item in vdiningTemp)
            {
                //可用台数
                if (item.TableStatus == (int)EnumDiningTableStatus.Free)
                {
                    // LevelType 0 goes to the table (散台) tallies; any other value goes to the room
                    // (包厢) tallies.
                    if (item.LevelType == 0)
                        tempTableAmount++;
                    else
                        tempRoomAmount++;
                    OpenCount++;
                }
                //预订台数
                if (item.TableStatus == (int)EnumDiningTableStatus.Reserved)
                {
                    if (item.LevelType == 0)
                        TableReserveCount++;
                    else
                        RoomReserveCount++;
                    reserveCount++;
                }
                //使用台数
                if (item.TableStatus == (int)EnumDiningTableStatus.Busy)
                {
                    if (item.LevelType == 0)
                        TableUsedCount++;
                    else
                        RoomUsedCount++;
                    usedCount++;
                    // Reading the typed NumberOfAdults of a null cell also throws inside this try,
                    // so such a busy table adds one guest too.
                    try
                    {
                        // For busy tables, the guests seated (NumberOfAdults). If it cannot be
                        // converted to Int32, the table counts as one guest.
                        NumberOfAdults = NumberOfAdults + Convert.ToInt32(item.NumberOfAdults);
                    }
                    catch
                    {
                        NumberOfAdults = NumberOfAdults + 1;
                    }
                }
                //清台数量
                if (item.TableStatus == (int)EnumDiningTableStatus.Locked)
                {
                    if (item.LevelType == 0)
                        ClearTableCount++;
                    else
                        ClearRoomCount++;
                    // Locked tables are reported under the Clear keys of the result.
                    ClearCount++;
                }
            }

            //总房间数
            decimal AllCount = 0;
            foreach (HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesRow item in vdiningTemp)
            {
                // A table number containing the letter f, in either case, is left out of AllCount
                // only. Such tables still count in the status tallies above, including usedCount.
                if (item.DiningTableNo.ToLower().Contains("f"))
                    continue;
                else
                    AllCount++;
            }

            #region 上座率统计（台桌使用数/台桌所有数）
            // Guards the division, so with no counted tables the rate is 0. Otherwise, for
            // example, 6 busy of 24 counted gives 6 / 24 * 100 = 25.00. Because usedCount includes
            // tables left out of AllCount, the rate can go above 100.
            if (AllCount == 0)
                RoomsRate = 0;
            else
                RoomsRate = Math.Round(usedCount / AllCount * 100, 2);
            #endregion

            //人数统计（预排餐位人数）
            foreach (HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_ArrangedTablesRow ar in dtvArrangedTalbes)
            {
                if (ar.Status == (int)EnumArrangedTableStatus.SittedDown)
                    NumberOfAdults += ar.NumberOfAdults;
            }

            RunTimeLogs.RunTimeLog("台位刷新", "台位刷新", "RoomsStatusCount组合台位状态信息1", false);
            decimal cashierCounterSeatRate = 0;
            try
            {
                CashierCounterSeatRateTableAdapter mCashierCounterSeatRate = new CashierCounterSeatRateTableAdapter();
                // The nullable result is read with .Value, so a null rate throws. Like any query
                // failure, it then ends in the catch as 0. A fraction of 0.4567 becomes 45.67.
                cashierCounterSeatRate = Math.Round(mCashierCounterSeatRate.CashierCounterSeatRate(MealEnvironment.atCashierCounter.Id, MealEnvironment.BusinessDate.Date, MealEnvironment.BusinessHour.Id).Value * 100, 2);
                RunTimeLogs.RunTimeLog("台位刷新", "台位刷新", "RoomsStatusCount获取上座率", false);
            }
            catch
            {
                cashierCounterSeatRate = 0;
            }


            // The key names are what callers read. Each is added once, and every value is a
            // decimal formatted with the current culture.
            Dictionary<string, string> dicRes = new Dictionary<string, string>();
            dicRes.Add("AllCount", AllCount.ToString());//总台桌数
            dicRes.Add("VCCount", OpenCount.ToString());//总可用台桌数
            dicRes.Add("TableVC", tempTableAmount.ToString());//散房可用台桌数
            dicRes.Add("RoomsVC", tempRoomAmount.ToString());//包厢可用台桌数
            dicRes.Add("UsedCount", usedCount.ToString());//使用桌数
            dicRes.Add("RoomUsedCount", RoomUsedCount.ToString());//包厢使用桌数
            dicRes.Add("TableUsedCount", TableUsedCount.ToString());//散台使用桌数
            dicRes.Add("ReserveCount", reserveCount.ToString());//预定桌数
            dicRes.Add("TableReserveCount", TableReserveCount.ToString());//散台预定桌数
            dicRes.Add("RoomReserveCount", RoomReserveCount.ToString());//包厢预定桌数
            dicRes.Add("ClearCount", ClearCount.ToString());//清台桌数
            dicRes.Add("ClearTableCount", ClearTableCount.ToString());//散台清台桌数
            dicRes.Add("ClearRoomCount", ClearRoomCount.ToString());//包厢清台桌数
            dicRes.Add("RoomsRate", RoomsRate.ToString());//上座率
            dicRes.Add("NumberOfAdults", NumberOfAdults.ToString());//所有餐位总人数
            dicRes.Add("CashierCounterSeatRate", cashierCounterSeatRate.ToString());//开台上座率
            RunTimeLogs.RunTimeLog("台位刷新", "台位刷新", "RoomsStatusCount组合台位状态信息完毕", false);
            return dicRes;
        }

        /// <summary>
        /// 获取指定候台类型的台位状态信息
        /// </summary>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetVDiningTableByWaitTableType(Guid WaitTableTypeId)
        {

            // These waiting-table queries take the date from MealEnvironment.BusinessDate, while
            // most methods above use HsHotelEnvironment.BusinessDate.
            return iTable.GetVDiningTableByWaitTableType(MealEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id, WaitTableTypeId);
        }

        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTableByWaitTableType()
        {
            // Unlike the method above, no waiting-table type is given, so iTable's plural method
            // decides which types are covered.
            return iTable.GetV_DiningTableByWaitTableTypes(MealEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id);

        }
        /// <summary>
        /// 获取区域内的台位状态
        /// </summary>
        /// <param name="AreaId"></param>
        /// <returns></returns>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesByOccupy(Guid AreaId)
        {
            // Limited to one area and to the current meal date and hour.
            return iTable.GetV_DiningTablesByOccupy(MealEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id, AreaId);
        }

        public HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesByCardNo(DateTime bizDate, int bizHourId, string mCardNo)
        {
            // Date and hour come from the caller instead of the environment, so another business
            // date can be queried by card number.
            return iTable.GetV_DiningTablesByCardNo(bizDate, bizHourId, mCardNo);
        }

        public HsHotelDAL.MealDAL.AreasManageDataSet.Meal_V_DiningTableSortDataTable GetVDiningTableSort()
        {
            // Sort settings as a view table, unlike GetDiningTableSort below, which returns the
            // stored sort rows.
            return iTable.GetVDiningTableSort();
        }

        public HsHotelDAL.MealDAL.AreasManageDataSet.Meal_DiningTableSortDataTable GetDiningTableSort()
        {
            return iTable.GetDiningTableSort();
        }

        public HsHotelDAL.MealDAL.AreasManageDataSet.Meal_DiningTableSortDataTable GetDiningTableSort(int mDiningTableStatus)
        {

            HsHotelDAL.MealDAL.AreasManageDataSet.Meal_DiningTableSortDataTable mMeal_DiningTableSort = new HsHotelDAL.MealDAL.AreasManageDataSet.Meal_DiningTableSortDataTable();
            mMeal_DiningTableSort = iTable.GetDiningTableSort();
            if (mMeal_DiningTableSort.Rows.Count <= 0)
            {
                return mMeal_DiningTableSort;
            }
            return mMeal_DiningTableSort;
        }

        public void UpdateDiningTableSort(HsHotelDAL.MealDAL.AreasManageDataSet.Meal_DiningTableSortDataTable tableSort)
        {
            // The whole sort table is handed to iTable in one call.
            iTable.UpdateDiningTableSort(tableSort);
        }

        public void RestoreTableSort()
        {
            // Takes no arguments; iTable alone decides what the sort order is restored to.
            iTable.RestoreTableSort();
        }
        /// <summary>
        /// Holds the tables fetched by the last RoomsStatusCount call. It belongs to the instance,
        /// so two overlapping calls on one DiningTable overwrite each other's rows.
        /// </summary>
        HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable vdiningTemp = new HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable();
        /// <summary>
        /// Starts as an empty table and is read by RoomsStatusCount for the SittedDown guest count.
        /// </summary>
        HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_ArrangedTablesDataTable dtvArrangedTalbes = new HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_ArrangedTablesDataTable();
        #endregion

    }
}
