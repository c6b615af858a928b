/*
 * Business logic for meal reservations: it reads and filters reservation orders and their reserved
 * tables, saves orders along with any new company or temporary customer, and cancels, deletes or
 * moves reservations after checking their status. Data access goes through the IReservedOrder
 * object held in a field. Some results are filtered in memory before they are returned. When an
 * order is saved, any new company is written first, because its new CompanyId is put back into the
 * order row and then read when the customer row is built. The order itself is written last.
 * Rejections are reported by throwing Exception with a user-facing message, and several queries
 * take the business date and hour from MealEnvironment instead of from parameters.
 */
using Obneza.Common;
using Obneza.CRM;
using static Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSet;
using static Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet;
using static Obneza.HsHotelDAL.MealDAL.MealReservedDataSet;
using System;
using System.Collections.Generic;

namespace Obneza.Meal
{
    /// <summary>
    /// Each ReservedOrder builds its own collaborators in field initializers, so two instances
    /// share none of these objects.
    /// </summary>
    public class ReservedOrder
    {
        /// <summary>
        /// Every data-store call in this class goes through this object, which is created as
        /// DBReservedOrder.
        /// </summary>
        IReservedOrder iReservedOrder = new DBReservedOrder();
        Company mCompany = new Company();
        Customer mCustomer = new Customer();
        MealBusiness mMealBusiness = new MealBusiness();

        /// <summary>
        /// A second Customer instance, separate from mCustomer. Only CancelReservedOrders uses it,
        /// to look up the customer name for the refusal message.
        /// </summary>
        Customer mcustomer = new Customer();
        /// <summary>
        /// Reads and writes the Weixin reservation linked to an order. Only CancelReservedOrders
        /// uses it.
        /// </summary>
        WeixinReservation WXReserved = new WeixinReservation();
        public ReservedOrder()
        { }

        #region 预订查询
        /// <summary>
        /// 查询预订表
        /// </summary>
        /// <returns>预订表数据</returns>
        public Obneza.HsHotelDAL.MealDAL.MealReservedDataSet.ReservedOrdersDataTable GetAllReservedOrders()
        {
            return iReservedOrder.GetAllReservedOrders();
        }

        /// <summary>
        /// 查询预订单视图（所有预订）
        /// </summary>
        /// <returns></returns>
        public V_ReservedOrdersDataTable GetAllV_ReservedOrders()
        {
            return iReservedOrder.GetAllV_ReservedOrders();
        }
        /// <summary>
        /// 查询预订单视图（按时间查询所有预订）
        /// </summary>
        /// <returns></returns>
        public V_ReservedOrdersDataTable QueryV_ReservedOrders(DateTime? beginTime, DateTime? endTime, int? businessHourId, EnumReservedStatus? status)
        {
            return iReservedOrder.QueryAllV_ReservedOrders(beginTime, endTime, businessHourId, status);
        }

        /// <summary>
        /// Forwards only the date range, without the hour and status filters of the overload above.
        /// </summary>
        public V_ReservedOrdersDataTable QueryV_ReservedOrders(DateTime? beginTime, DateTime? endTime)
        {
            return iReservedOrder.QueryAllV_ReservedOrders(beginTime, endTime);
        }
        /// <summary>
        /// 按ID查询预订单
        /// </summary>
        /// <param name="Id">预订ID</param>
        /// <returns></returns>
        public ReservedOrdersRow GetAReservedOrderById(Guid Id)
        {
            return iReservedOrder.GetAReservedOrderById(Id);
        }
        /// <summary>
        /// 按ID查询预订单视图
        /// </summary>
        /// <param name="Id">预订ID</param>
        /// <returns></returns>
        public V_ReservedOrdersRow GetAV_ReservedOrderById(Guid Id)
        {
            return iReservedOrder.GetAV_ReservedOrderById(Id);
        }

        /// <summary>
        /// 按台位查询预订单视图
        /// </summary>
        /// <param name="tableId">台位ID</param>
        /// <returns></returns>
        public V_ReservedOrdersRow GetAV_ReservedOrderByTableId(Guid tableId)
        {
            // Resolves the table to an order through the current-slot overload
            // GetV_ReservedDiningTables(Guid). It then loads the order view using the first
            // returned row's OrderId. It returns null when that overload returns no rows.
            V_ReservedOrdersRow row = null;

            V_ReservedDiningTablesDataTable dt = GetV_ReservedDiningTables(tableId);
            if (dt.Count > 0)
            {
                row = iReservedOrder.GetAV_ReservedOrderById(dt[0].OrderId);
            }

            return row;
        }

