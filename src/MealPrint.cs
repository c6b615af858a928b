/*
 * Builds and prints consumption slips from PowerBuilder DataWindow templates (.psr files in the
 * application base directory) and formats payment text for receipts. Each PrintConsumBill overload
 * loads a template, fills its header text from the bill found by BillId, adds one data row per
 * ordered food, and writes a footer holding a dash separator, the total formatted by setDot and a
 * fixed notice. The two list-based overloads print one slip per distinct captains order, while the
 * DataTable overload prints one slip for the whole list. All three read the shared static
 * PayBillPrinter when they run, so it must be set first. PrintBillByPDA prints nothing itself and
 * only stores a print-request row; the SetPartPayList overloads build fixed-width payment lines
 * with setDot and createFoodSumString.
 */
using System;
using System.Collections.Generic;
using Sybase.DataWindow;
using System.IO;

using Obneza.HsHotelDAL.MealDAL;
using System.Reflection;
using System.Data;
using Obneza.Common;
using Obneza.Generic;
using System.Drawing.Printing;

namespace Obneza.Meal
{
    /// <summary>
    /// 打印类库
    /// </summary>
    public static class MealPrint
    {
        /// <summary>
        /// 消费单打印机
        /// </summary>
        public static string PayBillPrinter = string.Empty;

