/*
 * Provides the business-layer entry point for kitchen and bill printing, and sends print notices
 * to a message queue on a print server. OrderFoodsPrint passes almost every call unchanged to a
 * DBOrderFoodsPrint instance held behind the IOrderFoodsPrint interface. Only RePrintAFood and
 * RePrintATask do their own work: they read stored print tasks through table adapters, copy them
 * into new rows marked as reprints, and write those rows back. MessageSender is a static class
 * that opens the queue once in its static constructor. Its SenderMessage method then pushes
 * FoodPrintNotice objects to that queue, and IsMSMQExistAndRunning checks whether the MSMQ service
 * runs on the local machine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obneza.HsHotelDAL.MealDAL.ProductionDataSetTableAdapters;
using ProductionDataSetTableAdapters = Obneza.HsHotelDAL.MealDAL.ProductionDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Production;
using System.Messaging;

namespace Obneza.Meal
{  
    /// <summary>
    /// Adds no validation or caching of its own except in the two reprint methods, so null, empty
    /// or unknown ids reach the backend as given. Each instance creates its own backend object
    /// through the field initializer of ifoodPrint.
    /// </summary>
    public class OrderFoodsPrint
    {

        /// <summary>
        /// Assigns printers by food type and dining table. Five printer slots each take a printer
        /// name, a group flag and a bill style. Because the strings and bools are passed by
        /// position, swapping two arguments of the same type still compiles but stores the wrong
        /// setting.
        /// </summary>
        public void SetFoodsPrintersFoodTypes(IList<System.Guid> FoodTypes,
            IList<System.Guid> DiningTables,
            string BarSwipeFoodPrinter,
            string KitchenSwipeFoodPrinter,
            string KitchenFoodProductionPrinter,
            string BackupPrinter,
            string OtherPrinter,
            bool IsPrinterGroupBarSwipeFoodPrinter,
            bool IsPrinterGroupKitchenSwipeFoodPrinter,
            bool IsPrinterGroupKitchenFoodProductionPrinter,
            bool IsPrinterGroupBackupPrinter,
            bool IsPrinterGroupOtherPrinter,
            string BarSwipeFoodPrinterBillStyle,
            string KitchenSwipeFoodPrinterBillStyle,
            string KitchenFoodProductionPrinterBillStyle,
            string BackupPrinterBillStyle,
            string OtherPrinterBillStyle
            ) {
                ifoodPrint.SetFoodsPrintersFoodTypes(FoodTypes,
                DiningTables,
                BarSwipeFoodPrinter,
                KitchenSwipeFoodPrinter,
                KitchenFoodProductionPrinter,
                BackupPrinter,
                OtherPrinter,
                IsPrinterGroupBarSwipeFoodPrinter,
                IsPrinterGroupKitchenSwipeFoodPrinter,
                IsPrinterGroupKitchenFoodProductionPrinter,
                IsPrinterGroupBackupPrinter,
                IsPrinterGroupOtherPrinter,
                BarSwipeFoodPrinterBillStyle,
                KitchenSwipeFoodPrinterBillStyle,
                KitchenFoodProductionPrinterBillStyle,
                BackupPrinterBillStyle,
                OtherPrinterBillStyle
                );
        }
        /// <summary>
        /// Same positional parameter layout as SetFoodsPrintersFoodTypes, but the first list holds
        /// food ids instead of food type ids, and the call goes to a different backend method.
        /// </summary>
        public void SetFoodsPrinters(IList<System.Guid> FoodIds,
            IList<System.Guid> DiningTables,
            string BarSwipeFoodPrinter,
            string KitchenSwipeFoodPrinter,
            string KitchenFoodProductionPrinter,
            string BackupPrinter,
            string OtherPrinter,
            bool IsPrinterGroupBarSwipeFoodPrinter,
            bool IsPrinterGroupKitchenSwipeFoodPrinter,
            bool IsPrinterGroupKitchenFoodProductionPrinter,
            bool IsPrinterGroupBackupPrinter,
            bool IsPrinterGroupOtherPrinter,
            string BarSwipeFoodPrinterBillStyle,
            string KitchenSwipeFoodPrinterBillStyle,
            string KitchenFoodProductionPrinterBillStyle,
            string BackupPrinterBillStyle,
            string OtherPrinterBillStyle
            )
        {
            ifoodPrint.SetFoodsPrinters(FoodIds,
            DiningTables,
            BarSwipeFoodPrinter,
            KitchenSwipeFoodPrinter,
            KitchenFoodProductionPrinter,
            BackupPrinter,
            OtherPrinter,
            IsPrinterGroupBarSwipeFoodPrinter,
            IsPrinterGroupKitchenSwipeFoodPrinter,
            IsPrinterGroupKitchenFoodProductionPrinter,
            IsPrinterGroupBackupPrinter,
            IsPrinterGroupOtherPrinter,
            BarSwipeFoodPrinterBillStyle,
            KitchenSwipeFoodPrinterBillStyle,
            KitchenFoodProductionPrinterBillStyle,
            BackupPrinterBillStyle,
            OtherPrinterBillStyle
            );
        }


        /// <summary>
        /// Saves a whole printer-assignment table that the caller has already edited, instead of
        /// building the rows from separate arguments as the list-based overloads do.
        /// </summary>
        public void SetFoodsPrinters(ProductionDataSet.FoodPrinterAssignDataTable foodprinterSetting)
        {
            ifoodPrint.SetFoodsPrinters(foodprinterSetting);
        }

        /// <summary>
        /// Returns the assignment table in the shape the table overload of SetFoodsPrinters
        /// accepts, so a caller can read it, edit its rows and save it back.
        /// </summary>
        public ProductionDataSet.FoodPrinterAssignDataTable GetFoodsPrinters()
        {
            return ifoodPrint.GetFoodsPrinters();
        }

        public void SetSubstitutePrinter(ProductionDataSet.SubstitutePrintersDataTable substitutePrinters)
        {
            ifoodPrint.SetSubstitutePrinter(substitutePrinters);
        }

        public ProductionDataSet.SubstitutePrintersDataTable GetSubstitutePrinters()
        {
            return ifoodPrint.GetSubstitutePrinters();
        }

        public void SetFoodPrintOrderForm(ProductionDataSet.FoodPrintOrderFormRow OrderForm)
        {
            ifoodPrint.SetFoodPrintOrderForm(OrderForm);
        }

        /// <summary>
        /// Looks up one order-form row by enum value. SetFoodPrintOrderForm writes such a row back.
        /// </summary>
        public ProductionDataSet.FoodPrintOrderFormRow GetFoodPrintOrderForm(EnumFoodPrintOrderForm orderForm)
        {
            return ifoodPrint.GetFoodPrintOrderForm(orderForm);
        }

        public ProductionDataSet.FoodsPrintListDataTable GetPrintLogs()
        {
            return ifoodPrint.GetPrintLogs();
        }

        /// <summary>
        /// The filter values are passed on unchanged. What a null isTransferred or isCompleted, or
        /// an empty text filter, means is decided by the backend.
        /// </summary>
        public ProductionDataSet.FoodsPrintListDataTable GetPrintLogs(System.DateTime dtBegin, System.DateTime dtEnd, string dingTableNo, string foodName, string ordererNo, bool? isTransferred, bool? isCompleted)
        {
            return ifoodPrint.GetPrintLogs( dtBegin,  dtEnd,  dingTableNo,  foodName,  ordererNo,  isTransferred,  isCompleted);
        }

        /// <summary>
        /// Takes exactly the same filters as the filtered GetPrintLogs, but forwards them to a
        /// separate backend query, so the two can return different rows for the same input.
        /// </summary>
        public ProductionDataSet.FoodsPrintListDataTable QueryPrintFoodList(System.DateTime dtBegin, System.DateTime dtEnd, string dingTableNo, string foodName, string ordererNo, bool? isTransferred, bool? isCompleted)
        {
            return ifoodPrint.QueryPrintFoodList( dtBegin,  dtEnd,  dingTableNo,  foodName,  ordererNo,  isTransferred,  isCompleted);
        }

        /// <summary>
        /// 返回所有的订单类型。
        /// </summary>
        public ProductionDataSet.Production_FoodPrintOrderFormSettingsDataTable GetFoodPrintOrderForms()
        {
            return ifoodPrint.GetFoodPrintOrderForms();
        }

        public MealBusinessDataSet.Meal_OrderFoodsRow GetAOrderFoodById(System.Guid id)
        {
            return ifoodPrint.GetAOrderFoodById( id);
        }

        public ProductionDataSet.FoodsPrintListDataTable GetDataBy_ArrangedTableId(System.Guid Id)
        {
            return ifoodPrint.GetDataBy_ArrangedTableId(Id);
        }

        public ProductionDataSet.FoodsPrintListDataTable GetByJobIdentity(string jobIdentity)
        {
            return ifoodPrint.GetByJobIdentity(jobIdentity);
        }

        /// <summary>
        /// The isPlaceOrder flag is passed straight through. The one-argument overload below calls
        /// a different backend method and does not pass a default flag.
        /// </summary>
        public ProductionDataSet.FoodsPrintListRow GetOrderFoodPrintInfo(System.Guid orderFoodId, bool isPlaceOrder)
        {
            return ifoodPrint.GetOrderFoodPrintInfo( orderFoodId,  isPlaceOrder);
        }
        public ProductionDataSet.FoodsPrintListRow GetOrderFoodPrintInfo(System.Guid orderFoodId)
        {
            return ifoodPrint.GetOrderFoodPrintInfo(orderFoodId);
        }
        /// <summary>
        /// Returns a FoodsPrintInfoRow instead of the FoodsPrintListRow that both
        /// GetOrderFoodPrintInfo overloads return.
        /// </summary>
        public ProductionDataSet.FoodsPrintInfoRow NewGetOrderFoodPrintInfo(System.Guid orderFoodId)
        {
            return ifoodPrint.NewGetOrderFoodPrintInfo(orderFoodId);
        }

        public ProductionDataSet.ConsumBillPrinterAssignDataTable GetConsumBillPrinter()
        {
            return ifoodPrint.GetConsumBillPrinter(); 
        }
        /// <summary>
        /// Assigns one bill printer name and bill style to every dining table in the list in a
        /// single call.
        /// </summary>
        public void SetConsumBillPrinters(IList<System.Guid> DiningTables,
            string ConsumBillPrinters, string BillStyle)
        {
            ifoodPrint.SetConsumBillPrinters(DiningTables, ConsumBillPrinters, BillStyle);
        }
        /// <summary>
        /// Table-based counterpart that saves consume-bill printer rows the caller has already
        /// edited.
        /// </summary>
        public void SetConsumBillPrinters(ProductionDataSet.ConsumBillPrinterAssignDataTable dtblConsumBillPrinters)
        {
            ifoodPrint.SetConsumBillPrinters(dtblConsumBillPrinters);
        }
        public ProductionDataSet.ConsumBillPrinterAssignDataTable GetATableBillPrinterById(System.Guid TableId)
        {
            return ifoodPrint.GetATableBillPrinterById( TableId);
        }

        /// <summary>
        /// 提示单打印机设置
        /// </summary>
        /// <returns>打印机设置表</returns>
        public ProductionDataSet.AdviceNotePrinterAssignDataTable GetAdviceNotePrinter()
        {
            return ifoodPrint.GetAdviceNotePrinter();
        }

        /// <summary>
        /// 提示单打印机设置
        /// </summary>
        /// <param name="DiningTables">台位Id</param>
        /// <param name="Foodtypes">食物类型Id</param>
        /// <param name="AdviceNotePrinters">提示单打印机名称</param>
        /// <param name="isPrintChangetable">是否打印换台提示单</param>
        /// <param name="isPrintHurryUp">是否打印催菜提示单</param>
        /// <param name="isPrintServering">是否打印上菜提示单</param>
        /// <param name="isSuitReturnSale">符合该类型的台位是否需打印退菜提示单</param>
        public void SetAdviceNotePrinters(IList<System.Guid> DiningTables, IList<System.Guid> Foodtypes, 
            string AdviceNotePrinters, bool isPrintChangetable, bool isPrintHurryUp, bool isPrintServering, bool isSuitReturnSale)
        {
            ifoodPrint.SetAdviceNotePrinters(DiningTables, Foodtypes, AdviceNotePrinters, isPrintChangetable, isPrintHurryUp, isPrintServering, isSuitReturnSale);
        }

        /// <summary>
        /// 提示单打印机设置
        /// </summary>
        /// <param name="dtblAdviceNotePrinters">提示单打印机设置datatable</param>
        public void SetAdviceNotePrinters(ProductionDataSet.AdviceNotePrinterAssignDataTable dtblAdviceNotePrinters)
        {
            ifoodPrint.SetAdviceNotePrinters(dtblAdviceNotePrinters);
        }

        /// <summary>
        /// Looks up the advice-note printer setting for one table and food type pair.
        /// </summary>
        public ProductionDataSet.AdviceNotePrinterAssignDataTable GetAAdviceNotePrinterById(
           System.Guid TableId, System.Guid mFoodTypeid)
        {
            return ifoodPrint.GetAAdviceNotePrinterById(TableId, mFoodTypeid);

        }

        /// <summary>
        /// 已点菜是否送单
        /// </summary>
        public bool CheckOrderFoodSend(Guid OrderFoodId)
        {
          return ifoodPrint.CheckOrderFoodSend(OrderFoodId);
        }
        /// <summary>
        /// 返回回菜菜量
        /// </summary>
        public decimal GetHaveReturnFoodQuantity(Guid OrderFoodId)
        {
            return ifoodPrint.GetHaveReturnFoodQuantity(OrderFoodId);
        }


        /// <summary>
        /// 返回使用过的打印机，及最后一次使用时间
        /// </summary>
        public ProductionDataSet.UsePrintersDataTable GetUsePrinters()
        {
            return ifoodPrint.GetUsePrinters();
        }


        /// <summary>
        /// 查询所有的打印机的闲忙时间设置
        /// </summary>
        public ProductionDataSet.PrinterTimeSettingDataTable GetAllPrinterTimeSetting()
        {
            return ifoodPrint.GetAllPrinterTimeSetting();
        }

        /// <summary>
        /// 更新打印机闲忙时间设置
        /// </summary>
        public void UpdatePrinterTimeSetting(ProductionDataSet.PrinterTimeSettingDataTable dt)
        {
            ifoodPrint.UpdatePrinterTimeSetting(dt);
        }

        /// <summary>
        /// 更新打印任务集
        /// </summary>
        public void UpdatePrintTask(ProductionDataSet.PrintTaskDataTable ptDT)
        {
            ifoodPrint.UpdatePrintTask(ptDT);
        }

        /// <summary>
        /// 更新打印任务行到数据库
        /// </summary>
        /// <param name="ptRow">要更新到数据库的打印任务行</param>
        public void UpdateAPrintTaskRow(ProductionDataSet.PrintTaskRow  ptRow )
        {
            ifoodPrint.UpdateAPrintTaskRow(ptRow);
        }

        /// <summary>
        /// 更新打印菜品集
        /// </summary>
        public void UpdatePrintFoodsList(ProductionDataSet.PrintFoodsListDataTable pflDT)
        {
            ifoodPrint.UpdatePrintFoodsList(pflDT);
        }


        /// <summary>
        /// 根据打印任务ID，返回该打印任务的菜品集
        /// </summary>
        public ProductionDataSet.PrintFoodsListDataTable GetPrintFoodsListByPrintTaskId(Guid PrintTaskId)
        {
            return ifoodPrint.GetPrintFoodsListByPrintTaskId(PrintTaskId);
        }

        /// <summary>
        /// 根据打印机名称，返回该打印机的打印任务
        /// </summary>
        public ProductionDataSet.PrintTaskDataTable GetPrintTaskByPrinterName(string PrinterName)
        {
            return ifoodPrint.GetPrintTaskByPrinterName(PrinterName);
        }

        /// <summary>
        /// 解决消息队列
        /// </summary>
        /// <param name="rowMsg">消息行</param>
        /// <param name="ptDT">打印任务集</param>
        /// <param name="pflDT">打印任务菜品行集</param>
        public void UpdateResolveMessage(ProductionDataSet.MessagesRow rowMsg, ProductionDataSet.PrintTaskDataTable ptDT, ProductionDataSet.PrintFoodsListDataTable pflDT)
        {
            // Passes the message row, task table and dish table to the backend together in one
            // call, so it handles all three at once.
            ifoodPrint.UpdateResolveMessage(rowMsg, ptDT, pflDT);
        }

        /// <summary>
        /// 将更新过的打印日志更新到数据库
        /// </summary>
        public void UpdatePrinterLog(ProductionDataSet.PrinterLogRow printerLogRow)
        {
            // Writes one printer log row the caller has already changed. QueryPrinterLog reads
            // such rows back by time range and printer name.
            ifoodPrint.UpdatePrinterLog(printerLogRow);
        }


        /// <summary>
        /// 根据时间与打印机返回打印日志
        /// </summary>
        public ProductionDataSet.PrinterLogDataTable QueryPrinterLog(DateTime beginDate, DateTime endDate, string PrinterName)
        {
            return ifoodPrint.QueryPrinterLog(beginDate, endDate, PrinterName);
        }

        /// <summary>
        /// 加菜需打印
        /// </summary>
        public bool CheckAddFoods(Guid OrderFoodId)
        {
            return ifoodPrint.CheckAddFoods(OrderFoodId);
        }
        
        /// <summary>
        /// 重开台需打印
        /// </summary>
        public bool CheckReOpenTable(Guid OrderFoodId)
        {
            return ifoodPrint.CheckReOpenTable(OrderFoodId);
        }


        /// <summary>
        /// Returns printer groups through a backend method separate from GetPrinterGroups below.
        /// </summary>
        public ProductionDataSet.Production_PrinterGroupsDataTable QueryPrinterGroups()
        {
            return ifoodPrint.QueryPrinterGroups();
        }

        /// <summary>
        /// 查询打印机
        /// </summary>
        public ProductionDataSet.BusinessHour_PrintersDataTable GetBusinessHour_Printers()
        {
            return ifoodPrint.GetBusinessHour_Printers();
        }

        /// <summary>
        /// 保存打印机到打印机组
        /// </summary>
        /// <param name="dt">打印机组</param>
        /// <param name="dtDetail">打印机组明细</param>
        public void UpdatePrinterGroupsAndDetails(ProductionDataSet.Production_PrinterGroupsDataTable dt, ProductionDataSet.Production_PrinterGroupDetailsDataTable dtDetail)
        {
            // Saves group rows and their detail rows together. DeletePrinter and
            // DeletePrinterGroups remove them again, one detail or one group at a time.
            ifoodPrint.UpdatePrinterGroupsAndDetails(dt, dtDetail);
        }

        /// <summary>
        /// 删除打印机组中的打印机
        /// </summary>
        /// <param name="DetailId">打印机组明细Id</param>
        public void DeletePrinter(Guid DetailId)
        {
            ifoodPrint.DeletePrinter(DetailId);
        }

       /// <summary>
        /// 删除打印机组
        /// </summary>
        /// <param name="row">打印机组行</param>
        public void DeletePrinterGroups(ProductionDataSet.Production_PrinterGroupsRow row)
        {
            ifoodPrint.DeletePrinterGroups(row);
        }

        /// <summary>
        /// The backend takes the error text by ref, while this wrapper exposes it as out. ErrorMsg
        /// is therefore set to null first, which satisfies definite assignment and gives callers
        /// null unless the backend writes a message. CurrentValue is ref in both places, so the
        /// caller sees any value the backend sets.
        /// </summary>
        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            ErrorMsg = null;
            return  ifoodPrint.GetCurrentNo(ref   CurrentValue, ref   ErrorMsg);
        }
        public ProductionDataSet.Production_PrinterGroupDetailsDataTable GetPrinterDetailByGroupId(Guid printerGroupId)
        {
            return ifoodPrint.GetPrinterDetailByGroupId(printerGroupId);
        }
        public ProductionDataSet.Production_PrinterGroupsDataTable GetPrinterGroups()
        {
            return ifoodPrint.GetPrinterGroups();
        }
        public ProductionDataSet.Production_PrinterGroupsDataTable GetPrinterGroupsById(Guid printerGroupsId)
        {
            return ifoodPrint.GetPrinterGroupsById(printerGroupsId);
        }
        /// <summary>
        /// The replacement-printer methods below all use Production_BusinessHour_PrintersDataTable.
        /// Lookups go by row id, or by printer name together with a business id.
        /// </summary>
        public ProductionDataSet.Production_BusinessHour_PrintersDataTable GetReplacePrinters()
        {
            return ifoodPrint.GetReplacePrinters();
        }
        public void DeleteReplacePrinterById(Guid Id)
        {
            ifoodPrint.DeleteReplacePrinterById(Id);
        }
        public void UpdateReplacePrinters(ProductionDataSet.Production_BusinessHour_PrintersDataTable dt)
        {
            ifoodPrint.UpdateReplacePrinters(dt);
        }
        public ProductionDataSet.Production_BusinessHour_PrintersDataTable GetReplacePrinterById(Guid Id)
        {
            return ifoodPrint.GetReplacePrinterById(Id);
        }
        public ProductionDataSet.Production_BusinessHour_PrintersDataTable GetReplacePrinterByBusinessAndName(string printerName,int businessId)
        {
            return ifoodPrint.GetReplacePrinterByBusinessAndName(printerName, businessId);
        }


        /// <summary>
        /// 返回订单菜应去打印的打印机
        /// </summary>
        public string GetAOrderFoodPrinter(Guid orderFoodId, string mOrderFormType)
        {
            // Returns the printer for one ordered dish on the given order form type as a single
            // string.
            return ifoodPrint.GetAOrderFoodPrinter(orderFoodId, mOrderFormType);
        }

        /// <summary>
        /// 更新菜品打印机设置
        /// </summary>
        public void UpdateFoodPrinterAssign(ProductionDataSet.FoodPrinterAssignDataTable dt)
        {
            ifoodPrint.UpdateFoodPrinterAssign(dt);
        }


        /// <summary>
        ///根据打印机组名称返回菜品打印机设置
        /// </summary>
        /// <param name="printerGroupName">打印机组名称</param>
        public ProductionDataSet.FoodPrinterAssignDataTable GetFoodPrinterAssignByGroupName(string printerGroupName)
        {
            return ifoodPrint.GetFoodPrinterAssignByGroupName(printerGroupName);
        }

        /// <summary>
        /// This overload returns Production_GetFoodPrinterDataTable and takes an extra flag. The
        /// one-argument overload at the end of the class returns a FoodPrinterAssignDataTable
        /// through a different backend method.
        /// </summary>
        public ProductionDataSet.Production_GetFoodPrinterDataTable GetFoodPrinterByFoodTypeId(Guid foodTypeId, bool IsHaveFoodTypeId)
        {
            return ifoodPrint.GetFoodPrinterByFoodTypeId(foodTypeId, IsHaveFoodTypeId);
        }

        /// <summary>
        /// Field initializers run before any constructor body, so this backend exists before any
        /// method can be called, even though it is declared after them.
        /// </summary>
        private IOrderFoodsPrint ifoodPrint = new DBOrderFoodsPrint();

        static private ProductionDataSet.FoodsPrintListDataTable printJobs = new ProductionDataSet.FoodsPrintListDataTable();
        /// <summary>
        /// 单菜重打
        /// </summary>
        public void RePrintAFood(ProductionDataSet.FoodsPrintListRow mFPRow)
        {
            // Reprints one dish. The method reads the original task, then reads only that dish's
            // line inside the task, and copies both under a newly generated task id with the print
            // cause set to reprint. It then inserts the copies through these two adapters.
            ProductionDataSetTableAdapters.PrintTaskTableAdapter ptTA = new Obneza.HsHotelDAL.MealDAL.ProductionDataSetTableAdapters.PrintTaskTableAdapter();
            ProductionDataSetTableAdapters.PrintFoodsListTableAdapter pflTA = new Obneza.HsHotelDAL.MealDAL.ProductionDataSetTableAdapters.PrintFoodsListTableAdapter();

            ProductionDataSet.PrintTaskDataTable NewpDT = new ProductionDataSet.PrintTaskDataTable();
            ProductionDataSet.PrintFoodsListDataTable NewpfDT = new ProductionDataSet.PrintFoodsListDataTable();

            ProductionDataSet.PrintTaskDataTable pDT = new ProductionDataSet.PrintTaskDataTable();
 
            pDT = ptTA.GetDataByTaskId(mFPRow.TaskId); 
            // If the task id no longer matches a stored task, the method returns without writing
            // anything and without telling the caller.
            if (pDT.Rows.Count < 1)
            {
                return;
            }
            ProductionDataSet.PrintTaskRow pRow = pDT[0]; 

            // The dish line is looked up by task id and OrderFoodId together, so only the selected
            // dish is reprinted. If several rows match, only the first is used.
            ProductionDataSet.PrintFoodsListDataTable pfDT = pflTA.GetDataByTaskId(pRow.TaskId, mFPRow.OrderFoodId);
            if (pfDT.Rows.Count < 1)
            {
                return;
            }
            ProductionDataSet.PrintFoodsListRow pfRow = pfDT[0];
             
            // A fresh Guid makes the reprint a new task row instead of reusing the key of the
            // original task.
            System.Guid NewTaskId = System.Guid.NewGuid(); 
            ProductionDataSet.PrintTaskRow NewpRow = NewpDT.NewPrintTaskRow();
            NewpRow.TaskId = NewTaskId;
            NewpRow.DiningTableId = pRow.DiningTableId;
            NewpRow.DiningTableNo = pRow.DiningTableNo;
            NewpRow.DiningTableName = pRow.DiningTableName;
            NewpRow.OrderFormId = pRow.OrderFormId;
            NewpRow.OrderFormType = pRow.OrderFormType;
            // FoodNames is set to this one dish's name, not to the original task's FoodNames, so
            // the new task names only the reprinted dish.
            NewpRow.FoodNames = pfRow.FoodName;
            // Nullable columns are copied only after their Is...Null check, because the getter of
            // a typed DataRow throws StrongTypingException when the column holds DBNull. The three
            // old-table fields are copied together based on OldDiningTableId alone.
            if (!pRow.IsOldDiningTableIdNull())
            {
                NewpRow.OldDiningTableId = pRow.OldDiningTableId;
                NewpRow.OldDiningTableNo = pRow.OldDiningTableNo;
                NewpRow.OldDiningTableName = pRow.OldDiningTableName;
            }
            NewpRow.FoodtypeId = pRow.FoodtypeId;
            NewpRow.ReceivedJobPrinter = pRow.ReceivedJobPrinter;
            NewpRow.ExecuteJobPrinter = pRow.ExecuteJobPrinter;
            // The start time comes from the server clock, not the local clock, so all reprints are
            // stamped on the same time base.
            NewpRow.BeginTime = Obneza.Common.HsHotelEnvironment.GetServerDatetime();
            // The print cause is stored as the enum member's name string.
            NewpRow.PrintCause = EnumPrintCause.Reprint.ToString();
            NewpRow.OrderFormFileName = pRow.OrderFormFileName;
            if (!pRow.IsSubmitDatetimeNull())
            {
                NewpRow.SubmitDatetime = pRow.SubmitDatetime;
            }
            if (!pRow.IsIsSuitNamePrintTitleNull())
            {
                NewpRow.IsSuitNamePrintTitle = pRow.IsSuitNamePrintTitle;
            }
            if (!pRow.IsSuitCaptainIdNull())
            {
                NewpRow.SuitCaptainId = pRow.SuitCaptainId;
            }
            NewpRow.PlatTypeId = pRow.PlatTypeId;
            if (!pRow.IsAddTitleStringNull())
            {
                NewpRow.AddTitleString = pRow.AddTitleString;
            }
            // If adding the row to the in-memory table fails, the method returns quietly and
            // nothing is written.
            try
            {
                NewpDT.AddPrintTaskRow(NewpRow);
            }
            catch
            {
                return;
            }

            // The new dish line is linked to the new task through PrintTaskId, not to the original
            // task.
            ProductionDataSet.PrintFoodsListRow NewpfRow = NewpfDT.NewPrintFoodsListRow();
            NewpfRow.PrintTaskId = NewTaskId;
            // The fields copied here without null checks go through typed getters, so a DBNull in
            // any of them in the source line throws before anything is saved.
            NewpfRow.OrderFoodId = pfRow.OrderFoodId;
            NewpfRow.FoodTypeId = pfRow.FoodTypeId;
            NewpfRow.FoodTypeName = pfRow.FoodTypeName;
            NewpfRow.FoodId = pfRow.FoodId;
            NewpfRow.FoodNo = pfRow.FoodNo;
            NewpfRow.FoodName = pfRow.FoodName;
            NewpfRow.Specification = pfRow.Specification;
            NewpfRow.Price = pfRow.Price;
            NewpfRow.Quantity = pfRow.Quantity;
            NewpfRow.OrderFoodCategory = pfRow.OrderFoodCategory;
            NewpfRow.IsServing = pfRow.IsServing;
            NewpfRow.ArrangedTableId = pfRow.ArrangedTableId;
            NewpfRow.CaptainsOrderId = pfRow.CaptainsOrderId;
            NewpfRow.MealCaptainsOrderId = pfRow.MealCaptainsOrderId;
            NewpfRow.CaptainsOrderName = pfRow.CaptainsOrderName;
            NewpfRow.DiningTableId = pfRow.DiningTableId;
            NewpfRow.DiningTableName = pfRow.DiningTableName;
            NewpfRow.DiningTableNo = pfRow.DiningTableNo;
            NewpfRow.IsReturnSale = pfRow.IsReturnSale;
            NewpfRow.IsHurried = pfRow.IsHurried;
            // Optional text fields become string.Empty when they are null in the source, so the
            // copy never holds DBNull in these columns.
            NewpfRow.Tastes4Food = pfRow.IsTastes4FoodNull() ? string.Empty : pfRow.Tastes4Food;
            NewpfRow.AvoidCertains4Food = pfRow.IsAvoidCertains4FoodNull() ? string.Empty : pfRow.AvoidCertains4Food;
            NewpfRow.ProductMethods4Food = pfRow.IsProductMethods4FoodNull() ? string.Empty : pfRow.ProductMethods4Food;
            NewpfRow.Comment4Food = pfRow.IsComment4FoodNull() ? string.Empty : pfRow.Comment4Food;
            NewpfRow.NumberOfPerson = pfRow.NumberOfPerson;
            NewpfRow.AvoidCertains4Table = pfRow.IsAvoidCertains4TableNull() ? string.Empty : pfRow.AvoidCertains4Table;
            NewpfRow.Comment4Table = pfRow.IsComment4TableNull() ? string.Empty : pfRow.Comment4Table;
            NewpfRow.Tastes4Table = pfRow.IsTastes4TableNull() ? string.Empty : pfRow.Tastes4Table;
            NewpfRow.OrdererId = pfRow.OrdererId;
            NewpfRow.OrdererName = pfRow.OrdererName;
            NewpfRow.OrdererNo = pfRow.OrdererNo;
            NewpfRow.SerialNo = pfRow.IsSerialNoNull() ? string.Empty : pfRow.SerialNo;  
            NewpfDT.AddPrintFoodsListRow(NewpfRow);
            // The task is written before its dish line. No transaction is opened here, so if the
            // second Update throws, the new task is already stored without its dish. The exception
            // still reaches the caller.
            try
            {
                ptTA.Update(NewpDT);
                pflTA.Update(NewpfDT);
            }
            catch (Exception)
            {
                throw;
            }


        }

        /// <summary>
        /// 任务重打
        /// </summary>
        public void RePrintATask(ProductionDataSet.FoodsPrintListRow mFPRow)
        {
            // Reprints a whole task by copying only its task row. The dish lines stored under the
            // task are not read or copied.
            ProductionDataSetTableAdapters.PrintTaskTableAdapter ptTA = new Obneza.HsHotelDAL.MealDAL.ProductionDataSetTableAdapters.PrintTaskTableAdapter();

            ProductionDataSet.PrintTaskDataTable NewpDT = new ProductionDataSet.PrintTaskDataTable();


            ProductionDataSet.PrintTaskDataTable pDT = new ProductionDataSet.PrintTaskDataTable();

            pDT = ptTA.GetDataByTaskId(mFPRow.TaskId);
            // As in RePrintAFood, a missing task ends the call silently.
            if (pDT.Rows.Count < 1)
            {
                return;
            }
            ProductionDataSet.PrintTaskRow pRow = pDT[0]; 

            ProductionDataSet.PrintTaskRow NewpRow = NewpDT.NewPrintTaskRow();
            // Unlike RePrintAFood, this keeps the original TaskId. The copy is a newly added row,
            // so Update sends it as an insert under the existing id, and the dish lines already
            // stored under that id keep matching it.
            NewpRow.TaskId = pRow.TaskId;
            NewpRow.DiningTableId = pRow.DiningTableId;
            NewpRow.DiningTableNo = pRow.DiningTableNo;
            NewpRow.DiningTableName = pRow.DiningTableName;
            NewpRow.OrderFormId = pRow.OrderFormId;
            NewpRow.OrderFormType = pRow.OrderFormType;
            // FoodNames is copied from the original task, so the reprint lists all of its dishes.
            NewpRow.FoodNames = pRow.FoodNames;
            if (!pRow.IsOldDiningTableIdNull())
            {
                NewpRow.OldDiningTableId = pRow.OldDiningTableId;
                NewpRow.OldDiningTableNo = pRow.OldDiningTableNo;
                NewpRow.OldDiningTableName = pRow.OldDiningTableName;
            }
            NewpRow.FoodtypeId = pRow.FoodtypeId;
            NewpRow.ReceivedJobPrinter = pRow.ReceivedJobPrinter;
            NewpRow.ExecuteJobPrinter = pRow.ExecuteJobPrinter;
            // The rest of the copy matches RePrintAFood: a server-clock start time, the reprint
            // cause, and null-checked optional columns.
            NewpRow.BeginTime = Obneza.Common.HsHotelEnvironment.GetServerDatetime();
            NewpRow.PrintCause = EnumPrintCause.Reprint.ToString();
            NewpRow.OrderFormFileName = pRow.OrderFormFileName;
            if (!pRow.IsSubmitDatetimeNull())
            {
                NewpRow.SubmitDatetime = pRow.SubmitDatetime;
            }
            if (!pRow.IsIsSuitNamePrintTitleNull())
            {
                NewpRow.IsSuitNamePrintTitle = pRow.IsSuitNamePrintTitle;
            }
            if (!pRow.IsSuitCaptainIdNull())
            {
                NewpRow.SuitCaptainId = pRow.SuitCaptainId;
            }
            NewpRow.PlatTypeId = pRow.PlatTypeId;
            if (!pRow.IsAddTitleStringNull())
            {
                NewpRow.AddTitleString = pRow.AddTitleString;
            }
            // Both adding the row and saving it are inside the try. The catch only rethrows, so
            // any failure reaches the caller unchanged.
            try
            {
                NewpDT.AddPrintTaskRow(NewpRow);
                ptTA.Update(NewpDT);
            }
            catch
            {
                throw;
            }
           


        }

        /// <summary>
        /// 任务已发送
        /// </summary>
        public void TaskSetSended(System.Guid mTaskId)
        {
            // Marks one task as sent through the backend. TaskSetComplete below records the finish
            // together with an error flag and error text.
            ifoodPrint.TaskSetSended(mTaskId);
          
        }


        /// <summary>
        /// 任务完成
        /// </summary>
        public void TaskSetComplete(System.Guid mTaskId, bool isHappenErr, string mErrText)
        {
            // isHappenErr and mErrText are passed through unchanged. The backend decides what is
            // stored when the flag is false.
            ifoodPrint.TaskSetComplete(mTaskId, isHappenErr, mErrText);
            
        }



        /// <summary>
        /// Removes the food-printer settings of one dining table through the backend.
        /// </summary>
        public void DeleteFoodPrinterByDiningTableId(System.Guid diningTableId)
        {
            ifoodPrint.DeleteFoodPrinterByDiningTableId(diningTableId);
        }

        /// <summary>
        /// 根据菜类id返回该菜类的打印机
        /// </summary>
        public Obneza.HsHotelDAL.MealDAL.ProductionDataSet.FoodPrinterAssignDataTable GetFoodPrinterByFoodTypeId(Guid foodTypeId)
        {
           return ifoodPrint.GetFoodPrinterByFoodTypeId(foodTypeId);
        }
    }


    /// <summary>
    /// Holds one queue connection per process. It is created in the static constructor the first
    /// time the class is used and is never replaced afterwards.
    /// </summary>
    public static class MessageSender
    {
        /// <summary>
        /// Stays null when no print server is configured. SenderMessage checks for that case.
        /// </summary>
        static private MessageQueue  mq;
        static private string printServer;
        static MessageSender()
        {
            // The print server name is read only once, so a configuration change after the first
            // use of this class has no effect until the process restarts.
            printServer = Obneza.Common.HsHotelEnvironment.PrintServer;
            // Both null and empty names leave mq unset, which turns sending into a no-op.
            if (printServer != null && printServer != string.Empty )
            {
                // A direct format name addresses the private queue FoodsPrintQueue on the named
                // machine by its host name.
                mq = new MessageQueue(@"FORMATNAME:DIRECT=OS:" + printServer + @"\private$\FoodsPrintQueue"); 
                // TypesAlways writes full type information into each message, and Simple assembly
                // style leaves out assembly version details. The receiver must therefore be able
                // to load a FoodPrintNotice type with the same name.
                mq.Formatter = new BinaryMessageFormatter(System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple, System.Runtime.Serialization.Formatters.FormatterTypeStyle.TypesAlways); 
            }
        }

        /// <summary>
        /// When no queue was created, a notice is dropped without an exception, so callers cannot
        /// tell that nothing was sent.
        /// </summary>
        static public void SenderMessage(FoodPrintNotice fpn)
        {
            if (mq != null)
            {
                // Sends the notice through the binary formatter set in the static constructor.
                mq.Send(fpn);
            }
        }

        /// <summary>
        /// Checks only the services of the local machine, not the print server that the queue
        /// points to. The result can therefore be true while sending still fails, or false while
        /// the remote queue works.
        /// </summary>
        static public Boolean IsMSMQExistAndRunning ()
        {

            System.ServiceProcess.ServiceController[] services =
                System.ServiceProcess.ServiceController.GetServices();
            if (services != null)
                foreach (System.ServiceProcess.ServiceController service in services)
                {
                    // The comparison ignores letter case because ToUpper is applied to the service
                    // name. The first service named MSMQ decides the result.
                    if (service.ServiceName.ToUpper () == "MSMQ")
                    {
                        // Returns true only for the Running state. Stopped, paused or pending
                        // states all give false.
                        return service.Status == System.ServiceProcess.ServiceControllerStatus.Running;
                    }
                }
            // Also returns false when no service named MSMQ is installed.
            return false;
        }
    }
}