        /// <summary>
        /// 查询预订台位
        /// </summary>
        /// <returns></returns>
        public V_ReservedDiningTablesDataTable GetAllV_ReservedDiningTables()
        {
            return iReservedOrder.GetAllV_ReservedDiningTables();
        }

        public V_ReservedDiningTablesDataTable GetV_ReservedDiningTablesByOrderId(Guid orderId)
        {
            return iReservedOrder.GetV_ReservedDiningTablesByOrderId(orderId);
        }

        /// <summary>
        /// 显示为可预订台位
        /// </summary>
        /// <param name="businessDate">营业日</param>
        /// <param name="businessHour">营业餐段</param>
        /// <returns></returns>
        public V_ReservedDiningTablesDataTable GetV_ReservedDiningTables(DateTime businessDate, int businessHour)
        {
            // Cancelled reservations are removed in memory, and every other status, including
            // completed, is kept. ImportRow copies each kept row into a new table, so the result
            // is separate from the table the data layer returned.
            V_ReservedDiningTablesDataTable reservedDiningTables = iReservedOrder.GetV_ReservedDiningTables(businessDate, businessHour);

            V_ReservedDiningTablesDataTable result = new V_ReservedDiningTablesDataTable();

            if (reservedDiningTables.Count > 0)
            {
                foreach (V_ReservedDiningTablesRow row in reservedDiningTables)
                {
                    //已取消
                    if (row.Status != (int)EnumReservedStatus.Cancel)
                    {
                        result.ImportRow(row);
                    }

                }
            }
            return result;
        }

        public V_ReservedDiningTablesDataTable GetV_ReservedDiningTables(Guid tableId)
        {
            // The slot is the current MealEnvironment business date and hour, not values chosen by
            // the caller.
            V_ReservedDiningTablesDataTable reservedDiningTables = iReservedOrder.GetV_ReservedDiningTables(MealEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id);

            V_ReservedDiningTablesDataTable result = new V_ReservedDiningTablesDataTable();

            Guid orderId = Guid.Empty;

            // First pass: take the order of the first row for this table whose
            // TableStatusDescription is exactly "预订". Rows for the same table with any other
            // description are passed over.
            foreach (V_ReservedDiningTablesRow row in reservedDiningTables)
            {
                if (row.DiningTableId.Equals(tableId) && row.TableStatusDescription.Equals("预订"))
                {
                    orderId = row.OrderId;
                    break;
                }
            }

            // Second pass: return every row of that order, so one table of a multi-table booking
            // brings back all of that booking's tables. If the first pass matched nothing, orderId
            // stays Guid.Empty and only rows whose OrderId equals Guid.Empty are copied.
            foreach (V_ReservedDiningTablesRow row in reservedDiningTables)
            {
                if (row.OrderId.Equals(orderId))
                {
                    result.ImportRow(row);
                }
            }
            return result;
        }

        /// <summary>
        /// 区域，预订时间，餐段查询（预订）
        /// </summary>
        /// <param name="areaId"></param>
        /// <param name="businessDate">营业日</param>
        /// <param name="businessHour">餐段</param>
        /// <returns></returns>
        public V_ReservedDiningTablesDataTable GetV_ReservedDiningTables(Guid areaId, DateTime businessDate, int businessHour)
        {
            // Same in-memory removal of cancelled rows as the date/hour overload, with an added
            // area filter.
            V_ReservedDiningTablesDataTable reservedDiningTables = iReservedOrder.GetV_ReservedDiningTables(areaId, businessDate, businessHour);

            V_ReservedDiningTablesDataTable result = new V_ReservedDiningTablesDataTable();

            if (reservedDiningTables.Count > 0)
            {
                foreach (V_ReservedDiningTablesRow row in reservedDiningTables)
                {
                    //已取消
                    if (row.Status != (int)EnumReservedStatus.Cancel)
                    {
                        result.ImportRow(row);
                    }

                }
            }
            return result;
        }

        public V_ReservedDiningTablesDataTable GetV_ReservedDiningTables(Guid areaId, DateTime businessDate, int businessHourId, Guid? orderId)
        {
            // Unlike the three-argument overload, this one returns the data-layer table directly,
            // so cancelled rows are not removed. A null orderId selects the query that has no
            // order filter.
            if (!orderId.HasValue)
                return iReservedOrder.GetV_ReservedDiningTables(areaId, businessDate, businessHourId);
            else
                return iReservedOrder.GetV_ReservedDiningTables(areaId, businessDate, businessHourId, orderId.Value);
        }

