/*
 * Runs the business side of dining tables: status lookups, clearing a table, moving a party to
 * another table, merging and splitting tables, linking tables into groups, copying a bill to other
 * tables, reversing a settled bill, and per-approver monthly caps on derates, discounts and gratis
 * foods. Most methods pass straight through to two data-access objects that each instance creates,
 * one used through IMealBusiness and one through ICombineTables. The state-changing operations
 * share one order of steps. They re-read the live table rows, check their status and throw an
 * Exception with a user-facing message on any violation, take a DiningLock on each affected table
 * number, and call the data layer. Only when that call succeeds do they notify the kitchen or
 * print a slip. Approval caps come from the approver's empowerment action Comment and are compared
 * with month-to-date totals from report table adapters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;
using Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters;
using Obneza.Empowerment;
using Obneza.HsHotelDAL.CRMDAL;
using Obneza.Common;
using Obneza.CRM;
using ActionsRow = Obneza.HsHotelDAL.EmpowermentDataSet.ActionsRow;
using EmployeesRow = Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow;
using EmployeesDataTable = Obneza.HsHotelDAL.EmployeeDataSet.EmployeesDataTable;
using DS4LocalReportTableAdapters = Obneza.HsHotelDAL.MealDAL.DS4LocalReportTableAdapters;
using NewMealBusinessDataSetTableAdapters = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters;
using WeiShengHuoDataSetTableAdapters = Obneza.HsHotelDAL.MealDAL.WeiShengHuoDataSetTableAdapters;

namespace Obneza.Meal
{
  /// <summary>
  /// Apart from the data-access fields, an instance holds only the last DiningLock it created, so
  /// callers create instances freely; ChangeTable itself builds a second instance for one lookup.
  /// </summary>
  public class MealBusiness
  {
    /// <summary>
    /// Holds the lock from the most recent locking call on this instance. Every locking path
    /// assigns a new DiningLock built from a table number before calling IsEnable, so when a loop
    /// locks several tables, only the last one stays referenced here.
    /// </summary>
    DiningLock diningLock;

    #region 台位状态

    public MealBusinessDataSet.Meal_ArrangedTablesDataTable GetMeal_ArrangedTables(EnumDiningTableStatus tStatus)
    {
      return dbMealBusiness.GetMeal_ArrangedTables(tStatus);
    }

    
    public MealBusinessDataSet.Meal_ArrangedTablesRow GetAMeal_ArrangedTable(Guid tableId)
    {
      return dbMealBusiness.GetAMeal_ArrangedTable(tableId);
    }

    /// <summary>
    /// 获取台位单个数据
    /// </summary>
    /// <param name="tableId">台位Id</param>
    /// <param name="mstatus">台位状态</param>
    /// <returns>台位DataRow</returns>
    public MealBusinessDataSet.Meal_ArrangedTablesRow GetAMeal_ArrangedTable(Guid tableId, EnumDiningTableStatus mstatus, DateTime businessDate, int businessHourId)
    {
      // Narrows the lookup to one table in a given status, business date and business hour; the
      // single-argument overload takes only the table id.
      return dbMealBusiness.GetAMeal_ArrangedTable(tableId,mstatus,businessDate,businessHourId);
    }

    /// <summary>
    /// 在业务时段里查找台位安排数据
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
    public MealBusinessDataSet.Meal_ArrangedTablesRow GetAMealArrangedTable(Guid Id)
    {
      return dbMealBusiness.GetAMealArrangedTable(Id);
    }

    public void ModifyArrangedTablesRow(MealBusinessDataSet.Meal_ArrangedTablesRow row)
    {
      dbMealBusiness.ModifyArrangedTablesRow(row);
    }

    #region 结账，清台
    /// <summary>
    /// 清台
    /// </summary>
    /// <param name="TableId"></param>
    /// <returns></returns>
    public bool ClearATable(Guid TableId)
    {
      #region 对数据进行短暂锁定
      DiningTable diningTable = new DiningTable();
      MealBusinessDataSet.V_DiningTablesRow diningTab = diningTable.GetAV_DiningTable(TableId);
      diningLock = new DiningLock(diningTab.DiningTableNo);
      DiningLock errorCode;
      // When IsEnable returns false, the text of its out value becomes the exception message and
      // the table is left untouched. On success the data layer clears the table by id, and this
      // method makes no further status check.
      if (!diningLock.IsEnable(false,out errorCode))
      {
        throw new Exception(errorCode.ToString());
      }
      #endregion
      return dbMealBusiness.ClearATable(TableId);
    }

    /// <summary>
    /// 清台
    /// </summary>
    /// <param name="TableId"></param>
    /// <returns></returns>
    public bool ClearATable(Guid TableId,EnumDiningTableStatus OriginStatus)
    {
      // A Settle table goes through the single-argument overload, which locks and clears without
      // looking at status. A Dining table is re-read and cleared only if it is still Dining. Any
      // other original status throws.
      if (OriginStatus == EnumDiningTableStatus.Settle)
      {
        return this.ClearATable(TableId);
      }
      else if (OriginStatus == EnumDiningTableStatus.Dining)
      {
        #region 对数据进行短暂锁定
        DiningTable diningTable = new DiningTable();
        MealBusinessDataSet.V_DiningTablesRow diningTab = diningTable.GetAV_DiningTable(TableId);
        // If the table has left Dining since the caller saw it, nothing is cleared and no lock is
        // taken, yet the method still returns true below.
        if (diningTab.TableStatus == (int)EnumDiningTableStatus.Dining)
        {
          diningLock = new DiningLock(diningTab.DiningTableNo);
          DiningLock errorCode;
          if (!diningLock.IsEnable(false, out errorCode))
          {
            throw new Exception(errorCode.ToString());
          }
          // The result of the data-layer call is not kept; on this branch the method reports true
          // whenever no exception was raised.
          dbMealBusiness.ClearATable(TableId, OriginStatus);
        }
        #endregion
      }
      else
      {
        throw new Exception("该台位状态不能清台");
      }
      return true;
    }


    #endregion

    /// <summary>
    /// 转台
    /// </summary>
    /// <param name="oldTableId"></param>
    /// <param name="newTableId"></param>
    /// <returns></returns>
    public bool ChangeTable(Guid oldTableId,Guid newTableId)
    {
      // Both tables are read from the live view before any check, so validation uses current
      // status rather than the rows the caller holds.
      DiningTable diningTable = new DiningTable();
      MealBusinessDataSet.V_DiningTablesRow diningTab = diningTable.GetAV_DiningTable(oldTableId);
      MealBusinessDataSet.V_DiningTablesRow otherDiningTab = diningTable.GetAV_DiningTable(newTableId);
      
      #region 检查台位状态是否正常
      //检查原台位状态是否正常
      if (diningTab == null)
        throw new Exception("未找到原台位！");

      if (otherDiningTab == null)
        throw new Exception("未找到目标台位！");

      // Rejects the move when the source table's dining area is not among the areas of the current
      // cashier counter, which limits each counter to its own areas.
      if (MealEnvironment.atCashierCounter.DiningAreas.FindById(diningTab.DiningAreaId) == null)
      {
        throw new Exception("该收银台无权操作" + diningTab.DiningTableNo + "台位！");
      }

      // The source must be Dining and the target Free. For example, moving a Settle table, or
      // moving onto a Dining one, throws before any lock is taken.
      if ((int)EnumDiningTableStatus.Dining != diningTab.TableStatus)
      {
        throw new Exception(diningTab.DiningTableNo + "台位处于非就餐状态，无法转出！");  
      }

      if (!otherDiningTab.TableStatus.Equals((int)EnumDiningTableStatus.Free))
      {
        throw new Exception(string.Format("目标台位“{0}”不是空闲状态，不能转台。", otherDiningTab.DiningTableNo));
      }
      
      //检查目标台位状态是否正常
      otherDiningTab = diningTable.GetAV_DiningTable(newTableId);
      // The target is read a second time and rejected if it is now Settle or Dining, which covers
      // a change between the first read and this point. A row that has disappeared in between
      // throws the not-found message.
      if (!(otherDiningTab == null))
      {
        switch (otherDiningTab.TableStatus)
        {
          case (int)EnumDiningTableStatus.Settle:
            throw new Exception(otherDiningTab.DiningTableNo + "台位处于就餐或结账未走状态，无法转台！");
          case (int)EnumDiningTableStatus.Dining:
            throw new Exception(otherDiningTab.DiningTableNo + "台位处于就餐或结账未走状态，无法转台！");
        }
      }
      else
      {
        throw new Exception("未找到转到台位！");
      }
      #endregion

       // The source's arranged-table row is fetched before the data-layer move, so the notice and
       // slip use the arrangement as it was on the source table. A null result skips both.
       MealBusinessDataSet.Meal_ArrangedTablesRow ConsignmentArrangedTablesRow = new MealBusiness().GetAMeal_ArrangedTable(oldTableId);//原台位的记单台位的菜品信息

      #region 对原台位进行短暂锁定
      // Only the source table is locked here; the target was checked for Free status above.
      diningLock = new DiningLock(diningTab.DiningTableNo);
      DiningLock errorCode;
      if (!diningLock.IsEnable(false, out errorCode))
      {
        throw new Exception(errorCode.ToString());
      }
      #endregion

      #region 转台之前，先打印划菜单
      string oldTableNo = diningTab.DiningTableNo;
      // Performs the move itself. Everything after this line is a side effect, and the method
      // returns this call's result.
      bool IsSuccess = dbMealBusiness.ChangeTable(oldTableId, newTableId);
      IList<Guid> FoodIds = new List<Guid>();

      //原台位包含记单台位菜品,且无桌划菜模式或出菜联动票模式[无桌]
      if (IsSuccess && ConsignmentArrangedTablesRow != null && oldTableNo.Length>0 && oldTableNo.Substring(0, 1).ToLower()!= "f")
      {
        #region 发出后厨划菜通知
        // Reached only when the move succeeded, an arrangement existed, and the source table
        // number is non-empty and does not start with 'f' or 'F'. The same condition gates the
        // printed slip below.
        FoodPrintNotice printNotice = new FoodPrintNotice();
        printNotice.PrintCause = EnumPrintCause.ChangedTable;
        // The source table is read again after the move, to take its table number and dining area
        // for the notice.
        MealBusinessDataSet.V_DiningTablesRow row = new DiningTable().GetAV_DiningTable(oldTableId);
        printNotice.OldDiningTableNo = row.DiningTableNo;
        printNotice.IsTransferred = false;//原台位记单
        printNotice.ArrangeTableId = ConsignmentArrangedTablesRow.Id;// 原台位记单的ID
        printNotice.CurDiningTableId = newTableId;//转入菜位
        MealBusinessDataSet.Meal_CaptainsOrdersDataTable originCaptainsDT = new CaptainsOrder().GetMeal_CaptainsOrders(ConsignmentArrangedTablesRow.Id);//原台位记单所有下单ID 
        // The foods of the source's dining area are loaded once, so each ordered item can be
        // checked for IsNeedSubmit without a query per item.
        MealBusinessDataSet.V_Foods4OrderDataTable thatFoods = new Food().GetFoods4Order(row.DiningAreaId);//原台位营业营业信息[营业区域]
        foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow captainsOrder in originCaptainsDT)
        {
          foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFood in captainsOrder.OrderFoods)
          {
            //菜品没有退菜[正餐菜品已提交后厨操作(Meal_OrderFoods.IsSubmitted==true)均属于转台范围]
            if (orderFood.IsSubmitted&&!orderFood.IsReturnSale)
            {
              // Only submitted, non-returned items reach this point. Of these, only items whose
              // food is in the area list and needs kitchen submission are added to the notice's
              // Ids, but every such item's FoodId goes into the distinct list used by the slip.
              MealBusinessDataSet.V_Foods4OrderRow f = thatFoods.FindById(orderFood.FoodId);
                //如果需要提交后厨
              if (f != null && f.IsNeedSubmit)
              {
               
                  printNotice.Ids.Add(orderFood.Id);//原台位记账菜品下单ID Meal_OrderFoods.Id
               
              }

              // Removes duplicates by linear scan while keeping first-appearance order; ordered
              // foods A, B, A give FoodIds [A, B].
              bool isNotNeed = true;
              //取出不重复的菜品
              foreach (Guid foodId in FoodIds)
              {
                if (foodId == orderFood.FoodId)
                {
                  isNotNeed = false;
                  break;
                }
              }
              if (isNotNeed)
              {
                FoodIds.Add(orderFood.FoodId);
              }
              
            }
          }
        }
        // Sent once, after all orders have been scanned, even when no item ids were collected.
        printNotice.sendMsg();
        #endregion
      }
      #endregion

      #region 打印转台通知单
      // 打印转台通知单
      PrintConsumBills printBills = new PrintConsumBills();
      string memo = string.Empty;
      // The memo holds the source and target numbers, each followed by its name in parentheses,
      // joined by the literal text. It uses the second read of the target row.
      memo = diningTab.DiningTableNo + "(" + diningTab.DiningTableName + ")转台到" + otherDiningTab.DiningTableNo + "(" + otherDiningTab.DiningTableName + ")";
      
      if (IsSuccess && ConsignmentArrangedTablesRow != null && oldTableNo.Length > 0 && oldTableNo.Substring(0, 1).ToLower() != "f"){
        // On a PDA the operator comes from MealEnvironment, otherwise from HsHotelEnvironment. The
        // bill id and the distinct FoodIds gathered above are printed together with the memo.
        if (MealEnvironment.IsPDA)
        {
          printBills.CreateAAdviceNoteBill(oldTableId, memo, "转台",
            MealEnvironment.CurrentOperator.Id,
            MealEnvironment.CurrentOperator.EmployeeName,
            ConsignmentArrangedTablesRow.BillId,FoodIds);
        }
        else
        {
          printBills.CreateAAdviceNoteBill(oldTableId, memo, "转台",
            HsHotelEnvironment.CurrentOperator.Id,
            HsHotelEnvironment.CurrentOperator.EmployeeName,
            ConsignmentArrangedTablesRow.BillId, FoodIds); 
        }
        
      }
      // A failed move returns false without throwing and produces neither a notice nor a slip.
      return IsSuccess;
      #endregion
    }

    #endregion

    #region 并台，拆台

    /// <summary>
    /// 根据台位Id获得并台台位信息
    /// </summary>
    /// <param name="tableId"></param>
    /// <returns></returns>
    public MealBusinessDataSet.Meal_ArrangedTablesDataTable GetMeal_ArrangedTables(Guid diningTableId)
    {
      // Returns the arranged rows linked to this table's merge. Callers in this class treat a
      // Count above 1 as meaning the table is already merged.
      return dbMealBusiness.GetMeal_ArrangedTables(diningTableId);
    }

    /// <summary>
    /// 并台
    /// </summary>
    /// <param name="primaryArrangedTable">原台位</param>
    /// <param name="combinedArrangedTableIds">并入台位</param>
    /// <returns></returns>
    public bool CombineTables(
      MealBusinessDataSet.Meal_ArrangedTablesRow primaryArrangedTable, 
      IList<MealBusinessDataSet.Meal_ArrangedTablesRow> combinedArrangedTableIds)
    {
      //检查数据是否已经并台
      MealBusinessDataSet.Meal_ArrangedTablesDataTable MTable = GetArrangedTablesByPrimaryArrangedTableId(primaryArrangedTable.Id);
      KitchenFoods kitchen = new KitchenFoods(); 
      DiningTable diningTable = new DiningTable();
      MealBusinessDataSet.V_DiningTablesRow diningTab = null;
      // MTable lists the arrangements already under the primary. Each incoming arrangement is
      // rejected if it already has more than one linked arrangement of its own, or if its table
      // already appears under the primary; otherwise its table is locked before the loop moves on.
      foreach (MealBusinessDataSet.Meal_ArrangedTablesRow arrangedTableId in combinedArrangedTableIds)
      {
        diningTab = diningTable.GetAV_DiningTable(arrangedTableId.DiningTableId);

        //检查单台位台位内容是否已经并台
        if (GetCombinedTablesCount(arrangedTableId.Id) > 1)
        {
          throw new Exception(string.Format("“{0}（{1}）”，台位已经并台，不能再并台！", diningTab.DiningTableNo, diningTab.DiningTableName));
        }

        // DataTable.Select with the Guid quoted inside the filter matches the DiningTableId
        // column; any hit means this table is already part of the primary's merge.
        if (MTable.Select("DiningTableId = '" + arrangedTableId.DiningTableId + "'").Length > 0)
        {
          throw new Exception(string.Format("“{0}（{1}）”，台位已经并台，不能再次并入该台！", diningTab.DiningTableNo, diningTab.DiningTableName));
        }

        //对数据进行短暂锁定
        diningLock = new DiningLock(diningTab.DiningTableNo);
        DiningLock errorCode;
        // A refused lock on any incoming table aborts the whole merge before the primary is locked
        // or any data is written.
        if (!diningLock.IsEnable(false, out errorCode))
        {
          throw new Exception(errorCode.ToString());
        }
      }

      //检查原台位状态是否可以操作
      diningTab = diningTable.GetAV_DiningTable(primaryArrangedTable.DiningTableId);
      //对数据进行短暂锁定
      diningLock = new DiningLock(diningTab.DiningTableNo);
      // The primary is locked last, after every incoming table has passed its checks.
      DiningLock errorCode2;
      if (!diningLock.IsEnable(false, out errorCode2))
      {
        throw new Exception(errorCode2.ToString());
      }

      // The data layer receives the whole list plus the current operator's id. The kitchen sync
      // below runs only if this call returns true.
      bool result = dbMealBusiness.CombineTables(primaryArrangedTable, combinedArrangedTableIds, Obneza.Common.HsHotelEnvironment.CurrentOperator.Id);

      #region 同步后厨台位联并营业
      if (result)
      {
        // The primary table's details are read once, and the kitchen is told to move each merged
        // arrangement under the primary arrangement, passing the primary's ArrangeDatetime.
        MealBusinessDataSet.V_DiningTablesRow row = new DiningTable().GetAV_DiningTable(primaryArrangedTable.DiningTableId);
        KitchenFoods kitchen1 = new KitchenFoods();
        foreach (MealBusinessDataSet.Meal_ArrangedTablesRow arrangedTableId in combinedArrangedTableIds)
        {
          kitchen1.KitchenChangeTable(primaryArrangedTable.Id, arrangedTableId.Id, row.Id, row.DiningTableNo, row.DiningTableName, primaryArrangedTable.ArrangeDatetime);
        }
      }
      #endregion

      return result;
    }

    /// <summary>
    /// 并台新版
    /// </summary>
    /// <param name="primaryDiningTable"></param>
    /// <param name="combinedDiningTableIds"></param>
    /// <returns></returns>
    public bool CombineTables(
      MealBusinessDataSet.V_DiningTablesRow primaryDiningTable,
      IList<MealBusinessDataSet.V_DiningTablesRow> combinedDiningTableIds)
    {
      // Maps view rows to their arranged rows. If the primary or any incoming table has none, the
      // method returns false before any check, lock or write.
      MealBusinessDataSet.Meal_ArrangedTablesRow primaryArrangedTable = null;
      MealBusinessDataSet.Meal_ArrangedTablesRow combinedArrangedTableId = null;
      IList<MealBusinessDataSet.Meal_ArrangedTablesRow> combinedArrangedTableIds =
        new List<MealBusinessDataSet.Meal_ArrangedTablesRow>();
      primaryArrangedTable = dbMealBusiness.GetAMeal_ArrangedTable(primaryDiningTable.Id);
      if (primaryArrangedTable == null)
        return false;
      foreach(MealBusinessDataSet.V_DiningTablesRow v_DiningTLow in combinedDiningTableIds)
      {
        combinedArrangedTableId = dbMealBusiness.GetAMeal_ArrangedTable(v_DiningTLow.Id);
        if (combinedArrangedTableId == null)
          return false;
        combinedArrangedTableIds.Add(combinedArrangedTableId);
      }
      return CombineTables(primaryArrangedTable, combinedArrangedTableIds);
    }
    
    /// <summary>
    /// Single-pair variant with stricter prechecks. Both tables must still exist and be Dining, and
    /// neither may already be linked into a table group; it then maps both to arranged rows and
    /// reuses the list overload.
    /// </summary>
    public bool CombineTables(
      MealBusinessDataSet.V_DiningTablesRow primaryDiningTable,
      MealBusinessDataSet.V_DiningTablesRow combinedDiningTableIds)
    {
      MealBusinessDataSet.Meal_ArrangedTablesRow primaryArrangedTable = null;
      MealBusinessDataSet.Meal_ArrangedTablesRow combinedArrangedTableId = null;

      DiningTable DiningTableN = new DiningTable();
      // Rows are re-read by id, so a table that was disabled or deleted after the caller loaded it
      // is reported using the number from the caller's own row.
      MealBusinessDataSet.V_DiningTablesRow row1 = DiningTableN.GetAV_DiningTable(primaryDiningTable.Id);
      MealBusinessDataSet.V_DiningTablesRow row2 = DiningTableN.GetAV_DiningTable(combinedDiningTableIds.Id);

      if (row1 == null)
        throw new Exception(string.Format("台位{0}已停用或者被删除，不能并台", primaryDiningTable.DiningTableNo));

      if(row1.TableStatus!=(int)EnumDiningTableStatus.Dining)
        throw new Exception(row1.DiningTableName + "不是就餐台位，不能并台");

      if (row2 == null)
        throw new Exception(string.Format("台位{0}已停用或者被删除，不能并台", combinedDiningTableIds.DiningTableNo));

      if(row2.TableStatus!=(int)EnumDiningTableStatus.Dining)
        throw new Exception(row2.DiningTableName + "不是就餐台位，不能并台");



      if (DiningTableN.IsCombinedDiningTable(primaryDiningTable.Id))
        throw new Exception(string.Format("“{0}（{1}）”，已经联入其它台位不能并台。", primaryDiningTable.DiningTableNo, primaryDiningTable.DiningTableName));

      if (DiningTableN.IsCombinedDiningTable(combinedDiningTableIds.Id))
        throw new Exception(string.Format("“{0}（{1}）”，已经联入其它台位不能并台。", combinedDiningTableIds.DiningTableNo, combinedDiningTableIds.DiningTableName));

      IList<MealBusinessDataSet.Meal_ArrangedTablesRow> combinedArrangedTableIds = 
        new List<MealBusinessDataSet.Meal_ArrangedTablesRow>();
      primaryArrangedTable = dbMealBusiness.GetAMeal_ArrangedTable(primaryDiningTable.Id);
      if (primaryArrangedTable == null)
        return false;
      combinedArrangedTableId = dbMealBusiness.GetAMeal_ArrangedTable(combinedDiningTableIds.Id);
      if (combinedArrangedTableId == null)
        return false;
      combinedArrangedTableIds.Add(combinedArrangedTableId);
      return CombineTables(primaryArrangedTable, combinedArrangedTableIds);
    }

    /// <summary>
    /// Locks only the primary table and asks the data layer to detach the split arrangement. On
    /// success it tells the kitchen to move that arrangement out from under the primary, using the
    /// split table's own number and name.
    /// </summary>
    public bool SplitTable(MealBusinessDataSet.Meal_ArrangedTablesRow PrimaryArrangedTable, MealBusinessDataSet.Meal_ArrangedTablesRow splitArrangedable)
    {
      //检查台位状态是否可以操作
      DiningTable diningTable = new DiningTable();
      MealBusinessDataSet.V_DiningTablesRow diningTab = diningTable.GetAV_DiningTable(PrimaryArrangedTable.DiningTableId);
      //对数据进行短暂锁定
      diningLock = new DiningLock(diningTab.DiningTableNo);
      DiningLock errorCode;
      if (!diningLock.IsEnable(false, out errorCode))
      {
        throw new Exception(errorCode.ToString());
      }
      bool result = dbMealBusiness.SplitTable(PrimaryArrangedTable, splitArrangedable, Obneza.Common.HsHotelEnvironment.CurrentOperator.Id);
      
      #region 同步后厨台位联并营业
      if (result)
      {
        // If the split table can no longer be read, this exception is raised after the data layer
        // has already reported the split as done.
        MealBusinessDataSet.V_DiningTablesRow row = diningTable.GetAV_DiningTable(splitArrangedable.DiningTableId);
        if (row != null)
        {
          KitchenFoods kitchen1 = new KitchenFoods();
          kitchen1.KitchenSplitTable(splitArrangedable.Id, PrimaryArrangedTable.Id, row.Id, row.DiningTableNo, row.DiningTableName, splitArrangedable.ArrangeDatetime);
        }
        else
        {
          throw new Exception("没有找到要拆分台位的信息");
        }
      }
      #endregion

      return result;
    }

    public bool SplitTable(MealBusinessDataSet.V_DiningTablesRow primaryDiningTable, MealBusinessDataSet.V_DiningTablesRow combinedDiningTableIds)
    {
      DataRow[] arrangedRows = null;

      // The split arrangement is found among the primary table's arranged rows by DiningTableId,
      // and the first match is used. A missing primary or no match returns false without taking
      // any lock.
      MealBusinessDataSet.Meal_ArrangedTablesRow PrimaryArrangedTable = dbMealBusiness.GetAMeal_ArrangedTable(primaryDiningTable.Id);
      MealBusinessDataSet.Meal_ArrangedTablesRow splitArrangedable = null;

      arrangedRows = dbMealBusiness.GetMeal_ArrangedTables(primaryDiningTable.Id).Select("DiningTableId = '" + combinedDiningTableIds.Id.ToString() + "'");
      if (arrangedRows != null && arrangedRows.Length > 0)
        splitArrangedable = arrangedRows[0] as MealBusinessDataSet.Meal_ArrangedTablesRow;
      if (PrimaryArrangedTable == null || splitArrangedable == null)
        return false;
      return this.SplitTable(PrimaryArrangedTable, splitArrangedable);
    }

    #endregion

    #region 台位联台

    /// <summary>
    /// 联台台位
    /// </summary>
    /// <param name="CombinedTables"></param>
    /// <returns></returns>
    public bool CombineTables(MealBusinessDataSet.CombinedTablesDataTable CombinedTables)
    {
      int op = 0;

      MealBusinessDataSet.V_DiningTablesRow diningTable = null;
      // Each row's linked table must exist, be Dining and not be merged (more than one arranged
      // row). The first failure throws and nothing is saved; rows already loaded are checked the
      // same way as newly added ones.
      foreach(MealBusinessDataSet.CombinedTablesRow combinedRow in CombinedTables)
      {
        diningTable = new DiningTable().GetAV_DiningTable(combinedRow.CombinedDiningTableId);
        if (diningTable == null)
          throw new Exception(string.Format("有台位已停用或者被删除，不能联台"));
        if (diningTable.TableStatus != (int)EnumDiningTableStatus.Dining)
          throw new Exception(diningTable.DiningTableName + "不是就餐台位，不能联台");

        if (GetMeal_ArrangedTables(combinedRow.CombinedDiningTableId).Count > 1)
          throw new Exception(diningTable.DiningTableName + "已经并台，不能联台");

        // PDA clients skip the lock; other clients lock each table in turn.
        if(!MealEnvironment.IsPDA)
        {
          #region 对数据进行短暂锁定
          diningLock = new DiningLock(diningTable.DiningTableNo);
          DiningLock errorCode;
          if (!diningLock.IsEnable(false, out errorCode))
          {
            throw new Exception(errorCode.ToString());
          }  
          #endregion
        }
      }

       // Returns true only when the update reports at least one affected row. A table adapter
       // writes only added, modified or deleted rows, so a table with no changes gives 0 and
       // therefore false.
       op= dbCombine.UpdateCombinedTables(CombinedTables);
       if (op > 0)
         return true;
       else
         return false;
    }

    /// <summary>
    /// 联台
    /// </summary>
    /// <param name="targetTableId">目标台位</param>
    /// <param name="regionTableId">区域台位</param>
    /// <returns></returns>
    public bool CombineTables(Guid targetTableId, Guid regionTableId)
    {
      // Builds the link rows that add regionTableId to the group around targetTableId, then hands
      // them to the table overload above for validation, locking and saving.
      DiningTable diningTable = new DiningTable();
      //检查目标台位是否联入其它台位
      MealBusinessDataSet.CombinedTablesDataTable CombinedTables = new MealBusinessDataSet.CombinedTablesDataTable();
      MealBusinessDataSet.CombinedTablesRow CombinedTable = null;
      // Starts from the link rows the data layer returns for the target. These rows travel with
      // the new rows into the save and are validated again there.
      CombinedTables = dbCombine.GetCombinedTables(targetTableId);
      Guid primaryDiningTableId = targetTableId;

      //转到台是否为联台
      if (diningTable.IsCombinedDiningTable(regionTableId))
      {
        // A table already linked into any group cannot be linked again.
        throw new Exception("原台位，已经联入其它台位不能联台。");
      }
      //检查目标台位是否是已经联台
      if (!(CombinedTables.Count == 0) && !diningTable.IsPrimaryDiningTable(targetTableId))
      {
        // When the target already has link rows but is not itself the primary, the new row is
        // attached to that group's primary instead. A null lookup keeps the target as the primary.
        Nullable<Guid> tableId = diningTable.GetPrimaryDiningTableId(targetTableId);
        if (tableId != null)
        {
          primaryDiningTableId = tableId.Value;
        }
      }

      // The first link creates the group: a self-row whose primary and linked table are both the
      // primary, followed by the row for the added table. For example, linking B to a standalone A
      // saves A→A and A→B, and linking C afterwards adds only A→C.
      if (CombinedTables.Count == 0)
      {
        #region 主桌台一次并目标台
        CombinedTable = CombinedTables.NewCombinedTablesRow();
        CombinedTable.Id = Guid.NewGuid();
        CombinedTable.CombinedDatetime = HsHotelEnvironment.GetServerDatetime();
        CombinedTable.PrimaryDiningTableId = primaryDiningTableId;
        CombinedTable.CombinedDiningTableId = primaryDiningTableId;
        CombinedTable.BusinessDate = HsHotelEnvironment.BusinessDate;
        CombinedTable.BusinessHourId = MealEnvironment.BusinessHour.Id;
        CombinedTable.Status = (byte)EnumDiningTableStatus.Dining;
        CombinedTables.AddCombinedTablesRow(CombinedTable);
        #endregion
      }
      CombinedTable = CombinedTables.NewCombinedTablesRow();
      CombinedTable.Id = Guid.NewGuid();
      CombinedTable.CombinedDatetime = HsHotelEnvironment.GetServerDatetime();
      CombinedTable.PrimaryDiningTableId = primaryDiningTableId;
      CombinedTable.CombinedDiningTableId = regionTableId;
      CombinedTable.BusinessDate = HsHotelEnvironment.BusinessDate;
      CombinedTable.BusinessHourId = MealEnvironment.BusinessHour.Id;
      CombinedTable.Status = (byte)EnumDiningTableStatus.Dining;
      CombinedTables.AddCombinedTablesRow(CombinedTable);

      // The boolean result is ignored; this method returns true whenever no exception was raised.
      CombineTables(CombinedTables);
      return true;
    }

    /// <summary>
    /// 拆台
    /// </summary>
    /// <param name="PrimaryDiningTableId">主台位</param>
    /// <param name="CombinedDiningTableId">一个联合台位</param>
    /// <returns></returns>
    public bool SplitTable(Guid PrimaryDiningTableId, Guid CombinedDiningTableId)
    {

      // Both tables must exist and be Dining before any link row is deleted.
      DiningTable diningTable = new DiningTable();
      MealBusinessDataSet.V_DiningTablesRow diningTab = diningTable.GetAV_DiningTable(PrimaryDiningTableId);
      if (diningTab == null)
        throw new Exception(string.Format("主台位已停用或者被删除，不能拆台"));
      if (diningTab.TableStatus != (int)EnumDiningTableStatus.Dining)
        throw new Exception(diningTab.DiningTableName + "当前不是就餐状态，不能拆台");

      diningTab = diningTable.GetAV_DiningTable(CombinedDiningTableId);
      if (diningTab == null)
        throw new Exception(string.Format("拆出台位已停用或者被删除，不能拆台"));
      if (diningTab.TableStatus != (int)EnumDiningTableStatus.Dining)
        throw new Exception(diningTab.DiningTableName + "当前不是就餐状态，不能拆台");

      int c = 0;
      MealBusinessDataSet.CombinedTablesDataTable CombinedTables = new MealBusinessDataSet.CombinedTablesDataTable();
      // The link rows are read before deleting, so Count includes the pair being removed.
      CombinedTables = GetCombinedTables(PrimaryDiningTableId);
      c = dbCombine.DeleteACombinedTable(PrimaryDiningTableId, CombinedDiningTableId);
      // Exactly two rows means the group held only the self-row plus this pair, so the self-row is
      // removed as well. For example, splitting B from {A→A, A→B} deletes both rows, while
      // splitting B from {A→A, A→B, A→C} leaves A→A and A→C.
      if (CombinedTables.Count == 2)
        c = dbCombine.DeleteACombinedTable(PrimaryDiningTableId, PrimaryDiningTableId);

      // The result reflects only the last delete executed: the self-row delete in the two-row
      // case, otherwise the pair delete.
      if (c > 0)
        return true;
      else
        return false;
    }
    #region 查询联台
    /// <summary>
    /// 查询联台
    /// </summary>
    /// <returns></returns>
    public MealBusinessDataSet.CombinedTablesDataTable GetCombinedTables()
    {
      return dbCombine.GetCombinedTables();
    }

    
    /// <summary>
    /// 根据台位Id获得联台台位信息
    /// </summary>
    /// <param name="tableId"></param>
    /// <returns></returns>
    public MealBusinessDataSet.CombinedTablesDataTable GetCombinedTables(Guid diningTableId)
    {
      // Loads every link row and filters in memory by PrimaryDiningTableId. ImportRow copies each
      // match into a fresh table, so changes to the result do not touch the loaded rows.
      MealBusinessDataSet.CombinedTablesDataTable combinedTablesDt = new MealBusinessDataSet.CombinedTablesDataTable();
      MealBusinessDataSet.CombinedTablesDataTable combinedTablesDataTable = dbCombine.GetCombinedTables();
      foreach (MealBusinessDataSet.CombinedTablesRow row in combinedTablesDataTable)
      {
        if (row.PrimaryDiningTableId.Equals(diningTableId))
        {
          combinedTablesDt.ImportRow(row);
        }
      }
      return combinedTablesDt;
    }
    #endregion
    /// <summary>
    /// 修改联台表中相应数据状态
    /// </summary>
    /// <param name="diningTableId">主台位Id</param>
    /// <returns></returns>
    public bool ModifyCombinedTablesStatus(Guid diningTableId)
    {
      // Marks every link row of the given primary and saves the whole loaded table. A primary with
      // no link rows writes nothing and returns false.
      int a = 0;
      MealBusinessDataSet.CombinedTablesDataTable combinedTablesDataTable = dbCombine.GetCombinedTables();
      foreach (MealBusinessDataSet.CombinedTablesRow row in combinedTablesDataTable)
      {
        if (row.PrimaryDiningTableId.Equals(diningTableId))
        {
          row.Status = 1; //1 已占用联台台位
        }
      }
      a= dbCombine.UpdateCombinedTables(combinedTablesDataTable);
      if (a > 0)
        return true;
      else
        return false;
    }
    #endregion

    #region 账单转/蹭台

    /// <summary>
    /// 蹭台
    /// </summary>
    /// <param name="tableId">原台位Id</param>
    /// <param name="tables">目标台位</param>
    public void CopyDining(Guid tableId, IList<Guid> tables)
    {
      // Sorts the target tables into Dining and non-Dining lists that are passed separately to the
      // data layer. A missing target throws before anything is copied.
      DiningTable diningTable = new DiningTable();
      IList<Guid> NotDining = new List<Guid>();
      IList<Guid> Dining = new List<Guid>();
      MealBusinessDataSet.V_DiningTablesRow diningTab = null;
      foreach (Guid Id in tables)
      {
        diningTab = diningTable.GetAV_DiningTable(Id);
        if (diningTab == null)
          throw new Exception(string.Format("有台位已停用或者被删除，不能复制到该台位"));

        if (diningTab.TableStatus == (int)EnumDiningTableStatus.Dining)
          Dining.Add(diningTab.Id);
        else
          NotDining.Add(diningTab.Id);
      }

      // The source must be its own primary arrangement and must not be merged with others, so only
      // an unmerged table's bill can be copied.
      MealBusinessDataSet.Meal_ArrangedTablesRow mealArrangeRow = GetAMeal_ArrangedTable(tableId);
      if (mealArrangeRow == null)
        throw new Exception("没有找到对应的台位信息");

      if (mealArrangeRow.Id != mealArrangeRow.PrimaryArrangedTableId)
        throw new Exception("不是主台位，不能复制账单");

      MealBusinessDataSet.Meal_ArrangedTablesDataTable Tables = GetMeal_ArrangedTables(tableId);
      if (Tables.Count > 1)
        throw new Exception("此台位并过台，不能复制账单");

      // The copy is done in one data-layer call, stamped with the current operator, business hour
      // and business date.
      dbMealBusiness.CopyDining(mealArrangeRow, Dining, NotDining, HsHotelEnvironment.CurrentOperator.Id,
        MealEnvironment.BusinessHour.Id, HsHotelEnvironment.BusinessDate);
    }

    #endregion
    #region 账单管理

    /// <summary>
    /// 结账反审
    /// </summary>
    /// <param name="billId"></param>
    /// <returns></returns>
    public bool ReverseABill(Guid billId,string reverseReason,decimal UseClubCardMoney)
    {
      bool result = true;
      string serialnocode = string.Empty;
      string TrnInformation = string.Empty;
      WXMessage WXMessageN = new WXMessage();
      // All arranged rows of the bill are gathered first. Each of the bill's tables is locked
      // unless it is currently Dining, and tables still in Settle are then cleared; all of this
      // happens before the member-card steps and the database reversal.
      MealBusinessDataSet.Meal_ArrangedTablesDataTable dt = dbMealBusiness.GetArrangedTablesByBillId(billId);
      MealBusinessDataSet.V_DiningTablesRow dr = null;
      #region 对数据进行短暂锁定
      foreach (MealBusinessDataSet.Meal_ArrangedTablesRow rowd in dt)
      {
        dr = new DiningTable().GetAV_DiningTable(rowd.DiningTableId);
        if (dr.TableStatus != (int)EnumDiningTableStatus.Dining)
        {
          diningLock = new DiningLock(dr.DiningTableNo);
          DiningLock errorCode;
          if (!diningLock.IsEnable(false, out errorCode))
          {
            throw new Exception(errorCode.ToString());
          }
        }
      }
      #endregion 
      foreach (MealBusinessDataSet.Meal_ArrangedTablesRow row in dt)
      {
        dr = new DiningTable().GetAV_DiningTable(row.DiningTableId);
        // Clearing goes through the Settle path, which reads the table and takes a lock on the
        // same table number again.
        if (dr.TableStatus == (int)EnumDiningTableStatus.Settle)
        {
          this.ClearATable(dr.Id,EnumDiningTableStatus.Settle);
        }
      }
        
      string strParReturnMsg = string.Empty;

      #region 微生活
      // Only the first card row of the bill is consulted.
      WeiShengHuoDataSet.Meal_WshCardsDataTable wshCards = new WeiShengHuoDataSetTableAdapters.Meal_WshCardsTableAdapter().GetDataByBillId(billId);
      if (wshCards.Rows.Count > 0)
      {
        WeiShengHuoDataSet.Meal_WshCardsRow wshCard = wshCards[0];
        // For a paid card on interface type 0 with a recorded bill number, a cashier id is made
        // available first. It is fetched again when none is cached or the cached name differs from
        // the current operator's. The parameter string is then joined with commas: app id, app
        // key, shop id, bill number, cashier id.
        if (wshCard.IsPay && wshCard.InterfaceType == 0 && !wshCard.IsWshBillNoNull())
        {
          WeiShengHuoInterface wshInterface = new WeiShengHuoInterface();
          if (MealEnvironment.WshCashierId == string.Empty || MealEnvironment.WshCashierName != HsHotelEnvironment.CurrentOperator.EmployeeName)
          {
            try
            {
              wshInterface.GetWshCashier();
            }
            catch (Exception ex)
            {
              throw ex;
            }
          }
          strParReturnMsg = MealEnvironment.WshAppId + "," + MealEnvironment.WshAppKey + "," + MealEnvironment.WshShopId + "," + wshCard.WshBillNo + "," + MealEnvironment.WshCashierId;
        }
        // Interface type 2 needs branch info loaded first, and the reversal is refused without it.
        // The cancel call fills serialnocode and TrnInformation, which are passed on to the data
        // layer.
        if (wshCard.InterfaceType == 2)
        {
          if (MealEnvironment.WxUId == string.Empty)
          {
            string error = string.Empty;
            bool isSuccess = WXMessageN.GetBranchInfo(out error);
            if (!isSuccess)
            {
              throw new Exception(error + "，不能使用好会员结账！");
            }
          }
          string cancelMessage = string.Empty;
          WXMessageN.GetCancelBillString(billId, out serialnocode, out TrnInformation, out cancelMessage);
        }
      }
      #endregion

      // The external values stay empty strings unless the branches above set them. A false result
      // from the data layer becomes false here, but the tables cleared above stay cleared.
      if (!dbMealBusiness.ReverseABill(billId,
        reverseReason,
        HsHotelEnvironment.CurrentOperator.Id,
        HsHotelEnvironment.HsHotelId,
        HsHotelEnvironment.IcCardPwd, serialnocode, 0, TrnInformation, strParReturnMsg
        , UseClubCardMoney))
      {
        result = false;
      }
      return result;
    }

    public MealReportsDataSet.V_BillsRow GetABill(Guid billId)
    {
      return dbMealBusiness.GetABill(billId);
    }

    /// <summary>
    /// Same lookup as the overload above, keyed by bill number instead of id.
    /// </summary>
    public MealReportsDataSet.V_BillsRow GetABill(String billNo)
    {
      return dbMealBusiness.GetABill(billNo);
    }

    public MealReportsDataSet.V_ReversedBillsDataTable GetReversedBills()
    {
      return dbMealBusiness.GetReversedBills();
    }

    public MealReportsDataSet.V_ReversedBillsDataTable GetReversedBills(string billNo)
    {
      return dbMealBusiness.GetReversedBills(billNo);
    }
    #endregion
    #region 账单明细
    #region 正在处理的单
    /// <summary>
    /// 查询正在处理的点菜菜名
    /// </summary>
    /// <param name="billId"></param>
    /// <returns></returns>
    public MealReportsDataSet.V_OrderFoodsDataTable GetPlacedOrderFoods(Guid billId)
    {
      return dbMealBusiness.GetPlacedOrderFoods(billId);
    }
    /// <summary>
    /// 查询正在处理的点菜菜名，退菜也要显示
    /// </summary>
    /// <param name="billId"></param>
    /// <returns></returns>
    public MealReportsDataSet.V_OrderFoodsDataTable GetPlacedOrderFoodsContainReturnFood(Guid billId)
    {
      return dbMealBusiness.GetPlacedOrderFoodsContainReturnFood(billId);
    }
    #endregion
    #region 已完成的单
    /// <summary>
    /// 查询已付款单
    /// </summary>
    /// <param name="billId"></param>
    /// <returns></returns>
    public MealReportsDataSet.V_PaymentListDataTable GetPaymentList(Guid billId)
    {
      return dbMealBusiness.GetPaymentList(billId);
    }
    /// <summary>
    /// 查询所有台位记录
    /// </summary>
    /// <param name="BillId"></param>
    /// <returns></returns>
    public MealReportsDataSet.V_ArrangedTablesDataTable GetArrangedTablesByBill(Guid BillId)
    {
      return dbMealBusiness.GetArrangedTablesByBill(BillId);
    }
    /// <summary>
    /// 查询Captains
    /// </summary>
    /// <param name="arrangedTableId">台位Id</param>
    /// <returns></returns>
    public MealReportsDataSet.V_CaptainsOrdersDataTable GetCaptainsOrders(Guid arrangedTableId, Guid BillId)
    {
      return dbMealBusiness.GetCaptainsOrders(arrangedTableId, BillId);
    }
    /// <summary>
    /// 查询某记单点单资料
    /// </summary>
    /// <param name="captainOrdersId">下单Id</param>
    /// <returns></returns>
    public MealReportsDataSet.V_OrderFoodsDataTable GetOrderFoods(Guid CaptainsOrderId, Guid BillId)
    {
      return dbMealBusiness.GetOrderFoods(CaptainsOrderId, BillId);
    }
    /// <summary>
    /// 查询某记单所有下单资料
    /// </summary>
    /// <param name="captainOrdersId"></param>
    /// <returns></returns>
    public MealReportsDataSet.V_OrderFoodsDataTable GetAllOrderFoods(Guid CaptainsOrderId, Guid BillId)
    {
      return dbMealBusiness.GetAllOrderFoods(CaptainsOrderId, BillId);
    }
    public MealBusinessDataSet.Meal_CaptainsOrdersRow GetMeal_CaptainsOrderById(Guid id)
    {
      return dbMealBusiness.GetMeal_CaptainsOrderById(id);
    }
    public MealBusinessDataSet.Meal_TastesDataTable GetArrangeTableTastes(Guid arrangedTableId)
    {
      return dbMealBusiness.GetArrangeTableTastes(arrangedTableId);
    }
    public MealBusinessDataSet.Meal_AvoidCertainsDataTable GetArrangeTableAvoids(Guid arrangedTableId)
    {
      return dbMealBusiness.GetArrangeTableAvoids(arrangedTableId);
    }
    public MealBusinessDataSet.Meal_AvoidCertainsDataTable GetAOrderFoodAvoids(Guid orderFoodsId)
    {
      return dbMealBusiness.GetAOrderFoodAvoids(orderFoodsId);
    }
    public MealBusinessDataSet.Meal_TastesDataTable GetOrderFoodTastes(Guid orderFoodsId)
    {
      return dbMealBusiness.GetOrderFoodTastes(orderFoodsId);
    }
    public MealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable GetOrderFoodProductions(Guid orderFoodsId)
    {
      return dbMealBusiness.GetOrderFoodProductions(orderFoodsId);
    }
    #endregion
    #endregion
    #region 查询部分

    /// <summary>
    /// 查询一个记单台位后面有关联的联入台位有几个
    /// </summary>
    /// <param name="arrangedTableId"></param>
    /// <returns></returns>
    public int GetCombinedTablesCount(Guid arrangedTableId)
    {
      return dbMealBusiness.GetCombinedTablesCount(arrangedTableId);
    }
    /// <summary>
    /// 查询台位
    /// </summary>
    /// <param name="arrangedTableId"></param>
    /// <returns></returns>
    public MealBusinessDataSet.Meal_ArrangedTablesDataTable GetArrangedTablesByPrimaryArrangedTableId(
      Guid arrangedTableId)
    {
      return dbMealBusiness.GetArrangedTablesByPrimaryArrangedTableId(arrangedTableId);
    }

    /// <summary>
    /// 获取未结算的账单
    /// </summary>
    /// <returns></returns>
    public int GetUnDayMovedCount()
    {
      return dbMealBusiness.GetUnDayMovedCount();
    }

    /// <summary>
    /// 获取账单量
    /// </summary>
    /// <returns></returns>
    public int GetBillsCount()
    {
      return dbMealBusiness.GetBillsCount();
    }

    /// <summary>
    /// 获取客户的多少次账单
    /// </summary>
    /// <param name="billsCount"></param>
    /// <returns></returns>
    public MealReportsDataSet.V_BillsDataTable GetV_BillsByCustomer(int billsCount, Guid customerId)
    {
      return dbMealBusiness.GetV_BillsByCustomer(billsCount, customerId);
    }

    /// <summary>
    /// 获取消费总额
    /// </summary>
    public void GetSumCostAndAverageByCustomer(Guid customerId, out decimal sumCost, out decimal averageCost,
      out decimal ConsumeCount)
    {
      dbMealBusiness.GetSumCostAndAvgeByCustomer(customerId, out sumCost, out averageCost, out ConsumeCount);
    }
    #endregion
    #region 预定
    /// <summary>
    /// 获得关联某预定的台位
    /// </summary>
    /// <param name="associatedTyp"></param>
    /// <param name="associatedOrderId"></param>
    /// <returns></returns>
    public MealBusinessDataSet.Meal_ArrangedTablesDataTable GetMeal_ArrangeTables(Guid associatedOrderId)
    {
      return dbMealBusiness.GetMeal_ArrangeTables(associatedOrderId);
    }
    /// <summary>
    /// 获得关联某预定的台位
    /// </summary>
    /// <param name="associatedTyp"></param>
    /// <param name="associatedOrderId"></param>
    /// <returns></returns>
    public MealBusinessDataSet.Meal_ArrangedTablesRow GetAMeal_ArrangeTableByReserved(Guid associatedOrderId)
    {
      return dbMealBusiness.GetAMeal_ArrangeTableByReserved(associatedOrderId);
    }

    /// <summary>
    /// 预定菜
    /// </summary>
    /// <param name="associateId"></param>
    /// <returns></returns>
    public MealBusinessDataSet.Meal_OrderFoodsDataTable GetReservedOrderFoods(Guid associateId)
    {
      return dbMealBusiness.GetReservedOrderFoods(associateId);
    }
    /// <summary>
    /// 获取台位
    /// </summary>
    /// <param name="tableId"></param>
    /// <param name="associateid"></param>
    /// <returns></returns>
    public MealBusinessDataSet.Meal_ArrangedTablesRow GetAMeal_ArrangedTable(Guid tableId, Guid associateid)
    {
      return dbMealBusiness.GetAMeal_ArrangedTable(tableId, associateid);
    }

    #endregion

    #region 账单流水号

    /// <summary>
    /// 获取账单流水号
    /// </summary>
    /// <param name="billId"></param>
    /// <returns></returns>
    public string GetSerialNoByBillId(Guid billId)
    {
      return dbMealBusiness.GetSerialNoByBillId(billId);
    }

    /// <summary>
    /// 根据台位信息获取账单流水号
    /// </summary>
    /// <param name="arrangedTableId"></param>
    /// <returns></returns>
    public string GetSerialNoByArrangedTableId(Guid arrangedTableId)
    {
      return dbMealBusiness.GetSerialNoByArrangedTableId(arrangedTableId);

    }

    /// <summary>
    /// 获得账单打印次数
    /// </summary>
    /// <param name="BillId">账单Id</param>
    /// <returns></returns>
    public int GetPayBillPrintCount(Guid BillId)
    {
      return dbMealBusiness.GetPayBillPrintCount(BillId);
    }

    /// <summary>
    /// 返回押金卡交易明细表 综合消费查询
    /// </summary>
    /// <param name="BillId"></param>
    /// <returns></returns>
    public string GetBalanceSerialNo(Guid BillId)
    {
      return dbMealBusiness.GetBalanceSerialNo(BillId);
    }

    #endregion

    #region 结账处理
    public void CopyReservedArrangeFoods(Guid OrderId, Guid arrangedTableId)
    {
      dbMealBusiness.CopyReservedArrangeFoods(OrderId, arrangedTableId);
    }

    /// <summary>
    /// 运营日志查询——结账查询（包括挂账账单）
    /// </summary>
    /// <param name="BeginDate">业务日期开始日期</param>
    /// <param name="EndDate">业务日期结束日期</param>
    /// <param name="BusinessHourNo">业务时段编号</param>
    /// <param name="TableNo">台位</param>
    /// <param name="OperatorNo">操作员号</param>
    /// <returns></returns>
    public DS4LocalReport.GetBillsDataTable GetCheckOutInfo(DateTime BeginDate, DateTime EndDate, string BusinessHourNo, string TableNo, string OperatorNo)
    {
      // Runs the query twice, once for checked-out bills and once for the rest, and concatenates
      // the results with ImportRow, checked-out rows first.
      DS4LocalReport.GetBillsDataTable GetBillsDataTable = new DS4LocalReport.GetBillsDataTable();
      DS4LocalReport.GetBillsDataTable IsCheckOutDataTable = GetCheckOutInfo(BeginDate, EndDate, BusinessHourNo, true, TableNo, OperatorNo);
      DS4LocalReport.GetBillsDataTable NotCheckOutDataTable = GetCheckOutInfo(BeginDate, EndDate, BusinessHourNo, false, TableNo, OperatorNo);
      foreach (DS4LocalReport.GetBillsRow row in IsCheckOutDataTable)
      {
        GetBillsDataTable.ImportRow(row);
      }
      foreach (DS4LocalReport.GetBillsRow row in NotCheckOutDataTable)
      {
        GetBillsDataTable.ImportRow(row);
      }

      return GetBillsDataTable;


    }

    /// <summary>
    /// 运营日志查询只用于日结过程中的运营日志查询
    /// </summary>
    /// <param name="BeginDate"></param>
    /// <param name="EndDate"></param>
    /// <param name="BusinessHourNo"></param>
    /// <returns></returns>
    public DS4LocalReport.GetBillsDataTable GetCheckOutInfo(DateTime BeginDate, DateTime EndDate, string BusinessHourNo)
    {
      // Passes '%' for table and operator numbers; elsewhere in this class '%' is the value passed
      // for a criterion that should not filter.
      return GetCheckOutInfo(BeginDate, EndDate, BusinessHourNo, "%", "%");
    }

    /// <summary>
    /// 运营日志查询——结账查询（包括挂账账单）
    /// </summary>
    /// <param name="BeginDate"></param>
    /// <param name="EndDate"></param>
    /// <param name="BusinessHourNo"></param>
    /// <param name="TableNo"></param>
    /// <param name="OperatorNo"></param>
    /// <returns></returns>
    public DS4LocalReport.GetBillsDataTable GetCheckOutInfo(DateTime BeginDate, DateTime EndDate, string BusinessHourNo, bool IsCheckOut, string TableNo, string OperatorNo)
    {
      return dbMealBusiness.GetCheckOutInfo(BeginDate, EndDate, BusinessHourNo, IsCheckOut, TableNo, OperatorNo);
    }
    #endregion

    #region 点菜

    /// <summary>
    /// 统计当前业务时段菜品的总消费额
    /// </summary>
    /// <param name="BusinessDate"></param>
    /// <param name="BusinessHourId"></param>
    /// <param name="DiningAreaId"></param>
    /// <returns></returns>
    public decimal GetCurrentOrderFoodsAmount(DateTime BusinessDate, int BusinessHourId, string DiningAreaId)
    {
      return dbMealBusiness.GetCurrentOrderFoodsAmount(BusinessDate, BusinessHourId, DiningAreaId);
    }

    /// <summary>
    /// 获取某个账单记单的总额
    /// </summary>
    /// <param name="BillId"></param>
    /// <param name="IsConsignment">true为记单；false为非记单</param>
    /// <returns></returns>
    public decimal GetIsConsignmentSum(Guid BillId, bool IsConsignment)
    {
      return dbMealBusiness.GetIsConsignmentSum(BillId, IsConsignment);
    }

    /// <summary>
    /// 获取某个账单记单的总额
    /// </summary>
    /// <param name="BillId"></param>
    /// <returns></returns>
    public decimal GetAllIsConsignmentSum(Guid BillId, bool IsConsignment)
    {
      return dbMealBusiness.GetAllIsConsignmentSum(BillId, IsConsignment);
    }

    /// <summary>
    /// 取得退菜菜品
    /// </summary>
    /// <param name="CaptainsOrderId"></param>
    /// <returns></returns>
    public MealBusinessDataSet.Meal_OrderFoodsDataTable GetReturnFoods(Guid CaptainsOrderId)
    {
      return dbMealBusiness.GetReturnFoods(CaptainsOrderId);
    }

    #endregion

    #region 联台结账

    /// <summary>
    /// 查询当前联台结账的发票
    /// </summary>
    /// <param name="BillId"></param>
    /// 
    /// <returns></returns>
    public MealBusinessDataSet.CombinedTablesAmountDataTable GetCombinedTablesAmount(Guid BillId)
    {
      return dbMealBusiness.GetCombinedTablesAmount(BillId);
    }

    /// <summary>
    /// 查询当前联台结账的发票
    /// </summary>
    /// <param name="BillId"></param>
    /// <param name="OtherCombinedBills">联台账单</param>
    /// <returns></returns>
    public MealBusinessDataSet.CombinedTablesAmountDataTable GetCombinedTablesAmount(Guid BillId, IList<MealBusinessDataSet.Meal_BillsRow> OtherCombinedBills)
    {
      // Starts from the main bill's amounts and merges in each linked bill's table.
      // DataTable.Merge matches rows on the primary key when one is defined, and otherwise appends
      // them.
      MealBusinessDataSet.CombinedTablesAmountDataTable AmountDataTable = dbMealBusiness.GetCombinedTablesAmount(BillId);
      foreach (MealBusinessDataSet.Meal_BillsRow row in OtherCombinedBills)
      {
        AmountDataTable.Merge(dbMealBusiness.GetCombinedTablesAmount(row.Id));
      }
      return AmountDataTable;
    }


    #region 修改发票
    /// <summary>
    /// 修改信息
    /// </summary>
    /// <param name="BillId">主账单</param>
    /// <param name="IsCarryover">挂账类型</param>
    /// <param name="IsVoiced">有无发票</param>
    /// <param name="InvoiceNo">发票号</param>
    /// <param name="InvoiceAmount">发票金额</param>
    public void UpdateMealInvoice(Guid BillId, string IsCarryover, bool IsVoiced, string InvoiceNo, decimal InvoiceAmount)
    {
      dbMealBusiness.UpdateMealInvoice(BillId, IsCarryover, IsVoiced, InvoiceNo, InvoiceAmount);
    }
    #endregion

    /// <summary>
    /// 根据消费卡流水号获取账单Id;
    /// </summary>
    /// <param name="Serialno"></param>
    /// <returns></returns>
    public Guid? GetBillIdBySerialno(string Serialno)
    {
      // The result is a nullable Guid, so callers must handle the case where it has no value.
      return dbMealBusiness.GetBillIdBySerialno(Serialno);
    }

    #endregion
    /// <summary>
    /// 算费台位计数
    /// </summary>
    /// <returns></returns>

    public int QueryComputeChargeTableCount(Guid BillId)
    {
      return dbMealBusiness.QueryComputeChargeTableCount(BillId);
    }
    /// <summary>
    /// 计时台位计数
    /// </summary>
    /// <param name="BillId"></param>
    /// <returns></returns>
    public int QueryTimeTableCount(Guid BillId)
    {
      return dbMealBusiness.QueryTimeTableCount(BillId);
    }

    /// <summary>
    /// 计时台位计数
    /// </summary>
    /// <param name="BillId"></param>
    /// <returns></returns>
    public int QueryTimeTableCount(Guid BillId, IList<MealBusinessDataSet.Meal_BillsRow> OtherCombinedBills)
    {
      int count = 0;
      // Sums the count over the main bill and each linked bill; an empty list gives only the main
      // bill's count.
      count += dbMealBusiness.QueryTimeTableCount(BillId);
      foreach (MealBusinessDataSet.Meal_BillsRow row in OtherCombinedBills)
      {
        count += dbMealBusiness.QueryTimeTableCount(row.Id);
      }
      return count;
    }


    /// <summary>
    /// 不计时台位计数
    /// </summary>
    /// <param name="BillId"></param>
    /// <returns></returns>
    public int QueryNoStopTimeTableCount(Guid BillId)
    {
      return dbMealBusiness.QueryNoStopTimeTableCount(BillId);
    }

    /// <summary>
    /// 不计时台位计数
    /// </summary>
    /// <param name="BillId"></param>
    /// <param name="OtherCombinedBills">联台账单</param>
    /// <returns></returns>
    public int QueryNoStopTimeTableCount(Guid BillId, IList<MealBusinessDataSet.Meal_BillsRow> OtherCombinedBills)
    {
      int count = 0;
      // Same summation as the timed count above, over each bill's non-stop-time tables.
      count += dbMealBusiness.QueryNoStopTimeTableCount(BillId);
      foreach (MealBusinessDataSet.Meal_BillsRow row in OtherCombinedBills)
      {
        count += dbMealBusiness.QueryNoStopTimeTableCount(row.Id);
      }
      return count;
    }

    /// <summary>
    /// 允许开台标志
    /// </summary>
    /// <param name="TableId"></param>
    /// <returns></returns>
    public bool EnableOpenTable(Guid TableId)
    {
      return dbMealBusiness.EnableOpenTable(TableId);
    }

    /// <summary>
    /// 账单押金更新接口
    /// </summary>
    /// <param name="mealdepositDT"></param>
    /// <returns></returns>
    public int UpdateMealDeposit(MealBusinessDataSet.MealDepositDataTable mealdepositDT)
    {
      return dbMealBusiness.UpdateMealDeposit(mealdepositDT);
    }

    /// <summary>
    /// 用于查询账单消费押金<账单押金汇总表>
    /// </summary>
    /// <param name="billid"></param>
    /// <returns></returns>
    public MealBusinessDataSet.MealDepositDataTable QueryMealDeposit(Guid billid)
    {
      return dbMealBusiness.QueryMealDeposit(billid);
    }
    /// <summary>
    /// 用于查询预点单消费押金
    /// </summary>
    /// <param name="ReservedId"></param>
    /// <returns></returns>
    public MealBusinessDataSet.MealDepositDataTable QueryReserveDeposit(Guid ReservedId)
    {
      return dbMealBusiness.QueryReserveDeposit(ReservedId);
    }
    /// <summary>
    /// 用于查询订台上
    /// </summary>
    /// <param name="ReservedId"></param>
    /// <param name="arrangedTableId"></param>
    /// <returns></returns>
    public MealBusinessDataSet.MealDepositDataTable QueryOrderDeposit(Guid ReservedId, Guid arrangedTableId)
    {
      return dbMealBusiness.QueryOrderDeposit(ReservedId, arrangedTableId);
    }
    /// <summary>
    /// 结账处理时的移账接口
    /// </summary>
    /// <param name="ReservedOrderId"></param>
    /// <param name="ArrangedTableId"></param>
    /// <param name="BillId"></param>
    public void ImportMealDeposit(Guid? ReservedOrderId, Guid ArrangedTableId, Guid BillId)
    {
      dbMealBusiness.ImportMealDeposit(ReservedOrderId, ArrangedTableId, BillId);
    }

    /// <summary>
    /// 修改拼菜折扣
    /// </summary>
    /// <param name="CaptainsOrders4SuitsId"></param>
    /// <param name="CaptainsOrders4SuitsDiscount"></param>
    public void UpdateCaptainsOrders4SuitsDiscount(Guid CaptainsOrders4SuitsId, int CaptainsOrders4SuitsDiscount)
    {
      dbMealBusiness.UpdateCaptainsOrders4SuitsDiscount(CaptainsOrders4SuitsId, CaptainsOrders4SuitsDiscount);
    }

    /// <summary>
    /// 修改拼菜会员价折让
    /// </summary>
    /// <param name="CaptainsOrders4SuitsId"></param>
    /// <param name="ClubPriceDis"></param>
    public void UpdateCaptainsOrders4SuitsClubPriceDis(Guid CaptainsOrders4SuitsId, decimal ClubPriceDis)
    {
      dbMealBusiness.UpdateCaptainsOrders4SuitsClubPriceDis(CaptainsOrders4SuitsId, ClubPriceDis);
    }

    /// <summary>
    /// 修改拼菜促销价折让
    /// </summary>
    /// <param name="CaptainsOrders4SuitsId"></param>
    /// <param name="PricePromotionDis"></param>
    /// <param name="PricePromotionId"></param>
    public void UpdateCaptainsOrders4SuitsPricePromotionDis(Guid CaptainsOrders4SuitsId, decimal PricePromotionDis, Guid PricePromotionId)
    {
      dbMealBusiness.UpdateCaptainsOrders4SuitsPricePromotionDis(CaptainsOrders4SuitsId, PricePromotionDis, PricePromotionId);
    }

    #region 减免限制

    /// <summary>
    /// 能否增加此减免
    /// </summary>
    /// <param name="ApproverId"></param>
    /// <param name="Derate"></param>
    /// <returns></returns>
    public bool EnableDerate(Guid ApproverId, decimal Derate)
    {
      // Checks whether approving this derate keeps the approver within the monthly cap. It either
      // returns true or throws; it never returns false.
      DS4LocalReportTableAdapters.ufnDerateReportTableAdapter ta = new DS4LocalReportTableAdapters.ufnDerateReportTableAdapter();

      decimal MonthLimit = 0;//月累积减免限额
      decimal OtherLimit = 0;

      Empower empower = new Empower();

      //查看批准人权限中有无限制赠送选项
      ActionsRow actionRow = empower.GetActionsByEmployeeId(ApproverId, EnumEmpowerment.MonthDerateLimit.ToString());

      EmployeesRow employeeRow = null;
      Employee employee = new Employee();
      employeeRow = employee.GetAnEmployee(ApproverId);

      //管理员不受限制
      if (employeeRow.EmployeeNo != "001" && actionRow != null && !actionRow.IsCommentNull() && actionRow.Comment.Length > 0)
      {
        // The cap is the action's Comment parsed as a decimal, and a non-numeric Comment makes
        // decimal.Parse throw. A cap of 0 or less turns the check off, as do employee number
        // "001", a missing action and an empty Comment.
        MonthLimit = decimal.Parse(actionRow.Comment);
        if (MonthLimit > 0)
        {
          // Sums DerateValue over the report rows from StartMonth to EndMonth for the approver's
          // id, with '%' for the other criteria. For example, with a cap of 1000 and 800 already
          // derated, a request of 300 gives 1100 and throws, while 200 gives exactly 1000 and
          // passes.
          foreach (DS4LocalReport.ufnDerateReportRow row in ta.GetData(MealEnvironment.StartMonth, MealEnvironment.EndMonth, ApproverId.ToString(), "%", "%"))
          {
            OtherLimit += row.DerateValue;
          }
          if (OtherLimit + Derate > MonthLimit)
          {
            throw new Exception(string.Format("超过月累计减免限额不能减免\r\n批准人“{0}”的月累计减免限额：{1}\r\n已减免：{2}",
              employeeRow.EmployeeName, MonthLimit.ToString("0.00"), OtherLimit.ToString("0.00"), Derate.ToString("0.00")));
          }
        }
      }
      return true;
    }

    /// <summary>
    /// 能否增加此折扣
    /// </summary>
    /// <param name="ApproverId"></param>
    /// <param name="Discount"></param>
    /// <returns></returns>
    public bool EnableDiscount(Guid ApproverId, decimal Discount)
    {
      DS4LocalReportTableAdapters.ufnDiscountReportTableAdapter ta = new DS4LocalReportTableAdapters.ufnDiscountReportTableAdapter();

      decimal MonthLimit = 0;//月累积折扣限额
      decimal OtherLimit = 0;

      Empower empower = new Empower();

      //查看批准人权限中有无月累积折扣限额选项
      ActionsRow actionRow = empower.GetActionsByEmployeeId(ApproverId, EnumEmpowerment.MonthDiscountLimit.ToString());

      EmployeesRow employeeRow = null;
      Employee employee = new Employee();
      employeeRow = employee.GetAnEmployee(ApproverId);

      //管理员不受限制
      if (employeeRow.EmployeeNo != "001" && actionRow != null && !actionRow.IsCommentNull() && actionRow.Comment.Length > 0)
      {
        // Same rule as EnableDerate, using the discount cap and sums of DiscountValue.
        MonthLimit = decimal.Parse(actionRow.Comment);
        if (MonthLimit > 0)
        {
          foreach (DS4LocalReport.ufnDiscountReportRow row in ta.GetData(MealEnvironment.StartMonth, MealEnvironment.EndMonth, ApproverId.ToString(), "%", "%", "%"))
          {
            OtherLimit += row.DiscountValue;
          }
          if (OtherLimit + Discount > MonthLimit)
          {
            throw new Exception(string.Format("超过月累计折扣限额不能结账\r\n批准人“{0}”的月累计折扣限额为：{1}\r\n已打折：{2}",
              employeeRow.EmployeeName, MonthLimit.ToString("0.00"), OtherLimit.ToString("0.00"), Discount.ToString("0.00")));
          }
        }
      }

      return true;
    }

    /// <summary>
    /// 能否增加此赠送
    /// </summary>
    /// <param name="approverNo"></param>
    /// <param name="m_dues"></param>
    /// <returns></returns>
    public bool EnableGratis(Guid ApproverId, decimal Gratis)
    {
      DS4LocalReportTableAdapters.V_GratisOrderFoodsTableAdapter ta = new DS4LocalReportTableAdapters.V_GratisOrderFoodsTableAdapter();

      decimal MonthLimit = 0;//月累积折扣限额
      decimal OtherLimit = 0;

      Empower empower = new Empower();

      //查看批准人权限中有无限制赠送选项
      ActionsRow actionRow = empower.GetActionsByEmployeeId(ApproverId, EnumEmpowerment.MonthGratisLimit.ToString());

      EmployeesRow employeeRow = null;
      Employee employee = new Employee();
      employeeRow = employee.GetAnEmployee(ApproverId);

      //管理员不受限制
      if (employeeRow.EmployeeNo != "001" && actionRow != null && !actionRow.IsCommentNull() && actionRow.Comment.Length > 0)
      {
        MonthLimit = decimal.Parse(actionRow.Comment);
        if (MonthLimit > 0)
        {
          // Unlike derates and discounts, gratis totals are filtered by the approver's employee
          // number rather than id, and are summed from Dues4Food.
          foreach (DS4LocalReport.V_GratisOrderFoodsRow row in ta.GetData(MealEnvironment.StartMonth, MealEnvironment.EndMonth, "%", "%", "%", employeeRow.EmployeeNo, "%"))
          {
            OtherLimit += row.Dues4Food;
          }
          if (OtherLimit + Gratis > MonthLimit)
          {
            throw new Exception(string.Format("超过月累计赠送限额不能赠送\r\n批准人“{0}”的月累计赠送限额为：{1}\r\n已赠送：{2}",
              employeeRow.EmployeeName, MonthLimit.ToString("0.00"), OtherLimit.ToString("0.00"), Gratis.ToString("0.00")));
          }
        }
      }
      return true;
    }

    /// <summary>
    /// 能否增加批量赠送菜
    /// </summary>
    /// <param name="OrderFoods">批量赠送的菜品</param>
    /// <returns></returns>
    public bool EnableGratis(MealBusinessDataSet.Meal_OrderFoodsDataTable OrderFoods)
    {
      // Groups gratis rows that have an approver by approver id, summing Dues4Food, so each
      // approver is checked once. For example, approver X on rows of 50 and 30 is checked with 80.
      // Rows of other categories or without an approver are ignored.
      Dictionary<Guid, decimal> ApproverId = new Dictionary<Guid, decimal>();

      foreach (MealBusinessDataSet.Meal_OrderFoodsRow row in OrderFoods)
      {
        if (row.OrderFoodCategory == (int)EnumOrderFoodCategory.Gratis && !row.IsApproverIdNull())
        {
          if (ApproverId.ContainsKey(row.ApproverId))
          {
            ApproverId[row.ApproverId] += row.Dues4Food;
          }
          else
          {
            ApproverId.Add(row.ApproverId, row.Dues4Food);
          }
        }
      }
      foreach (Guid employeeId in ApproverId.Keys)
      {
        // The first approver over the cap throws, and approvers later in the dictionary are not
        // checked.
        EnableGratis(employeeId, ApproverId[employeeId]);
      }
      return true;
    }

    /// <summary>
    /// 月累计限制
    /// </summary>
    /// <param name="dt">月份</param>
    /// <param name="ApproverNo">批准人工号</param>
    /// <returns></returns>
    public MealBusinessDataSet.MonthLimitDataTable GetReportData(DateTime dt, string ApproverNo)
    {
      // The three report adapters are created with the report command timeout, since this method
      // runs their queries for every selected employee.
      DS4LocalReportTableAdapters.ufnDerateReportTableAdapter ta1 = new DS4LocalReportTableAdapters.ufnDerateReportTableAdapter(MealEnvironment.ReportCommandTimeout);
      DS4LocalReportTableAdapters.ufnDiscountReportTableAdapter ta2 = new DS4LocalReportTableAdapters.ufnDiscountReportTableAdapter(MealEnvironment.ReportCommandTimeout);
      DS4LocalReportTableAdapters.V_GratisOrderFoodsTableAdapter ta3 = new DS4LocalReportTableAdapters.V_GratisOrderFoodsTableAdapter(MealEnvironment.ReportCommandTimeout);

      // The month window runs from the first day of dt's month at midnight to two minutes before
      // the next month begins, that is, 23:58 on the month's last day.
      DateTime startmonth = DateTime.Parse(dt.ToString("yyyy-MM-01"));
      DateTime endmonth = startmonth.AddMonths(1).AddMinutes(-2);

      MealBusinessDataSet.MonthLimitDataTable dtl = new MealBusinessDataSet.MonthLimitDataTable();
      MealBusinessDataSet.MonthLimitRow row = null;

      Employee e = new Employee();
      EmployeesDataTable dt1 = e.GetEmployees();

      decimal derate = 0;
      decimal discount = 0;
      decimal gratis = 0;

      foreach (EmployeesRow row1 in dt1)
      {
        // '%' selects every employee; otherwise only an exact employee number matches, so an
        // unknown number returns an empty table.
        if (ApproverNo == "%" || ApproverNo == row1.EmployeeNo)
        {
          row = dtl.NewMonthLimitRow();
          row.ApproverId = row1.Id.ToString();
          row.ApproverNo = row1.EmployeeNo;
          row.ApproverName = row1.EmployeeName;
          // Employee "001" is reported with all three caps at 0, the same value GetLimit returns
          // when no cap is set.
          if (row1.EmployeeNo == "001")
          {
            row.DerateLimit = 0;
            row.DiscountLimit = 0;
            row.GratisLimit = 0;
          }
          else
          {
            row.DerateLimit = GetLimit(row1.Id, EnumEmpowerment.MonthDerateLimit);
            row.DiscountLimit = GetLimit(row1.Id, EnumEmpowerment.MonthDiscountLimit);
            row.GratisLimit = GetLimit(row1.Id, EnumEmpowerment.MonthGratisLimit);
          }

          // The three totals are reset for each employee, because the accumulators are shared
          // across loop iterations.
          derate = 0;
          discount = 0;
          gratis = 0;
          foreach (DS4LocalReport.ufnDerateReportRow rowDerate in ta1.GetData(startmonth, endmonth, row1.Id.ToString(), "%", "%"))
          {
            derate += rowDerate.DerateValue;
          }
          foreach (DS4LocalReport.ufnDiscountReportRow rowDis in ta2.GetData(startmonth, endmonth, row1.Id.ToString(), "%", "%", "%"))
          {
            discount += rowDis.DiscountValue;
          }
          foreach (DS4LocalReport.V_GratisOrderFoodsRow rowGra in ta3.GetData(startmonth, endmonth, "%", "%", "%", row1.EmployeeNo, "%"))
          {
            gratis += rowGra.Dues4Food;
          }
          row.Derated = derate;
          row.Discounted = discount;
          row.Gratised = gratis;

          dtl.AddMonthLimitRow(row);
        }
      }

      return dtl;
    }

    /// <summary>
    /// Same cap lookup as the Enable methods, without the comparison. It returns 0 when no cap is
    /// set or the employee is "001", and a non-numeric Comment throws.
    /// </summary>
    private decimal GetLimit(Guid ApproverId, EnumEmpowerment LimitEmpowerment)
    {
      Empower empower = new Empower();

      //查看批准人权限中有无月累积折扣限额选项
      ActionsRow actionRow = empower.GetActionsByEmployeeId(ApproverId, LimitEmpowerment.ToString());

      EmployeesRow employeeRow = null;
      Employee employee = new Employee();
      employeeRow = employee.GetAnEmployee(ApproverId);

      decimal MonthLimit = 0;//月累积折扣限额

      //管理员不受限制
      if (employeeRow.EmployeeNo != "001" && actionRow != null && !actionRow.IsCommentNull() && actionRow.Comment.Length > 0)
      {
        MonthLimit = decimal.Parse(actionRow.Comment);
      }

      return MonthLimit;
    }

    #endregion 减免限制

    /// <summary>
    /// 挂账结账验证累积金额
    /// </summary>
    /// <param name="billid"></param>
    /// <returns></returns>
    public bool CheckBillPartPay(Guid billid)
    {
      return dbMealBusiness.CheckBillPartPay(billid);
    }
    /// <summary>
    /// 查询会员价菜品
    /// </summary>
    /// <param name="DiningTableId">会员卡类型</param>
    /// <returns></returns>
    public MealBusinessDataSet.ClubPriceFoodsDataTable QueryClubPriceFoods(Guid ClubCardTypeId)
    {
      return dbMealBusiness.QueryClubPriceFoods(ClubCardTypeId);

    }
    /// <summary>
    /// 查询会员价菜品
    /// </summary>
    /// <param name="DiningTableId">会员卡类型</param>
    /// <returns></returns>
    public MealBusinessDataSet.ClubPriceFoodsDataTable QueryClubPriceSuits(Guid ClubCardTypeId)
    {
      return dbMealBusiness.QueryClubPriceSuits(ClubCardTypeId);
    }
    /// <summary>
    /// 查询台位要求
    /// </summary>
    /// <param name="mTableNo"></param>
    /// <returns></returns>
    public DiningTableRequirementInfo QueryDiningRequirement(string mTableNo)
    {
      // Collects a table's serving mode, comment, and taste and avoid requirements for a caller
      // that knows only the table number.
      List<RequirementInfo> theRequirement = new List<RequirementInfo>();
      Dining dining;
      int ServingFoodsSetting = (int)Obneza.Meal.EnumServingFoodsSetting.Order;
      string Comment = string.Empty;
       MealBusinessDataSet.Meal_ArrangedTablesRow ArrangedRow;
      
      try
      {
        DiningTable diningTable = new DiningTable();
        AreasManageDataSet.DiningTablesRow diningTab = diningTable.GetADiningTable(mTableNo);
        if (diningTab == null)
        {
          throw new Exception("无此台位！");
        }
        // The table must be Dining; its current arrangement supplies the settings read below.
        dining = new Dining(diningTab.Id, false);     
        if (dining.V_DiningTable.TableStatus != (int)EnumDiningTableStatus.Dining)
        {
          throw new Exception("此台位不是就餐状态。");
        }
        ArrangedRow = dining.ArrangedTable;
        // A null setting keeps the Order default. Order and Sort map to themselves, and any other
        // stored value is reported as Do.
        if(!ArrangedRow.IsServingFoodsSettingNull ())
        {
          switch(ArrangedRow.ServingFoodsSetting)
          {
            case (byte)Obneza.Meal.EnumServingFoodsSetting.Order:
              ServingFoodsSetting=(int)Obneza.Meal.EnumServingFoodsSetting.Order;
              break;
            case (byte)Obneza.Meal.EnumServingFoodsSetting.Sort:
              ServingFoodsSetting = (int)Obneza.Meal.EnumServingFoodsSetting.Sort;
              break;
            default:
              ServingFoodsSetting = (int)Obneza.Meal.EnumServingFoodsSetting.Do;
              break;
          }
        }
        if (ArrangedRow.IsCommentNull())
          Comment = "";
        else
          Comment = ArrangedRow.Comment;
      }
      catch (Exception theException)
      {
        throw theException;
      }

      // Each taste id on the arrangement is resolved against the full taste list by linear search
      // and tagged "T"; ids with no match are dropped. Tastes are added before avoid items, so
      // they always come first in the list.
      if (null != ArrangedRow.TasteList && ArrangedRow.TasteList.Rows.Count > 0)
      {
        MealBusinessBaseInfoDataSet.TastesDataTable tastes = new Taste().GetTastes();
        foreach (MealBusinessDataSet.Meal_TastesRow tasteRow in ArrangedRow.TasteList)
        {
          foreach (MealBusinessBaseInfoDataSet.TastesRow row in tastes)
          {
            if (row.Id == tasteRow.TasteId)
            {
              theRequirement.Add(new RequirementInfo(row.TasteNo, row.TasteName, row.Spell, "T"));
              break;
            }
          }
        }
      }
      // Avoid items are resolved the same way against the full avoid list and tagged "A".
      if (null != ArrangedRow.AvoidCertainList && ArrangedRow.AvoidCertainList.Rows.Count > 0)
      {
        MealBusinessBaseInfoDataSet.AvoidCertainFoodsDataTable avoidfoods = new AvoidCertainFood().GetAvoidCertainFoods();
        foreach (MealBusinessDataSet.Meal_AvoidCertainsRow avoidcertainRow in ArrangedRow.AvoidCertainList)
        {
          foreach (MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow row in avoidfoods)
          {
            if (row.Id == avoidcertainRow.AvoidCertainId)
            {
              theRequirement.Add(new RequirementInfo(row.AvoidCertainFoodNo, row.AvoidCertainFoodName, row.Spell, "A"));
              break;
            }
          }
        }
      }
      DiningTableRequirementInfo theInfo = new DiningTableRequirementInfo(ServingFoodsSetting, Comment, theRequirement);
      return theInfo;
    }

    public int GetExchangeScores(Guid foodid, string Specification)
    {
      return dbMealBusiness.GetExchangeScores(foodid, Specification);
    }
    /// <summary>
    /// 获取兑换菜分值
    /// </summary>
    /// <param name="suitid"></param>
    /// <returns></returns>
    public int GetSuitExchangeScores(Guid suitid)
    {
      return dbMealBusiness.GetSuitExchangeScores(suitid);
    }
    /// <summary>
    /// 兑换菜
    /// </summary>
    /// <param name="orderfoodRow"></param>
    /// <param name="clubcardRow"></param>
    /// <param name="billsrow"></param>
    /// <param name="operatorId"></param>
    /// <param name="operatordatetime"></param>
    public void ScoreExchangeFood(MealBusinessDataSet.Meal_OrderFoodsRow orderfoodRow, CRMBLLDataSet.V_ClubCardsRow clubcardRow, MealBusinessDataSet.Meal_BillsRow billsrow, int AddedScore, string BillNo, Guid OperatorId, DateTime operatordatetime)
    {
      dbMealBusiness.ScoreExchangeFood(orderfoodRow, clubcardRow, billsrow, AddedScore, BillNo, OperatorId, operatordatetime);
    }
    /// <summary>
    /// 兑换菜取消
    /// </summary>
    /// <param name="dt"></param>
    /// <param name="BillNo"></param>
    /// <param name="OperatorId"></param>
    /// <param name="operatordatetime"></param>
    public void CancelScoreExchangeFood(MealBusinessDataSet.Meal_OrderFoodsRow orderfoodrow, string BillNo, Guid OperatorId, DateTime operatordatetime)
    {
      dbMealBusiness.CancelScoreExchangeFood(orderfoodrow, BillNo, OperatorId, operatordatetime);
    }
    /// <summary>
    /// 套菜积分兑换
    /// </summary>
    /// <param name="orderfoodRow"></param>
    /// <param name="clubcardRow"></param>
    /// <param name="billsrow"></param>
    /// <param name="AddedScore"></param>
    /// <param name="BillNo"></param>
    /// <param name="OperatorId"></param>
    /// <param name="operatordatetime"></param>
    public void ScoreExchangeSuit(MealBusinessDataSet.Meal_OrderFoodsRow orderfoodrow, CRMBLLDataSet.V_ClubCardsRow clubcardrow, MealBusinessDataSet.Meal_BillsRow billsrow, int AddedScore, string BillNo, Guid OperatorId, DateTime operatordatetime)
    {
      dbMealBusiness.ScoreExchangeSuit(orderfoodrow, clubcardrow, billsrow, AddedScore, BillNo, OperatorId, operatordatetime);
    }
    /// <summary>
    /// 套菜兑换取消
    /// </summary>
    /// <param name="dt"></param>
    /// <param name="BillNo"></param>
    /// <param name="OperatorId"></param>
    /// <param name="operatordatetime"></param>
    public void CancelScoreExchangeSuit(MealBusinessDataSet.Meal_OrderFoodsRow orderfoodrow, string BillNo, Guid OperatorId, DateTime operatordatetime)
    {
      dbMealBusiness.CancelScoreExchangeSuit(orderfoodrow, BillNo, OperatorId, operatordatetime);
    }
    /// <summary>
    /// 通过点单获取对应的套菜记录
    /// </summary>
    /// <param name="orderId">点单Id</param>
    /// <returns></returns>
    public MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow GetAMeal_CaptainsOrders4SuitByOrderId(Guid orderId)
    {
      return dbMealBusiness.GetAMeal_CaptainsOrders4SuitByOrderId(orderId);
    }

    /// <summary>
    /// 更新积分赔偿
    /// </summary>
    /// <param name="scRow"></param>
    public void UpdateScoreCompensate(MealBusinessDataSet.ScoreCompensateRow scRow)
    {
      dbMealBusiness.UpdateScoreCompensate(scRow);
    }

    /// <summary>
    /// 台位是否绑定会员卡并且存在积分兑换台位菜
    /// </summary>
    /// <param name="tableid"></param>
    /// <returns></returns>
    public bool CheckATableScoreExchangeFood(Guid tableid, ref string clubcardno)
    {
      // clubcardno is passed by reference, so the data layer can return a card number along with
      // the boolean answer.
      return dbMealBusiness.CheckATableScoreExchangeFood(tableid, ref clubcardno);
    }
    /// <summary>
    /// 整单转台
    /// </summary>
    /// <param name="MealCaptainOrders"></param>
    /// <param name="OrderFoodsRow"></param>
    /// <param name="OriginTableTableNo"></param>
    /// <param name="TargetTableNo"></param>
    /// <param name="ApproverName"></param>
    /// <returns></returns>
    public void TransferOrderFood(MealBusinessDataSet.Meal_CaptainsOrdersDataTable MealCaptainOrders, MealBusinessDataSet.Meal_OrderFoodsRow OrderFoodsRow,
      string OriginTableTableNo, string TargetTableNo, string ApproverName)
    {      dbMealBusiness.TransferOrderFood(MealCaptainOrders, OrderFoodsRow, OriginTableTableNo, TargetTableNo, ApproverName);
    }

    /// <summary>
    /// 获取点单中未完成的菜的数量
    /// </summary>
    /// <returns></returns>
    public int GetVOrderFoodsCount()
    {
      return dbMealBusiness.GetVOrderFoodsCount();
    }
    public MealBusinessDataSet.Meal_FoodDiscountSettingDataTable GetPromotionDiscount(DateTime QueryDateTime)
    {
      return dbMealBusiness.GetPromotionDiscount(QueryDateTime);
    }

    /// <summary>
    /// 查询是否有活动菜
    /// </summary>
    /// <returns></returns>
    public bool IsPromotionFoodsActive()
    {
      return dbMealBusiness.IsPromotionFoodsActive();
    }

    /// <summary>
    /// 点餐菜单活动菜查询-2009年11月14日 14:48:01 重构
    /// </summary>
    /// <param name="dt"></param>
    /// <returns></returns>
    public MealBusinessDataSet.Meal_ufnGetPromotionFoodsDataTable GetPromotionFoods(DateTime dt)
    {
      return dbMealBusiness.GetPromotionFoods(dt);
    }

    /// <summary>
    /// 检查目标台位是否与主台位有联入的情况，若有这时不允许联台
    /// </summary>
    /// <param name="mPririTableId"></param>
    /// <param name="mCombineTableId"></param>
    /// <returns></returns>
    public bool CheckCombineReserveTable(Guid mPririTableId, Guid mCombineTableId)
    {
      return dbMealBusiness.CheckCombineReserveTable(mPririTableId, mCombineTableId);
    }


    public int GetBillPrintTimes(Guid BillId)
    {
      int theTimes = dbMealBusiness.GetBillPrintTimes(BillId);
      return theTimes;
    }
    public void SetBillPrintTimes(Guid BillId)
    {
      dbMealBusiness.SetBillPrintTimes(BillId);
    }


    public bool CheckSequenceNumber(DateTime businessdate, string pdaseno)
    {
      return dbMealBusiness.CheckSequenceNumber(businessdate, pdaseno);
    }


    public MealBusinessDataSet.Meal_BillsRow GetMealBill(Guid BillId)
    {
      return dbMealBusiness.GetMealBill(BillId);
    }

    public void UpDataMealBill(MealBusinessDataSet.Meal_BillsDataTable dt)
    {
      dbMealBusiness.UpDataMealBill(dt);
    }


    /// <summary>
    /// 取得对应台位的催菜菜品
    /// </summary>
    /// <param name="ArrangeTableId"></param>
    /// <returns></returns>
    public MealBusinessDataSet.Meal_OrderFoodsDataTable GetHurryOrderFoods(Guid ArrangeTableId)
    {
      return dbMealBusiness.GetSubmitAndNotCompleteOrderFoods(ArrangeTableId);
    }

    /// <summary>
    /// 根据台位找到催菜的菜品类型
    /// </summary>
    /// <param name="ArrangeTableId"></param>
    /// <returns></returns>
    public FoodDataSet.FoodTypesDataTable GetFoodTypesByHurryOrderFoods(Guid ArrangeTableId)
    {
      // Builds the distinct food types of the table's hurried foods, sorted by FoodTypeNo.
      FoodType ft = new FoodType();

      FoodDataSet.FoodTypesDataTable ds = new FoodDataSet.FoodTypesDataTable(); ;
      FoodDataSet.FoodTypesRow foodtypeRow;

      MealBusinessDataSet.Meal_OrderFoodsDataTable dt = this.GetHurryOrderFoods(ArrangeTableId);

      if (dt.Count > 0)
      {
        foreach (MealBusinessDataSet.Meal_OrderFoodsRow row in dt)
        {
          // FindById on the growing result keeps each type once, and a type that cannot be loaded
          // is skipped.
          FoodDataSet.FoodTypesRow row1 = ds.FindById(row.FoodTypeId);
          if (row1 == null)
          {
            foodtypeRow = ft.GetAFoodType(row.FoodTypeId);
            if (foodtypeRow != null)
            {
              ds.ImportRow(foodtypeRow);
            }
          }
        }
      }
      // Sorting the DefaultView and importing rows through it produces a new table whose rows are
      // stored in FoodTypeNo order, so callers that iterate the rows see them sorted.
      ds.DefaultView.Sort = "FoodTypeNo ASC";
      FoodDataSet.FoodTypesDataTable can = new FoodDataSet.FoodTypesDataTable();

      foreach (DataRowView row2 in ds.DefaultView)
      {
        can.ImportRow(row2.Row);
      }
      return can;
    }

    /// <summary>
    /// 报菜菜品
    /// </summary>
    /// <param name="OrderSubId"></param>
    /// <returns></returns>
    public MealBusinessDataSet.Meal_OrderFoodsDataTable GetServingOrderFoods(Guid ArrangeTableId)
    {
      return dbMealBusiness.GetSumbitAndNotServingOrderFoods(ArrangeTableId);
    }

    /// <summary>
    /// 报菜菜品台位
    /// </summary>
    public FoodDataSet.FoodTypesDataTable GetFoodTypesByServingOrderFoods(Guid ArrangeTableId)
    {
      // Same distinct-and-sort procedure as the hurry variant, applied to the foods returned for
      // serving announcements.
      FoodType ft = new FoodType();

      FoodDataSet.FoodTypesDataTable ds = new FoodDataSet.FoodTypesDataTable(); ;
      FoodDataSet.FoodTypesRow foodtypeRow;

      MealBusinessDataSet.Meal_OrderFoodsDataTable dt = this.GetServingOrderFoods(ArrangeTableId);

      if (dt.Count > 0)
      {
        foreach (MealBusinessDataSet.Meal_OrderFoodsRow row in dt)
        {
          FoodDataSet.FoodTypesRow row1 = ds.FindById(row.FoodTypeId);
          if (row1 == null)
          {
            foodtypeRow = ft.GetAFoodType(row.FoodTypeId);
            if (foodtypeRow != null)
            {
              ds.ImportRow(foodtypeRow);
            }
          }
        }
      }
      ds.DefaultView.Sort = "FoodTypeNo ASC";

      FoodDataSet.FoodTypesDataTable can = new FoodDataSet.FoodTypesDataTable();

      foreach (DataRowView row1 in ds.DefaultView)
      {
        can.ImportRow(row1.Row);
      }
      return can;
    }

    /// <summary>
    /// Reads a key from the MealBusiness.exe.ini file in the application base directory; a null or
    /// empty value comes back as string.Empty.
    /// </summary>
    private string GetConfigurationValue(string key)
    {
      string appConfigPath = AppDomain.CurrentDomain.BaseDirectory + "MealBusiness.exe.ini";
      string value = Obneza.HsHotelDAL.XmlConfigurationFileRW.IniReadValue(key, appConfigPath);
      if (string.IsNullOrEmpty(value))
      {
        return string.Empty;
      }
      return value;
    }

    /// <summary>
    /// 获取账单客户会员卡类型的卡号
    /// </summary>
    /// <param name="billid"></param>
    /// <param name="iscarryover"></param>
    /// <returns></returns>
    public string GetClubCardNOByBillId(Guid billid, string iscarryover)
    {
      return dbMealBusiness.GetClubCardNOByBillId(billid, iscarryover);
    }
    /// <summary>
    /// 查询挂账合同ID
    /// </summary>
    /// <param name="billid"></param>
    /// <param name="iscarryover"></param>
    /// <returns></returns>
    public Guid GetContractIdByBillId(Guid billid, string iscarryover)
    {
      return dbMealBusiness.GetContractIdByBillId(billid, iscarryover);
    }

    /// <summary>
    /// 检查台位是否使用团购
    /// </summary>
    /// <param name="mArrangedTableId"></param>
    /// <returns></returns>
    public bool CheckTableUseGroupBuy(Guid mArrangedTableId)
    {
        // Convert.ToInt32 turns a null result into 0 and throws for DBNull or non-numeric values,
        // which this method reports as false. True means the count is positive.
        object objCount = new NewMealBusinessDataSetTableAdapters.Meal_GroupBuyCouponsTableAdapter().CheckTableUseGroupBuy(mArrangedTableId);
        int count = 0;
        try
        {   
          count = Convert.ToInt32(objCount);
        }
        catch
        {
          return false;
        }

        if (count > 0) return true;

      return false;
    }

    /// <summary>
    /// 检查台位是否使用某个团购
    /// </summary>
    /// <param name="mArrangedTableId"></param>
    /// <returns></returns>
    public bool CheckOneTableUseGroupBuy(Guid mArrangedTableId,Guid mTableId)
    {
        // Same conversion rule as CheckTableUseGroupBuy, narrowed to one table within the
        // arrangement.
        object objCount = new NewMealBusinessDataSetTableAdapters.Meal_GroupBuyCouponsTableAdapter().CheckOneTableUseGroupBuy(mArrangedTableId,mTableId);
        int count = 0;
      
      try
      {
        count = Convert.ToInt32(objCount);
      }
      catch
      {
        return false;
      }

      if (count > 0)
        return true;

      return false;
    }

    public bool UpdatePayBillPrintTimes(Guid billid)
    {
        return dbMealBusiness.UpdatePayBillPrintTimes(billid);
    }

    /// <summary>
    /// Each MealBusiness creates two separate DBMealBusiness instances. Link-row work goes through
    /// dbCombine and most other data calls through dbMealBusiness; the cap checks and group-buy
    /// checks create their own table adapters instead.
    /// </summary>
    private IMealBusiness dbMealBusiness = new DBMealBusiness();
    private ICombineTables dbCombine = new DBMealBusiness();

    /// <summary>
    /// 微生活接口服务
    /// </summary>
    public WeiShengHuoInterface wshInterFace = new WeiShengHuoInterface();
  }
}
