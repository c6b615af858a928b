/*
 * Loads a paid bill and prepares it for checkout display and printing, working through fields
 * shared by the NewCheckOut partial class. GetPayedBillInfo resets every per-bill field, then
 * loads the bill and its tables, orders, serial numbers, payments and production methods from the
 * live tables or, if the bill is not there, from the history tables. It then builds
 * dispayOrderFoodsDT, replaces it with the merged copy from MergeSameRow, and calls ComputeBillPro
 * on that merged table. SetNewDiscount settles the bill's discount category through a chain of
 * fallbacks. AddFoodsPrintInfoRow and GetSingleDiscountFoodDt turn the loaded order rows into
 * print rows and into a list of foods for single-item discounts.
 */
using System;
using System.Data;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters;
using Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSetTableAdapters;
using Obneza.HsHotelDAL.CRMDAL;
using Obneza.HsHotelDAL.EmployeeDataSetTableAdapters;
namespace Obneza.Meal
{
    public partial class NewCheckOut
    {
        /// <summary>
        /// Settles mDiscountCategory and the matching discount settings from the bill's stored
        /// category, downgrading when the needed data is missing. Example: the bill says OfClub but
        /// clubcardrow is null, so the category becomes NoneDiscount and the settings are cleared.
        /// The club branch is skipped, and if mPromotionDiscountDT has rows the final fallback
        /// switches the bill to OfTablePromotionFood and stores the first promotion's
        /// FoodDiscountId.
        /// </summary>
        public void SetNewDiscount()
        {
            // A detached card row no longer belongs to a table, so the promotion helper's primary
            // card reference is cleared, while clubcardrow itself stays non-null for the checks
            // below.
            if (clubcardrow != null && clubcardrow.RowState == DataRowState.Detached)
            {
                MealPromotionClass.PrimiryCardRow = null;
            }
            // The bill stores the category as a number, and it is cast straight to the enum.
            mDiscountCategory = (EnumDiscountCategory)mbillRow.DiscountCategory;
            // A promotion id is only kept on bills whose category is table promotion, so it is
            // dropped early for every other category.
            if (mDiscountCategory != EnumDiscountCategory.OfTablePromotionFood && !mbillRow.IsDiscountPromotionIdNull())
            {
                mbillRow.SetDiscountPromotionIdNull();
            }
            // A club discount needs a card row, and without one the bill is treated as
            // undiscounted.
            if (clubcardrow == null && mDiscountCategory == EnumDiscountCategory.OfClub)
            {
                mDiscountCategory = EnumDiscountCategory.NoneDiscount;
            }
            if (mDiscountCategory == EnumDiscountCategory.OfTablePromotionFood)
            {
                // A null or empty promotion table cannot back a table-promotion category.
                if (mPromotionDiscountDT == null || mPromotionDiscountDT.Rows.Count < 1)
                {
                    mDiscountCategory = EnumDiscountCategory.NoneDiscount;
                }
            }
            //如果选择为无折，设此账单为无折账单
            if (mDiscountCategory == EnumDiscountCategory.NoneDiscount)
            {
                // Passing null clears the discount settings. An undiscounted bill also loses its
                // approver, though a card or promotion below can still re-discount it.
                SetMealDiscontSettings(null);
                if (!mbillRow.IsDiscountApproverIdNull())
                    mbillRow.SetDiscountApproverIdNull();
            }
            if (!mbillRow.IsDiscountApproverIdNull())
            {
                // Linear scan with no break, so if several employees share the id the last one
                // wins. If none matches, mDiscountApprover keeps whatever value it already had.
                foreach (EmployeeDataSet.EmployeesRow employee in employeeDT.Rows)
                {
                    if (employee.Id == mbillRow.DiscountApproverId)
                    {
                        mDiscountApprover = employee;
                    }
                }
            }
            // A bill that is undiscounted but has a club card is upgraded to the card's food
            // discount. clubcardrow cannot be null here, because a null card already turned OfClub
            // into NoneDiscount above.
            if (mDiscountCategory == EnumDiscountCategory.OfClub || (mDiscountCategory == EnumDiscountCategory.NoneDiscount && clubcardrow != null))
            {
                // Looks up the food discount keyed by the club card number. A null result leaves
                // the category unchanged, so an undiscounted bill can still fall through to the
                // promotion fallback at the end.
                FoodDataSet.FoodDiscountsRow foodDiscount = mFoodDiscount.GetAFoodDiscount(clubcardrow.ClubCardNo);
                if (foodDiscount != null)
                {
                    SetMealDiscontSettings(foodDiscount.FoodDiscountSetting);
                    mDiscountCategory = EnumDiscountCategory.OfClub;  
                }
                
            }
            else if (mDiscountCategory == EnumDiscountCategory.OfTablePromotionFood)
            {
                // Only the first promotion row's FoodDiscountId is recorded on the bill, even
                // though the whole promotion table is passed as the settings.
                SetMealDiscontSettings(mPromotionDiscountDT);
                mbillRow.DiscountPromotionId = mPromotionDiscountDT[0].FoodDiscountId;
            }
            else if (mDiscountCategory == EnumDiscountCategory.OfClubCardType)
            {
                // Set to true only when the card type resolves to an existing food discount. Any
                // missing link (no card type id on the bill, no discount id on the type, no
                // matching discount) resets both the bill's stored category and mDiscountCategory
                // to none.
                bool fenda = false;
                if (!BillRow.IsClubCardTypeIdNull())
                {
                    string foodDiscountId;
                    CustomersRelationsDataSet.ClubCardTypesRow ccrow = clubcardtype.GetAClubCardType(BillRow.ClubCardTypeId);
                    if (!ccrow.IsFoodDiscountIdNull())
                    {
                        foodDiscountId = ccrow.FoodDiscountId;
                        FoodDataSet.FoodDiscountsRow mFoodDiscount2 = mFoodDiscount.GetAFoodDiscount(foodDiscountId);
                        if (mFoodDiscount2 != null)
                        {
                            // A card-type discount is applied without an approver, so any stored
                            // approver id is cleared first.
                            if (!mbillRow.IsDiscountApproverIdNull())
                                mbillRow.SetDiscountApproverIdNull();
                            SetMealDiscontSettings(mFoodDiscount2.FoodDiscountSetting);
                            fenda = true;
                        }
                    }
                }
                if (!fenda)
                {
                    BillRow.DiscountCategory = 0;
                    mDiscountCategory = EnumDiscountCategory.NoneDiscount;
                }

            }
            // Last fallback: any bill still undiscounted takes the table promotion when one is
            // available.
            if (mDiscountCategory == EnumDiscountCategory.NoneDiscount && (mPromotionDiscountDT != null) && (mPromotionDiscountDT.Rows.Count > 0))
            {
                SetMealDiscontSettings(mPromotionDiscountDT);
                mDiscountCategory = EnumDiscountCategory.OfTablePromotionFood;
                mbillRow.DiscountPromotionId = mPromotionDiscountDT[0].FoodDiscountId;
            }
            // Repeats the earlier clean-up because the branches above can have moved the category
            // away from promotion after the first check.
            if (mDiscountCategory != EnumDiscountCategory.OfTablePromotionFood && !mbillRow.IsDiscountPromotionIdNull())
            {
                mbillRow.SetDiscountPromotionIdNull();
            }
        }