        public V_ReservedDiningTablesDataTable GetV_ReservedDiningTables(DateTime businessDate, int businessHourId, Guid? orderId)
        {
            // Same choice as above without the area filter. The result is returned as the data
            // layer gives it.
            if (!orderId.HasValue)
                return iReservedOrder.GetV_ReservedDiningTables(businessDate, businessHourId);
            else
                return iReservedOrder.GetV_ReservedDiningTables(businessDate, businessHourId, orderId.Value);
        }

        #endregion

        #region 保存预订单
        /// <summary>
        /// 保存预订单
        /// </summary>
        /// <param name="mRow">预订单视图行</param>
        /// <param name="reservedDiningTables">预订台位</param>
        /// <param name="isAddCustomer">是否增加客户</param>
        /// <param name="isAddCompany">是否增加单位</param>
        /// <param name="businessDate">营业日期</param>
        public void SaveReservedOrders(V_ReservedOrdersRow mRow, List<Guid> reservedDiningTables, bool isAddCustomer, bool isAddCompany, DateTime businessDate)
        {
            // An empty table list is rejected before anything is written. A null list throws when
            // Count is read.
            if (reservedDiningTables.Count < 1)
            {
                throw new Exception("没有预订台位，不能保存");
            }

            for (int i = 0; i < reservedDiningTables.Count; i++)
            {
                // Each requested table is checked in the order's own business date and hour to see
                // who currently holds it.
                V_ReservedDiningTablesRow row = GetAV_ReservedDiningTableByTableId(reservedDiningTables[i], businessDate, mRow.BusinessHourId);

                // A table blocks the save only when all of these hold: its row's Status is neither
                // 1 nor NonReservation, the incoming order's Status is not 64, and the row belongs
                // to a different order. Tables already held by this same order pass, which lets an
                // order be edited. Tables with no row in that slot are free.
                if (row != null)
                    if ((row.Status != 1 && row.Status != (byte)EnumReservedStatus.NonReservation) && mRow.Status != 64)
                    {
                        if (row.OrderId != mRow.Id)
                        {
                            throw new Exception(row.DiningTableNo + "已有预订信息，请重新选择台位");
                        }
                    }
            }

            // A null telephone is replaced by an empty string, so the company and customer
            // builders always receive a string.
            string telephone = string.Empty;
            if (!mRow.IsTelephoneNull())
            {
                telephone = mRow.Telephone;
            }

            // The company is created before the customer because the new Guid is written into
            // mRow.CompanyId, and the customer block below then reads it as the customer's
            // company.
            if (isAddCompany)
            {
                if (mRow.CompanyName.Length < 1)
                {
                    throw new Exception("没有客户名称，保存失败");
                }

                mRow.CompanyId = Guid.NewGuid();
                mCompany.Update(CreateNewCompanyRow(mRow.CompanyId, mRow.CompanyName, telephone));
            }

            // The new temp customer takes mRow.CustomerId as its Id, so the order and the customer
            // share that key. A SalesPersonId equal to Guid.Empty is treated the same as no
            // salesperson.
            if (isAddCustomer)
            {
                Guid? companyId = null;
                Guid? salePersonId = null;
                if (!mRow.IsCompanyIdNull())
                {
                    companyId = new Guid?(mRow.CompanyId);
                }

                if (!mRow.IsSalesPersonIdNull())
                {
                    if (!mRow.SalesPersonId.Equals(Guid.Empty))
                    {
                        salePersonId = new Guid?(mRow.SalesPersonId);
                    }
                }

                mCustomer.Update(CreateNewTempCustomerRow(mRow.CustomerId, mRow.CustomerName, telephone, mRow.CustomerSex, companyId, salePersonId, mRow.Comment));
            }

            // Only a row that was loaded and then edited takes this path. A newly added row skips
            // the status check and the customer refresh.
            if (mRow.RowState == System.Data.DataRowState.Modified)
            {
                //进行修改操作
                byte status = GetAReservedOrderById(mRow.Id).Status;
                // The status is read again from the store rather than taken from mRow, so an order
                // completed or cancelled elsewhere cannot be edited.
                if (status == (byte)EnumReservedStatus.Completed)
                {
                    throw new Exception("此预订单已完成，不能修改");
                }

                if (status == (byte)EnumReservedStatus.Cancel)
                {
                    throw new Exception("此预订单已经取消，不能修改");
                }

                // An existing temp customer is overwritten with the order's name, sex, telephone
                // and comment. If no customer is found, this step is skipped without an error.
                TempCustomersRow customerRow = mCustomer.GetATempCustomer(mRow.CustomerId);
                if (customerRow != null)
                {
                    customerRow.CustomerName = mRow.CustomerName;
                    string s = Spell.GetSpell(mRow.CustomerName);
                    // The length test uses the trimmed spelling, but the cut is made on the
                    // untrimmed string. For example, a 25-character spelling keeps its first 20
                    // characters, and any spelling whose trimmed length is 20 or less is stored
                    // unchanged.
                    customerRow.Spell = s.Trim().Length > 20 ? s.Substring(0, 20) : s;

                    customerRow.Sex = mRow.CustomerSex;
                    customerRow.Telephone = mRow.Telephone;

                    // SalesManageId and CompanyId change only when the order carries a value. A
                    // null on the order leaves the customer's old value in place.
                    if (!mRow.IsSalesPersonIdNull())
                        customerRow.SalesManageId = mRow.SalesPersonId;
                    if (!mRow.IsCompanyIdNull())
                        customerRow.CompanyId = mRow.CompanyId;
                    customerRow.Comment = mRow.Comment;

                    mCustomer.Update(customerRow);
                }
            }

            // The order and its tables are written last, after all checks. This method does not
            // undo the company or customer writes above if this call throws.
            iReservedOrder.SaveReservedOrders(mRow, reservedDiningTables, businessDate);
        }

