/*
 * Turns plain strings sent by ordering terminals (table numbers, terminal numbers, food codes,
 * quantities, fixed-width payment lines) into calls on the meal business objects. Each result
 * comes back as a bool plus successMs/failMs or message text, and most actions log both success
 * and failure. Ordering runs in steps: CheckTableNumber or CheckTableNo yields a Dining,
 * CheckSequenceNumber spots a sheet already submitted, GreatAOrderFoodsRow maps each line through
 * a dictionary from GetFoodNoDictionary, and GreatAOrder submits the rows. Checkout, discount and
 * card methods go through NewCheckOut and share a static payment-method cache. OpenTable needs
 * mNewmealBusiness assigned first.
 */
using Obneza.Common;
using Obneza.CRM;
using Obneza.Empowerment;
using Obneza.Generic;
using Obneza.HsHotelDAL;
using static Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSet;
using static Obneza.HsHotelDAL.EmployeeDataSet;
using static Obneza.HsHotelDAL.EmpowermentDataSet;
using Obneza.HsHotelDAL.EmpowermentDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL;
using static Obneza.HsHotelDAL.MealDAL.AreasManageDataSet;
using Obneza.HsHotelDAL.MealDAL.DiningLockTableAdapters;
using static Obneza.HsHotelDAL.MealDAL.FoodDataSet;
using static Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet;
using static Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet;
using static Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet;
using Obneza.HsHotelDAL.MealDAL.MealReportsDataSetTableAdapters;
using static Obneza.HsHotelDAL.MealDAL.MealReservedDataSet;
using static Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet;
using Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using Meal_OrderFoodsRow = Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow;
using Meal_OrderFoodsDataTable = Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable;
using Meal_TastesDataTable = Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_TastesDataTable;
using Meal_AvoidCertainsDataTable = Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_AvoidCertainsDataTable;
using Meal_OrderFoodProductionMethodsDataTable = Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable;
using FoodTypesRow = Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesRow;
using FoodTypesDataTable = Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesDataTable;
using FoodsRow = Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodsRow;
using FoodsDataTable = Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodsDataTable;
using V_DiningTablesRow = Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesRow;
using V_DiningTablesDataTable = Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesDataTable;
using Meal_PaymentListRow = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_PaymentListRow;
using Meal_PaymentListDataTable = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_PaymentListDataTable;
using Meal_FoodDiscountSettingRow = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_FoodDiscountSettingRow;

namespace Obneza.Meal
{
    /// <summary>
    /// Holds no instance state. Two static fields outlive single calls: mnewmealBusiness, read by
    /// OpenTable, and mPaymentMethodsDT, the payment-method list that GetPaymentMethodId loads on
    /// first use and CheckOut hands to NewCheckOut. Objects such as DiningTable, Food or
    /// NewCheckOut are created fresh inside each call. A Dining passed in by the caller carries
    /// table state between the check, order and query steps of one exchange.
    /// </summary>
    public static class PDABaseOperation
    {
        #region 权限的名称

        //退菜
        private const string RETURNFOOD = "ReturnFood";
        //赠送
        private const string GRATISFOOD = "GratisFood";
        //结账
        private const string PAYOVER = "PayOver";
        //折扣
        private const string DISCOUNT = "Discount";
        //自由折扣
        private const string DiSCOUNTUNCONSTRAINED = "DicountUnconstrained";

        #endregion

        #region 新增

        /// <summary>
        /// Shared NewMealBusiness instance, read only by OpenTable. Because it is static, every
        /// OpenTable call works on the same object and overwrites the table row and operator rows
        /// left on it by the previous call.
        /// </summary>
        static NewMealBusiness mnewmealBusiness;
        /// <summary>
        /// Lets the host assign the NewMealBusiness before any OpenTable call. While the field is
        /// null, OpenTable fails at its first use of it and returns the exception message as
        /// failMs.
        /// </summary>
        public static NewMealBusiness mNewmealBusiness
        {
            get { return PDABaseOperation.mnewmealBusiness; }
            set { PDABaseOperation.mnewmealBusiness = value; }
        }

        #endregion

        #region 登陆

