/*
 * Submits ordered food rows to the kitchen and saves the whole bill with one call to
 * billTa.SaveBill. It may first remove unsubmitted items on a close-save, then recomputes totals
 * and suit prices. It then marks rows submitted: mRow alone, every pending row, or the return rows
 * in mSubmitFoodList. Along the way it builds FoodPrintNotice messages in a temporary
 * Production_Messages table and fills OrderList and ReturnList. The persisted rows (orderFoodsDT)
 * and display rows (dispayOrderFoodsDT) are matched by Id and updated side by side. After the save
 * it refreshes club card data; PDA callers and callers with isSaveBillThrowErr get exceptions
 * where UI callers get a message box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Obneza.Generic;
using Obneza.Common;
using Obneza.Meal;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
namespace Obneza.Meal
{
    public partial class NewMealBusiness
    {
        /// <summary>
        /// mRow is one row to submit, or null; isSubmittedAll submits every pending row. Both can
        /// be set in one call: mRow is handled first, and the all-rows passes then find it already
        /// submitted and skip it.
        /// </summary>
        public void SaveBill(NewMealBusinessDataSet.OrderFoodsRow mRow, bool isSubmittedAll)
        {
            RunTimeLogs.RunTimeLog("落单", "落单", "进入savebill", false);
            // When the bill failed to load, nothing is saved. PDA orders and callers that set
            // isSaveBillThrowErr get an exception; interactive callers return silently.
            if (isIniBillHappenError)
            {
                if (isPDAOrder||isSaveBillThrowErr)
                {
                    throw new Exception("获取单据出现错误，请重新进入台位！");
                }
                else
                {
                    return;
                }
            }
            // Runs only when settings demand that food is submitted before saving, this save
            // closes the table (isCloseSave), and the outlet is not fast food. isCloseSaveErr is
            // reset here and set only if the user cancels below.
            if (MealEnvironment.IsSaveFoodsMustSubmit && isCloseSave && !MealEnvironment.IsFastFood)
            {
                bool isExist = false;
                string name = string.Empty;
                string show = string.Empty;
                isCloseSaveErr = false;
                // Gathers the names of non-suit rows not yet submitted into a prompt text. Names
                // are joined on one line until that line passes 20 characters; the line is then
                // moved into name and a new line starts.
                foreach (NewMealBusinessDataSet.OrderFoodsRow row in dispayOrderFoodsDT)
                {
                    if (!row.IsSuit && !row.IsSubmitted)
                    {
                        isExist = true;
                        if (show == string.Empty)
                        {
                            show = row.FoodName;
                        }
                        else
                        {
                            // Example: a 15-character name A, then a 10-character name B, gives
                            // show "A，B" at 26 characters. A third name C then moves "A，B" into
                            // name and restarts show at C, so the final text is "A，B，\r\nC".
                            if (show.Length > 20)
                            {
                                if (name == string.Empty)
                                {
                                    name = show;
                                }
                                else
                                {
                                    name = name + "，\r\n" + show;
                                }
                                show = row.FoodName;
                            }
                            else
                            {
                                show = show + "，" + row.FoodName;
                            }
                        }
                    }
                }
                // Flushes the last partial line into name, or uses it alone when no line break was
                // needed.
                if (name == string.Empty)
                {
                    name = show;
                }
                else
                {
                    name = name + "，\r\n" + show;
                }
                if (isExist)
                {
                    // If the user cancels, isCloseSaveErr tells the caller the close was refused,
                    // and the method returns before anything is saved.
                    if (!MealEnvironment.IsFastFood && !HshotelMessage.DeleteQueryMessage(name + "\r\n未落单，不能保存，“确定”将删除未落单菜例并退出；“取消”则返回继续"))
                    {
                        isCloseSaveErr = true;
                        return;
                    }
                    // Walks backwards because rows are removed from dispayOrderFoodsDT while
                    // indexing it. The orderFoodsDT copy is Delete()d so the save can drop it,
                    // while the display copy is removed outright.
                    for (int i = dispayOrderFoodsDT.Rows.Count - 1; i >= 0; i--)
                    {
                        NewMealBusinessDataSet.OrderFoodsRow drOrder = dispayOrderFoodsDT[i];
                        if (!drOrder.IsSuit && !drOrder.IsSubmitted)
                        {
                            NewMealBusinessDataSet.OrderFoodsRow drOrder1 = orderFoodsDT.FindById(drOrder.Id);
                            drOrder1.Delete();
                            dispayOrderFoodsDT.RemoveOrderFoodsRow(drOrder);
                        }
                    }
                    // Second pass: a suit header whose detail rows (same CaptainsOrderId,
                    // IsSuitDetail) are all gone is removed. Its cap4suitDT row (keyed by the
                    // header's Id) and its capDT row (keyed by CaptainsOrderId) are deleted, and
                    // the header leaves the display.
                    for (int i = dispayOrderFoodsDT.Rows.Count - 1; i >= 0; i--)
                    {
                        NewMealBusinessDataSet.OrderFoodsRow drOrder = dispayOrderFoodsDT[i];
                        if (drOrder.IsSuit)
                        {
                            bool isExist1 = false;
                            foreach (NewMealBusinessDataSet.OrderFoodsRow r in dispayOrderFoodsDT)
                            {
                                if (r.IsSuitDetail && r.CaptainsOrderId == drOrder.CaptainsOrderId)
                                {
                                    isExist1 = true;
                                    break;
                                }
                            }
                            if (!isExist1)
                            {
                                NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow dr4 = cap4suitDT.FindById(drOrder.Id);
                                dr4.Delete();
                                NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow dr1 = capDT.FindById(drOrder.CaptainsOrderId);
                                dr1.Delete();
                                dispayOrderFoodsDT.RemoveOrderFoodsRow(drOrder);
                            }
                        }
                    }
                }
            }
            // Totals are recomputed except for PDA orders, unless checkout happens on the PDA or
            // the table is shared. ComputeBillSum fills mFoodDues and mFoodGiftSum, which are
            // copied into the first bill row, so billDT must hold a row here.
            if (!isPDAOrder || MealEnvironment.CheckOutByPDA || EnvironmentClass.IsSharingTable)
            {
                ComputeBillSum();
                billDT[0].VolumeOfConsumption = mFoodDues;
                billDT[0].GratisValue = mFoodGiftSum;
            }
            // mIsReCalcSuit can be set elsewhere to request a suit price recomputation. Clearing
            // it here makes the request apply to this save only.
            if ((isPDAOrder && MealEnvironment.CheckOutByPDA)|| EnvironmentClass.IsSharingTable || mIsReCalcSuit)
            {
                ReCalcSuitFoodsPrice();
                mIsReCalcSuit = false;
            }
            RunTimeLogs.RunTimeLog("落单", "落单", "判断入口，处理账单", false);
            // For a single suit detail, the display row whose Id equals the detail's
            // CaptainsOrderId is passed to ControlSuitCost.
            if (mRow != null && mRow.IsSuitDetail)
            {
                NewMealBusinessDataSet.OrderFoodsRow orderfoodsRow = dispayOrderFoodsDT.FindById(mRow.CaptainsOrderId);
                ControlSuitCost(orderfoodsRow);
            }
            // When submitting everything, each suit header not yet submitted goes through
            // ControlSuitCost before its rows are marked submitted.
            if (isSubmittedAll)
            {
                foreach (NewMealBusinessDataSet.OrderFoodsRow orderfoodsRow in dispayOrderFoodsDT)
                {
                    if (orderfoodsRow.IsSuit && !orderfoodsRow.IsSubmitted)
                    {
                        ControlSuitCost(orderfoodsRow);
                    }
                }
            }
            RunTimeLogs.RunTimeLog("落单", "落单", "套餐成本控制", false);
            // tmpProDT holds only this call's production messages and is handed to
            // billTa.SaveBill. The server time is read once, so every row and message from this
            // call shares one timestamp.
            NewMealBusinessDataSet.Production_MessagesDataTable tmpProDT = new NewMealBusinessDataSet.Production_MessagesDataTable();
            DateTime dtmSubmitDate = HsHotelEnvironment.GetServerDatetime();
            // OrderList and ReturnList are rebuilt on each call with the Ids of ordered and
            // returned rows that produce print info; billTa.SaveBill receives both.
            OrderList = new List<Guid>();
            ReturnList = new List<Guid>();
            if (mRow != null)
            {
                // Operator check: it passes for PDA orders, when SubmitByMyself is off, or when
                // the current operator placed the row. If it fails, mRow is left untouched and
                // nothing is logged.
                if (isPDAOrder || !MealEnvironment.SubmitByMyself || (MealEnvironment.SubmitByMyself && mRow.OrdererId == mOperRow.Id))
                {
                    // Both the orderFoodsDT row with mRow's Id and mRow itself are updated. If no
                    // FoodsRow is found, neither branch runs, but the success log below is still
                    // written.
                    NewMealBusinessDataSet.OrderFoodsRow orderfoodsRow = orderFoodsDT.FindById(mRow.Id);
                    NewMealBusinessDataSet.FoodsRow foodRow = foodDT.FindById(orderfoodsRow.FoodId);
                    if (foodRow != null && foodRow.IsNeedSubmit) //需要下单
                    {
                        orderfoodsRow.IsSubmitted = true;
                        orderfoodsRow.SubmitDatetime = dtmSubmitDate;
                        // isSendKitChen decides between the "已落" and "不打印" status texts. The same
                        // choice is repeated on mRow below.
                        orderfoodsRow.IsSendKitChen = isSendKitChen;
                        if (isSendKitChen)
                        {
                            orderfoodsRow.SubmitStatus = "已落";
                        }
                        else
                        {
                            orderfoodsRow.SubmitStatus = "不打印";
                        }

                        mRow.IsSubmitted = true;
                        mRow.SubmitDatetime = dtmSubmitDate;
                        mRow.IsSendKitChen = isSendKitChen;
                        // Production rows point to their parent order row through FoodTypeId. They
                        // take the parent's submitted and kitchen flags, but only when
                        // ofProductionDT has rows.
                        if (ofProductionDT != null && ofProductionDT.Rows.Count > 0)
                        {
                            foreach (NewMealBusinessDataSet.OrderFoodsRow r in dispayOrderFoodsDT)
                            {
                                if (r.IsProduction && r.FoodTypeId == mRow.Id)
                                {
                                    r.IsSubmitted = true;
                                    r.IsSendKitChen = isSendKitChen;
                                }
                            }
                        }
                        if (isSendKitChen)
                        {
                            mRow.SubmitStatus = "已落";
                        }
                        else
                        {
                            mRow.SubmitStatus = "不打印";
                        }

                        // The single-row path sends one notice holding just this Id. IsReturnSale
                        // picks both the print cause and whether the Id goes to ReturnList or
                        // OrderList.
                        FoodPrintNotice pMsg = new FoodPrintNotice();
                        pMsg.Ids.Add(mRow.Id);
                        if (orderfoodsRow.IsReturnSale)
                        {
                            pMsg.PrintCause = EnumPrintCause.ReturnFood;
                            ReturnList.Add(mRow.Id);
                        }
                        else
                        {
                            pMsg.PrintCause = EnumPrintCause.OrderFood;
                            OrderList.Add(mRow.Id);
                        }
                        pMsg.CurDiningTableId = mPrimaryArr.DiningTableId;
                        pMsg.OldDiningTableNo = string.Empty;
                        pMsg.IsTransferred = false;


                        // Each notice is stored serialized in a Production_Messages row with
                        // IsEnded false, and it is saved together with the bill.
                        NewMealBusinessDataSet.Production_MessagesRow drFp = tmpProDT.NewProduction_MessagesRow();
                        drFp.Id = Guid.NewGuid();
                        drFp.FpMessage = pMsg.GetSerializeMessage();
                        drFp.SendTime = dtmSubmitDate;
                        drFp.IsEnded = false;
                        tmpProDT.AddProduction_MessagesRow(drFp);
                        // If building print info fails, the rows stay marked submitted in memory,
                        // but this call returns (or throws) before the bill is saved.
                        try
                        {
                            AddFoodsPrintInfoRow(orderfoodsRow);
                        }
                        catch (Exception exp)
                        {
                            if (isPDAOrder||isSaveBillThrowErr)
                            {
                                throw new Exception("生成落单信息错误，" + exp.Message);
                            }
                            HshotelMessage.CheckInformationMessage("生成落单信息错误，" + exp.Message);
                            return;
                        }
                    }
                    else if (foodRow != null && !foodRow.IsNeedSubmit)  //不需要下单
                    {
                        // Food that needs no submission is marked submitted with a time only: no
                        // notice, no list entry and no kitchen flag.
                        orderfoodsRow.IsSubmitted = true;
                        orderfoodsRow.SubmitDatetime = dtmSubmitDate;
                        mRow.IsSubmitted = true;
                        mRow.SubmitDatetime = dtmSubmitDate;
                    }

                    OperateLog("落单", "成功，台位号：" + tableRow.DiningTableNo + "账单号：" + BillRow.No + "菜例：" + mRow.FoodNo + mRow.FoodName + "数量：" + mRow.Quantity);
                }
            }

            //落退菜
            if (isSubmittedAll)
            {
                // All returns are grouped into one notice, pMsg4. Returns are processed before
                // ordered food, so their message row comes first in tmpProDT.
                FoodPrintNotice pMsg4 = new FoodPrintNotice();
                foreach (NewMealBusinessDataSet.OrderFoodsRow drOrder in orderFoodsDT)
                {
                    // Rows in the Deleted state are skipped first, because reading their fields
                    // would throw.
                    if (drOrder.RowState != DataRowState.Deleted && drOrder.IsReturnSale && !drOrder.IsSubmitted)
                    {
                        if (isPDAOrder || !MealEnvironment.SubmitByMyself || (MealEnvironment.SubmitByMyself && drOrder.OrdererId == mOperRow.Id))
                        {
                            NewMealBusinessDataSet.FoodsRow foodRow = foodDT.FindById(drOrder.FoodId);
                            if (foodRow != null && foodRow.IsNeedSubmit)
                            {
                                // The Id goes into the shared notice and the row is marked
                                // submitted. Production children follow the parent's flags, and
                                // print info is built below.
                                pMsg4.Ids.Add(drOrder.Id);
                                drOrder.IsSubmitted = true;
                                drOrder.SubmitDatetime = dtmSubmitDate;

                                if (ofProductionDT != null && ofProductionDT.Rows.Count > 0)
                                {
                                    foreach (NewMealBusinessDataSet.OrderFoodsRow r in dispayOrderFoodsDT)
                                    {
                                        if (r.IsProduction && r.FoodTypeId == drOrder.Id)
                                        {
                                            r.IsSubmitted = true;
                                            r.IsSendKitChen = isSendKitChen;
                                        }
                                    }
                                }

                                ReturnList.Add(drOrder.Id);

                                try
                                {
                                    AddFoodsPrintInfoRow(drOrder);
                                }
                                catch (Exception exp)
                                {
                                    if (isPDAOrder||isSaveBillThrowErr)
                                    {
                                    throw new Exception("生成落单信息错误，" + exp.Message);
                                    }
                                    HshotelMessage.CheckInformationMessage("生成落单信息错误，" + exp.Message);
                                    return;
                                }
                            }
                            else if (foodRow != null && !foodRow.IsNeedSubmit)
                            {
                                drOrder.IsSubmitted = true;
                                drOrder.SubmitDatetime = dtmSubmitDate;

                                if (ofProductionDT != null && ofProductionDT.Rows.Count > 0)
                                {
                                    foreach (NewMealBusinessDataSet.OrderFoodsRow r in dispayOrderFoodsDT)
                                    {
                                        if (r.IsProduction && r.FoodTypeId == drOrder.Id)
                                        {
                                            r.IsSubmitted = true;
                                            r.IsSendKitChen = isSendKitChen;
                                        }
                                    }
                                }
                            }
                            // The display copy is marked submitted for every row that passed the
                            // operator check, even when no FoodsRow was found. FindById assumes
                            // the display table holds the same Id.
                            NewMealBusinessDataSet.OrderFoodsRow drOrder2 = dispayOrderFoodsDT.FindById(drOrder.Id);
                            drOrder2.IsSubmitted = true;
                            drOrder2.SubmitDatetime = dtmSubmitDate;

                            OperateLog("落单", "成功，台位号：" + tableRow.DiningTableNo + "账单号：" + BillRow.No + "菜例：" + drOrder2.FoodNo + drOrder2.FoodName + "数量：" + drOrder2.Quantity);
                        }
                    }
                }
                // A return message row is written only when at least one Id was collected.
                if (pMsg4.Ids.Count > 0)
                {
                    pMsg4.PrintCause = EnumPrintCause.ReturnFood;
                    pMsg4.CurDiningTableId = mPrimaryArr.DiningTableId;
                    pMsg4.OldDiningTableNo = string.Empty;
                    pMsg4.IsTransferred = false;

                    NewMealBusinessDataSet.Production_MessagesRow drFp = tmpProDT.NewProduction_MessagesRow();
                    drFp.Id = Guid.NewGuid();
                    drFp.FpMessage = pMsg4.GetSerializeMessage();
                    drFp.SendTime = dtmSubmitDate;
                    drFp.IsEnded = false;
                    tmpProDT.AddProduction_MessagesRow(drFp);
                }

                //落点菜
                FoodPrintNotice pMsg3 = new FoodPrintNotice();
                // Same pass for ordered (non-return) rows, collected into one notice, pMsg3. The
                // handling of deleted rows, operators, production rows and failures matches the
                // return pass.
                foreach (NewMealBusinessDataSet.OrderFoodsRow drOrder in orderFoodsDT)
                {
                    if (drOrder.RowState != DataRowState.Deleted && !drOrder.IsReturnSale && !drOrder.IsSubmitted)
                    {
                        if (isPDAOrder || !MealEnvironment.SubmitByMyself || (MealEnvironment.SubmitByMyself && drOrder.OrdererId == mOperRow.Id))
                        {
                            NewMealBusinessDataSet.FoodsRow foodRow = foodDT.FindById(drOrder.FoodId);
                            if (foodRow != null && foodRow.IsNeedSubmit)
                            {
                                pMsg3.Ids.Add(drOrder.Id);
                                drOrder.IsSubmitted = true;
                                drOrder.SubmitDatetime = dtmSubmitDate;

                                if (ofProductionDT != null && ofProductionDT.Rows.Count > 0)
                                {
                                    foreach (NewMealBusinessDataSet.OrderFoodsRow r in dispayOrderFoodsDT)
                                    {
                                        if (r.IsProduction && r.FoodTypeId == drOrder.Id)
                                        {
                                            r.IsSubmitted = true;
                                            r.IsSendKitChen = isSendKitChen;
                                        }
                                    }
                                }

                                // Ordered Ids go to OrderList, which billTa.SaveBill receives
                                // after the loop.
                                OrderList.Add(drOrder.Id);
                                try
                                {
                                    AddFoodsPrintInfoRow(drOrder);
                                }
                                catch (Exception exp)
                                {
                                    if (isPDAOrder||isSaveBillThrowErr)
                                   {
                                      throw new Exception("生成落单信息错误，" + exp.Message);
                                    }

                                    HshotelMessage.CheckInformationMessage("生成落单信息错误，" + exp.Message);
                                    return;
                                }
                            }
                            else if (foodRow != null && !foodRow.IsNeedSubmit)
                            {
                                drOrder.IsSubmitted = true;
                                drOrder.SubmitDatetime = dtmSubmitDate;
                                if (ofProductionDT != null && ofProductionDT.Rows.Count > 0)
                                {
                                    foreach (NewMealBusinessDataSet.OrderFoodsRow r in dispayOrderFoodsDT)
                                    {
                                        if (r.IsProduction && r.FoodTypeId == drOrder.Id)
                                        {
                                            r.IsSubmitted = true;
                                            r.IsSendKitChen = isSendKitChen;
                                        }
                                    }
                                }
                            }
                            NewMealBusinessDataSet.OrderFoodsRow drOrder2 = dispayOrderFoodsDT.FindById(drOrder.Id);
                            drOrder2.IsSubmitted = true;
                            drOrder2.SubmitDatetime = dtmSubmitDate;
                            OperateLog("落单", "成功，台位号：" + tableRow.DiningTableNo + "账单号：" + BillRow.No + "菜例：" + drOrder2.FoodNo + drOrder2.FoodName + "数量：" + drOrder2.Quantity);
                        }
                    }
                }

                // PlatTypeId is always copied into the order notice. The table name and the extra
                // title and comment strings are added only for take-away platforms whose
                // PlatTypeId is not 5, or when EasyOrderAutoClearTable is set.
                if (pMsg3.Ids.Count > 0)
                {
                    pMsg3.PlatTypeId = EnvironmentClass.PlatTypeId;
                    pMsg3.PrintCause = EnumPrintCause.OrderFood;
                    if ((EnvironmentClass.IsTakeAwayPlat && EnvironmentClass.PlatTypeId != 5)
                        || EnvironmentClass.EasyOrderAutoClearTable)
                    {
                        pMsg3.TakeAwayPlatBillName = tableRow.DiningTableName;
                        pMsg3.AddTitleString = EnvironmentClass.AddTitleString;
                        pMsg3.AddCommentString = EnvironmentClass.AddCommentString;
                    }
                    pMsg3.CurDiningTableId = mPrimaryArr.DiningTableId;
                    pMsg3.OldDiningTableNo = string.Empty;
                    pMsg3.IsTransferred = false;

                    NewMealBusinessDataSet.Production_MessagesRow drFp = tmpProDT.NewProduction_MessagesRow();
                    drFp.Id = Guid.NewGuid();
                    drFp.FpMessage = pMsg3.GetSerializeMessage();
                    drFp.SendTime = dtmSubmitDate;
                    drFp.IsEnded = false;
                    tmpProDT.AddProduction_MessagesRow(drFp);
                }
            }
            else
            {
                // Without isSubmittedAll, only return-sale rows in mSubmitFoodList are submitted
                // here. Other entries are ignored, and the whole list is cleared afterwards either
                // way.
                if (mSubmitFoodList.Count > 0)
                {
                    FoodPrintNotice pMsg4 = new FoodPrintNotice();
                    foreach (NewMealBusinessDataSet.OrderFoodsRow drOrder in mSubmitFoodList)
                    {
                        // Each entry is looked up again in orderFoodsDT by Id, so its state and
                        // flags come from that table and not from the list entry.
                        NewMealBusinessDataSet.OrderFoodsRow drOrder1 = orderFoodsDT.FindById(drOrder.Id);
                        if (drOrder1.RowState != DataRowState.Deleted && drOrder1.IsReturnSale && !drOrder1.IsSubmitted)
                        {
                            if (isPDAOrder || !MealEnvironment.SubmitByMyself || (MealEnvironment.SubmitByMyself && drOrder1.OrdererId == mOperRow.Id))
                            {
                                NewMealBusinessDataSet.FoodsRow foodRow = foodDT.FindById(drOrder1.FoodId);
                                if (foodRow != null && foodRow.IsNeedSubmit)
                                {
                                    // Returns collected here share one notice, pMsg4, and their
                                    // Ids go to ReturnList.
                                    pMsg4.Ids.Add(drOrder1.Id);
                                    drOrder1.IsSubmitted = true;
                                    drOrder1.SubmitDatetime = dtmSubmitDate;
                                    if (ofProductionDT != null && ofProductionDT.Rows.Count > 0)
                                    {
                                        foreach (NewMealBusinessDataSet.OrderFoodsRow r in dispayOrderFoodsDT)
                                        {
                                            if (r.IsProduction && r.FoodTypeId == drOrder1.Id)
                                            {
                                                r.IsSubmitted = true;
                                                r.IsSendKitChen = isSendKitChen;
                                            }
                                        }
                                    }
                                    ReturnList.Add(drOrder1.Id);
                                    // A failure here also leaves mSubmitFoodList uncleared,
                                    // because the return skips the Clear below.
                                    try
                                    {
                                        AddFoodsPrintInfoRow(drOrder1);
                                    }
                                    catch (Exception exp)
                                    {
                                        if (isPDAOrder||isSaveBillThrowErr)
                                        {
                                            throw new Exception("生成落单信息错误，" + exp.Message);
                                        }
                                        HshotelMessage.CheckInformationMessage("生成落单信息错误，" + exp.Message);
                                        return;
                                    }
                                }
                                else if (foodRow != null && !foodRow.IsNeedSubmit)
                                {
                                    // Food that needs no submission is only marked submitted with
                                    // a time. This path does not update production rows.
                                    drOrder1.IsSubmitted = true;
                                    drOrder1.SubmitDatetime = dtmSubmitDate;
                                }

                                // The display copy is marked submitted for every entry that passed
                                // the operator check, whichever food branch ran.
                                NewMealBusinessDataSet.OrderFoodsRow drOrder2 = dispayOrderFoodsDT.FindById(drOrder1.Id);
                                drOrder2.IsSubmitted = true;
                                drOrder2.SubmitDatetime = dtmSubmitDate;

                                OperateLog("落单", "成功，台位号：" + tableRow.DiningTableNo + "账单号：" + BillRow.No + "菜例：" + drOrder2.FoodNo + drOrder2.FoodName + "数量：" + drOrder2.Quantity);
                            }
                        }
                    }
                    // The list is cleared only after the loop finishes, so entries skipped by the
                    // filters are dropped too.
                    mSubmitFoodList.Clear();

                    // As in the all-rows path, a return message row is written only when an Id was
                    // collected.
                    if (pMsg4.Ids.Count > 0)
                    {
                        pMsg4.PrintCause = EnumPrintCause.ReturnFood;
                        pMsg4.CurDiningTableId = mPrimaryArr.DiningTableId;
                        pMsg4.OldDiningTableNo = string.Empty;
                        pMsg4.IsTransferred = false;

                        NewMealBusinessDataSet.Production_MessagesRow drFp = tmpProDT.NewProduction_MessagesRow();
                        drFp.Id = Guid.NewGuid();
                        drFp.FpMessage = pMsg4.GetSerializeMessage();
                        drFp.SendTime = dtmSubmitDate;
                        drFp.IsEnded = false;
                        tmpProDT.AddProduction_MessagesRow(drFp);
                    }
                }
            }


            RunTimeLogs.RunTimeLog("落单", "落单", "生成落单信息", false);
            // A suit header's submitted flag becomes true only when every detail sharing its
            // CaptainsOrderId is submitted. For example, 2 of 3 details submitted gives false. A
            // suit with no details keeps its current flag.
            foreach (NewMealBusinessDataSet.OrderFoodsRow orderfoodsRow in dispayOrderFoodsDT)
            {
                if (orderfoodsRow.IsSuit)
                {
                    //检查套餐成份是否都落单成功,只要有一个菜未落，则套餐为未落
                    bool isExist = false;
                    bool isAll = true;
                    foreach (NewMealBusinessDataSet.OrderFoodsRow r in dispayOrderFoodsDT)
                    {
                        if (r.IsSuitDetail && r.CaptainsOrderId == orderfoodsRow.CaptainsOrderId)
                        {
                            isExist = true;
                            if (!r.IsSubmitted)
                            {
                                isAll = false;
                                break;
                            }
                        }
                    }
                    if (isExist)
                    {
                        orderfoodsRow.IsSubmitted = isAll;
                    }
                }
            }

            // Only the first score-exchange row chooses the food row to flag. The club card Ids
            // from every row are kept so those cards can be refreshed after the save.
            bool isExistScoreexchange = false;
            Guid foodId = Guid.Empty;
            List<Guid> cardIdList = new List<Guid>();
            if (scoreexchangeDT.Rows.Count > 0)
            {
                isExistScoreexchange = true;
                NewMealBusinessDataSet.Meal_ScoreExchangeFoodRow seRow = scoreexchangeDT[0];


                foreach (NewMealBusinessDataSet.Meal_ScoreExchangeFoodRow r in scoreexchangeDT)
                {
                    cardIdList.Add(r.ClubcardId);
                }
                NewMealBusinessDataSet.OrderFoodsRow ofRow = dispayOrderFoodsDT.FindById(seRow.OrderFoodId);
                foodId = ofRow.Id;

                // A newly added exchange row sets IsScoreExchange; any other row state clears it.
                // For a suit the flag goes on its cap4suitDT row (keyed by the display row's Id);
                // otherwise it goes on the orderFoodsDT row, and on the display row in both cases.
                if (seRow.RowState == DataRowState.Added)
                {
                    if (ofRow.IsSuit)
                    {
                        ofRow.IsScoreExchange = true;
                        NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow ofRow4 = cap4suitDT.FindById(foodId);
                        ofRow4.IsScoreExchange = true;
                    }
                    else
                    {
                        ofRow.IsScoreExchange = true;
                        NewMealBusinessDataSet.OrderFoodsRow od = orderFoodsDT.FindById(foodId);
                        od.IsScoreExchange = true;
                    }
                }
                else
                {
                    if (ofRow.IsSuit)
                    {
                        ofRow.IsScoreExchange = false;
                        NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow ofRow4 = cap4suitDT.FindById(foodId);
                        ofRow4.IsScoreExchange = false;
                    }
                    else
                    {
                        ofRow.IsScoreExchange = false;
                        NewMealBusinessDataSet.OrderFoodsRow od = orderFoodsDT.FindById(foodId);
                        od.IsScoreExchange = false;
                    }
                }
            }

            bool IsScoreShowOut = false;
			// && binds tighter than ||, so this reads (isPDAOrder && CheckOutByPDA) ||
			// IsSharingTable.
			if (isPDAOrder && MealEnvironment.CheckOutByPDA || EnvironmentClass.IsSharingTable)
            {
                IsScoreShowOut = true;
            }
            // The same take-away and auto-clear condition used for the order notice also sets
            // IsScoreShowOut, which is passed to billTa.SaveBill.
            if ((EnvironmentClass.IsTakeAwayPlat && EnvironmentClass.PlatTypeId != 5)
                         || EnvironmentClass.EasyOrderAutoClearTable)
            {
                IsScoreShowOut = true;
            }


            try
            {
                // Gift lists are saved inside the try block, so a failure here goes through the
                // same catch as the bill save.
                MealPromotionClass.SaveGilftsList();

                // The last assignment wins: isSubmittedAll overrides the single-row text, which
                // overrides the no-row text.
                string unit = "无菜例落单";
                if (mRow != null)
                {
                    unit = "单菜落单，菜例" + mRow.FoodName;
                }
                if (isSubmittedAll)
                {
                    unit = "落单全部菜例";
                }
                OperateLog("保存单据", "台位号：" + tableRow.DiningTableNo + "账单号：" + BillRow.No + "," + unit);

                RunTimeLogs.RunTimeLog("落单", "落单", "将要进入保存账单事务", false);

                // Every working table is persisted in one call, together with the messages, Id
                // lists and flags built above.
                billTa.SaveBill(billDT, arrDT, capDT, cap4suitDT, orderFoodsDT, avoidDT, tastDT, tmpProDT, scoreexchangeDT, OrderList, ReturnList, operatelogDT, mFoodsPrintDT, IsScoreShowOut, mDtblPPCB, mAliPayLogsDT
                    ,mUseSuitCouponsDT, ofProductionDT);

                RunTimeLogs.RunTimeLog("落单", "落单", "返回savebill", false);
                // When a club card pays on the PDA loading screen, the card payment info is
                // cleared first, but only if IsPdaUnCheckOut is set. The card list is then saved.
                if (EnvironmentClass.IsPdaClubCardPay)  //PDA在载单界面插卡支付保存
                {
                    if (EnvironmentClass.IsPdaUnCheckOut)  
                        MealPromotionClass.ClearCardPayInfo();

                    MealPromotionClass.SaveClubCardList();
                }

                // After the save, cards used for score exchange are reloaded from the center.
                // Balance and score are copied, UseScore is reset to 0, and the cached card row is
                // swapped for the fresh one.
                if (isExistScoreexchange) //积分兑换后需要刷新卡信息到消费支付界面
                {
                    foreach (Guid id in cardIdList)
                    {
                        // Only the first UseClubCardsRow matching each card Id is refreshed,
                        // because of the break that ends this loop.
                        foreach (Obneza.HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow dr in MealPromotionClass.UseClubCardsList)
                        {
                            if (dr.ClubCardId == id)
                            {
                                Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow clubcardRow = clubcard.GetAClubCardFromCenter(dr.ClubCardNo);
                                dr.Balance = clubcardRow.Balance;
                                dr.Score = clubcardRow.Score;
                                dr.UseScore = 0;
                                foreach(Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow ccR in MealPromotionClass.UseClubCardsList.ClubCardsDT)
                                {
                                    if (ccR.ClubCardId == clubcardRow.ClubCardId)
                                    {
                                        // PrimiryCardRow is repointed before the old row is
                                        // removed. The Detached check avoids reading ClubCardId
                                        // from a row that has no table, which would throw.
                                        if (MealPromotionClass.PrimiryCardRow != null
                                            && MealPromotionClass.PrimiryCardRow.RowState != DataRowState.Detached
                                            && MealPromotionClass.PrimiryCardRow.ClubCardId == ccR.ClubCardId)
                                        {
                                            MealPromotionClass.PrimiryCardRow = clubcardRow;
                                        }
                                        // Removing from ClubCardsDT while enumerating it is
                                        // followed straight away by break, so the enumeration
                                        // never continues over the changed table. ImportRow adds a
                                        // copy of the fetched row.
                                        MealPromotionClass.UseClubCardsList.ClubCardsDT.RemoveV_ClubCardsRow(ccR);
                                        MealPromotionClass.UseClubCardsList.ClubCardsDT.ImportRow(clubcardRow);
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    // The card list is saved once, after every card Id has been handled.
                    MealPromotionClass.SaveClubCardList();
                }
            }
            catch (Exception exp)
            {
                // PDA callers and callers that set isSaveBillThrowErr get the exception; others
                // see a message. Either way the method then falls through to the final log, and
                // exceptions raised before the try still propagate.
                if (isPDAOrder||isSaveBillThrowErr)
                {
                    throw exp;
                }
                HshotelMessage.CheckInformationMessage(exp.Message);
            }
            RunTimeLogs.RunTimeLog("落单", "落单", "离开savebill", false);
        }
    }
}