        /// <summary>
        /// 只保存预定客户信息
        /// </summary>
        /// <param name="mRow"></param>
        /// <param name="reservedDiningTables"></param>
        /// <param name="isAddCustomer"></param>
        /// <param name="isAddCompany"></param>
        /// <param name="businessDate"></param>
        /// <returns></returns>
        public bool SaveReservedCustomer(V_ReservedOrdersRow mRow, List<Guid> reservedDiningTables, bool isAddCustomer, bool isAddCompany, DateTime businessDate)
        {
            // Company and customer handling as in SaveReservedOrders, but it does not check tables
            // or save the order row.
            string telephone = string.Empty;
            if (!mRow.IsTelephoneNull())
            {
                telephone = mRow.Telephone;
            }

            if (isAddCompany)
            {
                if (mRow.CompanyName.Length < 1)
                {
                    throw new Exception("没有客户名称，保存失败");
                }

                mRow.CompanyId = Guid.NewGuid();
                mCompany.Update(CreateNewCompanyRow(mRow.CompanyId, mRow.CompanyName, telephone));
            }

            //增加客户信息
            if (isAddCustomer)
            {
                Guid? companyId = null;
                Guid? salePersonId = null;
                if (!mRow.IsCompanyIdNull())
                {
                    companyId = new Guid?(mRow.CompanyId);
                }

                if (!mRow.IsSalesPersonIdNull())
                {
                    if (!mRow.SalesPersonId.Equals(Guid.Empty))
                    {
                        salePersonId = new Guid?(mRow.SalesPersonId);
                    }
                }

                // After a new customer is added, control falls through to return false. Only the
                // update branch below returns true.
                mCustomer.Update(CreateNewTempCustomerRow(mRow.CustomerId, mRow.CustomerName, telephone, mRow.CustomerSex, companyId, salePersonId, mRow.Comment));

            }
            else//修改客户信息
            {
                // When no temp customer has this Id, only the comment is written through the data
                // layer, and the method still returns true.
                TempCustomersRow customerRow = mCustomer.GetATempCustomer(mRow.CustomerId);
                if (customerRow != null)
                {
                    customerRow.CustomerName = mRow.CustomerName;
                    string s = Spell.GetSpell(mRow.CustomerName);
                    customerRow.Spell = s.Trim().Length > 20 ? s.Substring(0, 20) : s;

                    customerRow.Sex = mRow.CustomerSex;
                    customerRow.Telephone = mRow.Telephone;

                    if (!mRow.IsSalesPersonIdNull())
                        customerRow.SalesManageId = mRow.SalesPersonId;
                    if (!mRow.IsCompanyIdNull())
                        customerRow.CompanyId = mRow.CompanyId;
                    customerRow.Comment = mRow.Comment;

                    mCustomer.Update(customerRow);
                    return true;
                }
                else { iReservedOrder.UpdateCustomerComment(mRow.CustomerId, mRow.Comment); return true; }
            }

            return false;
        }

        #endregion

        #region 预订修改
        /// <summary>
        /// 取消预订单
        /// </summary>
        /// <param name="OrderId">预订ID</param>