        /// <summary>
        /// Delegates to Operator.LoginPDA, which fills the employee row passed by ref; on success
        /// the employee's name goes back as successMs. A false result and any exception both yield
        /// the same wrong-user-or-password text, so the terminal cannot tell a database error from
        /// bad credentials.
        /// </summary>
        public static bool LoginPDA(string no, string password, string PDAno, string apNo, out string successMs, out string failMs)
        {
            successMs = string.Empty;
            failMs = string.Empty;
            try
            {
                // A detached new row from a throwaway table, used only as the ref target that
                // Operator.LoginPDA fills.
                EmployeeDataSet.EmployeesRow Emp = new EmployeeDataSet.EmployeesDataTable().NewEmployeesRow();
                Operator mOperator = new Operator();

                if (mOperator.LoginPDA(no, password, PDAno, apNo, ref Emp))
                {
                    successMs = Emp.EmployeeName;
                    return true;
                }
                else
                {
                    failMs = "用户名或密码错误\r\n";
                    return false;
                }
            }
            catch
            {
                failMs = "用户名或密码错误\r\n";
                return false;
            }
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="PDAno">PDA编号</param>
        /// <param name="newPass">新密码</param>
        /// <param name="PassSec">确认新密码</param>
        public static bool ChangePassword(string PDAno, string newPass, string PassSec, out string successMs, out string failMs)
        {
            // Mismatched entries are rejected before any database work. The operator is found from
            // the terminal number rather than from a typed name. On success, successMs carries the
            // new password text back to the terminal.
            successMs = string.Empty;
            failMs = string.Empty;

            if (newPass != PassSec)
            {
                failMs = "两次密码输入不一致，修改失败";
                return false;
            }
            try
            {
                Operator curOperator = new Operator();
                EmployeeDataSet.EmployeesRow OperRow = new TerminalEmployee().GetEmployeeByPdaNo(PDAno);
                if (curOperator.ChangePassword(OperRow, newPass))
                {
                    successMs = newPass;
                    // Success and failure are both logged with the employee number. An exception,
                    // including one raised when no employee matches the terminal, goes to the
                    // catch and is logged with its message instead.
                    new OperateLog().Log("无线侦听", "修改密码", "成功，操作员：" + OperRow.EmployeeNo);
                    return true;
                }
                else
                {
                    failMs = "修改失败";
                    new OperateLog().Log("无线侦听", "修改密码", "失败，操作员：" + OperRow.EmployeeNo);
                    return false;
                }
            }
            catch (Exception exp)
            {
                new OperateLog().Log("无线侦听", "修改密码", "失败，" + exp.Message);
                failMs = "修改失败";
                return false;
            }

        }
        #endregion

        #region 开台

        /// <summary>
        /// 根据界面上台位号的输入开通一个台位
        /// </summary>
        public static bool OpenTable(string tableNo, string waiterNo, int audltsNum, string PDANo, out string successMs, out string failMs)
        {
            // Fails fast when the table number is unknown, then reads the table's view row for its
            // current status. Only a Vacant table is opened here. A Reserved table is sent to
            // ReservedOpenTable or the front desk, and any other status is refused.
            successMs = string.Empty;
            failMs = string.Empty;
            DiningTablesRow mDiningTablesRow = new DiningTable().GetADiningTable(tableNo);
            if (mDiningTablesRow == null)
            {
                failMs = " 开台失败，无此台位！\r\n";
                return false;
            }

            // The view row supplies the live TableStatus, which is tested below and also passed on
            // to NewMealBusiness.OpenTable.
            V_DiningTablesRow vDriningTable = new DiningTable().GetAV_DiningTable(mDiningTablesRow.Id);

            try
            {
                // First use of the static mnewmealBusiness. If the host never assigned it, the
                // exception is caught here and its message becomes failMs, before any status check
                // is made.
                mnewmealBusiness.tableRow = mDiningTablesRow;
            }
            catch (Exception exp)
            {
                failMs = exp.Message;
                return false;
            }

            // Only this branch changes data; the Reserved and other branches below only set
            // failMs.
            if (vDriningTable.TableStatus == (int)EnumDiningTableStatus.Vacant)
            {
                try
                {
                    //如果没有输入点菜员，则操作员就是点菜员
                    Guid waiterId = HsHotelEnvironment.CurrentOperator.Id;
                    string strWaiter = HsHotelEnvironment.CurrentOperator.EmployeeNo;

                    EmployeesRow OrdererRow = null;
                    // With an empty PDANo the environment's current operator remains the orderer
                    // and OrdererRow stays null, so OperRow and mOrderEmRow are set to null below.
                    // With a PDANo, the terminal's employee replaces both id and number, and an
                    // unknown terminal aborts before the table is opened.
                    if (PDANo != string.Empty)
                    {
                        OrdererRow = new TerminalEmployee().GetEmployeeByPdaNo(PDANo);
                        if (OrdererRow == null)
                        {
                            failMs = "开台失败，当前点菜员不存在。请重新登陆。\r\n";
                            return false;
                        }
                        waiterId = OrdererRow.Id;
                        strWaiter = OrdererRow.EmployeeNo;
                    }
                    // Order matters: the table is opened first, then the operator rows are stored
                    // on the business object, then PdaGetBillInfo and OpenTableRequiredFood run
                    // against the newly opened table. The third argument is fixed at 0 and
                    // waiterNo is passed through unchecked.
                    mnewmealBusiness.OpenTable(tableNo, audltsNum, 0, waiterNo, waiterId, vDriningTable.TableStatus);
                    mnewmealBusiness.OperRow = OrdererRow;
                    mnewmealBusiness.mOrderEmRow = OrdererRow;
                    mnewmealBusiness.PdaGetBillInfo();
                    mnewmealBusiness.OpenTableRequiredFood();  //判定是否有必需菜

                    new OperateLog().Log(strWaiter, "无线侦听", "开台", "成功，台位号：" + tableNo + "\r\n");
                    successMs = tableNo + " 开台成功！";

                    return true;
                }
                catch (Exception exp)
                {
                    new OperateLog().Log("无线侦听", "开台", "失败，台位号：" + tableNo + exp.Message);
                    failMs = tableNo + " 开台失败，" + exp.Message + "\r\n";
                    return false;
                }

            }
            else if (vDriningTable.TableStatus == (int)EnumDiningTableStatus.Reserved)
            {
                // A reserved table is refused with a pointer to reserved opening rather than being
                // opened as a walk-in.
                failMs = string.Format("“{0}”是预订台位，应预订开台或者到前台开台。", tableNo);
                return false;
            }
            else
            {
                failMs = tableNo + " 开台失败，此台位不是空闲台位！\r\n";
                return false;
            }
        }



        /// <summary>
        /// 根据界面上台位号的输入预定开通一个台位
        /// </summary>
        public static bool ReservedOpenTable(string tableNo, string waiterNo, int audltsNum, bool isAll, string PDANo, out string successMs, out string failMs)
        {
            // Accepts Reserved or Vacant tables, but only when a reservation row exists for the
            // table on the current business date and business hour. The reservation supplies the
            // order id, the table id and, when audltsNum is 0, the party size. isAll asks
            // Dining.ResevedOpenTable to open every table of that reservation instead of just this
            // one.
            successMs = string.Empty;
            failMs = string.Empty;
            Guid? waiterId = null;
            Dining currDining;
            ReservedOrder mReserved = new ReservedOrder();

            DiningTablesRow mDiningTablesRow = new DiningTable().GetADiningTable(tableNo);
            if (mDiningTablesRow == null)
            {
                failMs = " 预定开台失败，无此台位！\r\n";
                return false;
            }
            try
            {
                // Building a Dining loads the table's state and can throw; its message becomes
                // failMs.
                currDining = new Dining(mDiningTablesRow.Id);
            }
            catch (Exception exp)
            {
                failMs = exp.Message;
                return false;
            }

            // Vacant is accepted as well as Reserved because the decisive test is the reservation
            // lookup that follows, not the table status.
            if (currDining.V_DiningTable.TableStatus == (int)EnumDiningTableStatus.Reserved || currDining.V_DiningTable.TableStatus == (int)EnumDiningTableStatus.Vacant)
            {
                // The reservation is matched by table id, HsHotelEnvironment.BusinessDate and the
                // current MealEnvironment.BusinessHour, so a booking for another sitting of the
                // same day does not qualify.
                V_ReservedDiningTablesRow resTableRow = mReserved.GetAV_ReservedDiningTableByTableId(mDiningTablesRow.Id, HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id);
                if (resTableRow == null)
                {
                    failMs = tableNo + " 台位不是预定台位，不能预定开台";
                    return false;
                }

                try
                {
                    //如果没有输入服务员，则操作员就是服务员
                    Employee mEmployee = new Employee();
                    EmployeesRow OrdererRow = new TerminalEmployee().GetEmployeeByPdaNo(PDANo);
                    // The waiter is the employee whose number is waiterNo when one exists,
                    // otherwise the terminal's operator. The terminal's operator is always
                    // recorded as orderer.
                    EmployeesRow waiterRow1 = mEmployee.GetAnEmployee(waiterNo);
                    if (waiterRow1 != null)
                        waiterId = waiterRow1.Id;
                    else
                        waiterId = OrdererRow.Id;
                    //点菜员
                    if (OrdererRow == null)
                    {
                        failMs = "开台失败，当前点菜员不存在。请重新登陆。\r\n";
                        return false;
                    }
                    Guid ordererId = OrdererRow.Id;

                    //如果没有输入就餐人数则使用预订单上的就餐人数
                    if (audltsNum == 0)
                        audltsNum = resTableRow.NumberOfAdults;

                    // Example: a reservation for 8 adults with audltsNum 0 opens with 8; audltsNum
                    // 6 opens with 6 regardless of the booking.
                    currDining.ResevedOpenTable(resTableRow.OrderId, resTableRow.DiningTableId, audltsNum, waiterId, ordererId, isAll);
                    new OperateLog().Log(OrdererRow.EmployeeNo, "无线侦听", "预定开台", "成功，台位号：" + tableNo + "\r\n");
                    successMs = isAll ? tableNo + "所在预订单全部开台成功！\r\n" : tableNo + " 预定开台成功！\r\n";
                    return true;
                }
                catch (Exception exp)
                {
                    new OperateLog().Log("无线侦听", "预定开台", "失败，台位号：" + tableNo + exp.Message);
                    failMs = tableNo + " 预定开台失败，" + exp.Message + "\r\n";
                    return false;
                }

            }
            else
            {
                failMs = tableNo + " 预定开台失败，此台位不是空闲台位！\r\n";
                return false;
            }
        }

        #endregion

        #region 转台修改并台

        /// <summary>
        /// 根据界面上台位号的输入转一个台位的台
        /// </summary>
        public static bool ChangeTable(string mTableNo, string mNewTable, string PDANo,out string successMs, out string failMs)
        {
            // Both numbers must resolve to tables. No status check is made here; any refusal from
            // MealBusiness.ChangeTable arrives as an exception whose message becomes failMs and is
            // logged.
            successMs = string.Empty;
            failMs = string.Empty;

            DiningTable diningTable = new DiningTable();
            //得到转出台
            DiningTablesRow currTableRow = diningTable.GetADiningTable(mTableNo);
            //得到转入台
            DiningTablesRow newTableRow = diningTable.GetADiningTable(mNewTable);

            // Either unknown number gives the same message, so the terminal is not told which of
            // the two was wrong.
            if (currTableRow == null || newTableRow == null)
            {
                failMs = "转台失败，台位号输入错误\r\n";
                return false;
            }

            Guid currTableId = currTableRow.Id;
            Guid newTableId = newTableRow.Id;

            try
            {
                EmployeesRow OrdererRow = new TerminalEmployee().GetEmployeeByPdaNo(PDANo);
                if (OrdererRow == null)
                {
                    failMs = "转台失败，当前点菜员不存在。请重新登陆。\r\n";
                    return false;
                }
                // Sets the global MealEnvironment.CurrentOperator to the terminal's employee
                // before the move. It stays set after this method returns, so later code reading
                // that property sees this operator.
                MealEnvironment.CurrentOperator = OrdererRow;

                new MealBusiness().ChangeTable(currTableId, newTableId);

                successMs = "转台成功，\r\n" + mTableNo + " 台客人已经转台到 " + mNewTable + " 台！\r\n";
                new OperateLog().Log(OrdererRow.EmployeeNo, "无线侦听", "转台", "转台成功，从" + mTableNo + "转台到" + mNewTable);
                return true;
            }
            catch (Exception exp)
            {
                new OperateLog().Log("无线侦听", "转台", "转台失败，从" + mTableNo + "转台到" + mNewTable + exp.Message);
                failMs = "转台失败，" + exp.Message + "\r\n";
                return false;
            }
        }

        /// <summary>
        /// 根据界面上台位号的输入并一个台位和台
        /// </summary>
        public static bool CombineTables(string combinedArrangedTableNo, string primaryArrangedTableNo, string PDANo, out string successMs, out string failMs)
        {
            // Both tables must exist and both must be in Dining status. The combined table's
            // arranged-table row is wrapped in a one-element list because
            // MealBusiness.CombineTables takes a list of tables to merge into the primary one.
            successMs = string.Empty;
            failMs = string.Empty;

            DiningTable diningTable = new DiningTable();
            DiningTablesRow combinedTableRow = diningTable.GetADiningTable(combinedArrangedTableNo);
            DiningTablesRow primaryTableRow = diningTable.GetADiningTable(primaryArrangedTableNo);
            // Checked before the status test so the status lookups below always receive a valid
            // table id.
            if (combinedTableRow == null || primaryTableRow == null)
            {
                failMs = "并台失败，台位号输入错误\r\n";
                return false;
            }
            if (diningTable.GetAV_DiningTable(combinedTableRow.Id).TableStatus != (int)EnumDiningTableStatus.Dining
                || diningTable.GetAV_DiningTable(primaryTableRow.Id).TableStatus != (int)EnumDiningTableStatus.Dining)
            {
                failMs = "并台失败，两个台位都是就餐状态才能并台\r\n";
                return false;
            }

            MealBusiness mealBusiness = new MealBusiness();
            // The combined table's arranged-table row is read here, before the operator check; the
            // primary one is read only when CombineTables is called.
            List<MealBusinessDataSet.Meal_ArrangedTablesRow> combinedTablesRows = new List<MealBusinessDataSet.Meal_ArrangedTablesRow>();
            combinedTablesRows.Add(mealBusiness.GetAMeal_ArrangedTable(combinedTableRow.Id));
            try
            {
                EmployeesRow OrdererRow = new TerminalEmployee().GetEmployeeByPdaNo(PDANo);
                if (OrdererRow == null)
                {
                    failMs = "并台失败，当前点菜员不存在。请重新登陆。\r\n";
                    return false;
                }
                // The primary table's arranged-table row is fetched inline. On exception nothing
                // is logged as success and failMs carries the message.
                mealBusiness.CombineTables(mealBusiness.GetAMeal_ArrangedTable(primaryTableRow.Id), combinedTablesRows);
                new OperateLog().Log(OrdererRow.EmployeeNo, "无线侦听", "并台", "成功，" + combinedArrangedTableNo + "并到" + primaryArrangedTableNo);
                successMs = primaryArrangedTableNo + " + " + combinedArrangedTableNo + "\r\n 并台成功！\r\n";
                return true;
            }
            catch (Exception exp)
            {
                new OperateLog().Log("无线侦听", "并台", "失败，" + combinedArrangedTableNo + "并到" + primaryArrangedTableNo + exp.Message);
                failMs = "并台失败，" + exp.Message + "\r\n";
                return false;
            }
        }

        /// <summary>
        /// 根据界面上台位号的输入修改台头
        /// </summary>
        public static bool ModifyTableInfo(string mTableNo, string mWaiterNo, string mPDANo, int mAudlts, out string successMs, out string failMs)
        {
            // Edits the header of an opened table: party size, operator and waiter, then saves
            // through Dining.OpenTable. The table must exist, must not be locked according to
            // CheckDiningLock, and must be in Dining status; checks run in that order.
            successMs = string.Empty;
            failMs = string.Empty;

            //得到台位
            DiningTablesRow tableRow = new DiningTable().GetADiningTable(mTableNo);
            if (tableRow == null)
            {
                failMs = "修改台头失败，此台位号不存在\r\n";
                return false;
            }

            Dining currDining;

            try
            {
                currDining = new Dining(tableRow.Id);
            }
            catch (Exception exp)
            {
                failMs = exp.Message;
                return false;
            }

            // CheckDiningLock returns true when the table is locked and writes the reason into
            // failMs; only the suffix is appended here.
            if (currDining.CheckDiningLock(mTableNo, out failMs))
            {
                failMs += "，无法修改台头";
                return false;
            }

            // The lock check runs before the status check, so a locked table reports the lock even
            // when it is not dining.
            if (currDining.V_DiningTable.TableStatus != (int)EnumDiningTableStatus.Dining)
            {
                failMs = "修改台头失败，此台位不是就餐状态，无法修改台头。\r\n";
                return false;
            }

            EmployeesRow waiterRow = null;
            // A waiter number of zero or one character after trimming counts as no waiter: "" or
            // "5" clears the waiter, while "05" must match an employee or the call fails.
            if (mWaiterNo.Trim().Length > 1)
            {
                waiterRow = new Employee().GetAnEmployee(mWaiterNo);
                if (waiterRow == null)
                {
                    failMs = "服务员输入错误。\r\n";
                    return false;
                }
            }

            // The operator is resolved after the waiter so both input errors are reported before
            // any change.
            EmployeesRow opeRow = new TerminalEmployee().GetEmployeeByPdaNo(mPDANo);
            if (opeRow == null)
            {
                failMs = "修改台头失败，当前操作员不存在，请重新登录。\r\n";
                return false;
            }

            try
            {
                // Fields are written on the Dining's in-memory ArrangedTable row; nothing reaches
                // storage until OpenTable runs.
                currDining.ArrangedTable.DiningTableId = tableRow.Id;
                currDining.ArrangedTable.NumberOfAdults = mAudlts;

                if (opeRow != null)
                {
                    currDining.ArrangedTable.OperatorId = opeRow.Id;
                }
                if (waiterRow == null)
                {
                    currDining.ArrangedTable.SetWaiterIdNull();
                }
                else
                {
                    currDining.ArrangedTable.WaiterId = waiterRow.Id;
                }

                currDining.OpenTable();

                new OperateLog().Log(opeRow.EmployeeNo, "无线侦听", "修改台头", "成功，台位号：" + mTableNo);
                successMs = mTableNo + " 修改台头成功！\r\n";
                return true;
            }
            catch (Exception exp)
            {
                new OperateLog().Log("无线侦听", "修改台头", "失败，台位号：" + mTableNo + exp.Message);
                failMs = mTableNo + " 修改台头失败，" + exp.Message + "\r\n";
                return false;
            }
        }
        #endregion

        #region 并台时检查桌号
        /// <summary>
        /// 根据界面上台位号的输入检查是否能并桌或转台或修改台头
        /// </summary>
        public static bool CheckTableNo(string mTableNo, out Dining mDining, out string failMs)
        {
            // Used before combining, changing or editing a table: resolves the number, builds a
            // Dining and accepts only a table in Dining status. On failure mDining is null for an
            // unknown table or a constructor error, but is already set when only the status test
            // fails.
            failMs = string.Empty;
            mDining = null;

            DiningTable diningTable = new DiningTable();
            //得到从台
            DiningTablesRow tableRow = diningTable.GetADiningTable(mTableNo);
            if (tableRow == null)
            {
                failMs = "失败，无此台位号 \r\n";
                return false;
            }

            try
            {
                mDining = new Dining(tableRow.Id);
            }
            catch (Exception exp)
            {
                failMs = exp.Message;
                return false;
            }

            // Any status other than Dining, including Checkout, is refused.
            if (mDining.V_DiningTable.TableStatus != (int)EnumDiningTableStatus.Dining)
            {
                failMs = "失败，当前台位不是就餐状态。\r\n";
                return false;
            }

            return true;
        }
        #endregion

        #region 点菜

        /// <summary>
        /// 检查点菜前台位的状态
        /// </summary>
        public static bool CheckTableNumber(string mTableNo, bool IsCheckOutByPDA, out Dining mDining, out string failMs)
        {
            // Prepares a Dining for ordering. For normal ordering the table must already be in
            // Dining status. With IsCheckOutByPDA (order, then pay at once) the table must be
            // Vacant or Reserved and is opened here through Dining.OpenTable, so the order that
            // follows lands on a freshly opened table.
            failMs = string.Empty;
            mDining = null;

            DiningTable diningTable = new DiningTable();
            DiningTablesRow tableRow = diningTable.GetADiningTable(mTableNo);
            if (tableRow == null)
            {
                failMs = "失败，无此台位号 \r\n";
                return false;
            }

            try
            {
                // The two-argument Dining constructor, with false as its second argument, is used
                // only on the order-then-pay path.
                if (IsCheckOutByPDA)
                {
                    mDining = new Dining(tableRow.Id, false);
                }
                else
                {
                    mDining = new Dining(tableRow.Id);
                }
            }
            catch (Exception exp)
            {
                failMs = exp.Message;
                return false;
            }

            if (IsCheckOutByPDA)
            {
                // Unlike the CheckTableNo overload with the same parameters, a Reserved table is
                // also accepted and opened here.
                if (mDining.V_DiningTable.TableStatus == (int)EnumDiningTableStatus.Vacant || mDining.V_DiningTable.TableStatus == (int)EnumDiningTableStatus.Reserved)
                {
                    try
                    {
                        mDining.OpenTable();
                    }
                    catch (Exception exp)
                    {
                        failMs = exp.Message;
                        return false;
                    }
                }
                else
                {
                    failMs = "失败，当前台位不是空闲台位。\r\n不能点菜后直接结账。";
                    return false;
                }
            }
            else
            {
                // On the normal path the table is never opened here; a Vacant table gets the
                // not-dining message.
                if (mDining.V_DiningTable.TableStatus != (int)EnumDiningTableStatus.Dining)
                {
                    failMs = "失败，当前台位不是就餐状态。\r\n";
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region 第二次+第三次点菜开放的接口

        /// <summary>
        /// 检查点菜前台位的状态
        /// </summary>
        /// <param name="mTableNo">台號</param>
        /// <param name="IsCheckOutByPDA">是否点菜后直接结账</param>
        /// <param name="mDining">台位對象</param>
        /// <param name="failMs">錯誤提示</param>
        public static bool CheckTableNo(string mTableNo, bool IsCheckOutByPDA, out Dining mDining, out string failMs)
        {
            // Same contract as CheckTableNumber, except that on the order-then-pay path only a
            // Vacant table is opened; a Reserved table gets the not-vacant message.
            failMs = string.Empty;
            mDining = null;

            DiningTable diningTable = new DiningTable();
            DiningTablesRow tableRow = diningTable.GetADiningTable(mTableNo);
            if (tableRow == null)
            {
                failMs = "失败，无此台位号 \r\n";
                return false;
            }

            try
            {
                if (IsCheckOutByPDA)
                {
                    mDining = new Dining(tableRow.Id, false);
                }
                else
                {
                    mDining = new Dining(tableRow.Id);
                }
            }
            catch (Exception exp)
            {
                failMs = exp.Message;
                return false;
            }

            if (IsCheckOutByPDA)
            {
                if (mDining.V_DiningTable.TableStatus == (int)EnumDiningTableStatus.Vacant)
                {
                    try
                    {
                        mDining.OpenTable();
                    }
                    catch (Exception exp)
                    {
                        failMs = exp.Message;
                        return false;
                    }
                }
                else
                {
                    failMs = "失败，当前台位不是空闲台位。\r\n不能点菜后直接结账。";
                    return false;
                }
            }
            else
            {
                // Normal ordering again requires Dining status, the same as CheckTableNumber.
                if (mDining.V_DiningTable.TableStatus != (int)EnumDiningTableStatus.Dining)
                {
                    failMs = "失败，当前台位不是就餐状态。\r\n";
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region 获得点菜时候用的数据集

        /// <summary>
        /// 检查是否已经点过菜
        /// </summary>
        public static bool CheckSequenceNumber(string sequenceNumber, Dining mDining, out string successMs)
        {
            // Returns true when the Dining already holds a captain order whose PDANo equals
            // sequenceNumber, so a resent sheet is reported as successful instead of being ordered
            // twice. False means the sheet is new. Rows with a null PDANo are skipped.
            successMs = string.Empty;

            foreach (Meal_CaptainsOrdersRow dr in mDining.CaptainsOrders)
            {
                if (!dr.IsPDANoNull() && dr.PDANo == sequenceNumber)
                {
                    successMs = "点菜成功，此点菜单已被加入。\r\n";
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 检查是否已经点过菜
        /// </summary>
        public static bool CheckSequenceNumber(string PDANo, string sequenceNumber, Dining mDining, out string successMs)
        {
            // Same check, but the stored key is the terminal number followed by the sequence
            // number: PDANo "03" with sequenceNumber "0012" is compared against "030012". A null
            // or empty CaptainsOrders table means nothing has been ordered yet and returns false.
            successMs = string.Empty;
            string currentSeqNo = PDANo + sequenceNumber;//当前流水单号
            if (mDining.CaptainsOrders == null || mDining.CaptainsOrders.Rows.Count < 1)
                return false;
            foreach (Meal_CaptainsOrdersRow dr in mDining.CaptainsOrders)
            {
                if (!dr.IsPDANoNull() && dr.PDANo == currentSeqNo)
                {
                    successMs = "点菜成功，此点菜单已被加入。\r\n";
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// 得到一个点菜的编号查找字典
        /// </summary>
        public static Dictionary<string, string> GetFoodNoDictionary(int mLen)
        {
            // Maps the code typed on a terminal to the stored number. Food keys are FoodNo run
            // through AddZero to mLen characters; suit keys are "T" plus SuitNo run through
            // AddORInterceptZero at mLen - 1. With mLen 5 a food number "123" becomes "00123", as
            // the rule text in CheckDownLoadInfo describes. Dictionary.Add throws
            // ArgumentException when two numbers produce the same key.
            Dictionary<string, string> returnData = new Dictionary<string, string>();
            foreach (FoodsRow dr in new Food().GetFoods(true))
            {
                // The true argument selects the form used everywhere terminal codes are matched;
                // CheckDownLoadInfo uses the same call to detect clashes in advance.
                returnData.Add(CommonMethod.AddZero(mLen, dr.FoodNo, true), dr.FoodNo);
            }
            foreach (MealBusinessBaseInfoDataSet.SuitsRow dr in new Suit().GetSuits(false))
            {//套餐编号前加T，所以编号长度取mLen - 1
                returnData.Add("T" + CommonMethod.AddORInterceptZero(mLen - 1, dr.SuitNo), dr.SuitNo);
            }
            return returnData;
        }

        /// <summary>
        /// 得到一个点菜的编号查找字典
        /// </summary>
        public static Dictionary<string, string> GetFoodNoDictionary()
        {
            // Fixed-width form of the overload above: food keys of 5 characters and suit keys of
            // "T" plus 4, matching the rules that CheckDownLoadInfo audits.
            Dictionary<string, string> returnData = new Dictionary<string, string>();
            foreach (FoodsRow dr in new Food().GetFoods(true))
            {
                returnData.Add(CommonMethod.AddZero(5, dr.FoodNo, true), dr.FoodNo);
            }
            foreach (MealBusinessBaseInfoDataSet.SuitsRow dr in new Suit().GetSuits(false))
            {
                returnData.Add("T" + CommonMethod.AddORInterceptZero(4, dr.SuitNo), dr.SuitNo);
            }
            return returnData;
        }

        /// <summary>
        /// 得到一个区域编号查找字典
        /// </summary>
        public static Dictionary<string, string> GetAreaNoDictionary()
        {
            // Area numbers keyed by their AddZero 2-character form, which the area rule in
            // CheckDownLoadInfo describes as the last two digits. Duplicate keys throw from
            // Dictionary.Add; CheckDownLoadInfo checks area clashes only for YBSPad terminals.
            Dictionary<string, string> returnData = new Dictionary<string, string>();
            foreach (DiningAreasRow dr in new DiningArea().GetDiningAreas())
            {
                returnData.Add(CommonMethod.AddZero(2, dr.DiningAreaNo, true), dr.DiningAreaNo);
            }
            return returnData;
        }

        /// <summary>
        /// Turns a requirement string into bracketed names appended to mComment. Only an all-digit
        /// string of at least three characters is decoded; anything else replaces mComment
        /// outright. The three ref tables are not written here, so the result is text only.
        /// </summary>
        private static void GenerFoodSetting(Dining mDining, Guid? mGuid, string mRequirement, ref string mComment, ref Meal_TastesDataTable mTastes, ref Meal_AvoidCertainsDataTable mealAvoidTable, ref Meal_OrderFoodProductionMethodsDataTable mealProductTable)
        {
            // Any non-digit makes the whole input a free-text comment, kept verbatim. The empty
            // string matches this pattern and then falls into the length check below.
            if (!Regex.IsMatch(mRequirement, @"^[0-9]*$"))
            {
                mComment = mRequirement;
                return;
            }
            // Short numeric input such as "12" is kept as text too. Both early returns assign
            // rather than append, so any text already in mComment is replaced.
            if (mRequirement.Length < 3)
            {
                mComment = mRequirement;
                return;
            }
            // Input is cut into consecutive 3-digit codes and any remainder shorter than 3 is
            // dropped: "1012057" gives codes "101" and "205", and the trailing "7" is ignored.
            int itotal = mRequirement.Length / 3;
            TastesDataTable mTasteTable = new Taste().GetTastes();
            AvoidCertainFoodsDataTable mAvoidTable = new AvoidCertainFood().GetAvoidCertainFoods();
            ProductionMethodsDataTable mMakeMethodTable = new ProductionMethod().GetProductionMethod();
            for (int i = 0; i < itotal; i++)
            {
                // Each code is checked against tastes, avoid-certain foods and production methods
                // in turn. A code present in more than one table adds one name per table, which is
                // why CheckDownLoadInfo reports codes shared between them.
                string code = mRequirement.Substring(i * 3, 3);
                foreach (TastesRow dr in mTasteTable)
                {
                    if (dr.TasteNo == code)
                    {
                        mComment += string.Format("[{0}]", dr.TasteName);
                        break;
                    }
                }
                foreach (AvoidCertainFoodsRow dr in mAvoidTable)
                {
                    if (dr.AvoidCertainFoodNo == code)
                    {
                        mComment += string.Format("[{0}]", dr.AvoidCertainFoodName);
                        break;
                    }
                }
                //制作方法只绑定在菜例上
                foreach (ProductionMethodsRow dr in mMakeMethodTable)
                {
                    if (dr.ProductionMethodNo == code)
                    {
                        // A matched production method is added only when a food id is given. The
                        // suit path passes null, so suit requirements never gain production
                        // methods, yet the match still ends the search.
                        if (!mGuid.HasValue)
                            break;

                        mComment += string.Format("[{0}]", dr.ProductionMethodName);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 生成一个点菜的数据行
        /// </summary>
        public static Meal_OrderFoodsRow GreatAOrderFoodsRow(string mPDANo, string no, string quanlity, string requirement, string orderRequirement, string comboNo, string isWait, string mAPPrice, Dining mDining, Dictionary<string, string> dicFoodNo, out string failMs)
        {
            // Builds a detached order row from one terminal line. It returns null with failMs set,
            // in this order: code not in dicFoodNo, food not found, quantity not a number,
            // quantity not above zero, terminal operator unknown. Price level, serving flag and
            // the comment are derived from the line.
            failMs = string.Empty;

            Meal_OrderFoodsRow mRow = new Meal_OrderFoodsDataTable().NewMeal_OrderFoodsRow();
            string foodNo = string.Empty;
            decimal quantity = 0;
            bool isServing = true;

            // no is the padded terminal code, so lookups go through dicFoodNo first; a stale
            // dictionary gives the restart-and-download message.
            if (!dicFoodNo.ContainsKey(no))
            {
                failMs = string.Format("菜例编号为“{0}”的菜例不存在，请重新启动无线侦听，并且重新下载菜例后再点菜。\r\n", no);
                return null;
            }
            foodNo = dicFoodNo[no];

            FoodsRow foodRow = new Food().GetAFood(foodNo);
            if (foodRow == null)
            {
                failMs = string.Format("菜例编号为“{0}”的菜例不存在，请重新启动无线侦听，并且重新下载菜例后再点菜。\r\n", foodNo);
                return null;
            }

            try
            {
                // Convert.ToDecimal throws on text such as "abc"; a null string yields 0, which
                // the check below rejects.
                quantity = Convert.ToDecimal(quanlity);
            }
            catch (Exception)
            {
                failMs = "点菜失败，数量输入不正确\r\n";
                return null;
            }
            // Zero and negative quantities are rejected here; returns go through ReturnAFood
            // instead.
            if (quantity <= 0)
            {
                failMs = "点菜失败，" + foodRow.FoodName + "数量应大于零。\r\n";
                return null;
            }

            // isWait codes: "1" or "!" hold the dish; "2" or "V" follow the IsServing flag of the
            // dish's food type; any other value leaves isServing true, so the dish is served at
            // once.
            if (isWait == "1" || isWait == "!")
            {
                isServing = false;
            }
            else if (isWait == "2" || isWait == "V")
            {
                // The food type is read by id only on the "2"/"V" path.
                if (new FoodType().GetAFoodType(foodRow.FoodTypeId).IsServing)
                {
                    isServing = true;
                }
                else
                {
                    isServing = false;
                }
            }
            mRow.FoodId = foodRow.Id;
            mRow.FoodName = foodRow.FoodName;
            mRow.FoodNo = foodRow.FoodNo;
            mRow.Quantity = quantity;
            mRow.IsServing = isServing;
            mRow.IsBasis = foodRow.IsBasis;
            mRow.FoodTypeId = foodRow.FoodTypeId;
            mRow.Specification = foodRow.Specification;
            //价格等级由传入的价格序号加一得到

            byte price_Level = Convert.ToByte((Convert.ToInt32(mAPPrice) + 1));
            // mAPPrice is a zero-based price index: "0" gives level 1 and Price, "1" gives Price2,
            // "2" gives Price3, and any higher index gives Price4. A non-numeric mAPPrice, or one
            // whose level falls outside 0 to 255, throws out of this method because the conversion
            // is not inside a try.
            mRow.ApplicablePriceSpec = price_Level;
            mRow.Price = foodRow.Price;
            // Level 0 is reached only with mAPPrice "-1"; it keeps the base Price while recording
            // spec 0.
            if (price_Level != 0)
            {
                if (price_Level == 1)
                    mRow.Price = foodRow.Price;
                else if (price_Level == 2)
                    mRow.Price = foodRow.Price2;
                else if (price_Level == 3)
                    mRow.Price = foodRow.Price3;
                else
                    mRow.Price = foodRow.Price4;
            }
            EmployeeDataSet.EmployeesRow oldOpe;

            // The operator is resolved after the row is filled; returning null here has no side
            // effects because the row was never added to a table.
            oldOpe = new TerminalEmployee().GetEmployeeByPdaNo(mPDANo);
            if (oldOpe == null)
            {
                failMs = "点菜失败，当前点菜员不存在。请重新登陆。\r\n";
                return null;
            }
            mRow.OrdererId = oldOpe.Id;
            string strSongOril = string.Empty;   //口味
            Meal_TastesDataTable mealTasteTable = new Meal_TastesDataTable();
            Meal_AvoidCertainsDataTable mealAvoidTable = new Meal_AvoidCertainsDataTable();
            Meal_OrderFoodProductionMethodsDataTable mealProductTable = new Meal_OrderFoodProductionMethodsDataTable();
            // requirement and orderRequirement are decoded separately and concatenated, dish-level
            // text first, so codes in both give, for example, "[A]" followed by "[B]" in the
            // comment.
            GenerFoodSetting(mDining, mRow.FoodId, requirement, ref strSongOril, ref mealTasteTable, ref mealAvoidTable, ref mealProductTable);

            string strComment = string.Empty;
            //不把口味和忌口分开，放到菜例备注中，由打印区分
            GenerFoodSetting(mDining, mRow.FoodId, orderRequirement, ref strComment, ref mealTasteTable, ref mealAvoidTable, ref mealProductTable);

            // The three side tables attached to the row are the ones created above and passed
            // through the decoder.
            mRow.Comment = strSongOril + strComment;
            mRow.TasteList = mealTasteTable;
            mRow.AvoidCertainList = mealAvoidTable;
            mRow.ProductionMethodList = mealProductTable;

            return mRow;
        }

        /// <summary>
        /// 生成一个点菜的数据行
        /// </summary>
        public static Meal_OrderFoodsRow GreatAOrderFoodsRow(string mPDANo, string no, string quanlity, string requirement, string orderRequirement, string comboNo, string isWait, Dining mDining, Dictionary<string, string> dicFoodNo, out string failMs)
        {
            // Overload for terminals without a price choice: passes price index "0", which selects
            // level 1 and the base price.
            return GreatAOrderFoodsRow(mPDANo, no, quanlity, requirement, orderRequirement, comboNo, isWait, "0", mDining, dicFoodNo, out failMs);
        }


        /// <summary>
        /// 生成一个点菜的数据行
        /// </summary>
        public static Meal_OrderFoodsRow GreatAOrderFoodsRow(string no, string quanlity, string requirement, string comment, System.Guid orderid, string isWait, Dining mDining, out string failMs)
        {
            // Variant taking the stored food number directly, with no dictionary, and an explicit
            // orderer id. It always uses price level 1 and the base price, and stores the caller's
            // comment as the row comment.
            failMs = string.Empty;

            Meal_OrderFoodsRow mRow = new Meal_OrderFoodsDataTable().NewMeal_OrderFoodsRow();

            string foodNo = string.Empty;
            decimal quantity = 0;
            bool isServing = true;

            foodNo = no;
            //得到菜例
            FoodsRow foodRow = new Food().GetAFood(foodNo);

            if (foodRow == null)
            {
                failMs = string.Format("未找到编码是“{0}”的菜例", foodNo);
                return null;
            }

            try
            {
                quantity = Convert.ToDecimal(quanlity);
            }
            catch (Exception)
            {
                failMs = foodRow.FoodName + "数量不正确";
                return null;
            }
            if (quantity <= 0)
            {
                failMs = foodRow.FoodName + "数量应大于零。";
                return null;
            }

            // The isWait mapping here differs from the terminal overload: "1" means serve
            // (isServing true) and every other value holds the dish.
            if (isWait == "1")
            {
                isServing = true;
            }
            else
            {
                isServing = false;
            }
            //添加一下信息
            mRow.FoodId = foodRow.Id;    //菜例编码
            // No price index is accepted here, so every row from this overload is at level 1
            // regardless of the food's other prices.
            mRow.ApplicablePriceSpec = 1;//默认的价格等级为一
            mRow.Price = foodRow.Price;    //单价
            mRow.Quantity = quantity;      //数量
            mRow.IsServing = isServing;

            mRow.CountUnitQuantity = 0;
            string strSongOril = string.Empty;
            Meal_TastesDataTable mealTasteTable = new Meal_TastesDataTable();
            Meal_AvoidCertainsDataTable mealAvoidTable = new Meal_AvoidCertainsDataTable();
            Meal_OrderFoodProductionMethodsDataTable mealProductTable = new Meal_OrderFoodProductionMethodsDataTable();
            GenerFoodSetting(mDining, mRow.FoodId, requirement, ref strSongOril, ref mealTasteTable, ref mealAvoidTable, ref mealProductTable);

            // The orderer id is taken as given, with no employee lookup.
            mRow.OrdererId = orderid;
            mRow.Comment = comment;
            mRow.TasteList = mealTasteTable;
            mRow.AvoidCertainList = mealAvoidTable;
            mRow.ProductionMethodList = mealProductTable;

            return mRow;
        }


        /// <summary>
        /// 生成一个点菜的数据行
        /// </summary>
        public static Meal_OrderFoodsRow GreatAOrderFoodsRow(FoodInfo food, Guid OperatorId)
        {

            // Builds a row straight from a FoodInfo without any lookup or validation: price level
            // 1, the FoodInfo price and quantity, IsWait as the serving flag and Require as the
            // comment, with empty taste, avoid and production tables.
            Meal_OrderFoodsRow mRow = new Meal_OrderFoodsDataTable().NewMeal_OrderFoodsRow();
            mRow.FoodId = (Guid)food.Id;    //菜例编码
            mRow.ApplicablePriceSpec = 1;//默认的价格等级为一
            mRow.Price = (decimal)food.Price;    //单价
            mRow.Quantity = food.Quantity;      //数量
            mRow.IsServing = food.IsWait;
            mRow.CountUnitQuantity = 0;
            mRow.OrdererId = OperatorId;
            mRow.Comment = food.Require;
            mRow.TasteList = new Meal_TastesDataTable();
            mRow.AvoidCertainList = new Meal_AvoidCertainsDataTable();
            mRow.ProductionMethodList = new Meal_OrderFoodProductionMethodsDataTable();
            return mRow;
        }

        #endregion

        #region 添加一个点菜

        /// <summary>
        /// 根据界面上输入信息点一个菜例
        /// </summary>
        public static bool GreatAOrder(string mTableNo, string mSequNo, string mPDANo, int iDCCount, Dining mDining, IList<Meal_OrderFoodsRow> mOrderFoodsList, out string successMs, out string failMs)
        {
            // Submits rows already built by GreatAOrderFoodsRow as one captain order under the
            // sequence number and terminal number. When no employee matches the terminal,
            // OrdererRow is null; its dereference inside the try then fails and is reported like
            // any other ordering error. iDCCount appears only in the log text.
            successMs = string.Empty;
            failMs = string.Empty;

            EmployeeDataSet.EmployeesRow OrdererRow = new TerminalEmployee().GetEmployeeByPdaNo(mPDANo);

            try
            {
                CaptainsOrder mCaptainsOrder = new CaptainsOrder();
                mDining.OrderFoods4CaptainsOrder(mSequNo, mOrderFoodsList, OrdererRow.Id, mPDANo);
                new OperateLog().Log(OrdererRow.EmployeeNo, "无线侦听", "点菜", "成功，台位号：" + mTableNo + "流水号：" + mSequNo + "菜例数量：" + iDCCount.ToString());
                successMs = "点菜成功！\r\n";
                return true;
            }
            catch (Exception exp)
            {
                new OperateLog().Log("无线侦听", "点菜", "失败，台位号：" + mTableNo + "流水号：" + mSequNo + "菜例数量：" + iDCCount.ToString() + exp.Message);
                failMs = "点菜失败，" + exp.Message + "\r\n";
                return false;
            }

        }


        /// <summary>
        /// 生成一个点菜
        /// </summary>
        public static bool GreatAOrder(string mTableNo, string mSequNo, string OperatorNo, string PdaNo, Dining mDining, IList<Meal_OrderFoodsRow> mOrderFoodsList)
        {
            // Tablet variant. The orderer is found by employee number, not terminal, and failures
            // are logged and then rethrown as a new Exception with the same message, so callers
            // must catch rather than read a bool. The return value is true whenever the method
            // returns.
            Operator curOperator = new Operator();
            int iDCCount = mOrderFoodsList.Count;

            //添加操作
            try
            {
                EmployeeDataSet.EmployeesRow OrdererRow = new Employee().GetAnEmployee(OperatorNo);
                CaptainsOrder mCaptainsOrder = new CaptainsOrder();
                
                mDining.OrderFoods4CaptainsOrder(mSequNo, mOrderFoodsList, OrdererRow.Id, PdaNo);
                new OperateLog().Log(OrdererRow.EmployeeNo, "平板点菜", "点菜", "成功，台位号：" + mTableNo + "流水号：" + mSequNo + "菜例数量：" + iDCCount.ToString());
            }
            catch (Exception exp)
            {
                new OperateLog().Log("平板点菜", "点菜", "失败，台位号：" + mTableNo + "流水号：" + mSequNo + "菜例数量：" + iDCCount.ToString() + exp.Message);
                // Only the message survives in the rethrown exception; the log entry written just
                // above holds the table, sequence number and row count.
                throw new Exception(exp.Message);
            }
            return true;
        }

        /// <summary>
        /// 根据界面上输入信息点一个套菜
        /// </summary>
        public static bool GreatAOrder(string mTableNo, string sequenceNumber, string mPDANo, string suitNo, string quantity, string requirement, Dining mDining, out string failMs)
        {
            // Suit order from a terminal line. The quantity must parse as an integer: "2" works,
            // while "1.5" or "" is rejected. Requirement codes become a comment only, with no
            // production methods, because the food id passed to the decoder is null.
            failMs = string.Empty;
            int iSuitNum = 0;
            try
            {
                iSuitNum = Convert.ToInt32(quantity);
            }
            catch (Exception)
            {
                failMs = "点套餐失败，数量输入不正确，数量应为整数\r\n";
                return false;
            }
            //得到点菜员
            EmployeeDataSet.EmployeesRow actionOperator = null;
            // GetEmployeeByPdaNo can return null without throwing. That case surfaces later, when
            // actionOperator.Id is read inside the ordering try, and is reported as a suit-order
            // failure.
            try
            {
                actionOperator = new TerminalEmployee().GetEmployeeByPdaNo(mPDANo);
            }
            catch (Exception)
            {
                failMs = "点菜失败，获得点菜员信息错误\r\n";
                return false;
            }
            //备注
            string comment = string.Empty;
            //新建口味，忌口，制作方法的Table
            Meal_TastesDataTable tasteTable = new Meal_TastesDataTable();
            Meal_AvoidCertainsDataTable avoidTable = new Meal_AvoidCertainsDataTable();
            Meal_OrderFoodProductionMethodsDataTable productTable = new Meal_OrderFoodProductionMethodsDataTable();
            // The decoder reads the taste, avoid and production tables from the database, so a
            // load error is reported here as a production-method failure before anything is
            // ordered.
            try
            {
                //口味和忌口以备注形式打印
                GenerFoodSetting(mDining, null, requirement, ref comment, ref tasteTable, ref avoidTable, ref productTable);
            }
            catch (Exception exp)
            {
                failMs = "获取套餐制作方法失败，" + exp.Message + "\r\n";
                return false;
            }

            try
            {
                // The suit number and integer count go to the Dining together with the comment and
                // the terminal number; the three side tables are the empty ones created above.
                mDining.OrderFoods4CaptainsOrder(sequenceNumber, actionOperator.Id, suitNo, iSuitNum, tasteTable, avoidTable, productTable,comment,mPDANo);
                new OperateLog().Log(actionOperator.EmployeeNo, "无线侦听", "点套餐", "成功，台位号：" + mTableNo + "流水号：" + sequenceNumber + "套餐数量：" + quantity.ToString());
                return true;
            }
            catch (Exception exp)
            {
                new OperateLog().Log("无线侦听", "点套餐", "失败，台位号：" + mTableNo + "流水号：" + sequenceNumber + "套餐数量：" + quantity.ToString() + exp.Message);
                failMs = "点套餐失败，" + exp.Message + "\r\n";
                return false;
            }

        }

        /// <summary>
        /// 点一个套餐
        /// </summary>
        public static bool GreatAOrder(string mTableNo, string mSequNo, string mPDANo, int iDCCount, Dining mDining, string suitNo, int suitNum, IList<Meal_OrderFoodsRow> mOrderFoodsList, out string successMs, out string failMs)
        {
            // Suit order where the caller has already built the component rows. iDCCount counts
            // those rows and appears only in the log; suitNum is the number of suits ordered.
            successMs = string.Empty;
            failMs = string.Empty;

            EmployeeDataSet.EmployeesRow OrdererRow = new TerminalEmployee().GetEmployeeByPdaNo(mPDANo);

            try
            {
                // Failure is logged under the ordering action name but reported to the terminal as
                // a suit-order failure.
                mDining.OrderFoods4CaptainsOrder(mSequNo, mOrderFoodsList, OrdererRow.Id, suitNo, mPDANo, suitNum);
                new OperateLog().Log(OrdererRow.EmployeeNo, "无线侦听", "点套餐", "成功，台位号：" + mTableNo + "流水号：" + mSequNo + "套餐中的菜例数量：" + iDCCount.ToString());
                successMs = "点菜成功！\r\n";
                return true;
            }
            catch (Exception exp)
            {
                new OperateLog().Log("无线侦听", "点菜", "失败，台位号：" + mTableNo + "流水号：" + mSequNo + "套餐中的菜例数量：" + iDCCount.ToString() + exp.Message);
                failMs = "点套餐失败，" + exp.Message + "\r\n";
                return false;
            }

        }

        #endregion

        #region 并台转台修改台头时对客人要求的设置

        /// <summary>
        /// 产生口味，忌口
        /// </summary>
        public static void GenerFoodSetting(string mRequirement, out string mComment, out IList<TastesRow> mTastesList, out IList<AvoidCertainFoodsRow> mAvoidCertainFoodsList)
        {
            // Like the private decoder, but returns the matched taste and avoid-certain rows
            // themselves instead of names, for use with SetDiningSetting; production methods are
            // not looked up. Non-numeric or short input comes back as mComment with empty lists.
            mTastesList = new List<TastesRow>();
            mAvoidCertainFoodsList = new List<AvoidCertainFoodsRow>();
            mComment = string.Empty;
            if (!Regex.IsMatch(mRequirement, @"^[0-9]*$"))
            {
                mComment = mRequirement;
                return;
            }
            if (mRequirement.Length < 3)
            {
                mComment = mRequirement;
                return;
            }

            // Example: "101205" yields codes "101" and "205". Each is searched in both tables, so
            // a code found in both is added to both lists.
            int itotal = mRequirement.Length / 3;
            TastesDataTable mTasteTable = new Taste().GetTastes();
            AvoidCertainFoodsDataTable mAvoidTable = new AvoidCertainFood().GetAvoidCertainFoods();
            for (int i = 0; i < itotal; i++)
            {
                string code = mRequirement.Substring(i * 3, 3);
                foreach (TastesRow dr in mTasteTable)
                {
                    if (dr.TasteNo == code)
                    {
                        mTastesList.Add(dr);
                        break;
                    }
                }
                foreach (AvoidCertainFoodsRow dr in mAvoidTable)
                {
                    if (dr.AvoidCertainFoodNo == code)
                    {
                        mAvoidCertainFoodsList.Add(dr);
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// 设置客户要求
        /// </summary>
        /// <param name="mTableNo">台位号</param>
        /// <param name="mComment">客户要求</param>
        /// <param name="PDANo">pda操作员</param>
        /// <param name="mTastesList">口味列表</param>
        /// <param name="mAvoidCertainFoodsList">忌口列表</param>
        /// <param name="successMs">成功返回消息</param>
        /// <param name="failMs">失败返回消息</param>
        public static bool SetDiningSetting(string mTableNo, string mComment, string PDANo, IList<TastesRow> mTastesList, IList<AvoidCertainFoodsRow> mAvoidCertainFoodsList, out string successMs, out string failMs)
        {
            // Records table-wide customer requirements. The table must exist and be in Dining
            // status, and the terminal operator must exist. The lists and comment usually come
            // from the public GenerFoodSetting.
            successMs = string.Empty;
            failMs = string.Empty;
            DiningTable diningTable = new DiningTable();
            DiningTablesRow tableRow = diningTable.GetADiningTable(mTableNo);
            if (tableRow == null)
            {
                failMs = "客户要求登记失败，无此台位号 \r\n";
                return false;
            }

            Dining currDining;

            try
            {
                currDining = new Dining(tableRow.Id);
            }
            catch (Exception exp)
            {
                failMs = exp.Message;
                return false;
            }

            // A table that is vacant, reserved or checked out cannot take a whole-table note.
            if (currDining.V_DiningTable.TableStatus != (int)EnumDiningTableStatus.Dining)
            {
                failMs = mTableNo + "不是就餐状态，无法提交整桌备注 \r\n";
                return false;
            }

            try
            {
                EmployeesRow opeRow = new TerminalEmployee().GetEmployeeByPdaNo(PDANo);
                if (opeRow == null)
                {
                    failMs = "客户要求登记失败，当前操作员不存在，请重新登录。\r\n";
                    return false;
                }

                // The first argument to Dining.SetDiningSetting is passed as null; the taste and
                // avoid lists are passed as the caller built them, possibly empty.
                currDining.SetDiningSetting(null, mTastesList, mAvoidCertainFoodsList, mComment);
                new OperateLog().Log(opeRow.EmployeeNo, "无线侦听", "客户要求", "成功，台位号：" + mTableNo);
                successMs = mTableNo + "台客户要求登记成功。\r\n";
                return true;
            }
            catch (Exception exp)
            {
                new OperateLog().Log("无线侦听", "客户要求", "失败，台位号：" + mTableNo + exp.Message);
                failMs = "客户要求登记失败，" + exp.Message + "\r\n";
                return false;
            }
        }



        #endregion

        #region 退菜

        /// <summary>
        /// 得到退菜原因编号字典
        /// </summary>
        public static Dictionary<string, string> GetCancellReasonDictionary()
        {
            // Return-reason numbers keyed by their AddZero 2-character form, so a terminal sends
            // two digits. The same key form is checked for clashes in CheckDownLoadInfo; a clash
            // here throws ArgumentException from Dictionary.Add.
            Dictionary<string, string> returnData = new Dictionary<string, string>();

            foreach (ReturnSalesRow dr in new ReturnSale().GetReturnSales(true))
            {
                returnData.Add(CommonMethod.AddZero(2, dr.ReturnSalesNo, true), dr.ReturnSalesNo);
            }
            return returnData;
        }

        /// <summary>
        /// 退菜
        /// </summary>
        /// <param name="mTableNo">台位号</param>
        /// <param name="mPdaNo">pda的编号</param>
        /// <param name="no">菜例编码</param>
        /// <param name="quanlity">数量</param>
        /// <param name="unit">单位</param>
        /// <param name="mSpecmReturnReasonNo">退菜原因</param>
        /// <param name="dicFoodNo">菜例信息字典</param>
        /// <param name="dicCancellReason">退菜原因字典</param>
        /// <param name="mDining">台位信息类</param>
        public static bool ReturnAFood(string mTableNo, string mPdaNo, string no, string quanlity, string unit, string mSpecmReturnReasonNo, Dictionary<string, string> dicFoodNo, Dictionary<string, string> dicCancellReason, Dining mDining, out string successMs, out string failMs)
        {
            // Returns a quantity of one food from the table, spread across several ordered rows
            // when needed. Steps: permission check, code lookup, quantity parse, operator lookup,
            // collection of returnable price-level-1 rows, total comparison, reason choice, then
            // returns row by row.
            successMs = string.Empty;
            failMs = string.Empty;
            string foodNo = string.Empty;
            decimal quantity = 0;
            //退菜权限控制，001管理员不受权限控制
            try
            {
                // Employee number "001" skips the ReturnFood permission lookup; everyone else
                // needs an action row whose ControlName equals that constant. When no employee
                // matches the terminal, reading EmployeeNo throws and is reported as a
                // permission-check error.
                Empower mEmpower = new Empower();
                EmployeeDataSet.EmployeesRow OperRow = new TerminalEmployee().GetEmployeeByPdaNo(mPdaNo);
                string operNo = OperRow.EmployeeNo;
                if (operNo != "001")
                {
                    ActionsDataTable OperAction = mEmpower.GetActions(operNo);
                    DataRow[] theRows = OperAction.Select("ControlName = '" + PDABaseOperation.RETURNFOOD + "'");
                    if (theRows.Length == 0)
                    {
                        failMs = "没有退菜权限。\r\n";
                        return false;
                    }
                }
            }
            catch
            {
                failMs = "查看是否有退菜权限时出错。\r\n";
                return false;
            }

            // The code is checked only after the permission test, so an operator without rights
            // never learns whether the code exists.
            if (!dicFoodNo.ContainsKey(no))
            {
                failMs = "菜例不存在，请重新下载基本信息后再点菜。\r\n";
                return false;
            }
            foodNo = dicFoodNo[no];

            try
            {
                quantity = Convert.ToDecimal(quanlity);
            }
            catch (Exception)
            {
                failMs = "退菜失败，数量输入不正确\r\n";
                return false;
            }
            // Zero or a negative quantity is refused before the operator and the returnable rows
            // are read.
            if (quantity <= 0)
            {
                failMs = "退菜失败，数量应大于零。\r\n";
                return false;
            }

            EmployeeDataSet.EmployeesRow OrdererRow = new TerminalEmployee().GetEmployeeByPdaNo(mPdaNo);
            if (OrdererRow == null)
            {
                failMs = "退菜失败，当前操作员不存在，请重新登录。\r\n";
                return false;
            }
            //检查密码
            Operator mOperator = new Operator();
            // The operator's stored password is read and handed to Dining.ReturnAFood with each
            // return; this method takes no password from the terminal.
            string returnPassword = mOperator.GetPassword(OrdererRow.EmployeeNo);

            // A new captain-order row is created from the Dining's table but not added to it. It
            // goes to the first Dining.ReturnAFood call; later calls use the captain order that
            // the previously returned row points to.
            Meal_CaptainsOrdersRow mCaptainOrder = mDining.CaptainsOrders.NewMeal_CaptainsOrdersRow();
            mCaptainOrder.Id = System.Guid.NewGuid();
            mCaptainOrder.OrdererId = OrdererRow.Id;
            mCaptainOrder.No = string.Empty;

            decimal backquantity = 0;
            List<Meal_OrderFoodsRow> orderFoodList = new List<Meal_OrderFoodsRow>();
            Meal_OrderFoodsDataTable canCommonOrderFood;
            try
            {
                // ReturnableOrderFoods can throw, and its message is returned; a null result means
                // nothing can be returned.
                canCommonOrderFood = mDining.ReturnableOrderFoods;
            }
            catch (Exception exp)
            {
                failMs = exp.Message;
                return false;
            }
            if (canCommonOrderFood == null)
            {
                failMs = "没有可退的菜\r\n";
                return false;
            }
            foreach (Meal_OrderFoodsRow dr in canCommonOrderFood)
            {
                // Only rows at price level 1 count as returnable, so a dish ordered at Price2 to
                // Price4 cannot be returned through this path. Example: returnable rows of 2 and 3
                // of this food give backquantity 5.
                if ((dr.FoodNo == foodNo) && (dr.ApplicablePriceSpec == (int)EnumPriceSpec.Price1))
                {
                    orderFoodList.Add(dr);
                    backquantity += dr.Quantity;
                }
            }

            // With the 5 above, a request for 6 fails here before anything is changed.
            if (backquantity < quantity)
            {
                failMs = "退菜失败，退菜数量" + quantity + "大于可退数量" + backquantity + "\r\n";
                return false;
            }
            //退菜原因
            ReturnSalesDataTable dtReturnSales = new ReturnSale().GetReturnSales(true);
            ReturnSalesRow mReturnSalesRow = null;
            string spec_ReturnSalesNo = string.Empty;
            // dicCancellReason maps the 2-character terminal code to the stored reason number. An
            // unknown code, or a stored number no longer in the active list, falls back to the
            // first reason row.
            if (dicCancellReason.ContainsKey(mSpecmReturnReasonNo))
            {
                spec_ReturnSalesNo = dicCancellReason[mSpecmReturnReasonNo];
                foreach (ReturnSalesRow row in dtReturnSales)
                {
                    if (row.ReturnSalesNo == spec_ReturnSalesNo)
                    {
                        mReturnSalesRow = row;
                        break;
                    }
                }
            }
            if (mReturnSalesRow == null)
            {
                // An empty reason table makes this index throw, outside any try, so the exception
                // leaves the method.
                mReturnSalesRow = dtReturnSales[0];
            }

            //按可退菜例逐条退菜，直到退够输入的数量
            decimal quantityForReturn = quantity;
            decimal quantity_return;            //退菜数量
            Meal_OrderFoodsRow oldRow = null;   //退菜菜例
            // Rows are consumed in table order until the request is met. Example: a request of 4
            // against rows of 2 and 3 returns 2 from the first row and then 2 from the second,
            // leaving 1 on it.
            foreach (Meal_OrderFoodsRow dr in orderFoodList)
            {
                if (quantityForReturn <= 0)
                    break;

                // Each row gives at most its own quantity, so the last row used may be only partly
                // returned.
                if (quantityForReturn <= dr.Quantity)
                {
                    quantity_return = quantityForReturn;
                }
                else
                {
                    quantity_return = dr.Quantity;
                }
                try
                {
                    // Each call saves one return. If a later row fails, returns already made on
                    // earlier rows stay in place and the method reports failure.
                    oldRow = mDining.ReturnAFood(mCaptainOrder, dr, quantity_return, mReturnSalesRow.Id, OrdererRow.Id, returnPassword);
                    new OperateLog().Log(OrdererRow.EmployeeNo, "无线侦听", "退菜", "成功，台位号：" + mTableNo + "菜例：" + dr.FoodNo + dr.FoodName + "数量：" + quantity_return.ToString());
                    successMs = "退菜成功！\r\n";
                }
                catch (Exception exp)
                {
                    new OperateLog().Log("无线侦听", "退菜", "失败，台位号：" + mTableNo + "菜例：" + dr.FoodNo + dr.FoodName + "数量：" + quantity_return.ToString() + exp.Message);
                    failMs = "退菜失败，" + exp.Message + "\r\n";
                    return false;
                }
                // The remaining amount drops by what was just returned; the loop stops once it
                // reaches 0.
                quantityForReturn -= quantity_return;


                // Follows the captain order of the row that Dining.ReturnAFood returned, so the
                // following partial returns are grouped with the first.
                mCaptainOrder = mDining.CaptainsOrders.FindById(oldRow.CaptainsOrderId);

            }
            return true;
        }

        #endregion

        #region 赠菜

        /// <summary>
        /// 赠菜
        /// </summary>
        /// <param name="mTableNo">赠菜的台位</param>
        /// <param name="no">赠菜的菜例号</param>
        /// <param name="quanlity">数量</param>
        /// <param name="unit">单位</param>
        /// <param name="PDANo">pda编号</param>
        /// <param name="dicFoodNo">菜例字典</param>
        /// <param name="mDining">台位</param>
        public static bool GratisAFood(string mTableNo, string no, string quanlity, string unit, string PDANo, Dictionary<string, string> dicFoodNo, Dining mDining, out string successMs, out string failMs)
        {
            // Adds a complimentary dish. The code must be in dicFoodNo and the quantity positive;
            // the terminal operator must exist and, unless the number is "001", hold the
            // GratisFood action. The dish then goes through Dining.OrderAFood with food number,
            // quantity and operator id, and the log entries use the ordering action name.
            failMs = string.Empty;
            successMs = string.Empty;
            string foodNo = string.Empty;
            decimal quantity = 0;

            // Input checks come before the permission check here, the reverse of ReturnAFood.
            if (!dicFoodNo.ContainsKey(no))
            {
                failMs = "菜例不存在，请重新下载基本信息后再赠菜。\r\n";
                return false;
            }
            foodNo = dicFoodNo[no];
            try
            {
                quantity = Convert.ToDecimal(quanlity);
            }
            catch
            {
                failMs = "赠菜失败，数量输入不正确\r\n";
                return false;
            }
            if (quantity <= 0)
            {
                failMs = "赠菜失败，数量应大于零。\r\n";
                return false;
            }

            //赠菜权限控制
            Empower mEmpower = new Empower();
            
            //获得登录用户工号
            EmployeeDataSet.EmployeesRow OperRow = new TerminalEmployee().GetEmployeeByPdaNo(PDANo);
            if (OperRow == null)
            {
                failMs = "赠菜失败，当前操作员不存在，请重新登录。\r\n";
                return false;
            }
            string operatorNo = OperRow.EmployeeNo;
            //管理员不受权限控制
            if (operatorNo != "001")
            {
                ActionsDataTable OperAction = mEmpower.GetActions(operatorNo);
                DataRow[] _DR = OperAction.Select("ControlName = '" + PDABaseOperation.GRATISFOOD + "'");
                if (_DR.Length == 0)
                {
                    failMs = "没有赠菜权限。\r\n";
                    return false;
                }
            }
            try
            {
                // Any exception from the Dining becomes the failure text; nothing is written
                // before this call.
                mDining.OrderAFood(foodNo, quantity, OperRow.Id);
                new OperateLog().Log(OperRow.EmployeeNo, "无线侦听", "点菜", "成功，台位号：" + mTableNo + "菜例编号：" + foodNo + "菜例数量：" + quantity.ToString());
                successMs = "赠菜成功！\r\n";
                return true;
            }
            catch (Exception exp)
            {
                new OperateLog().Log("无线侦听", "点菜", "失败，台位号：" + mTableNo + "菜例编号：" + foodNo + "菜例数量：" + quantity.ToString() + exp.Message);
                failMs = "赠菜失败，" + exp.Message + "\r\n";
                return false;
            }
        }
        #endregion

        #region 添加临时菜

        /// <summary>
        /// 产生口味，忌口，制作方法
        /// </summary>
        private static void GenerFoodSetting(string mRequirement, out string mComment, out List<Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.TastesRow> mTastesList, out List<Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow> mAvoidCertainFoodsList, out List<ProductionMethodsRow> mProductionList)
        {
            // Third decoder, used for temporary dishes: returns taste, avoid-certain and
            // production-method rows as lists, with production methods always searched.
            // Non-numeric or short text comes back as mComment with three empty lists.
            mTastesList = new List<TastesRow>();
            mAvoidCertainFoodsList = new List<AvoidCertainFoodsRow>();
            mProductionList = new List<ProductionMethodsRow>();
            mComment = string.Empty;
            if (!Regex.IsMatch(mRequirement, @"^[0-9]*$"))
            {
                mComment = mRequirement;
                return;
            }
            if (mRequirement.Length < 3)
            {
                mComment = mRequirement;
                return;
            }
            // Example: "101205301" gives three codes. Each is looked up in all three tables, so a
            // code present in two tables yields an entry in each list.
            int itotal = mRequirement.Length / 3;
            Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.TastesDataTable mTasteTable = new Taste().GetTastes();
            Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.AvoidCertainFoodsDataTable mAvoidTable = new AvoidCertainFood().GetAvoidCertainFoods();
            ProductionMethodsDataTable mProductionTable = new ProductionMethod().GetProductionMethod();
            for (int i = 0; i < itotal; i++)
            {
                string code = mRequirement.Substring(i * 3, 3);
                foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.TastesRow dr in mTasteTable)
                {
                    if (dr.TasteNo == code)
                    {
                        mTastesList.Add(dr);
                        break;
                    }
                }
                foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow dr in mAvoidTable)
                {
                    if (dr.AvoidCertainFoodNo == code)
                    {
                        mAvoidCertainFoodsList.Add(dr);
                        break;
                    }
                }
                // Unlike the ref-based decoder, production methods are matched here whether or not
                // a food id exists.
                foreach (ProductionMethodsRow dr in mProductionTable)
                {
                    if (dr.ProductionMethodNo == code)
                    {
                        mProductionList.Add(dr);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 添加临时菜例
        /// </summary>
        /// <param name="mPdaNo">pda点菜员编码</param>
        /// <param name="mTableNo">台位号</param>
        /// <param name="mFoodNo">临时菜例编码</param>
        /// <param name="mFoodSpec">规格</param>
        /// <param name="mFoodName">菜例名称</param>
        /// <param name="mFoodQuantity">数量</param>
        /// <param name="mFoodPrice">单价</param>
        /// <param name="mServing">是否起菜</param>
        /// <param name="mProdution">制作方法</param>
        /// <param name="mDining">台位对象</param>
        public static bool AddATempFood(string mPdaNo, string mTableNo, string mFoodNo, string mFoodSpec, string mFoodName, string mFoodQuantity, string mFoodPrice, string mServing, string mProdution, Dining mDining, out string successMs, out string failMs)
        {
            // Creates a temporary dish and orders it on a new captain order. The caller's mFoodNo
            // is replaced by the next number from TempFood.GetCurrTempFoodNo, and null there means
            // no temporary number is left. Name and specification must be non-blank, price and
            // quantity must parse and be above zero, and the name must not match an existing food.
            successMs = string.Empty;
            failMs = string.Empty;
            EmployeeDataSet.EmployeesRow OrdererRow = new TerminalEmployee().GetEmployeeByPdaNo(mPdaNo);

            if (OrdererRow == null)
            {
                failMs = "加菜失败，当前操作员不存在，请重新登录\r\n";
                return false;
            }
            TempFood mTempFood = new TempFood();
            Food mFood = new Food();
            bool isServing = true;
            decimal tempFoodPrice;
            decimal tempFoodQuantity;
            // The dish's food type is the one numbered 99. Its IsServing flag drives the "2"
            // serving choice and its id is stored on the new food.
            FoodTypesRow mRow = new FoodType().GetAFoodType(99.ToString());
            // The next temporary number is taken before the input is validated, so a rejected
            // request still consulted it.
            mFoodNo = mTempFood.GetCurrTempFoodNo();
            if (mFoodNo == null)
            {
                failMs = "加菜失败，临时菜已加满，不能再添加 \r\n";
                return false;
            }
            if (mFoodName.Trim().Length < 1)
            {
                failMs = "加菜失败，请输入菜例名称。\r\n";
                return false;
            }
            if (mFoodSpec.Trim().Length < 1)
            {
                failMs = "加菜失败，请输入规格。\r\n";
                return false;
            }
            if (!Decimal.TryParse(mFoodPrice, out tempFoodPrice))
            {
                failMs = "加菜失败，单价输入不正确。\r\n";
                return false;
            }
            // Price and quantity use TryParse, so text such as "12a" is rejected without an
            // exception.
            if (tempFoodPrice <= 0)
            {
                failMs = "加菜失败，单价应大于0 \r\n";
                return false;
            }
            if (!Decimal.TryParse(mFoodQuantity, out tempFoodQuantity))
            {
                failMs = "加菜失败，数量输入不正确。\r\n";
                return false;
            }
            if (tempFoodQuantity <= 0)
            {
                failMs = "加菜失败，数量应大于0 \r\n";
                return false;
            }
            // GetFoods with "%" and the name serves as a duplicate-name check; any returned row
            // blocks the addition.
            FoodsDataTable mDataTable = mFood.GetFoods("%", mFoodName);
            if (mDataTable.Count > 0)
            {
                failMs = "加菜失败，菜例名称重复。\r\n";
                return false;
            }
            //执行是否起菜
            if (mServing == "1")
            {
                // mServing codes: "1" holds the dish, "2" copies the food type's IsServing, and
                // anything else serves it at once.
                isServing = false;
            }
            else if (mServing == "2")
            {
                if (mRow.IsServing)
                {
                    isServing = true;
                }
                else
                {
                    isServing = false;
                }
            }

            //产生做法备注
            List<TastesRow> tastesRows;
            List<AvoidCertainFoodsRow> avoidRows;
            List<ProductionMethodsRow> productionRows;
            string comment;
            // Decoded before the try, so a database error while loading the code tables leaves the
            // method instead of becoming failMs.
            GenerFoodSetting(mProdution, out comment, out tastesRows, out avoidRows, out productionRows);
            try
            {
                //添加临时菜
                FoodsRow foodRow = mTempFood.AddATempFood(mFoodNo, mFoodName, mFoodSpec, tempFoodPrice, mRow.Id);
                //重新载入菜例
                mDining.RefreshFoods4Order();
                //加菜加入到订单
                Meal_CaptainsOrdersRow captainRow = mDining.AddCaptainsOrder(mPdaNo,OrdererRow.Id);
                // The sequence matters: the new food is saved and the Dining's food list refreshed
                // before it can be ordered, a captain order is opened for the terminal, and the
                // dish is added at level 1 with its own price. An exception midway leaves earlier
                // steps, such as the saved temporary food, in place.
                mDining.OrderAFood(captainRow.Id, foodRow.Id, (byte)EnumPriceSpec.Price1, foodRow.Price, tempFoodQuantity, tastesRows.ToArray(), avoidRows.ToArray(), productionRows.ToArray(), comment, isServing, OrdererRow.Id);
                // SubmitOrderFoods commits only this captain order, which holds just the temporary
                // dish.
                mDining.SubmitOrderFoods(captainRow.Id);
                new OperateLog().Log(OrdererRow.EmployeeNo, "无线侦听", "加菜", "成功，台位号：" + mTableNo + "单据编号：" + captainRow.No + "菜例：" + mFoodNo + mFoodName + "数量：1");
                successMs = "加菜成功！" + mFoodNo + " " + mFoodName + "\r\n";
                return true;
            }
            catch (Exception exp)
            {
                new OperateLog().Log("无线侦听", "加菜", "失败，台位号：" + mTableNo + "菜例：" + mFoodNo + mFoodName + "数量：1" + exp.Message);
                failMs = "加菜失败，" + exp.Message + "\r\n";
                return false;
            }
        }

        /// <summary>
        /// 添加临时菜
        /// </summary>
        public static bool AddATempFood(string OperatorNo, string PCNo, string mTableNo, string mFoodNo, string mFoodSpec, string mFoodName, Guid FoodTypeId, decimal mFoodQuantity, decimal mFoodPrice, bool mServing, string mProdution, Dining mDining, out string successMs, out string failMs)
        {
            // Tablet variant. The operator is found by employee number, the captain order is
            // opened under PCNo, and food type id, price, quantity and serving flag arrive already
            // typed. The temporary-number, name, specification and duplicate-name checks are made
            // here.
            successMs = string.Empty;
            failMs = string.Empty;
            EmployeeDataSet.EmployeesRow OrdererRow = new Employee().GetAnEmployee(OperatorNo);

            if (OrdererRow == null)
            {
                failMs = "加菜失败，当前操作员不存在，请重新登录\r\n";
                return false;
            }
            TempFood mTempFood = new TempFood();
            Food mFood = new Food();
            // As in the terminal variant, the caller's mFoodNo is overwritten by the next
            // temporary number.
            mFoodNo = mTempFood.GetCurrTempFoodNo();
            if (mFoodNo == null)
            {
                failMs = "加菜失败，临时菜已加满，不能再添加 \r\n";
                return false;
            }
            if (mFoodName.Trim().Length < 1)
            {
                failMs = "加菜失败，请输入菜例名称。\r\n";
                return false;
            }
            if (mFoodSpec.Trim().Length < 1)
            {
                failMs = "加菜失败，请输入规格。\r\n";
                return false;
            }
            FoodsDataTable mDataTable = mFood.GetFoods("%", mFoodName);
            if (mDataTable.Count > 0)
            {
                failMs = "加菜失败，菜例名称重复。\r\n";
                return false;
            }

            //产生口味备注
            List<TastesRow> tastesRows;
            List<AvoidCertainFoodsRow> avoidRows;
            List<ProductionMethodsRow> productionRows;
            string comment;
            GenerFoodSetting(mProdution, out comment, out tastesRows, out avoidRows, out productionRows);
            try
            {
                //添加临时菜
                FoodsRow foodRow = mTempFood.AddATempFood(mFoodNo, mFoodName, mFoodSpec, mFoodPrice, FoodTypeId);
                //重新载入菜例
                mDining.RefreshFoods4Order();
                //加菜加入到订单
                Meal_CaptainsOrdersRow captainRow = mDining.AddCaptainsOrder(PCNo, OrdererRow.Id);
                // Same order-then-submit steps as the terminal variant, with the caller's food
                // type and serving flag.
                mDining.OrderAFood(captainRow.Id, foodRow.Id, (byte)EnumPriceSpec.Price1, foodRow.Price, mFoodQuantity, tastesRows.ToArray(), avoidRows.ToArray(), productionRows.ToArray(),comment, mServing, OrdererRow.Id);
                mDining.SubmitOrderFoods(captainRow.Id);
                new OperateLog().Log(OrdererRow.EmployeeNo, "无线侦听", "加菜", "成功，台位号：" + mTableNo + "单据编号：" + captainRow.No + "菜例：" + mFoodNo + mFoodName + "数量：1");
                successMs = "加菜成功！" + mFoodNo + " " + mFoodName + "\r\n";
                return true;
            }
            catch (Exception exp)
            {
                new OperateLog().Log("无线侦听", "加菜", "失败，台位号：" + mTableNo + "菜例：" + mFoodNo + mFoodName + "数量：1" + exp.Message);
                failMs = "加菜失败，" + exp.Message + "\r\n";
                return false;
            }
        }


        #endregion
        #region 打印和查询菜

        #region 去掉小数点后无用的0，比如1.00变成1
        /// <summary>
        /// Rounds to two places and drops an all-zero fraction: 1.00 becomes "1", while 2.30 stays
        /// "2.30" and 1.5 stays "1.5", because Math.Round keeps the decimal's own scale. The search
        /// uses '.', so under a culture whose decimal separator is a comma the text comes back
        /// unchanged.
        /// </summary>
        private static string RemovePoint(decimal mDec)
        {
            string str = string.Empty;
            // Rounding happens before the fraction test, so 3.004 becomes "3.00" and then "3".
            str = Convert.ToString(Math.Round(mDec, 2));
            int i = str.LastIndexOf('.');
            if (i >= 0)
            {
                string str1 = str.Substring(i + 1);
                // The fraction part is all digits here, so Convert.ToInt32 only tests whether it
                // is zero.
                if (Convert.ToInt32(str1) == 0)
                {
                    str = str.Remove(i);
                }
            }
            return str;
        }
        #endregion

        #region 打印Order
        /// <summary>
        /// 当前台菜打印
        /// </summary>
        public static bool PrintOrder(string mTableNo, Dining mDining, out string successMs, out string failMs)
        {
            // Builds the bill preview text from the Dining's placed rows: one line per row with
            // number, name, quantity and specification, then the summed quantity and a total of
            // consumption minus gratis value. It always returns true and failMs stays empty.
            successMs = string.Empty;
            failMs = string.Empty;

            StringBuilder backMessage = new StringBuilder();
            DiningTable ds = new DiningTable();
            ds.GetADiningTable(mTableNo);

            decimal OrderNumber = 0.00M;
            // Rows come from PlacedOrderFoods as the Dining holds them; this method adds no
            // filtering.
            foreach (Meal_OrderFoodsRow dr in mDining.PlacedOrderFoods)
            {
                backMessage.Append(dr.FoodNo + dr.FoodName + " " + RemovePoint(dr.Quantity) + dr.Specification + "\r\n");
                OrderNumber += dr.Quantity;
            }
            // Example: consumption 120 with 20 given free prints a total of 100; quantities 2 and
            // 1.5 print an item count of 3.5.
            decimal backCaculate = mDining.VolumeOfConsumption - mDining.GratisValue;
            backMessage.Append("条目数：" + RemovePoint(OrderNumber) + "\r\n合计：" + RemovePoint(backCaculate) + "\r\n");
            successMs = backMessage.ToString();
            return true;
        }

        #endregion

        #region 查询当前台的所有菜
        /// <summary>
        /// 查单
        /// </summary>
        public static bool QueryOrder(string mTableNo, Dining mDining, out string successMs, out string failMs)
        {
            // Same content as PrintOrder, but with a table title first and the total placed before
            // the item lines.
            successMs = string.Empty;
            failMs = string.Empty;

            StringBuilder backMessage = new StringBuilder();
            DiningTable ds = new DiningTable();
            ds.GetADiningTable(mTableNo);
            backMessage.Append(mTableNo + "账单：\r\n");

            decimal backCaculate = mDining.VolumeOfConsumption - mDining.GratisValue;

            decimal OrderNumber = 0.00M;
            // The total line comes before the items here, the reverse of PrintOrder.
            backMessage.Append("合计：" + RemovePoint(backCaculate) + "\r\n");
            foreach (Meal_OrderFoodsRow dr in mDining.PlacedOrderFoods)
            {
                backMessage.Append(dr.FoodNo + dr.FoodName + " " + RemovePoint(dr.Quantity) + dr.Specification + "\r\n");
                OrderNumber += dr.Quantity;
            }
            backMessage.Append("条目数：" + RemovePoint(OrderNumber) + "\r\n");
            successMs = backMessage.ToString();
            return true;
        }


        /// <summary>
        /// 查菜与查单方法
        /// </summary>
        public static bool YBSQueryOrder(string mTableNo, Dining mDining, out string successMs, out string failMs)
        {
            // Comma-separated export of the table's order for YBS terminals: a header line, one
            // line per placed row, and, for suit rows, one extra line per component still
            // standing.
            successMs = string.Empty;
            failMs = string.Empty;

            StringBuilder backMessage = new StringBuilder();
            DiningTable ds = new DiningTable();
            ds.GetADiningTable(mTableNo.Trim());

            decimal backCaculate = mDining.VolumeOfConsumption - mDining.GratisValue;

            string isServng = string.Empty;
            int nitemno = 0;

            // Header fields: trimmed table number, adult count, placed-row count and total
            // (consumption minus gratis); table A01 with 4 adults and 6 rows starts "A01,4,6,".
            backMessage.Append(mTableNo.Trim() + "," + mDining.ArrangedTable.NumberOfAdults.ToString() + "," + mDining.PlacedOrderFoods.Rows.Count.ToString()
                + "," + backCaculate.ToString() + "\r\n");

            decimal OrderNumber = 0.00M;
            string strOrderContent=string.Empty;

            foreach (Meal_OrderFoodsRow dr in mDining.PlacedOrderFoods)//主项
            {
                // Rows whose food type name is 套餐 put their own name in the suit-name field, while
                // the suit flag comes from OrderFoodCategory 2; the two fields are derived
                // independently.
                string suitName = dr.FoodTypeName == "套餐" ? dr.FoodName : "";
                string isSuit = dr.OrderFoodCategory == 2 ? "1" : "0";      //1为套餐
                // Field order: item number, 1, food number, quantity, price, 0, suit flag, suit
                // name, food name.
                strOrderContent = (nitemno + 1).ToString() + ",1," + dr.FoodNo + "," + dr.Quantity.ToString() + "," + dr.Price.ToString() + ",0," + isSuit + "," + suitName + "," + dr.FoodName + "\r\n"; //套餐名
                backMessage.Append(strOrderContent);

                OrderNumber += dr.Quantity;
                // Suit rows advance nitemno here and again at the bottom of the loop, so their
                // components share the number after the suit. Example: a suit first in the list
                // prints as item 1, its components as item 2, and the next main row as item 3.
                if (dr.FoodTypeName == "套餐")
                {
                    nitemno++;
                    // Components are the rows of the captain order the suit row belongs to. The
                    // return rows among them are copied aside so quantities can be netted below.
                    Meal_CaptainsOrdersRow PcCapRow = mDining.CaptainsOrders.FindById(dr.CaptainsOrderId);

                    Meal_OrderFoodsDataTable orderFoodForSuitTable = PcCapRow.OrderFoods;
                    Meal_OrderFoodsDataTable retOrderFoodTable = new Meal_OrderFoodsDataTable();//取出退菜数据
                    // ImportRow copies the rows, so the Select below runs on this side table and
                    // leaves the captain order's rows untouched.
                    foreach (Meal_OrderFoodsRow drRetSale in orderFoodForSuitTable)
                    {
                        if (drRetSale.IsReturnSale)
                        {
                            retOrderFoodTable.ImportRow(drRetSale);
                        }
                    }
                    DataRow[] rows = null;//退菜数据
                    foreach (Meal_OrderFoodsRow TfoodRow in orderFoodForSuitTable)//套菜中菜例
                    {
                        if (!TfoodRow.IsReturnSale)
                        {
                            decimal tfoodnumber = TfoodRow.Quantity;
                            // A return row points back at the row it cancels through ReactOnId;
                            // the filter quotes the row's Guid.
                            rows = retOrderFoodTable.Select("ReactOnId = '" + TfoodRow.Id + "'");
                            if (rows != null && rows.Length > 0)
                            {
                                foreach (DataRow childFoodrow in rows)
                                {
                                    Meal_OrderFoodsRow childFoodForFoodrow = (Meal_OrderFoodsRow)childFoodrow;
                                    // The printed quantity is the component quantity plus the
                                    // matching return row's quantity, and a component whose result
                                    // is zero or below is left out.
                                    tfoodnumber = TfoodRow.Quantity + childFoodForFoodrow.Quantity;
                                }
                                if (tfoodnumber <= 0)
                                    continue;
                            }

                            // The flag on component lines comes from the component's own
                            // OrderFoodCategory 2, the same test as the main line's suit flag.
                            // Price is always 0, the next field always 1, and the suit-name field
                            // is empty.
                            isServng = TfoodRow.OrderFoodCategory == 2 ? "1" : "0";
                            strOrderContent = (nitemno + 1).ToString() + ",1," + TfoodRow.FoodNo + "," + tfoodnumber.ToString() + ",0,1," + isServng + ",," + TfoodRow.FoodName + "\r\n";
                            backMessage.Append(strOrderContent);
                        }
                    }

                }
                // Every main row advances the counter once here, suit or not.
                nitemno++;
            }
            successMs = backMessage.ToString();
            return true;
        }
        #endregion
        #endregion

        #region 查询空闲台位
        /// <summary>
        /// 查询空闲台位
        /// </summary>
        public static bool QueryAllVacantTable(out string successMs, out string failMs)
        {
            // For each dining area, adds every statistics item whose title contains 空闲 to the text
            // and to the running total. Titles and counts come from
            // DiningTablesStatusStat.Calculate; it always returns true.
            successMs = string.Empty;
            failMs = string.Empty;

            StringBuilder returnString = new StringBuilder();

            DiningTablesStatusStat calStat = new DiningTablesStatusStat();
            IList<IStatItem> mStatItems = new List<IStatItem>();
            int sunVacantNum = 0;
            foreach (DiningAreasRow dr in new DiningArea().GetDiningAreas())
            {
                // Statistics are recalculated per area id; the list from the previous area is
                // replaced, not merged.
                mStatItems = calStat.Calculate(dr.Id);
                foreach (IStatItem items in mStatItems)
                {
                    if (items.StatItemTitle.Contains("空闲"))
                    {
                        returnString.Append(dr.DiningAreaName + " " + items.StatItemTitle + " " + items.TheStatItemCount.ToString() + "\r\n");
                        sunVacantNum += items.TheStatItemCount;
                    }
                }
            }
            // The grand total is the sum of the matched items across all areas.
            returnString.Append("共" + sunVacantNum.ToString() + "个空闲台位。\r\n");
            successMs = returnString.ToString();
            return true;
        }
        #endregion

        #region 根据类型查询空闲台位
        /// <summary>
        /// 根据类型查询空闲台位
        /// </summary>
        public static bool QueryVacantTableByType(string mTypeNo, out string successMs, out string failMs)
        {
            // Lists vacant tables of one level type. It always returns true, even when none are
            // found, and then reports a count of 0.
            successMs = string.Empty;
            failMs = string.Empty;

            StringBuilder returnString = new StringBuilder();
            V_DiningTablesDataTable dtVDiningTablesDataTable = new DiningTable().GetV_DiningTables(EnumDiningTableStatus.Vacant);
            StringBuilder typeTableNoString = new StringBuilder();
            int typeNum = 0;
            // Type code "00" lists vacant tables with LevelType 0 under the hall heading; every
            // other code lists LevelType 1 tables under the private-room heading.
            if (mTypeNo == "00")
            {
                returnString.Append("大厅空闲餐台：\r\n");

                foreach (V_DiningTablesRow dr in dtVDiningTablesDataTable)
                {
                    if (dr.LevelType == 0)
                    {
                        typeTableNoString.Append(dr.DiningTableNo + "\r\n");
                        typeNum++;
                    }
                }
            }
            else
            {
                returnString.Append(" 包间空闲餐台：\r\n");
                foreach (V_DiningTablesRow dr in dtVDiningTablesDataTable)
                {
                    if (dr.LevelType == 1)
                    {
                        typeTableNoString.Append(dr.DiningTableNo + "\r\n");
                        typeNum++;
                    }
                }

            }
            returnString.Append(typeTableNoString.ToString() + "共" + typeNum.ToString() + "个空闲台位。\r\n");
            successMs = returnString.ToString();


            return true;
        }
        #endregion

        #region 查询空闲台位-按照区域
        /// <summary>
        /// 按照区域查询空闲台位
        /// </summary>
        public static bool QueryVacantTableByType(string AreaNo, Dictionary<string, string> DicAreaNo, out string successMs, out string failMs)
        {
            // AreaNo is the terminal's area code. Blank lists every vacant table. Otherwise the
            // code is mapped through DicAreaNo, where an unknown code throws KeyNotFoundException,
            // to the stored area number, and that area's tables are filtered to Vacant.
            successMs = string.Empty;
            failMs = string.Empty;

            StringBuilder returnString = new StringBuilder();
            DiningAreasDataTable dtDiningAreas = new DiningArea().GetDiningAreas();
            DiningAreasRow drDiningArea = null;
            V_DiningTablesDataTable dtVDiningTablesDataTable = new V_DiningTablesDataTable();
            DataRow[] drDiningAreaS = null;
            if (AreaNo.Trim().Length == 0)
            {
                // This branch reads vacant tables directly, without grouping by area.
                dtVDiningTablesDataTable = new DiningTable().GetV_DiningTables(EnumDiningTableStatus.Vacant);
            }
            else
            {
                drDiningAreaS = dtDiningAreas.Select("DiningAreaNo = " + DicAreaNo[AreaNo]);
                if (drDiningAreaS.Length > 0)
                {
                    drDiningArea = (drDiningAreaS[0]) as DiningAreasRow;
                }
                V_DiningTablesDataTable dtVDiningTables = new DiningTable().GetV_DiningTables(drDiningArea.Id);
                foreach (V_DiningTablesRow vtable in dtVDiningTables)
                {
                    // Status is tested per row, because GetV_DiningTables by area id returns
                    // tables in every status.
                    if (vtable.TableStatus == (int)EnumDiningTableStatus.Vacant)
                        dtVDiningTablesDataTable.ImportRow(vtable);
                }
            }
            StringBuilder typeTableNoString = new StringBuilder();
            foreach (V_DiningTablesRow dr in dtVDiningTablesDataTable)
            {
                typeTableNoString.Append(dr.DiningTableNo + "\r\n");
            }
            returnString.Append(typeTableNoString.ToString() + "\r\n");
            successMs = returnString.ToString();

            return true;
        }
        #endregion

        #region 查询台位状态
        /// <summary>
        /// 查询台位状态
        /// </summary>
        public static bool QueryVacantTableByTableNo(string mNo, out string successMs, out string failMs)
        {
            // Reports one table's status in words. Statuses other than Vacant, Checkout, Dining
            // and Reserved add nothing after the heading line. Building the Dining can throw, and
            // its message is returned.
            successMs = string.Empty;
            failMs = string.Empty;

            StringBuilder returnString = new StringBuilder();
            DiningTable dsTable = new DiningTable();
            DiningTablesRow dr = dsTable.GetADiningTable(mNo);
            if (dr == null)
            {
                failMs = "无此台位号。\r\n";
                return false;
            }
            returnString.Append(mNo + " 餐台目前状态：\r\n");
            Dining mDining;

            try
            {
                mDining = new Dining(dr.Id);
            }
            catch (Exception exp)
            {

                failMs = exp.Message;
                return false;
            }

            // The view row's integer status is cast to the enum; a value outside the four cases
            // falls through the switch silently.
            EnumDiningTableStatus mTableStatus = (EnumDiningTableStatus)mDining.V_DiningTable.TableStatus;
            switch (mTableStatus)
            {
                case EnumDiningTableStatus.Vacant:
                    returnString.Append("空闲\r\n");
                    break;
                //结账未走
                case EnumDiningTableStatus.Checkout:
                    returnString.Append("结账未走\r\n");
                    break;

                case EnumDiningTableStatus.Dining:
                    returnString.Append("正在就餐\r\n");
                    break;

                case EnumDiningTableStatus.Reserved:
                    returnString.Append("已经预订\r\n");
                    break;
            }

            successMs = returnString.ToString();
            return true;
        }

        #endregion

        #region 根据台位号催菜
        /// <summary>
        /// 根据台位号催菜
        /// </summary>
        public static bool HurryFoodByTable(string mNo, Dining mDining, out string successMs, out string failMs)
        {
            // Asks the kitchen to hurry every dish of the table's current arranged-table record;
            // the Dining must already be loaded for that table.
            successMs = string.Empty;
            failMs = string.Empty;

            KitchenFoods mKitFoods = new KitchenFoods();

            try
            {
                // Both the arranged-table id and the dining-table id are passed, so the request is
                // tied to the current sitting.
                mKitFoods.HurryFoodsByDiningTable(mDining.ArrangedTable.Id, mDining.ArrangedTable.DiningTableId);
                successMs = mNo + " 催菜成功！\r\n";
                return true;
            }
            catch (Exception exp)
            {
                failMs = mNo + " 催菜失败！\r\n" + exp.Message;
                return false;
            }
        }
        #endregion

        #region 根据台位号或菜编码催菜
        /// <summary>
        /// 根据台位号和菜例编码催菜
        /// </summary>
        public static bool HurryFoodByFood(string mNo, string foodNo, Dining mDining, out string successMs, out string failMs)
        {
            // Hurries one dish by its stored number. The food must exist; the Dining's
            // hurry-eligible rows from GetHurryOrderFoods are filtered by FoodNo, and each match
            // is sent to KitchenFoods.HurryAFood.
            successMs = string.Empty;
            failMs = string.Empty;
            string strFoodName = string.Empty;

            KitchenFoods mKitFoods = new KitchenFoods();
            Food mFoodFun = new Food();
            // foodNo is matched as stored; no terminal-code dictionary is applied here.
            FoodsRow tempFoodRow = mFoodFun.GetAFood(foodNo);
            if (tempFoodRow == null)
            {
                failMs = "菜例编号为" + foodNo + "的菜例不存在！\r\n";
                return false;
            }
            strFoodName = tempFoodRow.FoodName;

            Meal_OrderFoodsDataTable OrderFoodTable = new Meal_OrderFoodsDataTable();

            try
            {
                // Only rows that the Dining considers eligible for hurrying are searched, so an
                // existing dish that is not eligible gets the not-hurriable message.
                OrderFoodTable = mDining.GetHurryOrderFoods();
            }
            catch (Exception exp)
            {
                failMs = "催菜失败！\r\n" + exp.Message;
                return false;
            }

            // Single quotes are doubled so a number containing ' still forms a valid DataTable
            // filter literal.
            string Filter = "'" + foodNo.Replace("'", "''") + "'";
            DataRow[] drS = OrderFoodTable.Select("FoodNo = " + Filter + "");
            if (drS.Length == 0)
            {
                failMs = "催菜失败！\r\n " + strFoodName + "在" + mNo + "台位中不是可催菜例！";
                return false;
            }

            Meal_OrderFoodsRow mOrderFoodsRow = null;
            // Every matching row is hurried. If one fails, the method returns false while rows
            // already hurried stay hurried.
            for (int i = 0; i < drS.Length; i++)
            {
                mOrderFoodsRow = (Meal_OrderFoodsRow)drS[i];
                try
                {
                    mKitFoods.HurryAFood(mOrderFoodsRow.Id, mOrderFoodsRow.FoodId);
                }
                catch (Exception exp)
                {
                    failMs = "催菜失败！\r\n" + exp.Message;
                    return false;
                }
            }

            successMs = "催菜成功！\r\n催菜桌位：" + mNo + "\r\n催菜菜例：" + strFoodName + "\r\n";
            return true;
        }

        #endregion

        #region 根据菜类别号催菜

        /// <summary>
        /// 判断是否有所输入的菜类型
        /// </summary>
        /// <param name="mNo">台位号</param>
        /// <param name="foodTypeNo">菜类型编号</param>
        /// <param name="mDining">台位</param>
        /// <param name="failMs">错误信息</param>
        /// <param name="typeRow">菜例类型的行</param>
        /// <returns>true当前台位有所指定的菜类型；false未找到所指定的菜类型</returns>
        public static bool CheckFoodTypeNo(string mNo, string foodTypeNo, Dining mDining, out string failMs, out FoodTypesRow typeRow)
        {
            // Looks up the food type by number and the types present among the table's
            // hurry-eligible rows. It returns false for a lookup error or an unknown type number,
            // and true both when the type is present (typeRow set) and when absent (typeRow reset
            // to null), so callers tell the two apart by typeRow.
            failMs = string.Empty;
            typeRow = null;
            FoodTypesDataTable tempFoodTypesDataTable = new FoodTypesDataTable();
            try
            {
                // Both reads share one try, so a failure in either gives the same hurry-failure
                // text.
                typeRow = new FoodType().GetAFoodType(foodTypeNo);
                tempFoodTypesDataTable = mDining.GetFoodTypesByHurryOrderFoods();
            }
            catch (Exception exp)
            {
                failMs = "催菜失败," + exp.Message;
                return false;
            }


            if (typeRow == null)
            {
                failMs = "催菜失败，没有编号为" + foodTypeNo + "的菜例类别\r\n";
                return false;
            }
            // The number goes into the filter unquoted, producing a filter such as "FoodTypeNo =
            // 03".
            DataRow[] drS = tempFoodTypesDataTable.Select("FoodTypeNo = " + foodTypeNo + "");
            if (drS.Length == 0)
            {
                // Absent from this table: true with a null typeRow signals that nothing of this
                // type can be hurried.
                typeRow = null;
                return true;
            }
            return true;
        }

        /// <summary>
        /// 根据菜类别编码催菜
        /// </summary>
        /// <param name="mNo">台位编号</param>
        /// <param name="mDining">台位</param>
        /// <param name="foodTypeIdList">菜类id</param>
        /// <param name="foodTypeNameList">菜类的名称串</param>
        public static bool HurryFoodByFoodType(string mNo, Dining mDining, IList<Guid> foodTypeIdList, string foodTypeNameList, out string successMs, out string failMs)
        {
            // Hurries all dishes of the given food type ids on this arranged table in one call.
            // The success text names the table only.
            successMs = string.Empty;
            failMs = string.Empty;

            KitchenFoods mKitFoods = new KitchenFoods();

            try
            {
                // Only the arranged-table id is passed here, unlike HurryFoodByTable, which also
                // passes the dining-table id.
                mKitFoods.HurryFoodsByFoodTypes(mDining.ArrangedTable.Id, foodTypeIdList);
                successMs = "催菜成功！\r\n催菜桌位：" + mNo + "\r\n";
                return true;
            }
            catch (Exception exp)
            {
                failMs = "催菜失败！\r\n" + exp.Message;
                return false;
            }
        }

        #endregion

        #region 检查下载基本信息的格式

        /// <summary>
        /// 下载基本信息到pad时，检查下载的信息是否合格
        /// </summary>
        /// <param name="PDAType">点菜终端类型</param>
        public static string CheckDownLoadInfo(EnumOrderFoodControls PDAType)
        {

            // Audits the numbering rules that the terminal code dictionaries depend on and returns
            // a report that is empty when nothing breaks a rule. Each section lists offenders
            // under its rule text: foods, suits, return reasons, areas for YBSPad only, then
            // taste, avoid-certain and production-method codes.
            string returnString = string.Empty;

            string error = string.Empty;
            Dictionary<string, string> mDictionary = new Dictionary<string, string>();
            FoodsDataTable mFoodTable = new Food().GetFoods(true);
            foreach (FoodsRow dr in mFoodTable)
            {
                // Food numbers over 5 characters are reported and skipped. The rest are padded to
                // 5 exactly as GetFoodNoDictionary does, so a clash found here is one that would
                // make that dictionary throw.
                if (dr.FoodNo.Length > 5)
                {
                    error += "\r\n" + dr.FoodNo + " " + dr.FoodName + " 编号超过5位";
                    continue;
                }
                // Same AddZero call and width as the terminal dictionary, so both agree on which
                // key a number maps to.
                string mFoodNo = CommonMethod.AddZero(5, dr.FoodNo, true);
                // On a clash the first food with that padded key is found by scanning the table
                // again, so the message names both dishes: per the rule text, numbers "12" and
                // "012" both pad to "00012".
                if (mDictionary.ContainsKey(mFoodNo))
                {
                    string outId = mDictionary[mFoodNo];

                    foreach (FoodsRow dr1 in mFoodTable)
                    {
                        if (dr1.FoodNo == outId)
                        {
                            error += "\r\n" + dr.FoodNo + " " + dr.FoodName + " 与 " + dr1.FoodNo + " " + dr1.FoodName + " 补零后编号相同";
                            break;
                        }
                    }
                    continue;
                }
                mDictionary.Add(CommonMethod.AddZero(5, dr.FoodNo, true), dr.FoodNo);
            }
            if (error != string.Empty)
            {
                error = "菜例规则：编号不能大于5位，不足5位的编号前面加零补足5位" + error;
                returnString += error + "\r\n\r\n";
            }

            //套餐编号检查，3位和4位编号首位不能是0
            string suitString = string.Empty;
            MealBusinessBaseInfoDataSet.SuitsDataTable curSuits = new Suit().GetSuits(false);

            foreach (MealBusinessBaseInfoDataSet.SuitsRow rows in curSuits)
            {
                // Suit numbers must be 2 to 4 characters, and 3- or 4-character ones may not start
                // with 0: "05" passes, "005" and "12345" fail, and "7" fails as too short.
                if (rows.SuitNo.Length < 2)
                {
                    suitString += "\r\n" + rows.SuitNo + " " + rows.SuitName + " 编号小于两位";
                }
                else if (rows.SuitNo.Length > 4)
                {
                    suitString += "\r\n" + rows.SuitNo + " " + rows.SuitName + " 编号大于四位";
                }
                else if (rows.SuitNo.Length > 2)
                {
                    // Only the first character is tested; the digits-only part of the rule text is
                    // not checked here.
                    string zero = rows.SuitNo.Substring(0, 1);
                    if (zero == "0")
                    {
                        suitString += "\r\n" + rows.SuitNo + " " + rows.SuitName + " 编号大于两位，首位不能为零";
                    }
                }
            }
            if (suitString != string.Empty)
            {
                suitString = "套餐规则：编号必须是2位到4位数字，3位和4位编号的首位不能为零" + suitString;
                returnString += suitString + "\r\n\r\n";
            }

            //退菜原因的编号说明信息
            string returnSaleString = string.Empty;

            Dictionary<string, string> returnSaleDictionary = new Dictionary<string, string>();
            ReturnSalesDataTable ReturnSalesTable = new ReturnSale().GetReturnSales(true);
            foreach (ReturnSalesRow drs in ReturnSalesTable)
            {
                // Return-reason numbers are checked for clashes in the 2-character AddZero form
                // used by GetCancellReasonDictionary. Per the rule text numbers are 3 digits cut
                // to their last two, so "105" and "205" clash on "05".
                string returnSalesInfo = CommonMethod.AddZero(2, drs.ReturnSalesNo, true);
                if (returnSaleDictionary.ContainsKey(returnSalesInfo))
                {
                    string outId = returnSaleDictionary[returnSalesInfo];

                    foreach (ReturnSalesRow row in ReturnSalesTable)
                    {
                        if (row.ReturnSalesNo == outId)
                        {
                            returnSaleString += "\r\n" + drs.ReturnSalesNo + " " + drs.Description + " 与 " + row.ReturnSalesNo + " " + row.Description + " 截取后两位编号后相同";
                            break;
                        }
                    }
                    continue;
                }
                returnSaleDictionary.Add(returnSalesInfo, drs.ReturnSalesNo);
            }

            if (returnSaleString != string.Empty)
            {
                returnSaleString = "退菜原因规则：编号是3位数字，导出时截取后两位" + returnSaleString;
                returnString += returnSaleString + "\r\n\r\n";
            }

            //区域的编号说明信息
            string DiningAreaString = string.Empty;
            // Area clashes are checked only for YBSPad terminals, using the same 2-character keys
            // as GetAreaNoDictionary.
            if (PDAType == EnumOrderFoodControls.YBSPad)
            {
                Dictionary<string, string> DiningAreaDictionary = new Dictionary<string, string>();
                DiningAreasDataTable tempDiningAreaTable = new DiningArea().GetDiningAreas();
                foreach (DiningAreasRow dr in tempDiningAreaTable)
                {
                    string info = CommonMethod.AddZero(2, dr.DiningAreaNo, true);
                    if (DiningAreaDictionary.ContainsKey(info))
                    {
                        string outDiningAreaId = DiningAreaDictionary[info];

                        foreach (DiningAreasRow dr1 in tempDiningAreaTable)
                        {
                            if (dr1.DiningAreaNo == outDiningAreaId)
                            {
                                DiningAreaString += "\r\n" + dr.DiningAreaNo + " " + dr.DiningAreaName + " 与 " + dr1.DiningAreaNo + " " + dr1.DiningAreaName + " 截取后两位编号后相同";
                                break;
                            }
                        }
                        continue;
                    }
                    DiningAreaDictionary.Add(info, dr.DiningAreaNo);
                }
            }
            if (DiningAreaString != string.Empty)
            {
                DiningAreaString = "区域规则：编号是3位数字，导出时截取后两位数字" + DiningAreaString;
                returnString += DiningAreaString + "\r\n\r\n";
            }

            //菜例做法、口味、忌口可以选择的信息
            string strInfo = string.Empty;

            ProductionMethodsDataTable tableProduction = new ProductionMethod().GetProductionMethod();
            TastesDataTable tableTaste = new Taste().GetTastes();
            AvoidCertainFoodsDataTable tableAvoid = new AvoidCertainFood().GetAvoidCertainFoods();
            //检查编码是否为三位
            foreach (ProductionMethodsRow productionRow in tableProduction)
            {
                // The 3-character length matters because the requirement decoders cut input into
                // 3-character codes; a 2- or 4-character number could never match.
                if (productionRow.ProductionMethodNo.Length != 3)
                {
                    strInfo += "\r\n菜例做法 " + productionRow.ProductionMethodNo + " " + productionRow.ProductionMethodName + " 编号不是三位";
                }
            }
            foreach (TastesRow tasteRow in tableTaste)
            {
                if (tasteRow.TasteNo.Length != 3)
                {
                    strInfo += "\r\n口味 " + tasteRow.TasteNo + " " + tasteRow.TasteName + " 编号不是三位";
                }
            }
            foreach (AvoidCertainFoodsRow avoidRow in tableAvoid)
            {
                if (avoidRow.AvoidCertainFoodNo.Length != 3)
                {
                    strInfo += "\r\n忌口 " + avoidRow.AvoidCertainFoodNo + " " + avoidRow.AvoidCertainFoodName + " 编号不是三位";
                }
            }
            //检查菜例做法与口味、忌口编号是否相同
            foreach (ProductionMethodsRow productionRow in tableProduction)
            {
                // A number shared between two of these tables would make one 3-digit code add
                // names or rows from both, so every pair of tables is compared.
                foreach (TastesRow tasteRow in tableTaste)
                {
                    if (productionRow.ProductionMethodNo == tasteRow.TasteNo)
                    {
                        strInfo += "\r\n菜例做法 " + productionRow.ProductionMethodNo + " " + productionRow.ProductionMethodName + " 与口味 " + tasteRow.TasteNo + " " + tasteRow.TasteName + " 编号相同";
                        break;
                    }
                }
                foreach (AvoidCertainFoodsRow avoidRow in tableAvoid)
                {
                    if (productionRow.ProductionMethodNo == avoidRow.AvoidCertainFoodNo)
                    {
                        strInfo += "\r\n菜例做法 " + productionRow.ProductionMethodNo + " " + productionRow.ProductionMethodName + " 与忌口 " + avoidRow.AvoidCertainFoodNo + " " + avoidRow.AvoidCertainFoodName + " 编号相同";
                        break;
                    }
                }
            }
            //检查口味和忌口
            foreach (TastesRow tasteRow in tableTaste)
            {
                foreach (AvoidCertainFoodsRow avoidRow in tableAvoid)
                {
                    // The inner break reports at most one clash per taste row, even when several
                    // avoid rows share its number.
                    if (tasteRow.TasteNo == avoidRow.AvoidCertainFoodNo)
                    {
                        strInfo += "\r\n口味 " + tasteRow.TasteNo + " " + tasteRow.TasteName + " 与忌口 " + avoidRow.AvoidCertainFoodNo + " " + avoidRow.AvoidCertainFoodName + " 编号相同";
                        break;
                    }
                }
            }
            if (strInfo != string.Empty)
            {
                strInfo = "菜例做法、口味、忌口规则：编号要求为3位数字，\r\n并且这三个基本信息之间的编号不能重复" + strInfo;
                returnString += strInfo + "\r\n";
            }

            // The heading is added only when some section reported, so an empty string means the
            // data passed every check.
            if (returnString != string.Empty)
            {
                returnString = "以下编号不符合规则，请修改\r\n" + returnString;
            }
            return returnString;
        }
        # endregion

        #region 结账操作
        #region 结账操作方法
        /// <summary>
        /// 结账方法
        /// </summary>
        /// <param name="mPDAno">PAD NO.</param>
        /// <param name="mTableNo">台号</param>
        /// <param name="mListPayMethods">结账信息</param>
        /// <param name="mPadInfom">小票信息</param>
        /// <param name="mMessage">提示信息</param>
        public static void CheckOut(string mPDAno, string mTableNo, List<string> mListPayMethods, out string mPadInfom, out string mMessage)
        {
            // Pays a table's bill from the terminal. Order: resolve bill id and operator, check
            // the PayOver action, parse payment lines into payment rows while saving LKL
            // saving-log rows, load the bill and refuse it if paid or cashier-locked, attach the
            // payments, pay, then build a 32-byte-wide receipt in mPadInfom. Any failure leaves
            // its reason in mMessage.
            mPadInfom = string.Empty;
            string PrintInfom = string.Empty;
            mMessage = string.Empty;
            string mstrOperNo = string.Empty;

            //台位结账时记录拉卡拉支付信息到数据库
            Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_LKLSavingLogsTableAdapter LklTable = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_LKLSavingLogsTableAdapter();
            Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_LKLSavingLogsDataTable dt = new Meal_LKLSavingLogsDataTable();
            Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_LKLSavingLogsRow Lklrow = null;

            NewCheckOut currNewCheckOut = new NewCheckOut();
            Meal_PaymentListDataTable table = new Meal_PaymentListDataTable();
            Meal_PaymentListRow TempPaymentRow = null;

            // The bill id serves both as BillId and, until IniPayInfo runs, as the payment rows'
            // ArrangedTableId.
            Guid thisleveldiningTableId = currNewCheckOut.GetBillIdByDiningTableNo(mTableNo);
            EmployeeDataSet.EmployeesRow OperRow = new TerminalEmployee().GetEmployeeByPdaNo(mPDAno);
            if (OperRow == null)
            {
                mMessage = "结账失败，当前操作员不存在，请重新登录\r\n";
                return;
            }

            //权限控制
            try
            {
                Empower mEmpower = new Empower();
                mstrOperNo = OperRow.EmployeeNo;
                // Employee "001" skips the PayOver action check; any exception during the check
                // returns its message.
                if (mstrOperNo != "001")
                {
                    ActionsDataTable OperAction = mEmpower.GetActions(mstrOperNo);
                    DataRow[] _DR = OperAction.Select("ControlName = '" + PDABaseOperation.PAYOVER + "'");
                    if (_DR.Length == 0)
                    {
                        mMessage = "没有结账权限，不能进行结账操作。";
                        return;
                    }
                }
            }
            catch (Exception exp)
            {
                mMessage = "查看是否有结账权限时出错。" + exp.Message;
                return;
            }

            //结账方式
            string mPaymethodNo = string.Empty;
            string mPayAmount = string.Empty;
            string mClubCardTypeNo = string.Empty;
            string mClubCardNo = string.Empty;
            int mPayMethodId = 0;

            // Each entry is a fixed-width record: characters 0–8 payment code, 9–17 amount, then
            // two 30-character card fields at 18–47 and 48–77. A blank entry or a blank amount
            // ends parsing, so later entries are ignored. An entry shorter than 78 characters
            // makes Substring throw outside any try.
            foreach (string s in mListPayMethods)
            {
                if (s.Trim().Length <= 0)
                {
                    break;
                }
                // Example: "Cash" padded to 9 followed by "100.00" padded to 9 gives code "Cash"
                // and amount "100.00" after trimming.
                mPaymethodNo = s.Substring(0, 9).Trim();
                mPayAmount = s.Substring(9, 9).Trim();
                if (mPayAmount.Length <= 0)
                {
                    break;
                }
                mClubCardTypeNo = s.Substring(18, 30).Trim();
                mClubCardNo = s.Substring(48, 30).Trim();
                // Reset per line so a log row from the previous line is never carried over.
                Lklrow = null;

                // Codes map to payment method names looked up in the cached payment list. The four
                // codes other than Cash and ActCard also create a saving-log row holding the
                // amount and both card fields. An unknown code gives method id 0.
                switch (mPaymethodNo)
                {
                    case "Cash":
                        mPayMethodId = GetPaymentMethodId("现金");
                        break;

                    case "ActCard":
                        mPayMethodId = GetPaymentMethodId("储值卡");
                        break;

                    case "WeiXin":
                        mPayMethodId = GetPaymentMethodId("拉卡拉微信");
                        // The amount is parsed here and again for the payment row; a non-numeric
                        // amount throws FormatException out of the method.
                        Lklrow = CreateNewLKLSavingLogsRow(dt, thisleveldiningTableId, "拉卡拉微信", Convert.ToDecimal(mPayAmount), 0, mClubCardTypeNo, mClubCardNo, OperRow.Id);
                        dt.AddMeal_LKLSavingLogsRow(Lklrow);
                        break;

                    case "AliPay":
                        mPayMethodId = GetPaymentMethodId("拉卡拉支付宝");
                        Lklrow = CreateNewLKLSavingLogsRow(dt, thisleveldiningTableId, "拉卡拉支付宝", Convert.ToDecimal(mPayAmount), 0, mClubCardTypeNo, mClubCardNo, OperRow.Id);
                        dt.AddMeal_LKLSavingLogsRow(Lklrow);
                        break;

                    case "UnionCard":
                        mPayMethodId = GetPaymentMethodId("拉卡拉银行卡");
                        Lklrow = CreateNewLKLSavingLogsRow(dt, thisleveldiningTableId, "拉卡拉银行卡", Convert.ToDecimal(mPayAmount), 0, mClubCardTypeNo, mClubCardNo, OperRow.Id);
                        dt.AddMeal_LKLSavingLogsRow(Lklrow);
                        break;

                    case "Coupon":
                        mPayMethodId = GetPaymentMethodId("拉卡拉消费券");
                        Lklrow = CreateNewLKLSavingLogsRow(dt, thisleveldiningTableId, "拉卡拉消费券", Convert.ToDecimal(mPayAmount), 0, mClubCardTypeNo, mClubCardNo, OperRow.Id);
                        dt.AddMeal_LKLSavingLogsRow(Lklrow);
                        break;

                    // Method id 0 is kept on the payment row; no payment line is rejected for an
                    // unknown code.
                    default:
                        mPayMethodId = 0;
                        break;
                }
                // Runs on every pass, even for Cash, because dt may still hold rows only added,
                // not yet saved.
                LklTable.Update(dt);

                TempPaymentRow = table.NewMeal_PaymentListRow();

                // Each payment line becomes its own row with a fresh id, so two lines of the same
                // method stay separate.
                TempPaymentRow.Id = Guid.NewGuid();
                TempPaymentRow.BillId = thisleveldiningTableId;
                //付款方式
                TempPaymentRow.PaymentMethodId = mPayMethodId;
                //付款金额
                TempPaymentRow.PayAmount = Convert.ToDecimal(mPayAmount);

                // Overwritten after IniPayInfo with the primary arranged table's id.
                TempPaymentRow.ArrangedTableId = thisleveldiningTableId;

                //储值卡付款时记录卡信息
                if (mPaymethodNo.Contains("ActCard"))
                {
                    // For stored-value cards the first 30-character field carries the card number.
                    // The card must exist in the central card store, or the whole checkout stops.
                    string ClubCardNo = s.Substring(18, 30).Trim();
                    ClubCard mClubCard = new ClubCard();
                    V_ClubCardsRow mClubCardRow = null;
                    mClubCardRow = mClubCard.GetAClubCardFromCenter(ClubCardNo.Trim());
                    if (mClubCardRow == null)
                    {
                        mMessage = "结账失败，会员卡：" + ClubCardNo + "不存在";
                        return;
                    }
                    TempPaymentRow.CardType = mClubCardRow.ClubCardTypeId;
                    TempPaymentRow.CardNo = mClubCardRow.ClubCardNo;
                    //把会员卡从数据集中删除又重新添加
                    if (MealPromotionClass.UseClubCardsList.Rows.Count > 0)
                    {
                        // Any earlier entry for the same card in the shared MealPromotionClass
                        // list is removed before the card is added again, so a card entered twice
                        // is listed once.
                        for (int m = 0; m < MealPromotionClass.UseClubCardsList.Rows.Count; m++)
                        {
                            if (MealPromotionClass.UseClubCardsList[m].ClubCardNo == mClubCardRow.ClubCardNo)
                            {
                                MealPromotionClass.RemoveACard(mClubCardRow.ClubCardNo);
                            }
                        }
                    }
                    // The card is added to the shared promotion list that the checkout objects
                    // read.
                    MealPromotionClass.AddAPayCard(mClubCardRow);
                    // The amount to charge to the card is written to the first entry of the shared
                    // list.
                    MealPromotionClass.UseClubCardsList[0].UseBalance = TempPaymentRow.PayAmount;
                }

                table.AddMeal_PaymentListRow(TempPaymentRow);
            }

            // Hands over the static cache that GetPaymentMethodId filled; receipt lines later
            // resolve method names through it with FindById.
            currNewCheckOut.PaymentMethodsDT = mPaymentMethodsDT;
            currNewCheckOut.IsDontShowMessage = true;
            try
            {
                // Loads the business data before the bill view is read; a failure here or in the
                // steps below returns its message without paying.
                currNewCheckOut.IniMealBusiness();
                Obneza.HsHotelDAL.MealDAL.MealReportsDataSet.V_BillsDataTable dataBillsT = new V_BillsTableAdapter().GetDataByBillId(thisleveldiningTableId);
                // No bill view row for this bill id means the bill is already settled, and the
                // method reports it that way.
                if (dataBillsT == null || dataBillsT.Rows.Count < 1)
                {
                    mMessage = "台位已结账";
                    return;
                }
                //检查台位是否已锁，已被收银员锁定则不能结账
                int? checkDiningLock = new DiningLockTableAdapter().CheckCanPay(dataBillsT[0].DiningTableNo);
                // A positive count from CheckCanPay means a cashier holds the table, and checkout
                // stops.
                if (checkDiningLock != null && checkDiningLock > 0 && checkDiningLock != null)
                {
                    mMessage = "台位正在被收银员操作";
                    return;
                }
                //获取结账信息
                currNewCheckOut.IniPayInfo(dataBillsT[0].DiningTableId, null);
                // IniPayInfo must run first because it sets mPrimaryArr; every payment row is then
                // moved onto the primary arranged table.
                foreach (Meal_PaymentListRow dr in table)
                {
                    dr.ArrangedTableId = currNewCheckOut.mPrimaryArr.Id;
                }
                // SetCheckOutPro recalculates discounts and amounts with the payment list in
                // place.
                currNewCheckOut.PayListDT = table;
                //计算折扣等金额并保存
                currNewCheckOut.SetCheckOutPro();
            }
            catch (Exception exp)
            {
                mMessage = exp.Message;
                return;
            }
            //调用结账方法
            string failInfo = string.Empty;
            Guid realOrdererId = Guid.Empty;
            Guid Authorizer = Guid.Empty;
            string ChargeAccount = string.Empty;
            bool IsBalanceSettled = false;
            decimal mClubCardGetScore = 0;
            int clubCardGetScoreTime = 0;

            try
            {
                // PayAmount is captured before PayBill so the receipt shows the amount due at
                // payment time.
                decimal payAmount = currNewCheckOut.PayAmount;
                currNewCheckOut.PdaCurrentOperatorId = OperRow.Id;
                // PayBill gets empty defaults for orderer, authorizer, charge account and
                // card-score values plus a fixed account text. PdaCurrentOperatorId is set just
                // before this call and cleared afterwards on the success path.
                currNewCheckOut.PayBill(failInfo, realOrdererId, Authorizer, ChargeAccount, clubCardGetScoreTime, mClubCardGetScore, "餐饮挂客房账", IsBalanceSettled);

                mMessage = "结账成功！";
                // Cleared right after paying so later users of the checkout object do not see this
                // terminal's operator.
                currNewCheckOut.PdaCurrentOperatorId = Guid.Empty;

                //店名居中打印
                int byteNum = System.Text.Encoding.Default.GetByteCount(HsHotelEnvironment.HotelBaseInfo.HotelName);
                // Receipt lines are 32 bytes in the system default encoding, so wide characters
                // take more than one byte. Centring example: a name of 12 bytes gives modNum 20
                // and otherNum 10; the name is widened to 22 bytes, then the line to 32.
                int lineFormatByteNum=32; //每行32个字节
                if(byteNum>0)
                {
                    int modNum=lineFormatByteNum-byteNum;
                    int otherNum=modNum/2;
                    string mHotelNameTemp=CommonMethod.AddSpace(otherNum+byteNum, HsHotelEnvironment.HotelBaseInfo.HotelName, false);
                    mPadInfom += CommonMethod.AddSpace(lineFormatByteNum, mHotelNameTemp);
                }
                // Each header line is widened to 32 bytes, so lines follow each other without
                // explicit breaks on a 32-byte printer.
                mPadInfom += CommonMethod.AddSpace(lineFormatByteNum, "             结账单") + "\r\n";
                mPadInfom += CommonMethod.AddSpace(lineFormatByteNum, "流水号：     " + currNewCheckOut.SerialNo);
                mPadInfom += "--------------------------------";
                mPadInfom += CommonMethod.AddSpace(lineFormatByteNum, "点菜员：" + OperRow.EmployeeName + "  人数：" + currNewCheckOut.BalacePeopleNum);
                mPadInfom += CommonMethod.AddSpace(lineFormatByteNum, "台  位:" + currNewCheckOut.tableRow.DiningTableNo + "(" + currNewCheckOut.tableRow.DiningTableName + ")");
                mPadInfom += CommonMethod.AddSpace(lineFormatByteNum, "账单号：" + currNewCheckOut.BillRow.No + "  ");
                mPadInfom += CommonMethod.AddSpace(lineFormatByteNum, "开台时间：" + currNewCheckOut.mPrimaryArr.ArrangeDatetime.ToString("yyyy-MM-dd HH:mm:ss"));
                mPadInfom += CommonMethod.AddSpace(lineFormatByteNum, "打印时间：" + HsHotelEnvironment.GetServerDatetime().ToString("yyyy-MM-dd HH:mm:ss"));

                // Column widths 19+6+7 and, for items, 21+4+7 each add up to the 32-byte line.
                mPadInfom += CommonMethod.AddSpace(19, "名称") + CommonMethod.AddSpace(6, "数量") + CommonMethod.AddSpace(7, "金额");
                mPadInfom += "--------------------------------";

                foreach (Meal_Meal_CaptainsOrdersRow dr in currNewCheckOut.CapDT.Rows)//单据列表
                {
                    // A captain order counts as a suit order when its id equals the fixed Guid
                    // text or its name is 套餐单. Its suits are printed with suit price times count,
                    // followed by indented component names without amounts.
                    if (dr.CaptainsOrderId.ToString() == "C582D325-02B1-4D1D-9331-57BA9690D530" || dr.CaptainsOrderName == "套餐单")//套餐单
                    {
                        //打印套菜菜例：
                        foreach (Meal_Meal_CaptainsOrders4SuitsRow drS in currNewCheckOut.Cap4suitDT.Rows)
                        {
                            if (drS.Meal_CaptainsOrderId == dr.Id)//订单与套菜单挂钩
                            {
                                Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.SuitsRow suitRow = currNewCheckOut.suitDT.FindById(drS.SuitId);
                                // The suit amount is Price4Suit times Quantity, e.g. 2 suits at
                                // 88.00 print 176.00.
                                mPadInfom += "\r\n" + CommonMethod.AddSpace(21, suitRow.SuitName) + CommonMethod.AddSpace(4, "" + drS.Quantity + "") + CommonMethod.AddSpace(7, (drS.Price4Suit * drS.Quantity).ToString("0.00"));
                                foreach (OrderFoodsRow dest in currNewCheckOut.OrderFoodsDT)
                                {
                                    if (dest.CaptainsOrderId == drS.Meal_CaptainsOrderId)
                                    {
                                        // Component lines match on the suit's captain order and
                                        // leave the amount column blank, so the suit line alone
                                        // carries the money.
                                        mPadInfom += "\r\n" + CommonMethod.AddSpace(21, "  " + dest.FoodName) + CommonMethod.AddSpace(4, dest.Quantity.ToString("0")) + CommonMethod.AddSpace(7, "");
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (OrderFoodsRow dest in currNewCheckOut.OrderFoodsDT)
                        {
                            if (dest.CaptainsOrderId == dr.Id)
                            {
                                // Ordinary lines print quantity with no decimals and amount as
                                // quantity times price: 2 at 18.50 prints 37.00.
                                mPadInfom += "\r\n" + CommonMethod.AddSpace(21, dest.FoodName) + CommonMethod.AddSpace(4, dest.Quantity.ToString("0")) + CommonMethod.AddSpace(7, (dest.Quantity * dest.Price).ToString("0.00"));
                            }
                        }
                    }
                }
                mPadInfom += "--------------------------------";
                // Adjustment amounts are appended only when non-zero.
                PrintInfom = "合计：" + currNewCheckOut.VolumeOfConsumption.ToString("0.00") + "  ";// 金额数

                //会员优惠
                if (currNewCheckOut.BillClubPriceDis != 0)
                {
                    PrintInfom += " 会员优惠:" + currNewCheckOut.BillClubPriceDis.ToString("0.00") + "  ";
                }
                if (currNewCheckOut.DiscountValue != 0)//折扣金额
                {
                    PrintInfom += "折扣：" + currNewCheckOut.DiscountValue.ToString("0.00") + "  ";
                }

                if (currNewCheckOut.GratisValue != 0)
                {
                    PrintInfom += " 赠送:" + currNewCheckOut.GratisValue.ToString("0.00") + "  ";
                }
                if (currNewCheckOut.DerateValue != 0)
                {
                    PrintInfom += " 优惠:" + currNewCheckOut.DerateValue.ToString("0.00") + "  ";
                }
                if (currNewCheckOut.Oddment != 0)//抹零金额
                {
                    PrintInfom += "抹零：" + currNewCheckOut.Oddment.ToString("0.00");
                }

                // The joined summary is printed as it is with a line break when it exceeds 32
                // bytes, otherwise padded to 32.
                int PrintEncodin = System.Text.Encoding.Default.GetByteCount(PrintInfom);
                if (PrintEncodin > 32)
                {
                    mPadInfom += PrintInfom + "\r\n";
                }
                else
                {
                    mPadInfom += CommonMethod.AddSpace(32, PrintInfom);
                }
                // The amount paid is the value captured before PayBill, not one re-read
                // afterwards.
                mPadInfom += CommonMethod.AddSpace(32, "结账金额：" + payAmount.ToString("0.00"));
                //结账打印信息添加支付方式信息
                Meal_PaymentListRow clupCardRow = null;
                if (currNewCheckOut.PayListDT.Rows.Count > 0)
                {
                    mPadInfom += "--------------------------------";
                    foreach (Meal_PaymentListRow payRow in currNewCheckOut.PayListDT)
                    {
                        // The last payment row carrying a card number is kept for the card summary
                        // printed below.
                        if (payRow.IsCardNoNull() == false && payRow.CardNo != "")
                        {
                            clupCardRow = payRow;
                        }
                        // Method names come from the payment-method table handed over before
                        // paying.
                        HotelBaseInfoDataSet.PaymentMethodsRow paymentmethodRow = currNewCheckOut.PaymentMethodsDT.FindById(payRow.PaymentMethodId);
                        mPadInfom += "\r\n" + CommonMethod.AddSpace(32, paymentmethodRow.PaymentMethodName + ":" + payRow.PayAmount.ToString("0.00"));
                    }
                }
                //结账单中加入会员信息
                if (clupCardRow != null)
                {
                    ClubCard mclubCard = new ClubCard();
                    V_ClubCardsRow mclubCardRow = null;
                    mPadInfom += "--------------------------------";
                    // The card is read again after payment, so the printed balance and score are
                    // the values returned after PayBill.
                    mclubCardRow = mclubCard.GetAClubCardFromCenter(clupCardRow.CardNo);
                    mPadInfom += "卡号:" + mclubCardRow.ClubCardNo + " 余额:" + mclubCardRow.Balance.ToString("0.00") + " 积分:" + mclubCardRow.Score.ToString("0.00") + "\r\n";
                }
                mPadInfom += "--------------------------------";

                // Hotel address and telephone come from HsHotelEnvironment.HotelBaseInfo and end
                // the receipt.
                mPadInfom += "地址：" + HsHotelEnvironment.HotelBaseInfo.Address + "\r\n";
                mPadInfom += CommonMethod.AddSpace(32, "电话：" + HsHotelEnvironment.HotelBaseInfo.Tel);
            }
            catch (Exception exp)
            {
                // A failure while building the receipt replaces the success text with the
                // exception message; mPadInfom keeps whatever was built before it.
                mMessage = exp.Message;
            }
        }
        #endregion

        #region 两眼界面的无约束打折方法
        /// <summary>
        /// 无约束打折
        /// </summary>
        /// <param name="mPDAno">pad编号</param>
        /// <param name="mTableNo">台号</param>
        /// <param name="mstrDiscount">折扣</param>
        /// <param name="mstrDerate">优惠金额</param>
        /// <param name="mDerateReason">优惠原因</param>
        /// <param name="mErrorMessage">提示信息</param>
        /// <returns>true无约束打折成功；false无约束失败</returns>
        public static bool UnconstraineDisCount(string mPDAno, string mTableNo, string mstrDiscount, string mstrDerate, int mDerateReason, out string mErrorMessage)
        {
            // Applies a free discount percentage, a fixed derate, or both, to a table's open bill.
            // Both inputs are optional strings and each supplied one is validated before the bill
            // is touched. Discount runs before derate and each saves the pay info on success. On
            // success mErrorMessage carries the resulting amounts, not an error.
            mErrorMessage = string.Empty;
            string mDetailInfo = string.Empty;
            string mstrDerateInfo = string.Empty;

            // 100 is the starting value and stands for no discount; it is replaced only when a
            // discount string was supplied.
            int intmDiscount = 100;
            decimal mderate = 0;
            bool hadDiscount = false;
            bool IsNeedApp = false;//需要优惠

            //注意传过来的是String
            if (!string.IsNullOrEmpty(mstrDiscount))
            {
                // A whitespace-only discount is rejected; null or empty simply skips the discount.
                if (mstrDiscount.Trim().Length == 0)
                {
                    mErrorMessage = "折扣应是1－100之间的整数";
                    return false;
                }
                try
                {
                    // Leading zeros are stripped first: "085" becomes "85", "100" stays, and "0"
                    // or "000" become empty and are rejected. Negative text such as "-5" keeps its
                    // sign and fails the range test; non-numbers throw and are caught.
                    string newDiscount = mstrDiscount.TrimStart(new char[] { '0' });
                    if (newDiscount == "" || Convert.ToInt32(newDiscount) > 100 || Convert.ToInt32(newDiscount) < 0)
                    {
                        mErrorMessage = "折扣应是1－100之间的整数";
                        return false;
                    }
                    mstrDiscount = newDiscount;
                    hadDiscount = true;
                }
                catch
                {
                    mErrorMessage = "折扣应是1－100之间的整数";
                    return false;
                }
            }

            //优惠判断
            if (!string.IsNullOrEmpty(mstrDerate))
            {
                // The derate must parse as a decimal of zero or more, e.g. "20.5"; "0" passes and
                // still triggers the derate step.
                if (!Decimal.TryParse(mstrDerate, out mderate))
                {
                    mErrorMessage = "优惠失败：\r\n输入优惠金额格式不正确。";
                    return false;
                }
                if (mderate < 0)
                {
                    mErrorMessage = "优惠失败：\r\n输入优惠金额不允许小于0。";
                    return false;
                }
                IsNeedApp = true;
            }

            MealBusiness mealBusiness = new MealBusiness();

            NewCheckOut currNewCheckOut = new NewCheckOut();
            // The bill id comes from the table number; the bill view row then confirms the bill is
            // unpaid and supplies the table number for the cashier-lock check.
            Guid thisleveldiningTableId = currNewCheckOut.GetBillIdByDiningTableNo(mTableNo);

            currNewCheckOut.IniMealBusiness();

            Obneza.HsHotelDAL.MealDAL.MealReportsDataSet.V_BillsDataTable dataBillsT = new V_BillsTableAdapter().GetDataByBillId(thisleveldiningTableId);
            // Steps up to here run outside any try, so exceptions from them leave the method.
            if (dataBillsT == null || dataBillsT.Rows.Count < 1)
            {
                mErrorMessage = "操作失败：\r\n台位已结账";
                return false;
            }

            int? checkDiningLock = new DiningLockTableAdapter().CheckCanPay(dataBillsT[0].DiningTableNo);
            // A positive lock count means a cashier holds the table.
            if (checkDiningLock != null && checkDiningLock > 0 && checkDiningLock != null)
            {
                mErrorMessage = "操作失败：\r\n台位正在被收银员操作";
                return false;
            }

            // PdaUseClubCard is set before IniPayInfo loads the payment information for the table.
            currNewCheckOut.PdaUseClubCard = true;
            currNewCheckOut.IniPayInfo(dataBillsT[0].DiningTableId, null);
            // The operator is resolved only after the bill has been loaded; an unknown terminal
            // stops here before any change is made.
            EmployeeDataSet.EmployeesRow OperRow = new TerminalEmployee().GetEmployeeByPdaNo(mPDAno);

            if (OperRow == null)
            {
                mErrorMessage = "操作失败：\r\n当前操作员不存在，请重新登录";
                return false;
            }
            try
            {
                // DisCount and Derate each write their own message into mErrorMessage and stop the
                // method on failure; their success texts are replaced by the lines built below.
                if (hadDiscount)
                {
                    intmDiscount = Convert.ToInt32(mstrDiscount);
                    // 折扣打折
                    if (!DisCount(mealBusiness, currNewCheckOut, OperRow, intmDiscount, out mErrorMessage))
                    {
                        return false;
                    }
                    mDetailInfo = "\r\n折扣金额：" + RemovePoint(currNewCheckOut.DiscountValue);
                }

                if (IsNeedApp) //是否是优惠
                {
                    // The derate runs after the discount, on the same checkout object and bill
                    // row, so it sees the discounted amounts.
                    if (!Derate(mealBusiness, currNewCheckOut, OperRow, mderate, mDerateReason, out mErrorMessage))
                    {
                        return false;
                    }
                    mstrDerateInfo = "优惠金额：" + RemovePoint(currNewCheckOut.DerateValue);
                }

                // With a discount, the text is its line plus a line break and the derate line,
                // which may be empty; without one, it is only the derate line, or empty when
                // neither was requested.
                if (!string.IsNullOrEmpty(mDetailInfo))
                {
                    mErrorMessage = mDetailInfo + "\r\n" + mstrDerateInfo;
                }
                else
                {
                    mErrorMessage = mDetailInfo + mstrDerateInfo;
                }
                return true;
            }
            catch (Exception exp)
            {
                mErrorMessage = exp.Message + "\r\n请修改折扣批准人或者修改折扣";
                return false;
            }
        }
        #endregion

        #region 两眼界面的读会员卡方法
        /// <summary>
        /// 两眼界面的读会员卡方法
        /// </summary>
        /// <param name="isScanPwd">是否校验密码</param>
        /// <param name="mPDAno">pad编号</param>
        /// <param name="mTableNo">台号</param>
        /// <param name="mClubCardNo">会员卡号</param>
        /// <param name="mPassword">会员卡密码</param>
        /// <param name="mErrorMessage">提示信息</param>
        /// <returns>true读取会员卡信息成功，false读取会员卡信息失败</returns>
        public static bool ReadClubCard(bool isScanPwd, string mPDAno, string mTableNo, string mClubCardNo, string mPassword, out string mErrorMessage)
        {
            // Attaches a stored-value member card to a table's bill. The card is checked for
            // password when isScanPwd is set, then issue state, stopped state, expiry and
            // stored-value type. The bill is then loaded, refused if paid or cashier-locked,
            // switched to card discount if it had none, recalculated and saved; on success
            // mErrorMessage holds a fixed-width summary.
            decimal backCaculate = 0;
            decimal payAmount = 0;
            decimal CalculateValue = 0;
            ClubCard mclubCard = new ClubCard();
            V_ClubCardsRow clubCardRow = null;

            mErrorMessage = string.Empty;
            try
            {
                // The card is read from the central card store by the trimmed number.
                clubCardRow = mclubCard.GetAClubCardFromCenter(mClubCardNo.Trim());
                // The typed password is encrypted with HotelPassword.EncryptPasswordDES and the
                // two cipher texts are compared.
                if (isScanPwd && HotelPassword.EncryptPasswordDES(mPassword) != clubCardRow.Password)
                {
                    mErrorMessage = "会员卡：" + clubCardRow.ClubCardNo + "输入密码错误!";
                    return false;
                }
            }
            catch (Exception exp)
            {
                mErrorMessage = exp.Message;
                clubCardRow = null;
                return false;
            }
            // Status "1" gets the not-issued message; status "4" is tested next with the stopped
            // message.
            if (clubCardRow == null || clubCardRow.Status == "1")
            {
                mErrorMessage = "会员卡：" + mClubCardNo.Trim() + "未发放!";
                return false;
            }

            if (clubCardRow != null && clubCardRow.Status == "4")
            {
                mErrorMessage = "会员卡：" + clubCardRow.ClubCardNo + "已经停用!";
                return false;
            }

            // Expiry is compared with the server time, not the terminal's clock.
            if (clubCardRow != null && clubCardRow.ValidDate < HsHotelEnvironment.GetServerDatetime())
            {
                mErrorMessage = "会员卡：" + clubCardRow.ClubCardNo + "已经过期!";
                return false;
            }

            // Only stored-value cards can be attached through this path.
            if (clubCardRow == null || clubCardRow.IsSaving == false)
            {
                mErrorMessage = "会员卡：" + clubCardRow.ClubCardNo + "不是储值卡!";
                return false;
            }

            NewCheckOut currNewCheckOut = new NewCheckOut();

            Guid thisleveldiningTableId = currNewCheckOut.GetBillIdByDiningTableNo(mTableNo);
            // The card checks finish before the bill is loaded, so a rejected card never touches
            // the bill.
            currNewCheckOut.IniMealBusiness();
            Obneza.HsHotelDAL.MealDAL.MealReportsDataSet.V_BillsDataTable dataBillsT = new V_BillsTableAdapter().GetDataByBillId(thisleveldiningTableId);

            if (dataBillsT == null || dataBillsT.Rows.Count < 1)
            {
                mErrorMessage = "台位已结账";
                return false;
            }
            int? checkDiningLock = new DiningLockTableAdapter().CheckCanPay(dataBillsT[0].DiningTableNo);
            if (checkDiningLock != null && checkDiningLock > 0 && checkDiningLock != null)
            {
                mErrorMessage = "台位正在被收银员操作";
                return false;
            }

            currNewCheckOut.IniPayInfo(dataBillsT[0].DiningTableId, null);
            // Only a bill still in the Normal discount category is switched to card discount with
            // this card; a bill already discounted another way keeps its category.
            if (currNewCheckOut.DiscountCategory == EnumDiscountCategory.Normal)
            {
                currNewCheckOut.BillRow.DiscountCategory = (byte)EnumDiscountCategory.Card;
                currNewCheckOut.ClubCardRow = clubCardRow;
                currNewCheckOut.SetNewDiscount();
            }
            // ReSetCheckOutPro recalculates and SavePayInfo stores the result before the amounts
            // below are read.
            currNewCheckOut.PdaUseClubCard = true;
            currNewCheckOut.ReSetCheckOutPro();
            currNewCheckOut.SavePayInfo();

            //结账金额     
            backCaculate = currNewCheckOut.BillRow.VolumeOfConsumption;
            payAmount = currNewCheckOut.PayAmount;
            // The reductions shown are discount plus oddment plus derate.
            CalculateValue = currNewCheckOut.DiscountValue + currNewCheckOut.Oddment+ currNewCheckOut.DerateValue;

            // Reply layout: a leading "0" line, then table number (8), consumption (9), reductions
            // (9) and amount due (9), then card number (20), balance (9), card type name (10) and
            // customer name (20), widths given in AddSpace units.
            mErrorMessage = "0" + "\r\n" + CommonMethod.AddSpace(8, mTableNo)
                                   + CommonMethod.AddSpace(9, backCaculate.ToString("0.00"))
                                   + CommonMethod.AddSpace(9, CalculateValue.ToString("0.00"))
                                   + CommonMethod.AddSpace(9, payAmount.ToString("0.00")) + "\r\n"
                                   + CommonMethod.AddSpace(20, clubCardRow.ClubCardNo)
                                   + CommonMethod.AddSpace(9, clubCardRow.Balance.ToString("0.00"))
                                   + CommonMethod.AddSpace(10, clubCardRow.ClubCardTypeName)
                                   + CommonMethod.AddSpace(20, clubCardRow.CustomerName);
            return true;
        }
        #endregion

        #region 新版划菜

        /// <summary>
        /// 新版划菜
        /// </summary>
        /// <param name="mPDAno">pda编号</param>
        /// <param name="mTableNo">台号</param>
        /// <param name="mFoodNo">菜例编号</param>
        /// <param name="mErrorMessage">错误信息</param>
        public static bool KitchenCompleteFood(string mPDAno, string mTableNo, string mFoodNo, out string mErrorMessage)
        {
            // Marks one serving of a dish as completed in the kitchen for a table's bill. Among
            // the bill's ordered rows with the given food number, the first one without a
            // completion record on the bill's first arranged table is marked, so repeated calls
            // mark the next row each time.
            mErrorMessage = string.Empty;
            string foodName = string.Empty;
            NewMealBusinessDataSet.Meal_ArrangedTablesDataTable arrTable = new NewMealBusinessDataSet.Meal_ArrangedTablesDataTable();
            NewMealBusinessDataSet.OrderFoodsDataTable orderFoodTable = new NewMealBusinessDataSet.OrderFoodsDataTable();
            MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable KitchenFoodTable = new MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable();
            MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable kitchenTable = new MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable();
            MealKitchenDataSet.Meal_KitchenCompleteFoodsRow kitchenRow = null;
            NewMealBusinessDataSet.OrderFoodsRow orderFoodRow = null;


            KitchenFoods kitchenFood = new KitchenFoods();
            NewMealBusiness mealBusiness = new NewMealBusiness();

            NewCheckOut currNewCheckOut = new NewCheckOut();

            try
            {
                EmployeeDataSet.EmployeesRow OperRow = new TerminalEmployee().GetEmployeeByPdaNo(mPDAno);
                if (OperRow == null)
                {
                    mErrorMessage = "当前操作员不存在，请重新登录\r\n";
                    return false;
                }
                // The bill is found by table number, so the arranged tables and order rows below
                // belong to that table's current bill.
                Guid billId = currNewCheckOut.GetBillIdByDiningTableNo(mTableNo);
                //获取该账单的台位和菜例列表

                arrTable = mealBusiness.GetArrangedTable(billId);

                // Order rows are read for the whole bill, across its arranged tables.
                orderFoodTable = mealBusiness.GetOrderFoods(billId);

                // Matching is on the exact stored FoodNo, with quotes doubled for the filter.
                DataRow[] rows = orderFoodTable.Select("FoodNo ='" + mFoodNo.Replace("'", "''") + "'");
                if(rows.Length>0)
                {
                    // Completion records are read for arrTable[0] only, the first arranged table
                    // returned for the bill.
                    KitchenFoodTable = kitchenFood.GetKitchenCompleteFoodsByArrId(arrTable[0].Id);
                    for (int i = 0; i < rows.Length; i++)
                    {
                        orderFoodRow = (NewMealBusinessDataSet.OrderFoodsRow)rows[i];
                        // A row counts as done when a completion record exists for its order-row
                        // id.
                        kitchenRow = KitchenFoodTable.FindByOrderFoodId(orderFoodRow.Id);
                        if (kitchenRow == null)
                        {
                            foodName = orderFoodRow.FoodName;
                            break;
                        }
                    }

                    // foodName is set only when an unmarked row was found, and orderFoodRow then
                    // still points at that row because the loop broke on it.
                    if (!string.IsNullOrEmpty(foodName))
                    {
                        // The new completion record uses server time and the terminal's operator,
                        // and belongs to the first arranged table.
                        kitchenRow = kitchenTable.NewMeal_KitchenCompleteFoodsRow();
                        kitchenRow.OrderFoodId = orderFoodRow.Id;
                        kitchenRow.ArrangedTableId = arrTable[0].Id;
                        kitchenRow.CompleteTime = HsHotelEnvironment.GetServerDatetime();
                        kitchenRow.IsComplete = true;
                        kitchenRow.Operator = OperRow.Id;
                        kitchenTable.AddMeal_KitchenCompleteFoodsRow(kitchenRow);
                    }
                }

                // Saving happens only when a record was added; the completed dish's name goes back
                // in mErrorMessage.
                if (kitchenTable.Rows.Count > 0)
                {
                    kitchenFood.SaveKitchenCompleteFood(kitchenTable);
                    mErrorMessage = foodName + " 划菜成功！";
                    return true;
                }

                // No unmarked row: a number shorter than 5 characters gets the hint to mark the
                // dishes under the suit, and others a plain failure naming the number.
                if (string.IsNullOrEmpty(foodName))
                {
                    if(mFoodNo.Length < 5)
                    {
                        mErrorMessage = "请对套餐下的菜例进行划菜！";
                    }
                    else
                    {
                        mErrorMessage = "菜例编号为:" + mFoodNo + " 的菜例，划菜失败！";
                    }
                        
                }
                else
                {
                    mErrorMessage = foodName + " 划菜失败！";
                }
                return false;
            }
            catch (Exception exp)
            {
                 mErrorMessage = "划菜失败:" + exp.Message;
                return false;
            }
        }

        #endregion

        #region 获取台位划菜信息

        /// <summary>
        /// 获取台位划菜信息
        /// </summary>
        /// <param name="arrDT">开台记录表</param>
        /// <returns>MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable</returns>
        public static MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable GetKitchenCompleteFoods(Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_ArrangedTablesDataTable arrDT)
        {
            // Collects the completion records of several arranged tables into one table by
            // importing each row. An empty input gives an empty table; any exception while reading
            // gives null, discarding rows already collected.
            Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable dt = new Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable();
            Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable tmpDT = new Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable();
            KitchenFoods kitchenFood = new KitchenFoods();


            //获取多个台位的划菜信息
            if (arrDT.Rows.Count > 0)
            {
                try
                {
                    foreach (Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_ArrangedTablesRow arr in arrDT.Rows)
                    {
                        // Each arranged table is read separately, and its rows are copied with
                        // ImportRow into the combined table.
                        tmpDT = kitchenFood.GetKitchenCompleteFoodsByArrId(arr.Id);
                        if (tmpDT.Rows.Count > 0)
                        {
                            foreach (MealKitchenDataSet.Meal_KitchenCompleteFoodsRow dr in tmpDT.Rows)
                            {
                                dt.ImportRow(dr);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
            return dt;
        }
        #endregion

        #region 私有方法

        /// <summary>
        /// 根据付款方式获得编码
        /// </summary>
        private static int GetPaymentMethodId(string mPayMentMethodName)
        {
            // Resolves a payment method name to its id through the static cache, loading the cache
            // on the first call that finds it empty. If several rows share the name the last one
            // wins; an unknown name returns 0.
            int intPayMethodId = 0;
            Obneza.Common.PaymentMethod mPaymentMethod = new Obneza.Common.PaymentMethod();

            // The cache is loaded once and never refreshed here, so methods added later are not
            // seen until the process restarts.
            if (mPaymentMethodsDT.Rows.Count <= 0)
            {
                mPaymentMethodsDT = mPaymentMethod.GetPaymentMethods();
            }

            // The loop does not stop at a match, which is why the last matching row decides the
            // id.
            for (int i = 0; i < mPaymentMethodsDT.Rows.Count; i++)
            {
                if (mPayMentMethodName == mPaymentMethodsDT[i].PaymentMethodName)
                {
                    intPayMethodId = mPaymentMethodsDT[i].Id;
                }
            }
            return intPayMethodId;
        }

        /// <summary>
        /// Fills a new row of dt without adding it; the caller adds it to the table.
        /// </summary>
        private static Meal_LKLSavingLogsRow CreateNewLKLSavingLogsRow(
            Meal_LKLSavingLogsDataTable dt, Guid mBillId, string mPaymentMethodName, decimal mPayAmount, decimal mDiscountValue, string mPaymentAccount,
            string mPaymentOrder, Guid mOperatorId
            )
        {
            Meal_LKLSavingLogsRow row = null;

            row = dt.NewMeal_LKLSavingLogsRow();

            row.Id = Guid.NewGuid();
            row.BillId = mBillId;
            row.PaymentMethodName = mPaymentMethodName;
            row.PayAmount = mPayAmount;
            row.PaymentAccount = mPaymentAccount;
            row.PaymentOrder = mPaymentOrder;
            row.OperatorId = mOperatorId;
            // The timestamp is this machine's clock (DateTime.Now), not the server time used for
            // the receipt.
            row.OccurDateTime = System.DateTime.Now;
            row.DiscountValue = mDiscountValue;

            return row;
        }

        /// <summary>
        /// 折扣操作
        /// </summary>
        /// <param name="mealbusiness">台位操作集合</param>
        /// <param name="mNewCheckOut">结账对象</param>
        /// <param name="mOrdererRow">点菜员行</param>
        /// <param name="mDiscount">折扣数</param>
        /// <param name="errorMessage">错误信息</param>
        private static bool DisCount(MealBusiness mealbusiness, NewCheckOut mNewCheckOut, EmployeeDataSet.EmployeesRow mOrdererRow, int mDiscount, out string errorMessage)
        {
            // Builds per-food-type discount rows on the bill for the requested percentage, then
            // recalculates. Operators other than "001" need the DicountUnconstrained action and an
            // assigned discount scheme, whose lowest type discount is the floor. Employee "001"
            // takes the food types of the first scheme and applies the requested value to each.
            // Success requires a positive DiscountValue after recalculation.
            errorMessage = string.Empty;
            string strApprovalName = string.Empty;
            bool IsOldDataInterface;

            FoodDataSet.FoodDiscountSettingDataTable foodDisconutSettingTable = new FoodDataSet.FoodDiscountSettingDataTable();
            FoodDataSet.FoodDiscountsRow discountRow;

            bool ifIsUsedByOperator = false;
            FoodDiscount currFoodDiscount = new FoodDiscount();

            try
            {
                Obneza.Empowerment.Empower mEmpower = new Obneza.Empowerment.Empower();
                string operatorNo = mOrdererRow.EmployeeNo;

                // The "001" employee skips both the action check and the floor.
                if (operatorNo != "001")
                {
                    Obneza.HsHotelDAL.EmpowermentDataSet.ActionsDataTable OperAction = mEmpower.GetActions(operatorNo);
                    DataRow[] _DR = OperAction.Select("ControlName = '" + PDABaseOperation.DiSCOUNTUNCONSTRAINED + "'");
                    if (_DR.Length == 0)
                    {
                        errorMessage = "操作员没有自由打折权限，不能进行打折操作。";
                        return false;
                    }
                    // Returns the operator's discount scheme plus the IsOldDataInterface and
                    // ifIsUsedByOperator flags; a null scheme or null settings mean no
                    // free-discount right.
                    discountRow = currFoodDiscount.GetAFoodDiscount(mOrdererRow.Id, out IsOldDataInterface, out ifIsUsedByOperator);

                    if (discountRow != null)
                    {
                        foodDisconutSettingTable = discountRow.FoodDiscountSetting;

                        if (foodDisconutSettingTable != null)
                        {
                            // iMinDiscount starts at 100 and ends as the lowest discount among the
                            // scheme's food types.
                            int iMinDiscount = 100;
                            // The bill's food-discount table is cleared and rebuilt before the
                            // floor check, so a rejected request still leaves it rebuilt.
                            mNewCheckOut.MealFoodDiscontDT.Clear();

                            for (int i = 0; i < foodDisconutSettingTable.Rows.Count; i++)
                            {
                                if (foodDisconutSettingTable[i].Discount < iMinDiscount)
                                {
                                    iMinDiscount = foodDisconutSettingTable[i].Discount;
                                }
                                Meal_FoodDiscountSettingRow tempRow = mNewCheckOut.MealFoodDiscontDT.NewMeal_FoodDiscountSettingRow();
                                tempRow.Id = Guid.NewGuid();
                                tempRow.BillId = mNewCheckOut.BillRow.Id;
                                tempRow.FoodTypeId = foodDisconutSettingTable[i].FoodTypeId;

                                // With ifIsUsedByOperator set, a type whose scheme value is above
                                // the request keeps its scheme value; otherwise the request
                                // applies. Example: scheme values 90 and 80 with request 85 give
                                // floor 80, so it passes; the 90 type keeps 90 and the 80 type
                                // gets 85.
                                if (foodDisconutSettingTable[i].Discount > mDiscount && ifIsUsedByOperator)
                                {
                                    strApprovalName = discountRow.FoodDiscountName;
                                    tempRow.Discount = foodDisconutSettingTable[i].Discount;
                                }
                                else
                                {
                                    tempRow.Discount = mDiscount;
                                    strApprovalName = string.Empty;
                                }
                                mNewCheckOut.MealFoodDiscontDT.AddMeal_FoodDiscountSettingRow(tempRow);
                            }
                            // Continuing the example, a request of 70 fails because the floor 80
                            // is above it.
                            if (iMinDiscount > mDiscount)
                            {
                                errorMessage = "操作员权限不足，折扣不能低于：" + iMinDiscount + "折。";
                                return false;
                            }
                        }
                        else
                        {
                            errorMessage = "操作员没有自由打折权限，不能进行打折操作。";
                            return false;
                        }
                    }
                    else
                    {
                        errorMessage = "操作员没有自由打折权限，不能进行打折操作。";
                        return false;
                    }
                }
                else
                {
                    strApprovalName = string.Empty;
                    //取第一个折扣方案的菜类设置
                    FoodDataSet.FoodDiscountsDataTable tempFoodDiscountDT = currFoodDiscount.GetFoodDiscount();
                    // The first scheme from GetFoodDiscount is used only for its food types; its
                    // values are ignored.
                    if (tempFoodDiscountDT.Rows.Count > 0)
                    {
                        // The scheme is read again by id to get its FoodDiscountSetting child
                        // rows.
                        discountRow = currFoodDiscount.GetAFoodDiscount(tempFoodDiscountDT[0].Id);

                        foodDisconutSettingTable = discountRow.FoodDiscountSetting;

                        if (foodDisconutSettingTable != null)
                        {
                            mNewCheckOut.MealFoodDiscontDT.Clear();

                            for (int i = 0; i < foodDisconutSettingTable.Rows.Count; i++)
                            {
                                Meal_FoodDiscountSettingRow tempRow = mNewCheckOut.MealFoodDiscontDT.NewMeal_FoodDiscountSettingRow();
                                tempRow.Id = Guid.NewGuid();
                                tempRow.BillId = mNewCheckOut.BillRow.Id;
                                tempRow.FoodTypeId = foodDisconutSettingTable[i].FoodTypeId;
                                // Every food type gets exactly the requested value, with no floor.
                                tempRow.Discount = mDiscount;
                                mNewCheckOut.MealFoodDiscontDT.AddMeal_FoodDiscountSettingRow(tempRow);
                            }
                        }
                        else
                        {
                            errorMessage = "操作员没有自由打折权限，不能进行打折操作。";
                            return false;
                        }
                    }
                    else
                    {
                        errorMessage = "操作员没有自由打折权限，不能进行打折操作。";
                        return false;
                    }
                }
            }
            catch (Exception exp)
            {
                errorMessage = "查看是否有打折权限时出错。" + exp.Message;
                return false;
            }
            // The bill is switched to Unconstrained with this operator as approver, then
            // ReSetCheckOutPro recalculates.
            mNewCheckOut.PdaUseClubCard = true;
            mNewCheckOut.BillRow.DiscountCategory = (byte)EnumDiscountCategory.Unconstrained;
            mNewCheckOut.BillRow.DiscountApproverId = mOrdererRow.Id;
            mNewCheckOut.DiscountCategory = EnumDiscountCategory.Unconstrained;
            mNewCheckOut.DiscountApprover = mOrdererRow;
            // Recalculation must run before DiscountValue is tested below, since that value comes
            // from it.
            mNewCheckOut.ReSetCheckOutPro();

            //调整付款列表的会员卡付款
            mNewCheckOut.adjustPaymentList();
            
            // EnableDiscount and SavePayInfo run only when an approver is set and the recalculated
            // discount is above zero.
            if (!mNewCheckOut.BillRow.IsDiscountApproverIdNull() && mNewCheckOut.DiscountValue > 0)
            {
                mealbusiness.EnableDiscount(mNewCheckOut.DiscountApprover.Id, mNewCheckOut.DiscountValue);
                mNewCheckOut.SavePayInfo();
                errorMessage = "折扣金额：" + RemovePoint(mNewCheckOut.DiscountValue);
                return true;
            }

            // A request yielding no reduction also ends here, with the no-permission text.
            errorMessage = "操作员没有自由打折权限，不能进行打折操作。";
            return false;
        }

        /// <summary>
        /// 优惠操作
        /// </summary>
        /// <param name="mealbusiness">台位操作集合</param>
        /// <param name="mNewCheckOut">结账对象</param>
        /// <param name="mOrdererRow">点菜员行</param>
        /// <param name="mDerate">优惠数</param>
        /// <param name="mDerateReason">优惠原因</param>
        /// <param name="errorMessage">错误信息</param>
        private static bool Derate(MealBusiness mealbusiness, NewCheckOut mNewCheckOut, EmployeeDataSet.EmployeesRow mOrdererRow, decimal mDerate, int mDerateReason, out string errorMessage)
        {
            // Applies a fixed reduction. A derate reason id of 0 is refused. The operator needs
            // the Derate action; for anyone but "001" its Comment holds the per-bill limit, where
            // empty or 0 means no limit. MealBusiness.EnableDerate runs first, then the bill row
            // and NewCheckOut.Derate record the amount, and SavePayInfo stores it.
            errorMessage = string.Empty;

            if (mOrdererRow == null)
            {
                errorMessage = "当前操作员不存在，请重新登录\r\n";
                return false;
            }
            //优惠原因检查
            if (mDerateReason == 0)
            {
                errorMessage = "未设置优惠原因，无法进行优惠。请到无线侦听设置中，选择优惠原因\r\n";
                return false;
            }
            // The action is looked up by employee id and the EnumEmpowerment.Derate name; a null
            // row means no right at all, including for "001".
            ActionsRow actionRow = new Obneza.Empowerment.Empower().GetActionsByEmployeeId(mOrdererRow.Id, EnumEmpowerment.Derate.ToString());

            if (actionRow != null)
            {
                decimal iAllowedDerateQuota = 0;
                // "001" needs the action row but skips the limit check.
                if (mOrdererRow.EmployeeNo != "001")
                {
                    if (actionRow.IsCommentNull() || string.IsNullOrEmpty(actionRow.Comment))
                    {
                        iAllowedDerateQuota = 0;
                    }
                    else
                    {
                        // A non-numeric Comment throws here, outside the local try, and surfaces
                        // in UnconstraineDisCount's catch.
                        iAllowedDerateQuota = Convert.ToDecimal(actionRow.Comment);
                    }
                    // Example: a limit of 50 allows 50 and refuses 60; a limit of 0 allows any
                    // amount.
                    if (iAllowedDerateQuota != 0 && iAllowedDerateQuota < mDerate)
                    {
                        errorMessage = string.Format("超过每单优惠限额不能优惠\r\n批准人“{0}”的优惠限额是：{1}", mOrdererRow.EmployeeName, iAllowedDerateQuota.ToString("0.00"));
                        return false;
                    }
                }
            }
            else
            {
                errorMessage = "操作员没有优惠权限，不允许优惠。";
                return false;
            }
            try
            {
                // If EnableDerate throws, the bill row has not yet been touched.
                mealbusiness.EnableDerate(mOrdererRow.Id, mDerate);
            }
            catch (Exception exp)
            {
                errorMessage = exp.Message;
                return false;
            }

            mNewCheckOut.PdaUseClubCard = true;
            // The amount, approver and reason are written on the bill row before
            // NewCheckOut.Derate recalculates.
            mNewCheckOut.BillRow.DerateApproverId = mOrdererRow.Id;
            mNewCheckOut.BillRow.DerateValue = mDerate;
            mNewCheckOut.BillRow.DerationId = mDerateReason;
            // SavePayInfo stores the result, and the message below reads DerateValue back from the
            // checkout object.
            mNewCheckOut.Derate(mDerate, mOrdererRow.Id, mDerateReason);
            mNewCheckOut.SavePayInfo();

            errorMessage = "\r\n优惠金额：" + RemovePoint(mNewCheckOut.DerateValue);
            return true;
        }

        #endregion
        #endregion

        #region 成员变量
        /// <summary>
        /// 结账方式
        /// </summary>
        private static Obneza.HsHotelDAL.HotelBaseInfoDataSet.PaymentMethodsDataTable mPaymentMethodsDT = new Obneza.HsHotelDAL.HotelBaseInfoDataSet.PaymentMethodsDataTable();
        #endregion

    }
}
