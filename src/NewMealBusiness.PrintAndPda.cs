/*
 * Turns order-food rows into print rows and handles PDA ordering steps for the meal business form.
 * AddFoodsPrintInfoRow builds one Meal_FoodsPrintInfoRow from an OrderFoodsRow by merging suit
 * header, return reason and approver, production methods and the food comment, and it reads
 * table-level text from mTableAvoidString and mTableTastString, so GenerateTableSettingString
 * should run first. GenerFoodSetting and NewGenerFoodSetting split a digit string into 3-character
 * codes and match them against taste, avoid-food and production-method tables. NewGenerFoodSetting
 * returns a production-method table that SetPdaSuitCommon can apply to a suit's detail rows.
 * PdaAddCaptionOrder adds a captains-order row and keeps its Id in mOrderCaptionId, and
 * PdaCheckEstimateFoods totals quantities per food and checks each total with CheckEstimateFoods.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;
using MealDAL = Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL;

using Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters;
using System.Data;
using System.Text.RegularExpressions;
using Obneza.Common;
using System.Windows.Forms;

namespace Obneza.Meal
{
    public partial class NewMealBusiness
    {


        #region 菜单打印

        /// <summary>
        /// Builds and adds one print row to mFoodsPrintDT. Rows are only added in memory here. It
        /// needs several related rows to exist: a cap4suitDT row for a suit detail, the food in
        /// foodDT, the orderer in emDT and the captains order in capDT. A missing suit row or
        /// orderer throws with a message, and the other lookups are dereferenced directly.
        /// </summary>
        private void AddFoodsPrintInfoRow(MealDAL.NewMealBusinessDataSet.OrderFoodsRow  oRow )
        {
            // vsFoodName holds only the suit header line, vsFoodProduction the charged methods and
            // vsProduction the free methods plus comments.
            string vsFoodName = string.Empty;
            string vsFoodProduction = "";
            string vsProduction = "";

            //套餐明细菜式，需反查对应的套餐信息，显示到菜式上
            if (oRow.IsSuitDetail)
            {
                // An empty Guid serves as the "not found" marker for the search below.
                Guid vGUID = new Guid();
                foreach (MealDAL.NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow r4suit in cap4suitDT)
                {
                    // Deleted rows are skipped because reading columns of a deleted DataRow
                    // throws.
                    if (r4suit.RowState != DataRowState.Deleted)
                    {
                        if (r4suit.Meal_CaptainsOrderId == oRow.CaptainsOrderId)
                        {
                            vGUID = r4suit.Id;
                            break;
                        }
                    }

                }
                if (vGUID == new Guid())
                {
                    throw new Exception("套餐信息错误");
                }
                // The cap4suitDT row's Id is used as the Id of the suit's own row in
                // dispayOrderFoodsDT.
                MealDAL.NewMealBusinessDataSet.OrderFoodsRow row = this.dispayOrderFoodsDT.FindById(vGUID);
                // Quantity is formatted with "0", so no decimals are printed; a suit ordered twice
                // shows as "套餐：name 2".
                vsFoodName = "套餐：" + row.FoodName + " " + row.Quantity.ToString("0");
            }



           
            //获取退菜的原因和退菜的批准人
            string vsComment = string.Empty;
            // Return reason and approver are looked up on their own. Either may be null or
            // unknown, and in that case that part is left out.
            if(oRow.IsReturnSale)
            {
                if (!oRow.IsReturnReasonIdNull())
                {
                          MealBusinessBaseInfoDataSet.ReturnSalesRow vReturnSaleRow = this.mReturnSalesTable.FindById(oRow.ReturnReasonId);
                          if (vReturnSaleRow != null)
                          {
                              vsComment = "退菜原因:" + vReturnSaleRow.Description;
                          }
                }
                if (!oRow.IsApproverIdNull())
                {
                           EmployeeDataSet.EmployeesRow empapprove= this.emDT.FindById(oRow.ApproverId);
                    if (empapprove != null)
                    {
                        // When there is no reason the text starts with a space, e.g. " 批准人:name".
                        vsComment = vsComment + " 批准人:" + empapprove.EmployeeName;
                    }
                }

            }

            // 统计菜式做法信息
            if (this.ofProductionDT != null && this.ofProductionDT.Rows.Count > 0)
            {
                // Rows for this order food are split by ProductionAmount. Free methods (amount 0)
                // go into a comma list and show "X quantity" only when quantity is above 1.
                // Charged methods go one per line with quantity and amount in 元. For example, free
                // A with quantity 1 and free B with quantity 2 give "A,BX2,".
                foreach (MealDAL.NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow theRow in
                    this.ofProductionDT)
                {
                    if (theRow.OrderFoodId == oRow.Id)
                    {
                        if (theRow.ProductionAmount == 0)
                        {
                            if (theRow.ProductionQuantity > 1)
                            {
                                vsProduction += theRow.ProductionMethodName + "X"
                                    + MealEnvironment.GetDecString(theRow.ProductionQuantity) + ",";
                            }
                            else
                            {
                                vsProduction += theRow.ProductionMethodName + ",";
                            }
                        }
                        else
                        {
                            // Only later charged lines get a leading line break, so the block
                            // never starts with an empty line.
                            if (vsFoodProduction == string.Empty)
                            {
                                vsFoodProduction += theRow.ProductionMethodName + "X"
                                    + MealEnvironment.GetDecString(theRow.ProductionQuantity)
                                    + " " + MealEnvironment.GetDecString(theRow.ProductionAmount) + "元";
                            }
                            else
                            {
                                vsFoodProduction += "\r\n" + theRow.ProductionMethodName + "X"
                                    + MealEnvironment.GetDecString(theRow.ProductionQuantity)
                                    + " " + MealEnvironment.GetDecString(theRow.ProductionAmount) + "元";
                            }
                        }
                    }
                }
            }
            if (vsProduction != string.Empty)
            {
                // Drops the trailing comma left by the loop, so "A,BX2," becomes "A,BX2".
                vsProduction = vsProduction.Substring(0, vsProduction.Length - 1);

            }
            // The food's own comment and then the return text are appended to the free-method
            // list, each joined by a comma only when something is already there.
            if (oRow.Comment != string.Empty)
            {
                if (vsProduction != string.Empty)
                {
                    vsProduction = vsProduction + "," + oRow.Comment;
                }
                else
                {
                    vsProduction = oRow.Comment;
                }
            }
            if (vsComment != string.Empty)
            {
                if (vsProduction != string.Empty)
                {
                    vsProduction = vsProduction + "," + vsComment;
                }
                else
                {
                    vsProduction = vsComment;
                }
            }
            // The "做法：" prefix is added only when at least one charged method exists.
            if (vsFoodProduction != string.Empty)
            {
                vsFoodProduction = "做法：" + vsFoodProduction;
            }


            // Final text is the charged block, a line break, then the free list. For example,
            // "做法：AX1 2元" and "B,comment" give "做法：AX1 2元\r\nB,comment". When one part is empty,
            // the other is used alone.
            if (vsFoodProduction != string.Empty && vsProduction != string.Empty)
            {
                vsFoodProduction = vsFoodProduction + "\r\n" + vsProduction;
            }
            else
            {
                vsFoodProduction = vsFoodProduction + vsProduction;
            }

            MealDAL.NewMealBusinessDataSet.Meal_FoodsPrintInfoRow addRow = mFoodsPrintDT.NewMeal_FoodsPrintInfoRow();
            addRow.OrderFoodId = oRow.Id;
            addRow.FoodTypeId = oRow.FoodTypeId;
            // The food row is read only for FoodTypeNo, so the food must be present in foodDT.
            MealDAL.NewMealBusinessDataSet.FoodsRow frow = foodDT.FindById(oRow.FoodId);
            addRow.FoodTypeNo = frow.FoodTypeNo;
            addRow.FoodTypeName = oRow.FoodTypeName;
            addRow.FoodId = oRow.FoodId;
            addRow.FoodNo = oRow.FoodNo;
            // With PrintSuitNameForBills set, the plain name is printed. Otherwise a group-buy
            // food gets "(团)", which takes priority over the suit-detail prefix "(套)".
            if (MealEnvironment.PrintSuitNameForBills == true)
                addRow.FoodName = oRow.FoodName;
            else
                addRow.FoodName = oRow.IsGroupBuyFood ? "(团)" + oRow.FoodName : oRow.IsSuitDetail ? "(套)" + oRow.FoodName : oRow.FoodName;
            addRow.Specification = oRow.Specification;
            addRow.Price = oRow.Price;
            addRow.Quantity = oRow.Quantity;
            addRow.OrderFoodCategory = oRow.OrderFoodCategory;
            addRow.IsServing = oRow.IsServing;
            addRow.IsHurried = oRow.IsHurried;
            addRow.IsServed = oRow.IsServed;
            addRow.IsReturnSale = oRow.IsReturnSale;
            addRow.OrdererId = oRow.OrdererId;
            // The orderer must be in emDT, or printing stops with an exception asking the user to
            // log in again.
            EmployeeDataSet.EmployeesRow emrowbill = emDT.FindById(oRow.OrdererId);
            if (emrowbill == null)
            {
                throw new Exception("未获取到操作员信息，请检查并重新登录程序");
            }
            addRow.OrdererNo = emrowbill.EmployeeNo;
            addRow.OrdererName = emrowbill.EmployeeName;
            // ProductMethods4Food carries the suit header, while the combined method and comment
            // text goes to Comment4Food. Per-food avoid and taste fields stay empty.
            addRow.ProductMethods4Food = vsFoodName;
            addRow.AvoidCertains4Food = string.Empty;
            addRow.Tastes4Food = string.Empty;
            addRow.Comment4Food = vsFoodProduction;
            // These two table-level strings are whatever GenerateTableSettingString last produced.
            addRow.AvoidCertains4Table = mTableAvoidString;
            addRow.Tastes4Table = mTableTastString;
            if (!this.mPrimaryArr.IsCommentNull())
            {
                // A table comment of 100 characters or more is cut to its first 99 characters. For
                // example, 150 characters become 99, while 99 characters are kept whole.
                if (this.mPrimaryArr.Comment.Length < 100)
                {
                    addRow.Comment4Table = this.mPrimaryArr.Comment;
                }
                else
                {
                    addRow.Comment4Table = this.mPrimaryArr.Comment.Substring(0, 99);
                }
            }
            
            addRow.ArrangedTableId = mPrimaryArr.Id;
            addRow.NumberOfPerson = this.mPrimaryArr.NumberOfAdults;
            addRow.DiningTableId = this.tableRow.Id;
            addRow.DiningTableNo = tableRow.DiningTableNo;
            addRow.DiningTableName = tableRow.DiningTableName;
            addRow.MealCaptainsOrderId = oRow.CaptainsOrderId;
            // The captains order row must exist in capDT because its CaptainsOrderId and name are
            // copied without a null check.
            MealDAL.NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow caprow = capDT.FindById(oRow.CaptainsOrderId);
            addRow.CaptainsOrderId = caprow.CaptainsOrderId;
            addRow.CaptainsOrderName = caprow.CaptainsOrderName;
            addRow.JobIdentity = string.Empty;
            addRow.JobStatus = string.Empty;
            // Each new print row starts untransferred and incomplete, with page counters at zero.
            // The received, transfer and completed times all equal the submit time.
            addRow.IsTransferred = false;
            addRow.IsCompleted = false;
            addRow.OrderFormId = oRow.SequenceNo;
            addRow.PrintedPageNumber = 0;
            addRow.PageNumber = 0;
            addRow.ReceivedTime = oRow.SubmitDatetime;
            addRow.transfertime = oRow.SubmitDatetime;
            addRow.CompletedTime = oRow.SubmitDatetime;
            // The isReturnSuit field marks rows printed for returned suit details through
            // ReceivedJobPrinter.
            if (isReturnSuit)
            {
                addRow.ReceivedJobPrinter = "退套餐明细";
            }
            else
            {
                addRow.ReceivedJobPrinter = string.Empty;
            }

            //如果要做退菜上菜打印时，需要包含退菜的申请ID
            if (oRow.IsReturnSale)//如果需要退菜上菜时，获取退菜对象的ID
            {
                // For a returned dish, ExecuteJobPrinter carries the ReactOnId Guid as text.
                addRow.ExecuteJobPrinter = oRow.ReactOnId.ToString();
            }
            else
            {
                addRow.ExecuteJobPrinter = string.Empty;
            }

            addRow.SerialNo = mSerialno;
            mFoodsPrintDT.AddMeal_FoodsPrintInfoRow(addRow);
        }


        /// <summary>
        /// Rebuilds mTableAvoidString, mTableTastString and mTableComment from the table's avoid
        /// and taste rows and the arranged table's comment. Each string is joined with commas.
        /// </summary>
        public void GenerateTableSettingString()
        {
            mTableAvoidString = string.Empty;
            foreach (MealDAL.NewMealBusinessDataSet.Meal_AvoidCertainsRow row in avoidDT)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    MealDAL.MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow aRow = mAvoidTable.FindById(row.AvoidCertainId);
                    // Avoid ids not found in mAvoidTable are skipped, and the loop goes on.
                    if (aRow != null)
                    {
                        if (mTableAvoidString == string.Empty)
                            mTableAvoidString = aRow.AvoidCertainFoodName;
                        else
                            mTableAvoidString = mTableAvoidString + "," + aRow.AvoidCertainFoodName;
                    }
                }
            }

            mTableTastString = string.Empty;
            foreach (MealDAL.NewMealBusinessDataSet.Meal_TastesRow Trow in tastDT)
            {
                if (Trow.RowState != DataRowState.Deleted)
                {
                    MealDAL.MealBusinessBaseInfoDataSet.TastesRow tRow = mTasteTable.FindById(Trow.TasteId);
                    // An unknown taste id ends the method here. The taste string keeps what was
                    // built so far, and mTableComment keeps its previous value.
                    if (tRow == null)
                    {
                        return;
                    }
                    if (mTableTastString == string.Empty)
                        mTableTastString = tRow.TasteName;
                    else
                        mTableTastString = mTableTastString + "," + tRow.TasteName;
                }
            }
            mTableComment = mTableAvoidString;
            if (mTableComment != string.Empty && mTableTastString != string.Empty)
            {
                mTableComment = mTableComment + "," + mTableTastString;
            }
            else
            {
                mTableComment = mTableComment + mTableTastString;
            }
            // The arranged table comment is appended after avoids and tastes. A comma is added
            // only when both sides are non-empty.
            if (mTableComment != string.Empty && mPrimaryArr.Comment != string.Empty)
            {
                mTableComment = mTableComment + "," + mPrimaryArr.Comment;
            }
            else
            {
                mTableComment = mTableComment + mPrimaryArr.Comment;
            }
            // Text longer than 6 characters is split into two lines near the middle. The split
            // index is ceil(length/2), moved one place right when that character is a comma, so
            // the comma ends the first line. For length 11 the index is ceil(5.5)=6, and if
            // character 6 is "," the first line takes 7 characters.
            if (mTableComment.Length > 6)
            {
                Int32 vlines = Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(mTableComment.Length) / 2));
                if (mTableComment.Substring(vlines, 1) == ",")
                {
                    vlines = vlines + 1;
                }
                mTableComment = mTableComment.Substring(0, vlines) + "\r\n" + mTableComment.Substring(vlines);
            }
        }

        #endregion




        /// <summary>
        /// Passes the check to mealbusiness together with the current business date and returns its
        /// result unchanged.
        /// </summary>
        public bool CheckSequenceNumber(string pdaseno)
        {
            return mealbusiness.CheckSequenceNumber(MealEnvironment.BusinessDate, pdaseno);
        }

        /// <summary>
        /// Text that is not all digits is returned as it is. Each full 3-digit group is then looked
        /// up in tastes, avoid foods and production methods in that order, and each match is
        /// appended as "[name]". A code found in more than one table adds every match.
        /// </summary>
        public string GenerFoodSetting(string mRequirement)
        {
            string mcomment = string.Empty;
            // The pattern also matches an empty string, which then returns empty through the
            // length check below.
            if (!Regex.IsMatch(mRequirement, "^[0-9]*$"))
            {
                mcomment = mRequirement;
                return mcomment;
            }
            // Fewer than 3 digits cannot form a code, so the digits are returned as typed.
            if (mRequirement.Length < 3)
            {
                mcomment = mRequirement;
                return mcomment;
            }
            // Integer division drops trailing digits. For "1234567", only "123" and "456" are read
            // and "7" is ignored.
            int iFs = mRequirement.Length / 3;
            for (int j = 0; j < iFs; j++)
            {
                string fs = mRequirement.Substring(j * 3, 3);

                foreach (MealDAL.MealBusinessBaseInfoDataSet.TastesRow trow in mTasteTable)
                {
                    if (trow.TasteNo == fs)
                    {
                        mcomment += string.Format("[{0}]", trow.TasteName);
                        break;
                    }

                }
                foreach (MealDAL.MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow arow in mAvoidTable)
                {
                    if (arow.AvoidCertainFoodNo == fs)
                    {
                        mcomment += string.Format("[{0}]", arow.AvoidCertainFoodName);
                        break;
                    }
                }
                foreach (FoodDataSet.ProductionMethodsRow prow in mProductionMethodsDT)
                {
                    if (prow.ProductionMethodNo == fs)
                    {
                        mcomment += string.Format("[{0}]", prow.ProductionMethodName);
                        break;
                    }
                }
            }
            return mcomment;
        }

        /// <summary>
        /// Same code splitting as GenerFoodSetting, but matches become rows of the out table
        /// instead of text. A fresh empty table is always assigned, even on early return. The
        /// returned string is empty whenever codes were parsed, and it holds the input only when
        /// the input is not a code string.
        /// </summary>
        public string NewGenerFoodSetting(string mRequirement, out MealDAL.NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable mFoodProductionDT)
        {
            mFoodProductionDT = new MealDAL.NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable();
            string mcomment = string.Empty;
            if (!Regex.IsMatch(mRequirement, "^[0-9]*$"))
            {
                mcomment = mRequirement;
                return mcomment;
            }

            if (mRequirement.Length < 3)
            {
                mcomment = mRequirement;
                return mcomment;
            }

            int iFs = mRequirement.Length / 3;
            int strCount = 0;

            // Each 3-digit group yields at most one row. Production methods are tried first, then
            // tastes, then avoid foods, and groups matching nothing are dropped.
            for (int j = 0; j < iFs; j++)
            {
                string fs = mRequirement.Substring(j * 3, 3);
                bool bFind = false;

                foreach (FoodDataSet.ProductionMethodsRow prow in mProductionMethodsDT)
                {
                    if (prow.ProductionMethodNo == fs)
                    {
                        MealDAL.NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow row = mFoodProductionDT.NewMeal_OrderFoodProductionMethodsRow();

                        // Every row gets a new Guid for OrderFoodId.
                        row.OrderFoodId = Guid.NewGuid();
                        row.IncreaseTypes = prow.IncreaseTypes;
                        row.ProductionNo = prow.ProductionMethodNo;
                        row.ProductionMethodName = prow.ProductionMethodName;
                        row.ProcessCharge = prow.ProcessCharge;
                        row.Percentage = prow.Percentage;
                        row.QuantityIncrease = prow.QuantityIncrease;
                        row.ProductionQuantity = 1;
                        // IncreaseTypes sets the amount. 0 means no charge. 1 means ProcessCharge
                        // times quantity, and since quantity is 1 here, a charge of 5 gives 5. 2
                        // stores an amount of 1. Any other value gives 0.
                        switch (prow.IncreaseTypes)
                        {
                            case 0:
                                row.ProductionAmount = 0;//IncreaseTypes 为0 时该做法不计价格
                                break;
                            case 1:
                                row.ProductionAmount = row.ProcessCharge * row.ProductionQuantity;
                                break;
                            case 2:
                                row.ProductionAmount = 1;
                                break;
                            default:
                                row.ProductionAmount = 0;
                                break;
                        }
 
                        // ItemType 0 marks production methods, and 1 marks taste and avoid rows
                        // below.
                        row.ItemType = 0;
                        row.ProductionMethodId = prow.Id;
                        row.Spell = prow.Spell;
                        // DisplayNo follows the order in which codes matched across all three
                        // tables, starting at 0.
                        row.DisplayNo = strCount;
                        ++strCount;
                        row.OrderDatetime = HsHotelEnvironment.GetServerDatetime();
                        // The orderer employee row, when set, is recorded as OrderId. Otherwise
                        // mOperRow is used. Taste and avoid rows always use the current operator.
                        if (this.mOrderEmRow != null)
                        {
                            row.OrderId = this.mOrderEmRow.Id;
                        }
                        else
                        {
                            row.OrderId = mOperRow.Id;
                        }
      
                        mFoodProductionDT.AddMeal_OrderFoodProductionMethodsRow(row);
                        bFind = true;
                        break;
                    }

                }
                if (!bFind)
                {
                    foreach (MealDAL.MealBusinessBaseInfoDataSet.TastesRow trow in mTasteTable)
                    {
                        if (trow.TasteNo == fs)
                        {
                            MealDAL.NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow row = mFoodProductionDT.NewMeal_OrderFoodProductionMethodsRow();

                            row.OrderFoodId = Guid.NewGuid();
                            row.ProductionNo = trow.TasteNo;
                            row.ProductionMethodName = trow.TasteName;
                            row.IncreaseTypes = 0;
                            row.ProcessCharge = 0;
                            row.Percentage = 0;
                            row.QuantityIncrease = 0;
                            row.ProductionAmount = 0;
                            row.ProductionQuantity = 1;
                            row.ItemType = 1;
                            row.ProductionQuantity = 1;
                            row.ProductionMethodId = trow.Id;
                            row.Spell = trow.Spell;
                            row.DisplayNo = strCount;
                            ++strCount;
                            row.OrderDatetime = HsHotelEnvironment.GetServerDatetime();
                            row.OrderId = HsHotelEnvironment.CurrentOperator.Id;
                            mFoodProductionDT.AddMeal_OrderFoodProductionMethodsRow(row);
                            bFind = true;
                            break;
                        }

                    }

                    // Avoid foods are searched only when neither a production method nor a taste
                    // matched the code.
                    if (!bFind)
                    {
                        foreach (MealDAL.MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow arow in mAvoidTable)
                        {
                            if (arow.AvoidCertainFoodNo == fs)
                            {
                                MealDAL.NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow row = mFoodProductionDT.NewMeal_OrderFoodProductionMethodsRow();

                                row.OrderFoodId = Guid.NewGuid();
                                row.ProductionNo = arow.AvoidCertainFoodNo;
                                row.ProductionMethodName = arow.AvoidCertainFoodName;
                                row.IncreaseTypes = 0;
                                row.ProcessCharge = 0;
                                row.Percentage = 0;
                                row.QuantityIncrease = 0;
                                row.ProductionAmount = 0;
                                row.ProductionQuantity = 1;
                                row.ItemType = 1;
                                row.ProductionQuantity = 1;
                                row.ProductionMethodId = arow.Id;
                                row.Spell = arow.Spell;
                                row.DisplayNo = strCount;
                                ++strCount;
                                row.OrderDatetime = HsHotelEnvironment.GetServerDatetime();
                                row.OrderId = HsHotelEnvironment.CurrentOperator.Id;
                                mFoodProductionDT.AddMeal_OrderFoodProductionMethodsRow(row);
                                break;
                            }

                        }
                    }

                }
            }

            return mcomment;
        }

        /// <summary>
        /// 设置套餐的菜式做法,此方法由PDA连续点菜过程中使用（Factory套餐流程）
        /// </summary>
        /// <param name="mNewCapId">套餐在OrderCaption4Suit则的ID</param>
        /// <param name="mFoodWait">等叫状态</param>
        /// <param name="mFoodCommon">特殊要求</param>
        /// <param name="mFoodProdutionDT">做法数据集合</param>
        public void SetPdaSuitCommon(Guid mNewCapId, string mFoodWait, string mFoodCommon,
            MealDAL.NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable mFoodProdutionDT)
        {
            // isServing starts true and is only changed for wait codes "1"/"!" or "2"/"V", so any
            // other code leaves every row served immediately.
            bool isServing = true;

            #region 套菜数据计价，相关做法处理，需要判断菜式是否等叫
            foreach (MealDAL.NewMealBusinessDataSet.OrderFoodsRow row in orderFoodsDT)
            {
                // Only suit detail rows of the given captains order are updated.
                if (row.CaptainsOrderId == mNewCapId && row.IsSuitDetail)
                {
                    if (mFoodWait == "1" || mFoodWait == "!")
                    {
                        isServing = false;
                    }
                    else if (mFoodWait == "2" || mFoodWait == "V")
                    {
                        // With "2"/"V", each detail follows its food's IsServing setting. The food
                        // must be present in foodDT.
                        MealDAL.NewMealBusinessDataSet.FoodsRow vrow = this.foodDT.FindById(row.FoodId);
                        if (vrow.IsServing)
                        {
                            isServing = true;
                        }
                        else
                        {
                            isServing = false;
                        }
                    }
                    this.SetFoodComment(row, row.ApplicablePriceSpec, row.Price, row.Quantity, isServing, mFoodCommon);

                    #region 将做法中的数据进行计价
                    if (mFoodProdutionDT != null && mFoodProdutionDT.Rows.Count > 0)
                    {
                        // For every matching row, OneFoodProductionDT is cleared and refilled from
                        // the passed methods just before SetFoodProduction. When the passed table
                        // is null or empty, it is not cleared and keeps its earlier contents.
                        this.OneFoodProductionDT.Clear();
                        foreach (MealDAL.NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow FProw in mFoodProdutionDT)
                        {
                            OneFoodProductionDT.ImportARow(FProw);
                        }
                    }
                    #endregion
                    #region 计价
                    this.SetFoodProduction(row, mFoodCommon);
                    #endregion

                }
            }
            #endregion
        }

        /// <summary>
        /// PDA下单就叫套餐时增加点菜表记录，将pda套餐记录旧值改为新值保存到点菜表中
        /// </summary>
        /// <param name="mOperatorId">操作员Id</param>
        /// <param name="mPdaSequenceNumber">Pda序列号</param>
        public void PdaAddCaptionOrder(Guid mOperatorId, string mPdaSequenceNumber)
        {
            // Creates a captains-order row for the current mOrderCaptainRow on the primary
            // arranged table. SequenceNo is 0, the time is taken from the server, and the same
            // operator Id is used as operator and orderer.
            MealDAL.NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow row = this.capDT.NewMeal_Meal_CaptainsOrdersRow();
            row.Id = Guid.NewGuid();
            row.CaptainsOrderId = this.mOrderCaptainRow.Id;
            row.CaptainsOrderName = this.mOrderCaptainRow.CaptainsOrderName;
            row.No = string.Empty;
            row.ArrangedTableId = this.mPrimaryArr.Id;
            row.SequenceNo = 0;
            row.OrderDatetime = HsHotelEnvironment.GetServerDatetime();
            row.OperatorId = mOperatorId;
            row.OrdererId = mOperatorId;

            row.PDANo = mPdaSequenceNumber;//将pda的队列加入到数据集
            this.capDT.AddMeal_Meal_CaptainsOrdersRow(row);

            // mOrderCaptionId is set to the new row's Id for later calls that attach dishes to
            // this order.
            this.mOrderCaptionId = row.Id;
        }

        /// <summary>
        /// Returns true with an empty message when every checked food has enough estimate.
        /// Otherwise it returns false and strEsErr lists each failure message on its own line.
        /// </summary>
        public bool PdaCheckEstimateFoods(out string strEsErr)
        {
            strEsErr = string.Empty;
            #region//获取菜式数量
            // A temporary two-column table sums quantities per food, so the same food ordered on
            // several rows is checked once against its total.
            DataTable dt = new DataTable();
            dt.Columns.Add("foodid", Type.GetType("System.Guid"));
            dt.Columns.Add("newqty", Type.GetType("System.Decimal"));

            foreach (MealDAL.NewMealBusinessDataSet.OrderFoodsRow row in this.orderFoodsDT)
            {
                // Only foods for which CheckFoodMustEstimate is true are counted.
                if (CheckFoodMustEstimate(row.FoodId))//验证非暂时估清菜式需要验证估清
                {

                    bool success = false;
                    foreach (DataRow fRow in dt.Rows)
                    {
                        // Food ids are compared as strings. Rows for 2 and 3 of the same food give
                        // newqty 5.
                        if (fRow["foodid"].ToString() == row.FoodId.ToString())
                        {
                            fRow["newqty"] = Convert.ToDecimal(fRow["newqty"]) + row.Quantity;
                            success = true;
                        }
                    }
                    if (!success)//没有存在
                    {
                        DataRow drow = dt.NewRow();
                        drow["foodid"] = row.FoodId;
                        drow["newqty"] = row.Quantity;
                        dt.Rows.Add(drow);
                    }
                }
            }
            #endregion

            string strEstimateErr = string.Empty;
            bool mProper = false;

            #region//验证估清
            foreach (DataRow row in dt.Rows)
            {
                string strErr;
                // Each total is passed as the new quantity with an old quantity of 0. Every
                // failing food adds its message, and the loop continues over all foods instead of
                // stopping at the first failure.
                bool mstrEsPro = CheckEstimateFoods(new Guid(row["foodid"].ToString()), 0m, Convert.ToDecimal(row["newqty"]), out strErr);
                if (mstrEsPro == false)
                {
                    strEstimateErr = strEstimateErr + strErr + "\r\n";
                    mProper = true;
                }
            }
            #endregion

            if (mProper == true)
            {
                strEsErr = strEstimateErr;
                return false;
            }

            return true;
        }
    }
}