        public void CancelReservedOrders(Guid OrderId)
        {
            // The Weixin lookup runs before the null check, so it runs even when the order id is
            // unknown.
            V_ReservedOrdersRow row = GetAV_ReservedOrderById(OrderId);
            var reserved = WXReserved.GetACustomerByReservedId(OrderId);

            if (row == null)
            {
                throw new Exception("没有此预订单，取消失败");
            }

            if (row.Status == (byte)EnumReservedStatus.Completed)
            {
                throw new Exception("此预订单已完成，不能取消");
            }

            if (row.Status == (byte)EnumReservedStatus.Cancel)
            {
                throw new Exception("此预订单已经取消");
            }
            else
            {
                // A single data-layer call sets the order to Cancel and its tables to Free, before
                // any message is sent.
                iReservedOrder.CancelReservedOrders(row, EnumReservedStatus.Cancel, EnumDiningTableStatus.Free);

                // Only when a linked Weixin reservation exists, and only its first row is used.
                // The template's [客户姓名] placeholder is replaced with the customer name, the text
                // is sent for that row's MySQLreservedId, and the same text is saved as the row's
                // Comment.
                if (reserved.Rows.Count > 0)
                {
                    // 取消发送微信预定模板消息
                    var mEnvironmentSetting = MealEnvironment.GetMealEnvironmentSettings();

                    // FindByParamCode on a typed table returns null when the code is missing, and
                    // reading Description on that null throws.
                    var mcolumn = mEnvironmentSetting.FindByParamCode("WeiXinRefuseTemplate");

                    string mtemplatevalue = mcolumn.Description;
                    mtemplatevalue = mtemplatevalue.Replace("[客户姓名]", mcustomer.GetACustomer(reserved[0].CustomerId).CustomerName);

                    ChangedProcess.ResponseRefuseRequest(reserved[0].MySQLreservedId, mtemplatevalue);

                    // 记录信息
                    reserved[0].Comment = mtemplatevalue;

                    WXReserved.UpdataWXResevation(reserved);
                }
                throw new Exception("订单取消成功");

            }
        }
        /// <summary>
        /// 删除预订单
        /// </summary>
        /// <param name="OrderId">Id</param>

        public void DeleteReservedOrders(Guid OrderId)
        {
            // Uses the same guards as cancellation: unknown, completed and cancelled orders are
            // rejected before the delete call.
            V_ReservedOrdersRow row = GetAV_ReservedOrderById(OrderId);

            if (row == null)
            {
                throw new Exception("没有此预订单，取消失败");
            }

            if (row.Status == (byte)EnumReservedStatus.Completed)
            {
                throw new Exception("此预订单已完成，不能删除");
            }

            if (row.Status == (byte)EnumReservedStatus.Cancel)
            {
                throw new Exception("此预订单已经取消,不能删除");
            }
            else
            {
                iReservedOrder.DeleteReservedOrders(row);

            }
        }



        /// <summary>
        /// 删除预订台位
        /// </summary>
        /// <param name="orderId">预订主记录ID</param>
        /// <param name="tableId">台位ID</param>
        public void DeleteAReservedDiningTable(Guid orderId, Guid tableId, DateTime businessDate, int businessHour)
        {
            // The lookup needs the table, the order and the slot together. If no row is found, the
            // method throws before any delete.
            V_ReservedDiningTablesRow row = iReservedOrder.GetAV_ReservedDiningTable(tableId, orderId, businessDate, businessHour);
            if (row != null)
            {
                // Booked, Confirmed and TheBooker allow the table to be removed. Cancel always
                // blocks it.
                switch ((EnumReservedStatus)row.Status)
                {
                    case EnumReservedStatus.Booked:
                    case EnumReservedStatus.Confirmed:
                    case EnumReservedStatus.TheBooker:
                        break;
                    case EnumReservedStatus.Cancel:
                        throw new Exception("此预订单已取消，不能删除台位");
                    case EnumReservedStatus.Completed:
                        // A completed booking's table can still be removed unless its TableStatus
                        // is Occupied.
                        if (row.TableStatus != (byte)EnumDiningTableStatus.Occupied)
                            break;
                        throw new Exception("此台位已经开台就餐，不能删除");
                    // Any status not listed above also allows removal.
                    default: break;
                }
            }
            else
            {
                throw new Exception("没有找到要删除的台位");
            }

            // The delete is keyed on orderId and tableId only. The date and hour were used for the
            // check above, not for the delete.
            iReservedOrder.DeleteAReservedDiningTable(orderId, tableId);
        }