        /// <summary>
        /// 打印消费单
        /// </summary>
        /// <param name="PsrName">消费单模板</param>
        /// <param name="BillId">Meal_Bills  bill主键</param>
        /// <param name="PrintBillName">消费单类型的标题（结账单﹑张单等）</param>
        /// <param name="orderFoodsList">取菜单列表</param>
        public static void PrintConsumBill(string PsrName, bool IsPrintSuitDetails, Guid BillId, string PrintBillName, List<MealBusinessDataSet.Meal_OrderFoodsRow> orderFoodsList)
        {
            // Prints one slip for each distinct CaptainsOrderId in orderFoodsList, in order of
            // first appearance. The header is filled once and reused for every slip; only the data
            // rows and the footer are rebuilt for each order.
            MealBusiness MB = new MealBusiness();

            DataStore ds = new DataStore();

            MealReportsDataSet.V_BillsRow bill = null;

            string configFile = AppDomain.CurrentDomain.BaseDirectory + "MealBusiness.exe.config";

            string MealBillTemplateDirectory = AppDomain.CurrentDomain.BaseDirectory;  //加载该参数可读写
            // The template path is the base directory plus PsrName plus ".psr". If the file is
            // missing, this overload throws before any bill data is read.
            string Psr_58 = MealBillTemplateDirectory + PsrName + ".psr";
            ds.DataWindowObject = "";
            if (File.Exists(Psr_58))
            {
                ds.DataWindowObject = Psr_58;
            }
            else
            {
                throw new Exception(string.Format("没有找到“{0}”格式的打印单据", PsrName));
            }

            // PayBillPrinter is static and shared, so the printer used is whatever was assigned
            // before this call.
            ds.PrintProperties.PrinterName = PayBillPrinter;

            // bill is dereferenced by the header lines below and again for the table requirement
            // lookup, so GetABill must return a row for BillId.
            bill = MB.GetABill(BillId);
            ds.SetProperty("t_head.text", Obneza.Common.HsHotelEnvironment.HotelBaseInfo.HotelName);

            // A tag stored on the template's t_2 object overrides PrintBillName as the slip title.
            // An empty tag, or the "?" that DataWindow returns for a property with no value, keeps
            // the title passed in.
            if (ds.GetProperty("t_2.tag") == string.Empty || (ds.GetProperty("t_2.tag") == "") || ds.GetProperty("t_2.tag") == "?")
            {
                ds.SetProperty("t_2.text", PrintBillName);
            }
            else
            {
                ds.SetProperty("t_2.text", ds.GetProperty("t_2.tag"));
            }
            ds.SetProperty("tableno.text", bill.DiningTableNo + "(" + bill.DiningTableName + ")");
            ds.SetProperty("customernum.text", bill.NumberOfPersons.ToString());
            // A bill that has no balance serial number prints an empty field rather than failing
            // on the null column.
            ds.SetProperty("serialno.text", bill.IsBalanceSerialNoNull() ? string.Empty : bill.BalanceSerialNo);
            ds.SetProperty("begintime.text", bill.ArrangeDatetime.ToString());
            // The end time is the local clock at print time, while PrintBillByPDA stamps server
            // time.
            ds.SetProperty("overtime.text", System.DateTime.Now.ToString());
            ds.SetProperty("t_syy.text", bill.OperatorName);
            string BillSerialNo = MB.GetSerialNoByBillId(BillId);
            ds.SetProperty("sequenceno.text", BillSerialNo == null ? string.Empty : BillSerialNo);

            // Reset removes data rows only. The header text set above belongs to the template
            // objects and is kept across the per-order resets inside the loop.
            ds.Reset();
            Int32 irow;
            decimal dues4Captain = 0;

            Food f = new Food();
            string suitName = string.Empty;

            MealBusinessDataSet.Meal_CaptainsOrdersRow row;

            // 是否为特殊需求客户
            bool isSpecialCustomer = false;
            // Special handling depends on an exact, case-sensitive match of the configured
            // SpecialCustomer with this code. It changes how suit rows are priced, adds the
            // table's requirements to the footer and sorts by foodtypeno.
            if ("TelroRix" == MealEnvironment.SpecialCustomer)
            {
                isSpecialCustomer = true;
            }

            #region //判断是否有数据，无数据返回

            // Collects distinct captains order IDs in order of first appearance. An empty
            // orderFoodsList gives an empty list, and the method returns without printing
            // anything.
            List<Guid> captainIds = new List<Guid>();
            foreach (MealBusinessDataSet.Meal_OrderFoodsRow row1 in orderFoodsList)
            {
                if (!captainIds.Contains(row1.CaptainsOrderId))
                {
                    captainIds.Add(row1.CaptainsOrderId);
                }
            }

            if (captainIds.Count <= 0)
            {
                return;
            }

            #endregion

            #region 数据循环遍历
            // Each iteration produces and prints a complete slip. dues4Captain is reset at the top
            // so that totals never carry over from one order to the next.
            foreach (Guid captainId in captainIds)
            {
                dues4Captain = 0;

                // CaptainsOrders4Suit is attached from the Suit lookup. A null value marks an
                // order that is not a set meal and selects the plain-item branch below.
                row = MB.GetMeal_CaptainsOrderById(captainId);
                row.CaptainsOrders4Suit = new Suit().GetAMeal_CaptainsOrders4Suit(captainId);

                // Clears the rows of the previous order's slip so each printout holds only this
                // captains order.
                ds.Reset();
                bool skipSuitDetails = false;
                if (row.CaptainsOrders4Suit != null)
                {
                    // For a set-meal order, the suit header row is inserted before its item rows.
                    irow = ds.InsertRow(0);
                    suitName = row.CaptainsOrders4Suit.SuitName;
                    // A special customer's suit header carries no price or discount and adds
                    // nothing to the total. The items are priced one by one instead. The "." +
                    // suitName key is sorted by the foodtypeno order set below, together with the
                    // suitName-plus-number keys of the items.
                    if (isSpecialCustomer)
                    {
                        ds.SetItemString(irow, "foodname", suitName);
                        ds.SetItemString(irow, "foodtypeno", "." + suitName);
                        ds.SetItemString(irow, "unit", "套");
                        ds.SetItemDecimal(irow, "qty", row.CaptainsOrders4Suit.Quantity);
                    }
                    else
                    {
                        ds.SetItemString(irow, "foodname", suitName);
                        ds.SetItemDecimal(irow, "price", row.CaptainsOrders4Suit.Price4Suit);
                        ds.SetItemString(irow, "unit", "套");
                        ds.SetItemDecimal(irow, "qty", row.CaptainsOrders4Suit.Quantity);
                        ds.SetItemDecimal(irow, "discountcost_7", (decimal)row.CaptainsOrders4Suit.Discount);
                        // The total starts from the set price times the quantity, e.g. 188 × 2 =
                        // 376. Items of a non-special suit carry no price and add nothing to it.
                        dues4Captain = row.CaptainsOrders4Suit.Price4Suit * row.CaptainsOrders4Suit.Quantity;
                    }

                    //如果不需要打印套餐明细并且 不是特殊客户
                    if (!IsPrintSuitDetails && !isSpecialCustomer)
                    {
                        // Only the detail rows are skipped. The slip is still printed for this
                        // captain order.
                        skipSuitDetails = true;
                    }
                }

                // The whole list is rescanned for each captains order, keeping only the rows of
                // the current one. When skipSuitDetails is set, every row is skipped and the slip
                // holds only the suit header.
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFoodsRow in orderFoodsList)
                {
                    if (skipSuitDetails || orderFoodsRow.CaptainsOrderId != captainId)
                    {
                        continue;
                    }

                    // Payable amount after a percentage discount, e.g. Dues4Food 80 with Discount
                    // 90 gives 80 × 90 / 100 = 72.
                    decimal dues4Food = orderFoodsRow.Dues4Food * (decimal)orderFoodsRow.Discount / 100; //应付
                    // Only Normal and Present are handled by the switch below. Rows of any other
                    // category leave cheep and present unset.
                    EnumOrderFoodCategory orderFoodCategory = (EnumOrderFoodCategory)orderFoodsRow.OrderFoodCategory;

                    // In DataWindow, InsertRow(0) appends after the last row, so rows keep the
                    // list order until the slip is sorted.
                    irow = ds.InsertRow(0);
                    if (row.CaptainsOrders4Suit != null)
                    {
                        string strFormat = "000";
                        ds.SetItemString(irow, "foodname", ">" + orderFoodsRow.FoodName);
                        // Item keys are suitName followed by SequenceNo zero-padded to three
                        // digits: 5 gives suitName + "005", 12 gives suitName + "012". A
                        // SequenceNo of four or more digits makes Substring throw.
                        ds.SetItemString(irow, "foodtypeno", suitName + strFormat.Substring(orderFoodsRow.SequenceNo.ToString().Length) + orderFoodsRow.SequenceNo.ToString());
                        if (isSpecialCustomer)
                        {
                            // Special customers' suit items are priced from the food catalog
                            // through Food.GetAFood, not from the order row. Quantity × catalog
                            // price is added to the total.
                            decimal foodPrice = f.GetAFood(orderFoodsRow.FoodId).Price;
                            ds.SetItemDecimal(irow, "price", foodPrice);
                            dues4Captain += orderFoodsRow.Quantity * foodPrice;
                        }
                    }
                    else
                    {
                        // For a plain order the total gains Quantity × Price, before any discount,
                        // e.g. 2 × 38 = 76. The discount shows only in the discountcost_7 and
                        // cheep columns.
                        ds.SetItemString(irow, "foodname", orderFoodsRow.FoodName);
                        ds.SetItemString(irow, "foodtypeno", orderFoodsRow.SequenceNo.ToString());
                        ds.SetItemDecimal(irow, "price", orderFoodsRow.Price);
                        dues4Captain += orderFoodsRow.Quantity * orderFoodsRow.Price;
                    }

                    ds.SetItemDecimal(irow, "qty", orderFoodsRow.Quantity);
                    ds.SetItemDecimal(irow, "discountcost_7", (decimal)orderFoodsRow.Discount);
                    ds.SetItemString(irow, "unit", orderFoodsRow.Specification);
                    ds.SetItemString(irow, "foodid", orderFoodsRow.FoodId.ToString());
                    ds.SetItemString(irow, "isdiscountable", orderFoodsRow.IsDisableDiscount.ToString());
                    // A present row prints 0 in cheep and flag "1". A normal row prints its
                    // discounted payable amount and flag "0". Presents still count in dues4Captain
                    // at full price.
                    switch (orderFoodCategory)
                    {
                        case EnumOrderFoodCategory.Normal:
                            ds.SetItemDecimal(irow, "cheep", dues4Food);
                            ds.SetItemString(irow, "present", "0");
                            break;
                        case EnumOrderFoodCategory.Present:
                            ds.SetItemDecimal(irow, "cheep", 0);
                            ds.SetItemString(irow, "present", "1");
                            break;
                    }
                }

                #region 吃饭明细使用方式插入“合计：XXXX.XX”

                // The dash line's length is derived from the width of the template's t_footall
                // object, at 16 width units per character.
                int colWidth = System.Convert.ToInt32(ds.GetProperty("t_footall.Width"));
                string fooBasestring = "─";
                double perCharWidth = 16;
                // The loop runs round(width / 16) + 2 times after the initial dash. For example, a
                // width of 480 gives 30 + 2 = 32 more dashes, 33 in total.
                for (int j = 0; j <= System.Convert.ToInt32(Math.Round(colWidth / perCharWidth)) + 1; j++)
                {
                    fooBasestring += "─";
                }
                #endregion
                

                // The footer begins with the dash line and then the total rounded to two places
                // and formatted by setDot, e.g. 376 becomes "376.00".
                string eString = fooBasestring + "\r\n" + "合计:" + setDot(Math.Round(dues4Captain, 2));
                //如果是特殊需求客户 并且 有套餐那么显示要求
                if (isSpecialCustomer && row.CaptainsOrders4Suit != null)
                {
                    // The requirements are looked up by the bill's table number. They are added
                    // only for special customers on set-meal orders.
                    DiningTableRequirementInfo info = MB.QueryDiningRequirement(bill.DiningTableNo);
                    string str = string.Empty;
                    // Requirement names are joined with trailing spaces, followed by the free-text
                    // comment.
                    foreach (RequirementInfo reqInfo in info.RequirementList)
                    {
                        str += reqInfo.RequirementName + " ";
                    }
                    str += info.Comment;
                    // ServingSetting 0 and 1 each append their own marker. Every other value,
                    // including negative ones, appends the combined third marker.
                    if (info.ServingSetting == 0)
                    {
                        str += " 叫";
                    }
                    else if (info.ServingSetting == 1)
                    {
                        str += " 启";
                    }
                    else
                    {
                        str += " 凉启热叫";
                    }

                    eString += string.Format("\r\n要求：{0}", str);

                    //这里按照套餐名称排序，目的在与将重复的对应项组装到一起
                    ds.SetSort("foodtypeno A");
                }

                // The fixed notice line is appended to every slip after a blank line.
                eString += "\r\n\r\n此单据仅用于核对消费项，不能用于结账收款！";


                // The same footer text goes to both t_footall and t_footinsummary, so the template
                // can show it in either place.
                ds.SetProperty("t_footall.text", eString);
                ds.SetProperty("t_footinsummary.text", eString);
                // Sort applies the DataStore's current sort criteria, including the foodtypeno
                // ascending order when that was set above.
                ds.Sort();
                try
                {
                    // A print failure shows a message and the loop continues with the next
                    // captains order. Exceptions from the earlier steps are not caught here.
                    ds.Print();
                }
                catch
                {
                    HshotelMessage.CheckInformationMessage("打印失败，请检查结账单设置的打印机是否存在");
                }

            }
            #endregion
        }