        /// <summary>
        /// 重置支付方式数据表
        /// </summary>
        public void ResetPaymentList()
        {
        }

        /// <summary>
        /// Builds one Meal_FoodsPrintInfoRow for an order line and appends it to mFoodsPrintDT.
        /// Food, table, captain-order and orderer details are copied in, and a combined
        /// production-method text goes into Comment4Food. The lookups in dispayOrderFoodsDT,
        /// foodDT, employeeDT and capDT must each find their row, and mPrimaryArr and tableRow must
        /// already be set, because the results are dereferenced without checks.
        /// </summary>
        private void AddFoodsPrintInfoRow(NewMealBusinessDataSet.OrderFoodsRow oRow)
        {

            //套餐菜品名称
            string productMethodString = string.Empty;
            // Collects production methods that carry a price. Each appears as name, "X", quantity
            // and amount in 元, one per line.
            string foodProductionMethodSpecString = string.Empty;
            // Collects production methods without a price, comma-separated. The order line's
            // comment is then appended.
            string foodProductionMethodCountString = string.Empty;


            // A suit detail finds its parent suit row in dispayOrderFoodsDT by using its
            // CaptainsOrderId as the row Id. The parent's name and quantity go into
            // ProductMethods4Food.
            if (oRow.IsSuitDetail)
            {
                NewMealBusinessDataSet.OrderFoodsRow suitRow = dispayOrderFoodsDT.FindById(oRow.CaptainsOrderId);
                productMethodString = "套餐：" + suitRow.FoodName + " " + suitRow.Quantity.ToString("0");
            }


            string BillremarkInput = string.Empty;

            //该菜品的做法记录
            if (ofProductionDT != null && ofProductionDT.Rows.Count > 0)
            {
                // Scans every production-method row of the bill and keeps those whose OrderFoodId
                // is this order line.
                foreach (NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow ofProductionRow in ofProductionDT.Rows)
                {
                    if (ofProductionRow.OrderFoodId == oRow.Id)
                    {
                        //不特殊计价
                        if (ofProductionRow.ProductionAmount == 0)
                        {
                            // A quantity of 1 or less prints only the method name. Larger
                            // quantities add "X" and the quantity as text from GetDecString.
                            if (ofProductionRow.ProductionQuantity > 1)
                            {
                                foodProductionMethodCountString += ofProductionRow.ProductionMethodName + "X" + MealEnvironment.GetDecString(ofProductionRow.ProductionQuantity) + ",";
                            }
                            else
                            {
                                foodProductionMethodCountString += ofProductionRow.ProductionMethodName + ",";
                            }
                        }
                        else//特殊计价
                        {
                            // The first priced method starts the text, and each later one is
                            // joined with a CRLF line break.
                            if (foodProductionMethodSpecString == string.Empty)
                            {
                                foodProductionMethodSpecString += ofProductionRow.ProductionMethodName + "X" + MealEnvironment.GetDecString(ofProductionRow.ProductionQuantity) + " " + MealEnvironment.GetDecString(ofProductionRow.ProductionAmount) + "元";
                            }
                            else
                            {
                                foodProductionMethodSpecString += "\r\n" + ofProductionRow.ProductionMethodName + "X" + MealEnvironment.GetDecString(ofProductionRow.ProductionQuantity) + " " + MealEnvironment.GetDecString(ofProductionRow.ProductionAmount) + "元";
                            }
                        }
                    }
                }
            }
            if (foodProductionMethodCountString != string.Empty)
            {
                // Every entry was written with a trailing comma, so one character is cut. Example:
                // methods A with quantity 2 and B with quantity 1 give "AXq,B," and then "AXq,B",
                // with q being GetDecString's text for 2.
                foodProductionMethodCountString = foodProductionMethodCountString.Substring(0, foodProductionMethodCountString.Length - 1);//去掉最后一个逗号
            }
            // Example continued: with comment K the text becomes "AXq,B,K". With no unpriced
            // methods it is just "K".
            if (oRow.Comment != string.Empty)
            {
                if (foodProductionMethodCountString != string.Empty)
                {
                    foodProductionMethodCountString += ("," + oRow.Comment);
                }
                else
                {
                    foodProductionMethodCountString = oRow.Comment;
                }
            }
            //账单备注
            if (BillremarkInput != string.Empty)
            {
                if (foodProductionMethodCountString != string.Empty)
                {
                    foodProductionMethodCountString += ("," + BillremarkInput);
                }
                else
                {
                    foodProductionMethodCountString = BillremarkInput;
                }

            }
            // Only a non-empty priced section gets the heading, so a food without priced methods
            // prints no heading.
            if (foodProductionMethodSpecString != string.Empty)
            {
                foodProductionMethodSpecString = "做法：" + foodProductionMethodSpecString;
            }
            // Final form is the headed priced lines, then a line break, then the unpriced list. If
            // there are no priced lines, the unpriced list is used alone.
            if (foodProductionMethodSpecString != string.Empty && foodProductionMethodCountString != string.Empty)
            {
                foodProductionMethodSpecString = foodProductionMethodSpecString + "\r\n" + foodProductionMethodCountString;
            }
            else if (foodProductionMethodSpecString == string.Empty)
            {
                foodProductionMethodSpecString = foodProductionMethodCountString;
            }
            // The row is created from mFoodsPrintDT and added to it only at the end, after every
            // column has been filled.
            NewMealBusinessDataSet.Meal_FoodsPrintInfoRow row = mFoodsPrintDT.NewMeal_FoodsPrintInfoRow();
            row.OrderFoodId = oRow.Id;
            row.FoodTypeId = oRow.FoodTypeId;
            //主要用来取前厅菜品的食品类别
            {
                // FoodTypeNo comes from the food master row in foodDT and not from the order line.
                NewMealBusinessDataSet.FoodsRow foodTypeRow = foodDT.FindById(oRow.FoodId);
                row.FoodTypeNo = foodTypeRow.FoodTypeNo;
            }
            row.FoodTypeName = oRow.FoodTypeName;
            //根据打印配置判断是否打印[套餐:],[团:]
            if (MealEnvironment.PrintSuitNameForBills)
            {
                row.FoodName = oRow.FoodName;
            }
            else if (oRow.IsGroupBuyFood)
            {
                row.FoodName = "(团)" + oRow.FoodName;
            }
            else if (oRow.IsSuitDetail)
            {
                row.FoodName = "(套)" + oRow.FoodName;
            }
            else
            {
                row.FoodName = oRow.FoodName;
            }
            row.FoodId = oRow.FoodId;
            row.FoodNo = oRow.FoodNo;
            row.FoodName = oRow.FoodName;
            row.Specification = oRow.Specification;
            row.Price = oRow.Price;
            row.Quantity = oRow.Quantity;
            row.OrderFoodCategory = oRow.OrderFoodCategory;
            row.IsServing = oRow.IsServing;
            row.IsHurried = oRow.IsHurried;
            row.IsServed = oRow.IsServed;
            row.IsReturnSale = oRow.IsReturnSale;
            row.OrdererId = oRow.OrdererId;
            // Orderer number and name are resolved from employeeDT by the order line's OrdererId.
            EmployeeDataSet.EmployeesRow employee = employeeDT.FindById(oRow.OrdererId);
            row.OrdererNo = employee.EmployeeNo;
            row.OrdererName = employee.EmployeeName;
            //套餐菜品做法
            row.ProductMethods4Food = productMethodString;
            row.AvoidCertains4Food = string.Empty;
            row.Tastes4Food = string.Empty;
            //做法明细
            row.Comment4Food = foodProductionMethodSpecString;
            row.AvoidCertains4Table = mTableAvoidString;
            row.Tastes4Table = mTableTastString;
            // Comment4Table is capped: a comment of 99 characters or fewer is copied whole, and
            // one of 100 or more is cut to its first 99 characters.
            if (mPrimaryArr.Comment.Length < 100)
            {
                row.Comment4Table = mPrimaryArr.Comment;
            }
            else
            {
                row.Comment4Table = mPrimaryArr.Comment.Substring(0, 99);
            }
            // Table-level columns come from the primary arranged table and dining table chosen in
            // GetPayedBillInfo, so every print row of the bill shares them.
            row.ArrangedTableId = mPrimaryArr.Id;
            row.NumberOfPerson = mPrimaryArr.NumberOfAdults;
            row.DiningTableId = tableRow.Id;
            row.DiningTableNo = tableRow.DiningTableNo;
            row.DiningTableName = tableRow.DiningTableName;
            row.MealCaptainsOrderId = oRow.CaptainsOrderId;
            // Captain-order number and name come from capDT, looked up by the order line's
            // CaptainsOrderId.
            NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow caprow = capDT.FindById(oRow.CaptainsOrderId);
            row.CaptainsOrderId = caprow.CaptainsOrderId;
            row.CaptainsOrderName = caprow.CaptainsOrderName;
            // Print-job columns start out empty, not transferred, not completed and at page 0. The
            // three time columns all take the order's submit time.
            row.JobIdentity = string.Empty;
            row.JobStatus = string.Empty;
            row.IsTransferred = false;
            row.IsCompleted = false;
            row.OrderFormId = oRow.SequenceNo;
            row.PrintedPageNumber = 0;
            row.PageNumber = 0;
            row.ReceivedTime = oRow.SubmitDatetime;
            row.transfertime = oRow.SubmitDatetime;
            row.CompletedTime = oRow.SubmitDatetime;
            row.ReceivedJobPrinter = string.Empty;
            // For a returned food, ExecuteJobPrinter carries the id of the order line it reverses,
            // as text. Other foods leave it empty.
            if (oRow.IsReturnSale)
            {
                row.ExecuteJobPrinter = oRow.ReactOnId.ToString();
            }
            else
            {
                row.ExecuteJobPrinter = string.Empty;
            }
            // Every print row of the bill carries the serial number loaded in GetPayedBillInfo.
            row.SerialNo = mSerialNo;
            mFoodsPrintDT.AddMeal_FoodsPrintInfoRow(row);
        }
        /// <summary>
        /// 根据Meal_TAvoidCertain表与Meal_TTaste中的数据生成该台的禁忌与口味说明字符串
        /// </summary>
        public void GenerateTableSettingString()
        {
            //生成禁忌说明字符串
            mTableAvoidString = string.Empty;
            // Rows marked deleted are skipped, as are ids missing from mAvoidTable. The names that
            // remain are joined with commas into mTableAvoidString.
            foreach (NewMealBusinessDataSet.Meal_AvoidCertainsRow avoidRow in avoidDT.Rows)
            {
                if (avoidRow.RowState != DataRowState.Deleted)
                {
                    // Only AvoidCertainFoodName is read from the master row; the rest of the row
                    // is not used.
                    MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow foodAvoidCertain = mAvoidTable.FindById(avoidRow.AvoidCertainId);

                    if (foodAvoidCertain != null)
                    {
                        if (mTableAvoidString == string.Empty)
                        {
                            mTableAvoidString = foodAvoidCertain.AvoidCertainFoodName;
                        }
                        else
                        {
                            mTableAvoidString += "," + foodAvoidCertain.AvoidCertainFoodName;
                        }
                    }
                }
            }
            //生成口味说明字符串
            mTableTastString = string.Empty;
            // Taste names from mTasteTable are joined with commas into mTableTastString, in tastDT
            // order.
            foreach (NewMealBusinessDataSet.Meal_TastesRow tastRow in tastDT.Rows)
            {
                MealBusinessBaseInfoDataSet.TastesRow foodTaste = mTasteTable.FindById(tastRow.TasteId);
                // A taste id missing from mTasteTable ends the whole method, so mTableTastString
                // keeps only the names gathered before it.
                if (foodTaste == null) return;
                if (mTableTastString == string.Empty)
                {
                    mTableTastString = foodTaste.TasteName;
                }
                else
                {
                    mTableTastString += "," + foodTaste.TasteName;
                }
            }
        }
        /// <summary>
        /// 重新刷出账单信息
        /// </summary>
        public void GetPayedBillInfo(Guid Billid)
        {
            // Every per-bill collection and amount is cleared before loading, so values from a
            // previously shown bill do not leak into this one. If the id is found in neither the
            // live nor the history tables, the method returns right after this reset.
            OtherCombinedBills.Clear();

            this.mFoodTypeDiscountList.Clear();

            billDT.Clear();//此处billDT的row状态修改为detacth
            arrDT.Clear();
            capDT.Clear();
            cap4suitDT.Clear();
            orderFoodsDT.Clear();
            dispayOrderFoodsDT.Clear();
            avoidDT.Clear();
            tastDT.Clear();
            ofProductionDT.Clear();
            //折扣信息
            mDiscountApprover = null;
            mDerateApprover = null;
            mDerateValue = 0;
            mDerateReason = null;
            clubcardrow = null;//会员卡信息
            mVolumeOfConsumption = 0;//消费额
            mSuitDisAmount = 0;//套餐折扣金额
            mAfterDiscountedValue = 0;//折后金额

            mDiscountCategory = EnumDiscountCategory.NoneDiscount;//折类
            mPayAmount = 0;          //支付额
            mUnDeratePayAmount = 0;
            mDiscountCategory = EnumDiscountCategory.NoneDiscount;
            mDiscountValue = 0;     //折扣额
            mGratisValue = 0;        //赠送额
            mFoodClubDis = 0;              //该账单的菜品会员折
            mConsumeValue = 0;//积分消费额
            mPaiedAmount = 0;// 已经支付额
            mUnDeratePayAmount = 0;
            mBillPricePromotionDis = 0;//该账单的时价优惠额

            //额外的信息
            isPartPay = false;//是否部分支付
            isExchangeFood = false;//赠菜
            mExchangeFoodAmount = 0;      //赠菜金额

            mSerialNo = string.Empty;//菜品的条码
            mBalanceSerialNo = string.Empty;//消费券的条码

            isInvoiced = false;//已开发票额
            mInVoiceNo = string.Empty;//发票号
            mInVoiceAmount = 0;
            isOwnDrinks = false;

            iTimeTableCount = 0;
            mFoodSum = 0;
            mWineSum = 0;
            isCanntRun = false;
            isHistoryBill = false;
            mPlatOrderIdList = string.Empty;
            // The live bill tables are tried first. An empty result switches to the history tables
            // and sets isHistoryBill, so every later load uses the history adapter methods.
            billDT = this.billTa.GetDataByBillId(Billid);
            if (billDT.Rows.Count < 1)
            {
                //历史表
                isHistoryBill = true;
                // No row in history either: the method stops with all fields still in their
                // cleared state.
                billDT = billTa.GetHistoryDataById(Billid);
                if (billDT.Rows.Count < 1)
                {
                    return;
                }
                mbillRow = billDT[0];
                MealPromotionClass.BillRow = BillRow;
                arrDT = arrTa.GetHistoryDataByBillid(mbillRow.Id);
                // The primary arranged table is the row whose Id equals its own
                // PrimaryArrangedTableId. Its dining table is looked up in diningTablesDT, and the
                // loop stops at the first such row.
                foreach (NewMealBusinessDataSet.Meal_ArrangedTablesRow arrRow in arrDT.Rows)
                {
                    if (arrRow.Id == arrRow.PrimaryArrangedTableId)
                    {
                        mPrimaryArr = arrRow;
                        tableRow = diningTablesDT.FindById(mPrimaryArr.DiningTableId);
                        break;
                    }
                }
                capDT = captainTa.GetHistoryDataByBillid(mbillRow.Id);
                cap4suitDT = cap4suit.GetHistoryDataByBillid(mbillRow.Id);
                orderFoodsDT = orderfoodsTa.GetHistoryDataByBillid(mbillRow.Id);
                // Serial numbers are keyed by the primary arranged table, not by the bill. Only
                // the first row is used, and with no rows the serial stays empty.
                serialnoDT = serianoTA.GetHistoryData(mPrimaryArr.Id);
                if (serialnoDT.Rows.Count > 0)
                {
                    mSerialNo = serialnoDT[0].SerialNo;
                }
                else
                {
                    mSerialNo = string.Empty;
                }

                // The balance serial number is keyed by the bill id, and only its first row is
                // taken.
                balanceserialnoDT = bserialnoTA.GetHistoryData(mbillRow.Id);
                if (balanceserialnoDT.Rows.Count > 0)
                {
                    mBalanceSerialNo = balanceserialnoDT[0].SerialNo;
                }
                else
                {
                    mBalanceSerialNo = string.Empty;
                }
                // The paid list and the production methods are loaded for this bill. MergeSameRow
                // and AddFoodsPrintInfoRow read the production methods later.
                PayedListDT = payedTA.GetHistoryData(mbillRow.Id);
                ofProductionDT = orderFoodProductionTa.GetHistoryDataByBillId(mbillRow.Id);
            }
            else
            {
                //正式账单表
                mbillRow = billDT[0];
                MealPromotionClass.BillRow = BillRow;
                arrDT = arrTa.GetDataByBillId(mbillRow.Id);
                foreach (NewMealBusinessDataSet.Meal_ArrangedTablesRow arrRow in arrDT.Rows)
                {
                    if (arrRow.Id == arrRow.PrimaryArrangedTableId)
                    {
                        mPrimaryArr = arrRow;
                        tableRow = diningTablesDT.FindById(mPrimaryArr.DiningTableId);
                        break;
                    }
                }
                capDT = captainTa.GetDataByBillId(mbillRow.Id);
                cap4suitDT = cap4suit.GetDataByBillId(mbillRow.Id);
                orderFoodsDT = orderfoodsTa.GetData(mbillRow.Id);
                serialnoDT = serianoTA.GetData(mPrimaryArr.Id);
                if (serialnoDT.Rows.Count > 0)
                {
                    mSerialNo = serialnoDT[0].SerialNo;
                }
                else
                {
                    mSerialNo = string.Empty;
                }

                balanceserialnoDT = bserialnoTA.GetData(mbillRow.Id);
                if (balanceserialnoDT.Rows.Count > 0)
                {
                    mBalanceSerialNo = balanceserialnoDT[0].SerialNo;
                }
                else
                {
                    mBalanceSerialNo = string.Empty;
                }
                PayedListDT = payedTA.GetData(mbillRow.Id);
                ofProductionDT = orderFoodProductionTa.GetDataByBillId(mbillRow.Id);
            }
            // The stored derate value is restored from the bill row after all the tables are
            // loaded.
            mDerateValue = mbillRow.DerateValue;
            // Order matters: the display table is built first, then merged, and ComputeBillPro
            // then works on the merged rows held in dispayOrderFoodsDT.
            CreateDisplayTable();
            dispayOrderFoodsDT = MergeSameRow(dispayOrderFoodsDT);
            //在显示累加表内计算账单信息
            ComputeBillPro();
            mWhyCardInfo = string.Empty;
            mWhyTicketList = string.Empty;
            // The remark is fetched by the id passed in, after the totals are computed.
            mBillRemark = this.GetBillRemark(Billid);
        }
        /// <summary>
        /// 合并相同菜品
        /// </summary>
        /// <param name="mOrderFoodDT">所有菜品订单表数据</param>
        /// <returns>合并相同菜品订单后的datatable</returns>
        public NewMealBusinessDataSet.OrderFoodsDataTable MergeSameRow(NewMealBusinessDataSet.OrderFoodsDataTable mOrderFoodDT)
        {
            //定义要返回的菜品数据源
            NewMealBusinessDataSet.OrderFoodsDataTable tmpPrintOrderFood = new NewMealBusinessDataSet.OrderFoodsDataTable();
            // Builds a new table from mOrderFoodDT in which identical order lines are summed into
            // one row; the input table is not changed. After each special-priced food it inserts
            // its priced production methods as extra rows. Finally it removes rows whose quantity
            // ended at zero, together with the production rows that follow them.
            bool isAdd = false;
            try
            {
                NewMealBusinessDataSet.OrderFoodsRow tempRow = null;
                // isAdd records whether the current row was folded into an existing result row. If
                // it stays false, the row is imported as a new one.
                foreach (NewMealBusinessDataSet.OrderFoodsRow row in mOrderFoodDT.Rows)
                {
                    isAdd = false;
                    // Suit header rows are always copied as they are and never merged.
                    if (row.IsSuit)
                    {
                        tmpPrintOrderFood.ImportRow(row);
                    }
                    else
                    {
                        if (!IsDisplayReturnFood && row.IsSetOfValueProduction)
                        {
                            foreach (NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow ofProductionRow in this.OfProductionDT.Rows)
                            {
                                if (ofProductionRow.OrderFoodId == row.Id && (ofProductionRow.IsReturnSale || ofProductionRow.IsBack))
                                {
                                    break;
                                }
                            }
                        }
                        // Linear search of the rows collected so far, and the first match takes
                        // the current row.
                        for (int i = 0; i < tmpPrintOrderFood.Rows.Count; i++)
                        {
                            tempRow = (NewMealBusinessDataSet.OrderFoodsRow)tmpPrintOrderFood[i];
                            // A suit detail in the result can only absorb rows from the same
                            // captain order, so details of different suits stay apart.
                            if (tempRow.IsSuitDetail && (row.CaptainsOrderId != tempRow.CaptainsOrderId)) continue;
                            //如果不显示沽清菜并且这一道菜时沽清菜并且是退菜
                            if (!isDisplayReturnFood && row.IsReturnSale && row.ReactOnId == tempRow.Id)
                            {
                                // With returned foods hidden, a return row is added into the row
                                // it reverses, matched by its ReactOnId against the result row's
                                // Id. Example: ordered quantity 2 plus returned quantity -2 gives
                                // 0, and the final pass then removes that row.
                                tmpPrintOrderFood[i].Charge4Food += row.Charge4Food;
                                tmpPrintOrderFood[i].Quantity += row.Quantity;
                                tmpPrintOrderFood[i].Dues4Food += row.Dues4Food;
                                isAdd = true;
                                break;
                            }
                            // With returned foods shown, returned and normal rows are never merged
                            // with each other.
                            if (IsDisplayReturnFood)
                            {
                                if (row.IsReturnSale != tempRow.IsReturnSale)
                                {
                                    continue;
                                }
                            }
                            // Rows merge only when all of these fields match and neither row is
                            // special-priced. A difference in price, discount, club discount, gift
                            // flag or specification keeps them as separate lines.
                            if (row.FoodId == tempRow.FoodId
                                    && row.OrderFoodCategory == tempRow.OrderFoodCategory
                                    && row.IsScoreExchange == tempRow.IsScoreExchange
                                    && row.IsPromotion == tempRow.IsPromotion
                                    && row.Price == tempRow.Price
                                    && row.Specification == tempRow.Specification
                                    && row.SpecificationNo == tempRow.SpecificationNo
                                    && row.FoodName == tempRow.FoodName
                                    && row.IsSuitDetail == tempRow.IsSuitDetail
                                    && row.Discount == tempRow.Discount
                                    && row.ClubPriceDis == tempRow.ClubPriceDis
                                    && row.IsGifts == tempRow.IsGifts
                                    && !row.IsSetOfValueProduction//特殊计价菜不予合并
                                    && !tempRow.IsSetOfValueProduction)
                            {
                                // Merging sums charge, quantity and dues. The other columns keep
                                // the values of the first row that was imported.
                                tmpPrintOrderFood[i].Charge4Food += row.Charge4Food;
                                tmpPrintOrderFood[i].Quantity += row.Quantity;
                                tmpPrintOrderFood[i].Dues4Food += row.Dues4Food;
                                isAdd = true;
                                break;
                            }
                        }
                        //如果没有合并之前的菜品，就添加一行信息到合并的菜品表中
                        if (!isAdd)
                        {
                            // ImportRow keeps the source row's Id, which is what return rows and
                            // production rows later match against.
                            tmpPrintOrderFood.ImportRow(row);
                            //添加做法
                            if (row.IsSetOfValueProduction)
                            {
                                foreach (NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow ofProductionRow in OfProductionDT.Rows)
                                {
                                    // When returned foods are shown, every priced production
                                    // method of the food is added. Otherwise the branch below
                                    // leaves out methods flagged as returned or sent back.
                                    if (IsDisplayReturnFood)
                                    {
                                        if (ofProductionRow.OrderFoodId == row.Id && ofProductionRow.ProductionAmount != 0)
                                        {

                                            // Builds a synthetic order line for a priced
                                            // production method. It is indented by two spaces in
                                            // FoodName and marked IsProduction so the final pass
                                            // can tell it apart from a real food.
                                            NewMealBusinessDataSet.OrderFoodsRow orderFoodsRow = tmpPrintOrderFood.NewOrderFoodsRow();
                                            orderFoodsRow.Id = Guid.NewGuid();
                                            orderFoodsRow.CaptainsOrderId = row.CaptainsOrderId;
                                            orderFoodsRow.SequenceNo = 0;
                                            // FoodTypeId holds the parent food row's Id. The
                                            // zero-quantity pass uses this link to drop the
                                            // production rows of a removed food.
                                            orderFoodsRow.FoodTypeId = row.Id;
                                            orderFoodsRow.FoodTypeNo = row.FoodTypeNo;
                                            orderFoodsRow.FoodTypeName = row.FoodTypeName;
                                            orderFoodsRow.FoodId = orderFoodsRow.Id;
                                            orderFoodsRow.FoodNo = row.FoodNo;
                                            orderFoodsRow.FoodName = "  " + ofProductionRow.ProductionMethodName;
                                            orderFoodsRow.Spell = ofProductionRow.Spell;
                                            orderFoodsRow.Specification = "";
                                            orderFoodsRow.ApplicablePriceSpec = 1;
                                            // IncreaseTypes 1 charges the fixed ProcessCharge. Any
                                            // other value charges a percentage of the food price.
                                            // Example: price 38 at Percentage 15 gives 38 × 15 /
                                            // 100 = 5.70, rounded to 2 decimals.
                                            if (ofProductionRow.IncreaseTypes == 1)
                                            {
                                                orderFoodsRow.Price = ofProductionRow.ProcessCharge;
                                            }
                                            else
                                            {
                                                orderFoodsRow.Price = Math.Round((row.Price * ofProductionRow.Percentage / 100), 2);
                                            }
                                            orderFoodsRow.IsBasis = true;
                                            orderFoodsRow.IsDisableDiscount = false;
                                            orderFoodsRow.Commission = 0;
                                            orderFoodsRow.Quantity = ofProductionRow.ProductionQuantity;
                                            orderFoodsRow.CountUnitQuantity = 0;
                                            orderFoodsRow.OrderFoodCategory = row.OrderFoodCategory;

                                            orderFoodsRow.IsDeleted = false;
                                            orderFoodsRow.IsReturnSale = row.IsReturnSale;
                                            orderFoodsRow.ReactOnId = orderFoodsRow.Id;
                                            orderFoodsRow.Comment = string.Empty;
                                            // Dues are price times the production quantity. With
                                            // Discount fixed at 100, the charge equals the dues.
                                            orderFoodsRow.Dues4Food = orderFoodsRow.Price * orderFoodsRow.Quantity;
                                            orderFoodsRow.Discount = 100;
                                            orderFoodsRow.Charge4Food = orderFoodsRow.Dues4Food;
                                            orderFoodsRow.OrderDatetime = ofProductionRow.OrderDatetime;
                                            orderFoodsRow.IsServing = true;
                                            orderFoodsRow.IsSubmitted = row.IsSubmitted;
                                            orderFoodsRow.IsPrinted = false;
                                            orderFoodsRow.IsHurried = false;
                                            orderFoodsRow.IsServed = false;
                                            orderFoodsRow.OrdererId = ofProductionRow.OrderId;
                                            orderFoodsRow.OperatorId = ofProductionRow.OrderId;
                                            orderFoodsRow.SpecificationNo = "0";
                                            orderFoodsRow.ConsumptionRatio = 0;
                                            orderFoodsRow.IsConsignment = false;
                                            orderFoodsRow.ClubPriceDis = 0;
                                            orderFoodsRow.IsScoreExchange = false;
                                            orderFoodsRow.IsPromotion = false;
                                            orderFoodsRow.IsSuit = false;
                                            orderFoodsRow.IsSuitDetail = row.IsSuitDetail;
                                            orderFoodsRow.PricePromotionDis = 0;
                                            orderFoodsRow.IsProduction = true;
                                            orderFoodsRow.IsGroupBuyFood = row.IsGroupBuyFood;
                                            tmpPrintOrderFood.AddOrderFoodsRow(orderFoodsRow);
                                        }
                                    }
                                    else
                                    {
                                        // Same construction as above, but with returned foods
                                        // hidden, production rows flagged as returned or sent back
                                        // are not listed.
                                        if (!ofProductionRow.IsReturnSale && !ofProductionRow.IsBack)
                                        {
                                            if (ofProductionRow.OrderFoodId == row.Id && ofProductionRow.ProductionAmount != 0)
                                            {

                                                NewMealBusinessDataSet.OrderFoodsRow orderFoodsRow2 = tmpPrintOrderFood.NewOrderFoodsRow();
                                                orderFoodsRow2.Id = Guid.NewGuid();
                                                orderFoodsRow2.CaptainsOrderId = row.CaptainsOrderId;
                                                orderFoodsRow2.SequenceNo = 0;
                                                orderFoodsRow2.FoodTypeId = row.Id;
                                                orderFoodsRow2.FoodTypeNo = row.FoodTypeNo;
                                                orderFoodsRow2.FoodTypeName = row.FoodTypeName;
                                                orderFoodsRow2.FoodId = orderFoodsRow2.Id;
                                                orderFoodsRow2.FoodNo = row.FoodNo;
                                                orderFoodsRow2.FoodName = "  " + ofProductionRow.ProductionMethodName;
                                                orderFoodsRow2.Spell = ofProductionRow.Spell;
                                                orderFoodsRow2.Specification = "";
                                                orderFoodsRow2.ApplicablePriceSpec = 1;
                                                if (ofProductionRow.IncreaseTypes == 1)
                                                {
                                                    orderFoodsRow2.Price = ofProductionRow.ProcessCharge;
                                                }
                                                else
                                                {
                                                    orderFoodsRow2.Price = Math.Round((row.Price * ofProductionRow.Percentage / 100), 2);
                                                }
                                                orderFoodsRow2.IsBasis = true;
                                                orderFoodsRow2.IsDisableDiscount = false;
                                                orderFoodsRow2.Commission = 0;
                                                orderFoodsRow2.Quantity = ofProductionRow.ProductionQuantity;
                                                orderFoodsRow2.CountUnitQuantity = 0;
                                                orderFoodsRow2.OrderFoodCategory = row.OrderFoodCategory;

                                                orderFoodsRow2.IsDeleted = false;
                                                orderFoodsRow2.IsReturnSale = row.IsReturnSale;
                                                orderFoodsRow2.ReactOnId = orderFoodsRow2.Id;
                                                orderFoodsRow2.Comment = string.Empty;
                                                orderFoodsRow2.Dues4Food = orderFoodsRow2.Price * orderFoodsRow2.Quantity;
                                                orderFoodsRow2.Discount = 100;
                                                orderFoodsRow2.Charge4Food = orderFoodsRow2.Dues4Food;
                                                orderFoodsRow2.OrderDatetime = ofProductionRow.OrderDatetime;
                                                orderFoodsRow2.IsServing = true;
                                                orderFoodsRow2.IsSubmitted = row.IsSubmitted;
                                                orderFoodsRow2.IsPrinted = false;
                                                orderFoodsRow2.IsHurried = false;
                                                orderFoodsRow2.IsServed = false;
                                                orderFoodsRow2.OrdererId = ofProductionRow.OrderId;
                                                orderFoodsRow2.OperatorId = ofProductionRow.OrderId;
                                                orderFoodsRow2.SpecificationNo = "0";
                                                orderFoodsRow2.ConsumptionRatio = 0;
                                                orderFoodsRow2.IsConsignment = false;
                                                orderFoodsRow2.ClubPriceDis = 0;
                                                orderFoodsRow2.IsScoreExchange = false;
                                                orderFoodsRow2.IsPromotion = false;
                                                orderFoodsRow2.IsSuit = false;
                                                orderFoodsRow2.IsSuitDetail = row.IsSuitDetail;
                                                orderFoodsRow2.PricePromotionDis = 0;
                                                orderFoodsRow2.IsProduction = true;
                                                orderFoodsRow2.IsGroupBuyFood = row.IsGroupBuyFood;//团标记
                                                tmpPrintOrderFood.AddOrderFoodsRow(orderFoodsRow2);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }


            Guid proTypeID = Guid.Empty;
            // The index only advances when nothing is removed, because a removal shifts the next
            // row into position i.
            for (int i = 0; i < tmpPrintOrderFood.Rows.Count; )
            {
                //够交易状态Iscancel改变时，原来点判断Dues4Food为0，修改为判断Quantily为0
                if (!tmpPrintOrderFood[i].IsProduction && tmpPrintOrderFood[i].Quantity == 0)
                {
                    // A real food with quantity 0 is dropped, and its Id is remembered so that the
                    // production rows after it can be matched.
                    proTypeID = tmpPrintOrderFood[i].Id;
                    tmpPrintOrderFood.RemoveOrderFoodsRow(tmpPrintOrderFood[i]);
                }
                else if (tmpPrintOrderFood[i].IsProduction && tmpPrintOrderFood[i].FoodTypeId == proTypeID)
                {
                    // Production rows point to their parent by FoodTypeId. Because they were added
                    // right after the parent, they follow the removed food directly and are
                    // removed with it. Only the most recently removed parent is remembered.
                    tmpPrintOrderFood.RemoveOrderFoodsRow(tmpPrintOrderFood[i]);
                }
                else
                {
                    i++;
                }
            }
            return tmpPrintOrderFood;
        }
        /// <summary>
        /// Exposes the table that GetSingleDiscountFoodDt last built and cached. It can also be
        /// replaced from outside.
        /// </summary>
        public NewMealBusinessDataSet.OrderFoodsDataTable SingleDiscountFoodDt
        {
            get { return mSingleDiscountFoodDt; }
            set { mSingleDiscountFoodDt = value; }
        }
        /// <summary>
        /// 得到不单菜折的菜品表
        /// </summary>
        /// <returns></returns>
        public NewMealBusinessDataSet.OrderFoodsDataTable GetSingleDiscountFoodDt()
        {
            // Builds a new table of the displayed foods that can take a single-item discount.
            // Suits, suit details, score exchanges and rows with OrderFoodCategory 2 are left out.
            // Return rows are folded into the lines they reverse, zero-quantity lines are dropped,
            // and the result is cached in mSingleDiscountFoodDt.
            NewMealBusinessDataSet.OrderFoodsDataTable tempDt = new NewMealBusinessDataSet.OrderFoodsDataTable();
            foreach (NewMealBusinessDataSet.OrderFoodsRow row in dispayOrderFoodsDT.Rows)
            {
                // The first pass copies only non-return rows, so every return row can later find
                // its original among the copies.
                if (!row.IsSuitDetail && row.OrderFoodCategory != 2 && !row.IsScoreExchange && !row.IsSuit)
                {
                    if (!row.IsReturnSale)
                    {
                        tempDt.ImportRow(row);
                    }
                }
            }
            // The second pass adds each eligible return row's charge, quantity and dues into the
            // copied row whose Id equals its ReactOnId. Return rows without a matching copy are
            // left out.
            foreach (NewMealBusinessDataSet.OrderFoodsRow row in dispayOrderFoodsDT.Rows)
            {
                if (!row.IsSuitDetail && row.OrderFoodCategory != 2 && !row.IsScoreExchange && !row.IsSuit && row.IsReturnSale)
                {
                    foreach (NewMealBusinessDataSet.OrderFoodsRow tempRow in tempDt.Rows)
                    {
                        if (row.ReactOnId == tempRow.Id)
                        {
                            tempRow.Charge4Food += row.Charge4Food;
                            tempRow.Quantity += row.Quantity;
                            tempRow.Dues4Food += row.Dues4Food;
                        }
                    }
                }
            }

            // Lines fully offset by returns, for example 3 ordered and -3 returned, end at
            // quantity 0 and are removed. The index only advances on rows that are kept.
            for (int i = 0; i < tempDt.Rows.Count; )
            {
                if (tempDt[i].Quantity == 0)
                {
                    tempDt.RemoveOrderFoodsRow(tempDt[i]);
                    continue;
                }
                else
                {
                    i++;
                }
            }
            // Caches the result so that SingleDiscountFoodDt returns the same table instance.
            this.mSingleDiscountFoodDt = tempDt;
            return tempDt;
        }
    }
}