        /// <summary>
        /// 更新预订情况
        /// </summary>
        /// <param name="mstatus">预订状态</param>
        /// <param name="orderId">预订ID</param>
        /// <returns></returns>
        public int UpdateReservedOrderStatus(EnumReservedStatus mstatus, Guid orderId)
        {
            return iReservedOrder.UpdateReservedOrderStatus(mstatus, orderId);
        }
        /// <summary>
        /// 按台位查询是否预订
        /// </summary>
        /// <param name="diningTableId"></param>
        /// <returns></returns>
        public V_ReservedDiningTablesRow GetAV_ReservedDiningTableByTableId(Guid diningTableId, DateTime businessDate, int BusinessHour)
        {
            // Finds whoever holds a table in a slot, with no order filter. SaveReservedOrders and
            // ChangeReservedTable use it to detect conflicts.
            return iReservedOrder.GetAV_ReservedDiningTableByTableId(diningTableId, businessDate, BusinessHour);
        }
        /// <summary>
        /// 换台
        /// </summary>
        /// <param name="orderId">订单号</param>
        /// <param name="oldTableId">原台位</param>
        /// <param name="newTableId">新台位</param>
        public void ChangeReservedTable(Guid orderId, Guid oldTableId, Guid newTableId, DateTime businessDate, int businessHour)
        {
            // The old table must have a row for this order in this slot. A missing row and a
            // missing arranged-table row both end in the same not-found exception.
            V_ReservedDiningTablesRow oldRow = iReservedOrder.GetAV_ReservedDiningTable(oldTableId, orderId, businessDate, businessHour);
            if (oldRow != null)
            {
                if (oldRow.Status == (byte)EnumReservedStatus.Cancel)
                {
                    throw new Exception("此台位的预订单已经取消，不能换台");
                }

                // Changing tables is done by rewriting DiningTableId on the Meal_ArrangedTablesRow
                // behind the reservation.
                Meal_ArrangedTablesRow arrangedRow = mMealBusiness.GetAMealArrangedTable(oldRow.ArrangedId);
                if (arrangedRow != null)
                {
                    V_ReservedDiningTablesRow newRow = GetAV_ReservedDiningTableByTableId(newTableId, businessDate, businessHour);
                    bool swapOldTable = false;

                    // The target table's current holder decides the outcome. Completed blocks the
                    // change, and the same order also blocks it. A cancelled holder is treated as
                    // a free table, and any other holder leads to a swap.
                    if (newRow != null)
                    {
                        if (newRow.Status == (byte)EnumReservedStatus.Completed)
                        {
                            throw new Exception("目的台位已有预订单，并且已完成，不能换台。");
                        }

                        if (newRow.OrderId == oldRow.OrderId)
                        {
                            throw new Exception("原台位和目的台位处于一个预订单，不用换台。");
                        }

                        if (newRow.Status != (byte)EnumReservedStatus.Cancel)
                        {
                            swapOldTable = true;
                        }
                    }

                    // The old arrangement moves first. If the swap lookup below returns null, this
                    // is the only change saved.
                    arrangedRow.DiningTableId = newTableId;
                    iReservedOrder.UpdateArrangeReservedTable(arrangedRow);

                    if (swapOldTable)
                    {
                        // The target's arrangement is pointed at the old table, so the two
                        // bookings trade places. Example: order A on table 1 moving to table 2,
                        // which order B holds, ends with A on table 2 and B on table 1.
                        Meal_ArrangedTablesRow newArrangedRow = mMealBusiness.GetAMealArrangedTable(newRow.ArrangedId);
                        if (newArrangedRow != null)
                        {
                            //必须交换
                            newArrangedRow.DiningTableId = oldTableId;
                            iReservedOrder.UpdateArrangeReservedTable(newArrangedRow);
                        }
                    }
                }
                else
                {
                    throw new Exception("原台位没有预订");
                }
            }
            else
            {
                throw new Exception("原台位没有预订");
            }
        }
        #endregion



        public V_ReservedOrdersDataTable GetV_ReservedOrders()
        {
            // Takes the date from HsHotelEnvironment and the business hour from MealEnvironment.
            return iReservedOrder.GetV_ReservedOrders(HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id);
        }

        /// <summary>
        /// 根据预订单状态，验证预订单里面的台位状态
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="Message"></param>
        /// <returns></returns>
        public int GetDiningTablesByNotOpenTable(Guid orderId, out string Message)
        {
            // Counts this order's tables whose TableStatus is Occupied and lists them as
            // number(name) joined by commas. For example, occupied tables A1 "Hall" and B2 "Room"
            // give 2 and "A1(Hall),B2(Room)". If the order has no tables, or none are occupied,
            // the result is 0 and an empty Message.
            int countTable = 0;
            Message = string.Empty;

            V_ReservedDiningTablesDataTable dtReservedTables = GetV_ReservedDiningTablesByOrderId(orderId);
            if (dtReservedTables.Count > 0)
            {
                foreach (V_ReservedDiningTablesRow row in dtReservedTables)
                {
                    if (row.TableStatus == (byte)EnumDiningTableStatus.Occupied)
                    {
                        countTable++;
                        Message += row.DiningTableNo + "(" + row.DiningTableName + "),";
                    }
                }

                // Removes the comma left after the last entry.
                Message = Message.TrimEnd(',');
            }

            return countTable;
        }