        /// <summary>
        /// 打印消费单
        /// </summary>
        /// <param name="PsrName">消费单模板</param>
        /// <param name="BillId">Meal_Bills  bill主键</param>
        /// <param name="PrintBillName">消费单类型的标题（结账单﹑张单等）</param>
        /// <param name="orderFoodsList">传入菜品列表</param>
        public static void PrintConsumBill(string PsrName, bool IsPrintSuitDetails, Guid BillId, string PrintBillName, MealBusinessDataSet.Meal_OrderFoodsDataTable orderFoodsList, decimal Charge4Room)
        {
            // Prints a single slip for every row of the table, with one grand total. There is no
            // per-order split and no special-customer branch, and a failed Print propagates to the
            // caller.
            MealBusiness MB = new MealBusiness();

            DataStore ds = new DataStore();

            MealReportsDataSet.V_BillsRow bill = null;

            string configFile = AppDomain.CurrentDomain.BaseDirectory + "MealBusiness.exe.config";

            string MealBillTemplateDirectory = AppDomain.CurrentDomain.BaseDirectory;  //加载该参数可读写
            string Psr_58 = MealBillTemplateDirectory + PsrName + ".psr";
            ds.DataWindowObject = "";
            if (File.Exists(Psr_58))
            {
                ds.DataWindowObject = Psr_58;
            }
            else
            {
                // As in the list overload, a missing template throws here before anything is
                // printed.
                throw new Exception(string.Format("没有找到“{0}”格式的打印单据", PsrName));
            }

            ds.PrintProperties.PrinterName = PayBillPrinter;

            bill = MB.GetABill(BillId);
            ds.SetProperty("t_head.text", Obneza.Common.HsHotelEnvironment.HotelBaseInfo.HotelName);

            if (ds.GetProperty("t_2.tag") == string.Empty || (ds.GetProperty("t_2.tag") == "") || ds.GetProperty("t_2.tag") == "?")
            {
                ds.SetProperty("t_2.text", PrintBillName);
            }
            else
            {
                ds.SetProperty("t_2.text", ds.GetProperty("t_2.tag"));
            }
            ds.SetProperty("tableno.text", bill.DiningTableNo + "(" + bill.DiningTableName + ")");
            ds.SetProperty("customernum.text", bill.NumberOfPersons.ToString());
            ds.SetProperty("serialno.text", bill.IsBalanceSerialNoNull() ? string.Empty : bill.BalanceSerialNo);
            ds.SetProperty("begintime.text", bill.ArrangeDatetime.ToString());
            ds.SetProperty("overtime.text", System.DateTime.Now.ToString());
            ds.SetProperty("t_syy.text", bill.OperatorName);
            string BillSerialNo = MB.GetSerialNoByBillId(BillId);
            ds.SetProperty("sequenceno.text", BillSerialNo == null ? string.Empty : BillSerialNo);

            ds.Reset();
            Int32 irow;
            // suitCount numbers the set meals whose details are expanded. dues4Bill accumulates
            // the total for the whole slip.
            int suitCount = 0;
            decimal dues4Bill = 0;

            foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFoodsRow in orderFoodsList)
            {
                irow = ds.InsertRow(0);
                ds.SetItemString(irow, "foodname", orderFoodsRow.FoodName);
                ds.SetItemDecimal(irow, "price", orderFoodsRow.Price);
                ds.SetItemString(irow, "unit", orderFoodsRow.Specification);
                ds.SetItemDecimal(irow, "qty", orderFoodsRow.Quantity);
                ds.SetItemDecimal(irow, "discountcost_7", (decimal)orderFoodsRow.Discount);

                // A row counts as a set-meal header only if its type name is exactly "套餐" and its
                // price is not zero. Zero-priced rows of that type print as plain items.
                if (orderFoodsRow.FoodTypeName == "套餐" && orderFoodsRow.Price != 0)
                {
                    // This key uses suitCount before it is incremented. Without detail printing,
                    // every suit header therefore gets the same key, ".套餐0".
                    ds.SetItemString(irow, "foodtypeno", "." + "套餐" + suitCount.ToString());
                    ds.SetItemString(irow, "foodname", '.' + orderFoodsRow.FoodName);
                }
                else
                {
                    ds.SetItemString(irow, "foodtypeno", orderFoodsRow.FoodTypeName);
                    ds.SetItemString(irow, "foodname", orderFoodsRow.FoodName);
                }



                ds.SetItemString(irow, "foodid", orderFoodsRow.FoodId.ToString());
                ds.SetItemString(irow, "foodtypename", orderFoodsRow.FoodTypeName);
                ds.SetItemString(irow, "isdiscountable", orderFoodsRow.IsDisableDiscount.ToString());

                // Same discounted payable as in the list overloads, e.g. 80 at Discount 90 gives
                // 72.
                decimal dues4Food = orderFoodsRow.Dues4Food * (decimal)orderFoodsRow.Discount / 100; //应付
                EnumOrderFoodCategory orderFoodCategory = (EnumOrderFoodCategory)orderFoodsRow.OrderFoodCategory;
                // Every table row adds Quantity × Price before discount, presents and suit headers
                // included, e.g. 1 × 188 plus 2 × 12 gives 212. Expanded detail rows are not in
                // the table and add nothing.
                dues4Bill += orderFoodsRow.Quantity * orderFoodsRow.Price;
                switch (orderFoodCategory)
                {
                    case EnumOrderFoodCategory.Normal:
                        ds.SetItemDecimal(irow, "cheep", dues4Food);
                        ds.SetItemString(irow, "present", "0");
                        break;
                    case EnumOrderFoodCategory.Present:
                        ds.SetItemDecimal(irow, "cheep", 0);
                        ds.SetItemString(irow, "present", "1");
                        break;
                }

                //打印套餐明细
                if (IsPrintSuitDetails && orderFoodsRow.FoodTypeName == "套餐" && orderFoodsRow.Price != 0)
                {
                    // With detail printing on, the counter is incremented first and the header's
                    // key is rewritten, so the first suit becomes ".套餐1". The details inserted
                    // next share that key and sort with their header.
                    suitCount++;
                    ds.SetItemString(irow, "foodtypeno", "." + "套餐" + suitCount.ToString());
                    // Detail rows are fetched by the suit row's captains order and the bill. They
                    // carry name, unit and quantity, but no price or discount.
                    var suitFoodDetailsList = MB.GetOrderFoods(orderFoodsRow.CaptainsOrderId, BillId);
                    foreach (MealReportsDataSet.V_OrderFoodsRow orderFoodRow in suitFoodDetailsList)
                    {
                        irow = ds.InsertRow(0);
                        ds.SetItemString(irow, "foodname", orderFoodRow.FoodName);
                        ds.SetItemString(irow, "unit", orderFoodRow.Specification);
                        ds.SetItemDecimal(irow, "qty", orderFoodRow.Quantity);

                        ds.SetItemString(irow, "foodtypeno", "." + "套餐" + suitCount.ToString());

                        ds.SetItemString(irow, "foodtypename", "." + "套餐" + suitCount.ToString());

                        // Detail rows take the FoodId of their suit header row, not an ID of their
                        // own.
                        ds.SetItemString(irow, "foodid", orderFoodsRow.FoodId.ToString());
                    }
                }

            }

            // Same dash-line sizing as above: round(t_footall width / 16) + 2 dashes after the
            // first one.
            int colWidth = System.Convert.ToInt32(ds.GetProperty("t_footall.Width"));
            string fooBasestring = "─";
            double perCharWidth = 16;
            for (int j = 0; j <= System.Convert.ToInt32(Math.Round(colWidth / perCharWidth)) + 1; j++)
            {
                fooBasestring += "─";
            }

            // One total for the whole slip. There is no requirements line here, only the fixed
            // notice that follows.
            string eString = fooBasestring + "\r\n" + "合计:" + setDot(Math.Round(dues4Bill, 2));
            eString += "\r\n\r\n此单据仅用于核对消费项，不能用于结账收款！";

            ds.SetProperty("t_footall.text", eString);
            ds.SetProperty("t_footinsummary.text", eString);
            // No sort criteria are set in this overload, so Sort uses whatever the template
            // defines.
            ds.Sort();
            ds.Print();
        }

        //费用数值小数点格式化
        private static string setDot(decimal de)
        {
            // Rounds to two places, then forces exactly two digits after the point in the text.
            string retval = Math.Round(de,2).ToString();
            // A whole number has no point in its text, so ".00" is appended: 15 becomes "15.00".
            if ((retval.LastIndexOf('.') < 0) == true)
            {
                retval = retval + ".00";
            }
            else
            {
                int index = 0;
                index = retval.LastIndexOf('.') + 1;
                string everyline = retval.Substring(index);
                // A single decimal digit is padded: 7.5 gives "7.5" and then "7.50".
                if (everyline.Length < 2)
                {
                    retval = retval + "0";
                }
                else
                {
                    // Otherwise the text is cut to two digits after the point, e.g. "3.46" stays
                    // "3.46".
                    retval = retval.Substring(0, index + 2);
                }
            }
            return retval;
        }

        /// <summary>
        /// 打印消费单
        /// </summary>
        /// <param name="PsrName">消费单模板</param>
        /// <param name="BillId">Meal_Bills  bill主键</param>
        /// <param name="PrintBillName">消费单类型的标题（结账单﹑张单等）</param>
        /// <param name="orderFoodsList">传入菜品列表</param>
        /// <param name="strSecondPrinter">第二台打印机</param>
        public static void PrintConsumBill(string PsrName, bool IsPrintSuitDetails, Guid BillId, string PrintBillName, List<Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsRow> orderFoodsList, string strSecondPrinter)
        {
            // Same per-captains-order slips as the first overload, built from
            // NewMealBusinessDataSet rows. It differs in two ways: a missing template falls back
            // to a default one, and each slip can be printed a second time on strSecondPrinter.
            MealBusiness MB = new MealBusiness();

            DataStore ds = new DataStore();

            MealReportsDataSet.V_BillsRow bill = null;

            string configFile = AppDomain.CurrentDomain.BaseDirectory + "MealBusiness.exe.config";

            string MealBillTemplateDirectory = AppDomain.CurrentDomain.BaseDirectory;  //加载该参数可读写
            string Psr_58 = MealBillTemplateDirectory + PsrName + ".psr";
            ds.DataWindowObject = "";
            if (File.Exists(Psr_58))
            {
                ds.DataWindowObject = Psr_58;
            }
            else
            {
                // Instead of throwing, a missing template falls back to "58结账单.psr" in the same
                // directory. That fallback file is not checked for existence.
                ds.DataWindowObject = MealBillTemplateDirectory + "58结账单.psr";
            }

            ds.PrintProperties.PrinterName = PayBillPrinter;

            bill = MB.GetABill(BillId);
            ds.SetProperty("t_head.text", Obneza.Common.HsHotelEnvironment.HotelBaseInfo.HotelName);

            if (ds.GetProperty("t_2.tag") == string.Empty || (ds.GetProperty("t_2.tag") == "") || ds.GetProperty("t_2.tag") == "?")
            {
                ds.SetProperty("t_2.text", PrintBillName);
            }
            else
            {
                ds.SetProperty("t_2.text", ds.GetProperty("t_2.tag"));
            }
            ds.SetProperty("tableno.text", bill.DiningTableNo + "(" + bill.DiningTableName + ")");
            ds.SetProperty("customernum.text", bill.NumberOfPersons.ToString());
            ds.SetProperty("serialno.text", bill.IsBalanceSerialNoNull() ? string.Empty : bill.BalanceSerialNo);
            ds.SetProperty("begintime.text", bill.ArrangeDatetime.ToString());
            ds.SetProperty("overtime.text", System.DateTime.Now.ToString());
            ds.SetProperty("t_syy.text", bill.OperatorName);
            string BillSerialNo = MB.GetSerialNoByBillId(BillId);
            ds.SetProperty("sequenceno.text", BillSerialNo == null ? string.Empty : BillSerialNo);

            ds.Reset();

            Int32 irow;
            decimal dues4Captain = 0;

            Food f = new Food();
            string suitName = string.Empty;

            // Records the main printer name because printing to the second printer overwrites
            // PrintProperties.PrinterName on the shared DataStore.
            string printerName = ds.PrintProperties.PrinterName;


            MealBusinessDataSet.Meal_CaptainsOrdersRow row;
            // 是否为特殊需求客户
            bool isSpecialCustomer = false;
            if ("TelroRix" == MealEnvironment.SpecialCustomer)
            {
                isSpecialCustomer = true;
            }

            #region //判断是否有数据，无数据返回

            List<Guid> captainIds = new List<Guid>();
            foreach (Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsRow row1 in orderFoodsList)
            {
                if (!captainIds.Contains(row1.CaptainsOrderId))
                {
                    captainIds.Add(row1.CaptainsOrderId);
                }
            }

            if (captainIds.Count <= 0)
            {
                return;
            }

            #endregion

            #region 数据循环遍历
            // Each captains order is printed separately, with its own reset rows and its own
            // total.
            foreach (Guid captainId in captainIds)
            {
                row = MB.GetMeal_CaptainsOrderById(captainId);
                row.CaptainsOrders4Suit = new Suit().GetAMeal_CaptainsOrders4Suit(captainId);

                ds.Reset();

                dues4Captain = 0;

                bool skipSuitDetails = false;
                if (row.CaptainsOrders4Suit != null)
                {
                    irow = ds.InsertRow(0);
                    suitName = row.CaptainsOrders4Suit.SuitName;
                    if (isSpecialCustomer)
                    {
                        ds.SetItemString(irow, "foodname", suitName);
                        ds.SetItemString(irow, "foodtypeno", "." + suitName);
                        ds.SetItemString(irow, "unit", "套");
                        ds.SetItemDecimal(irow, "qty", row.CaptainsOrders4Suit.Quantity);
                    }
                    else
                    {
                        ds.SetItemString(irow, "foodname", suitName);
                        ds.SetItemDecimal(irow, "price", row.CaptainsOrders4Suit.Price4Suit);
                        ds.SetItemString(irow, "unit", "套");
                        ds.SetItemDecimal(irow, "qty", row.CaptainsOrders4Suit.Quantity);
                        ds.SetItemDecimal(irow, "discountcost_7", (decimal)row.CaptainsOrders4Suit.Discount);
                        // Same set-meal header pricing as the first overload: Price4Suit ×
                        // Quantity, with the suit's items adding nothing unless the customer is
                        // special.
                        dues4Captain = row.CaptainsOrders4Suit.Price4Suit * row.CaptainsOrders4Suit.Quantity;
                    }

                    //如果不需要打印套餐明细并且 不是特殊客户
                    if (!IsPrintSuitDetails && !isSpecialCustomer)
                    {
                        skipSuitDetails = true;
                    }
                }

                foreach (Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsRow orderFoodsRow in orderFoodsList)
                {
                    if (skipSuitDetails || orderFoodsRow.CaptainsOrderId != captainId)
                    {
                        continue;
                    }

                    decimal dues4Food = orderFoodsRow.Dues4Food * (decimal)orderFoodsRow.Discount / 100; //应付
                    EnumOrderFoodCategory orderFoodCategory = (EnumOrderFoodCategory)orderFoodsRow.OrderFoodCategory;

                    irow = ds.InsertRow(0);

                    if (row.CaptainsOrders4Suit != null)
                    {
                        string strFormat = "000";
                        ds.SetItemString(irow, "foodname", ">" + orderFoodsRow.FoodName);
                        // Suit item key is suitName plus SequenceNo padded to three digits, e.g. 7
                        // gives suitName + "007".
                        ds.SetItemString(irow, "foodtypeno", suitName + strFormat.Substring(orderFoodsRow.SequenceNo.ToString().Length) + orderFoodsRow.SequenceNo.ToString());
                        if (isSpecialCustomer)
                        {
                            decimal foodPrice = f.GetAFood(orderFoodsRow.FoodId).Price;
                            ds.SetItemDecimal(irow, "price", foodPrice);
                            dues4Captain += orderFoodsRow.Quantity * foodPrice;
                        }
                    }
                    else
                    {
                        ds.SetItemString(irow, "foodname", orderFoodsRow.FoodName);
                        ds.SetItemString(irow, "foodtypeno", orderFoodsRow.SequenceNo.ToString());
                        ds.SetItemDecimal(irow, "price", orderFoodsRow.Price);
                        // Plain orders add Quantity × Price before discount to this slip's total.
                        dues4Captain += orderFoodsRow.Quantity * orderFoodsRow.Price;
                    }

                    ds.SetItemDecimal(irow, "qty", orderFoodsRow.Quantity);
                    ds.SetItemDecimal(irow, "discountcost_7", (decimal)orderFoodsRow.Discount);
                    ds.SetItemString(irow, "unit", orderFoodsRow.Specification);
                    ds.SetItemString(irow, "foodid", orderFoodsRow.FoodId.ToString());
                    ds.SetItemString(irow, "isdiscountable", orderFoodsRow.IsDisableDiscount.ToString());
                    switch (orderFoodCategory)
                    {
                        case EnumOrderFoodCategory.Normal:
                            ds.SetItemDecimal(irow, "cheep", dues4Food);
                            ds.SetItemString(irow, "present", "0");
                            break;
                        case EnumOrderFoodCategory.Present:
                            ds.SetItemDecimal(irow, "cheep", 0);
                            ds.SetItemString(irow, "present", "1");
                            break;
                    }
                }


                #region 打印传菜单非套餐项明细
                // Footer dash line sized from the width of t_footall, as in the other overloads.
                int colWidth = System.Convert.ToInt32(ds.GetProperty("t_footall.Width"));

                string fooBasestring = "─";
                double perCharWidth = 16;
                for (int j = 0; j <= System.Convert.ToInt32(Math.Round(colWidth / perCharWidth)) + 1; j++)
                {
                    fooBasestring += "─";
                }

                string eString = fooBasestring + "\r\n" + "合计:" + setDot(Math.Round(dues4Captain, 2));
                if (isSpecialCustomer && row.CaptainsOrders4Suit != null)
                {
                    DiningTableRequirementInfo info = MB.QueryDiningRequirement(bill.DiningTableNo);
                    string str = string.Empty;
                    foreach (RequirementInfo reqInfo in info.RequirementList)
                    {
                        str += reqInfo.RequirementName + " ";
                    }
                    str += info.Comment;
                    // ServingSetting 0 and 1 append their own markers; any other value appends the
                    // combined marker.
                    if (info.ServingSetting == 0)
                    {
                        str += " 叫";
                    }
                    else if (info.ServingSetting == 1)
                    {
                        str += " 启";
                    }
                    else
                    {
                        str += " 凉启热叫";
                    }

                    eString += string.Format("\r\n要求：{0}", str);

                    //这里按照套餐名称排序，目的在与将重复的对应项组装到一起
                    ds.SetSort("foodtypeno A");
                }

                #endregion

                eString += "\r\n\r\n此单据仅用于核对消费项，不能用于结账收款！";

                ds.SetProperty("t_footall.text", eString);
                ds.SetProperty("t_footinsummary.text", eString);
                ds.Sort();

                try
                {
                    // Restores the main printer before each slip, since the previous iteration may
                    // have switched the DataStore to the second printer.
                    ds.PrintProperties.PrinterName = printerName;
                    ds.Print();
                    // An empty strSecondPrinter means only the main printer is used.
                    if (strSecondPrinter != string.Empty)
                    {
                        bool existPrinter = false;
                        // The second printer must match an installed printer name exactly. If no
                        // match is found, the second copy is skipped without any message.
                        foreach (string printer in PrinterSettings.InstalledPrinters)
                        {
                            if (strSecondPrinter == printer)
                            {
                                existPrinter = true;
                                break;
                            }
                        }
                        if (existPrinter)
                        {
                            ds.PrintProperties.PrinterName = strSecondPrinter;
                            ds.Print();
                        }
                    }
                }
                catch
                {
                    // One catch covers both prints, so if the main print fails, the second copy is
                    // not attempted for that order.
                    HshotelMessage.CheckInformationMessage("打印失败，请检查结账单设置的打印机是否存在");
                }

            }
            #endregion

        }

        /// <summary>
        /// 打印传菜单
        /// </summary>
        /// <param name="diningTableId">餐位ID</param>
        /// <param name="billId">单据ID</param>
        /// <param name="ordererId">点菜员ID</param>
        /// <param name="PDANo">PDA号码</param>
        public static void PrintBillByPDA(Guid diningTableId, Guid billId, Guid ordererId, string PDANo)
        {
            // Rather than printing, records one request row in PdaPrintConsumBill built from the
            // dining table's printer assignment.
            OrderFoodsPrint OFP = new OrderFoodsPrint();
            PrintConsumBills printM = new PrintConsumBills();

            // If the table has no assignment row, nothing is recorded.
            ProductionDataSet.ConsumBillPrinterAssignDataTable atableBillPrinter = OFP.GetATableBillPrinterById(diningTableId);

            //判断是否有数据
            if (atableBillPrinter == null || atableBillPrinter.Count == 0)
            {
                //传菜单信息没有找到 
                return;
            }

            //将对应餐位打印传菜单的信息存入传菜单表
            ProductionDataSet.ConsumBillPrinterAssignRow atableBillPrinterInfo = (ProductionDataSet.ConsumBillPrinterAssignRow)atableBillPrinter.Rows[0];

            //是否有打印机信息
            if (atableBillPrinterInfo.ConsumBillPrinter == "")
            {
                // An empty printer name or an empty style ends the method without recording
                // anything.
                return;
            }

            //是否有打印样式信息,没有样式信息也不打印
            if (atableBillPrinterInfo.ConsumBillStyle == "")
            {
                return;
            }

            ProductionDataSet.PdaPrintConsumBillDataTable PD_DT = new ProductionDataSet.PdaPrintConsumBillDataTable();
            ProductionDataSet.PdaPrintConsumBillRow PD_DR = PD_DT.NewPdaPrintConsumBillRow();

            // Each call creates a new row with a fresh Id, so repeated calls for the same bill add
            // separate requests.
            PD_DR.Id = Guid.NewGuid();
            PD_DR.BillsId = billId;
            // SendTime comes from the server clock, not the local one.
            PD_DR.SendTime = HsHotelEnvironment.GetServerDatetime();
            PD_DR.ConsumeBillStyle = atableBillPrinterInfo.ConsumBillStyle;
            PD_DR.CookPrint = false;
            PD_DR.ReceivedJobPrinter = atableBillPrinterInfo.ConsumBillPrinter;
            // Both the receiving and the executing printer are set to the same assigned printer.
            PD_DR.ExecuteJobPrinter = atableBillPrinterInfo.ConsumBillPrinter;
            PD_DR.OperatorId = ordererId;
            PD_DR.PdaCode = PDANo;
            // Job identity and status start empty, and the transferred and completed flags start
            // false.
            PD_DR.JobIdentity = "";
            PD_DR.JobStatus = "";
            PD_DR.IsTransferred = false;
            PD_DR.IsCompleted = false;

            // The row must be added to the table before update so that update sees it as a new
            // row.
            PD_DT.AddPdaPrintConsumBillRow(PD_DR);

            //更新至表PdaPrintConsumBill
            printM.update(PD_DT);
        }


        /// <summary>
        /// 生成已收款明细
        /// </summary>
        /// <param name="dining">就餐信息</param>
        /// <param name="columnlength">每行字符数</param>
        /// <returns></returns>
        public static string SetPartPayList(Dining dining, int columnlength)
        {
            string bills = string.Empty;
            string PartPayList = string.Empty;

            // Payments recorded on the dining and payments from other combined dinings are merged
            // into one table, so they print as a single list ordered by time.
            PaymentMethod pm = new PaymentMethod();
            MealBusinessDataSet.Meal_PaymentListDataTable totalPaymentTable = new MealBusinessDataSet.Meal_PaymentListDataTable();
            if (dining.PaidList.Rows.Count > 0)
            {
                foreach (MealBusinessDataSet.Meal_PaymentListRow dr in dining.PaidList)
                {
                    // ImportRow copies each row into totalPaymentTable, and the Dining's own
                    // tables are left unchanged.
                    totalPaymentTable.ImportRow(dr);
                }
            }

            // The combined-payment list may be null, and it is then skipped.
            if (dining.OtherCombinedPayedListRows != null && dining.OtherCombinedPayedListRows.Count>0)
            {
                foreach (MealBusinessDataSet.Meal_PaymentListRow dr in dining.OtherCombinedPayedListRows)
                {
                    totalPaymentTable.ImportRow(dr);
                }
            }

            // Sorting the default view orders the output lines by PayDateTime ascending, whatever
            // order the two sources had.
            totalPaymentTable.DefaultView.Sort = "PayDateTime ASC";
            
            foreach (DataRowView drv in totalPaymentTable.DefaultView)
            {
                MealBusinessDataSet.Meal_PaymentListRow mprow = drv.Row as MealBusinessDataSet.Meal_PaymentListRow;

                string paymentMethodName = pm.GetAPaymentMethod(mprow.PaymentMethodId).PaymentMethodName;
                // Each line is the payment method name, a colon and the amount with two decimals,
                // e.g. a name, then ":" and "120.00".
                string payStr = pm.GetAPaymentMethod(mprow.PaymentMethodId).PaymentMethodName + ":" + setDot(mprow.PayAmount);

                // Each line is padded on the right with spaces to columnlength characters, and no
                // line break is added between entries. A line already at or beyond columnlength
                // gets no padding.
                string _payStr = createFoodSumString(columnlength - payStr.Length, payStr, "right");
                PartPayList += _payStr;
            }
            
            // With no payments the method returns an empty string. Otherwise a heading and a CRLF
            // are placed before the lines.
            if (PartPayList != string.Empty)
            {
                PartPayList = "已收款：" + "\r\n" + PartPayList;
            }
            return PartPayList;
        }

        /// <summary>
        /// 生成已收款明细
        /// </summary>
        /// <param name="co">结账信息</param>
        /// <param name="columnlength">每行字符数</param>
        /// <returns></returns>
        public static string SetPartPayList(NewCheckOut co, int columnlength)
        {
            // Same output as the Dining overload, but built only from the checkout's PayedListDT,
            // with no combined payments merged in.
            string bills = string.Empty;
            string PartPayList = string.Empty;

            PaymentMethod pm = new PaymentMethod();
            Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.PayedListDataTable totalPaymentTable = new NewMealBusinessDataSet.PayedListDataTable();
            if (co.PayedListDT.Rows.Count > 0)
            {
                foreach (NewMealBusinessDataSet.PayedListRow dr in co.PayedListDT)
                {
                    totalPaymentTable.ImportRow(dr);
                }
            }

            // Lines are ordered by PayDateTime ascending through the default view.
            totalPaymentTable.DefaultView.Sort = "PayDateTime ASC";
            foreach (DataRowView drv in totalPaymentTable.DefaultView)
            {
                Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.PayedListRow mprow = drv.Row as Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.PayedListRow;

                string paymentMethodName = pm.GetAPaymentMethod(mprow.PaymentMethodId).PaymentMethodName;
                string payStr = pm.GetAPaymentMethod(mprow.PaymentMethodId).PaymentMethodName + ":" + setDot(mprow.PayAmount);

                // Padded on the right to columnlength characters; for example, a columnlength of
                // 20 and a 9-character entry add 11 spaces.
                string _payStr = createFoodSumString(columnlength - payStr.Length, payStr, "right");
                PartPayList += _payStr;
            }

            // An empty result stays empty, without the heading.
            if (PartPayList != string.Empty)
            {
                PartPayList = "已收款：" + "\r\n" + PartPayList;
            }
            return PartPayList;
        }

        /// <summary>
        /// Pads mstring with l spaces, on the left when arrow is "left" and on the right for any
        /// other value. An l of zero or less returns mstring unchanged.
        /// </summary>
        private static string createFoodSumString(int l, string mstring, string arrow)
        {
            if (arrow == "left")
            {
                for (int i = 0; i < l; i++)
                {
                    mstring = " " + mstring;
                }
            }
            else
            {
                for (int i = 0; i < l; i++)
                {
                    mstring += " ";
                }
            }

            return mstring;
        }
    }
}