        /// <summary>
        /// 验证预定单的台位下有没有点菜记录
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="tableId"></param>
        /// <returns></returns>
        public bool ReservedTableHasOrderFoods(Guid orderId, Guid tableId)
        {
            return iReservedOrder.ReservedTableHasOrderFoods(orderId, tableId);
        }


        #region Private
        /// <summary>
        /// Builds a new company row in its own new table. CompanyNo comes from
        /// mCompany.GetCurrentNo, and when that returns false its Message becomes the exception
        /// text. The other text fields are set to empty strings and HasContract to false.
        /// </summary>
        private CompaniesRow CreateNewCompanyRow(Guid Id, string companyName, string tele)
        {
            CompaniesDataTable resultTable = new CompaniesDataTable();
            CompaniesRow result = resultTable.NewCompaniesRow();

            result.Id = Id;
            string Message = null;
            string no = string.Empty;
            if (mCompany.GetCurrentNo(ref no, ref Message))
            {
                result.CompanyNo = no;
            }
            else
            {
                throw new Exception(Message);
            }
            result.CompanyName = companyName;
            string s = Spell.GetSpell(companyName);
            result.Spell = s.Trim().Length > 20 ? s.Substring(0, 20) : s;

            result.Tel = tele;
            result.Fax = string.Empty;
            result.Address = string.Empty;
            result.HasContract = false;
            result.Comment = string.Empty;

            // Adding the row to resultTable gives it the Added row state before it is handed to
            // mCompany.Update.
            resultTable.AddCompaniesRow(result);
            return result;
        }

        /// <summary>
        /// Builds a new temp customer row the same way, numbering it through
        /// mCustomer.GetTempCustomerCurrentNo. A failed numbering throws with that call's Message.
        /// </summary>
        private TempCustomersRow CreateNewTempCustomerRow(Guid Id, string customerName, string Tele, string sex, Guid? companyId, Guid? saleManageId, string mComment)
        {
            TempCustomersDataTable resultTable = new TempCustomersDataTable();
            TempCustomersRow result = resultTable.NewTempCustomersRow();
            result.Id = Id;
            string no = string.Empty;
            string Message = string.Empty;
            if (mCustomer.GetTempCustomerCurrentNo(ref no, ref Message))
            {
                result.No = no;
            }
            else
            {
                result.No = string.Empty;
                throw new Exception(Message);
            }
            result.CustomerName = customerName;
            string s = Spell.GetSpell(customerName);
            result.Spell = s.Trim().Length > 20 ? s.Substring(0, 20) : s;

            result.Sex = sex;
            result.PHS = string.Empty;
            // A value that is only whitespace is stored in neither phone field.
            if (Tele.Trim().Length > 0)
            {
                // Mobile when the value starts with "1", or when it is longer than 10 characters
                // and starts with "01" but not "010". For example, a 12-character value starting
                // "012" goes to Mobile, while one starting "010" goes to Telephone. The Length
                // checks come before each Substring so short values cannot throw.
                if ((Tele.Length > 0 && Tele.Substring(0, 1).Equals("1")) || (Tele.Length > 10 && Tele.Substring(0, 2).Equals("01")
                    && !Tele.Substring(0, 3).Equals("010")))//移动电话 
                {
                    result.Mobile = Tele;
                    result.Telephone = string.Empty;
                }
                else
                {
                    result.Mobile = string.Empty;
                    result.Telephone = Tele;
                }
            }
            else
            {
                result.Mobile = string.Empty;
                result.Telephone = string.Empty;
            }
            result.OtherTel = string.Empty;
            result.HasContract = false;
            result.EnableTick = false;
            result.IDNo = string.Empty;
            result.IsInActive = false;
            // The salesperson and company are set only when a value is given; otherwise those
            // columns stay unset.
            if (saleManageId.HasValue)
                result.SalesManageId = saleManageId.Value;
            result.Comment = mComment;
            if (companyId.HasValue)
                result.CompanyId = companyId.Value;

            // The row is added to its table, so the caller receives an attached row with the Added
            // state.
            resultTable.AddTempCustomersRow(result);

            return result;
        }

        #endregion



        public void CopyReservedArrangeTableById(Guid orderId)
        {
            try
            {
                // Any failure is rethrown as a new Exception whose message is a fixed prefix plus
                // ex.ToString(), including the stack trace text. The original exception is not
                // attached as InnerException.
                iReservedOrder.CopyReservedArrangeTableById(orderId);
            }
            catch (Exception ex)
            {
                throw new Exception("保存订菜失败，原因：" + ex.ToString());
            }
        }

        public Reserved_OrderFoodsDataTable QueryReservedFoodsByOrderId(Guid orderId)
        {
            return iReservedOrder.QueryReservedFoodsByOrderId(orderId);
        }

        #region 预订部分菜品支付

        /// <summary>
        /// 查询订金是否有订金
        /// </summary>
        /// <param name="orderid"></param>
        /// <returns></returns>
        public bool ChenkReservationDeposit(Guid orderid)
        {
            // Returns the data layer's answer on whether this order has a deposit.
            return iReservedOrder.ChenkReservationDeposit(orderid);
        }

        /// <summary>
        /// 获得支付方式
        /// </summary>
        /// <param name="orderid"></param>
        /// <returns></returns>
        public string GetDepositPaymentMethodName(Guid orderid)
        {
            return iReservedOrder.GetDepositPaymentMethodName(orderid);
        }


        /// <summary>
        /// 获得预定订单备注信息
        /// </summary>
        /// <returns></returns>
        public ReserverOrderFoodCommentDataTable GetReserveOrderFoodComment(Guid ReserverId)
        {
            return iReservedOrder.GetReserveOrderFoodComment(ReserverId);
        }

        #endregion

        #region 取得当前营业区台位状态，包括已预订
        /// <summary>
        /// 取得当前营业区台位状态，包括已预订
        /// </summary>
        /// <returns></returns>
        public GetArrangedTableStatusDataTable GetDiningTablesStatusWithReservedOccupied(DateTime mBusinessDate, int mBusinessHourId)
        {
            // The date and business hour are chosen by the caller here, unlike the third-party
            // lookups below.
            return iReservedOrder.GetDiningTablesStatusWithReservedOccupied(mBusinessDate, mBusinessHourId);
        }
        #endregion

        #region 根据ArrangedId，取得MealArrangeTable行
        /// <summary>
        /// 根据ArrangedId，取得MealArrangeTable行
        /// </summary>
        /// <param name="mArrangedTableId"></param>
        /// <returns></returns>
        public MealArrangedTablesRow GetAarrangedTablebyArrangedId(Guid mArrangedTableId)
        {
            return iReservedOrder.GetAarrangedTablebyArrangedId(mArrangedTableId);
        }
        #endregion

        #region 根据订单编号获取第三方订单

        public Meal_ThirdPartyReservationOrderRow GetThirdPartyReservedbyOrderNo(string mThirdPartyOrderNo)
        {
            // All three third-party lookups are limited to the current MealEnvironment business
            // date and business hour.
            return iReservedOrder.GetThirdPartyReservedbyOrderNo(mThirdPartyOrderNo, MealEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id);

        }

        public Meal_ThirdPartyReservationOrderRow GetThirdPartyReservedbyReservedOrderId(Guid mReservedOrderId)
        {
            return iReservedOrder.GetThirdPartyReservedbyReservedOrderId(mReservedOrderId, MealEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id);
        }

        public Meal_ThirdPartyReservationOrderRow GetThirdPartyReservedbyArrangedTableId(Guid mArrangedTableId)
        {
            return iReservedOrder.GetThirdPartyReservedbyArrangedTableId(mArrangedTableId, MealEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id);

        }


        #endregion

        #region 删除第三方预定单  添加第三方预定单

        public void DeleteThirdPartyByBusinessDate()
        {
            DateTime mBusinessDate = MealEnvironment.BusinessDate;
            // The data layer receives the day before the current business date. What it removes
            // relative to that date is decided there.
            mBusinessDate = mBusinessDate.AddDays(-1);
            iReservedOrder.DeleteThirdPartyByBusinessDate(mBusinessDate);
        }
        public void SaveThirdPartyReserved(Meal_ThirdPartyReservationOrderDataTable dtThirdPartyReserved)
        {
            // The whole table is passed to the data layer in a single call.
            iReservedOrder.SaveThirdPartyReserved(dtThirdPartyReserved);
        }

        #endregion

        #region 根据账单编号取得菜品列表数据
        public MealOrderFoodsListDataTable GetOrderFoodListbyBillId(Guid mBillId)
        {
            // Forwards the bill id unchanged and returns the data layer's food list.
            return iReservedOrder.GetOrderFoodListbyBillId(mBillId);
        }

        #endregion
    }
}
