/*
 * Fills Sybase DataWindow DataStores with kitchen order data for printing. KitchenPrint builds a
 * one-row kitchen slip for a single food. It picks a layout name from
 * MealEnvironment.TransBillStyle, loads that layout through GetFoodForm, adds serial, price and
 * specification details looked up by the order food id, and prints. SetFoodPrint fills a DataStore
 * supplied by the caller with one row per food in a print list. It moves header controls down when
 * a hurried, served or returned label is needed, toggles reopen and re-add markers, and builds
 * remark text; it does not print. Both empty the DataStore before inserting rows.
 */
using System;
using System.Data;
using System.Text;

using Obneza.Common;

using Obneza.HsHotelDAL.CRMDAL;
using Obneza.HsHotelDAL.MealDAL;

using Obneza.HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters;













using Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters;



using Obneza.HsHotelDAL.MealDAL.ProductionDataSetTableAdapters;



using System.Data.SqlClient;
using Sybase.DataWindow;



namespace Obneza.Meal
{
    /// <summary>
    /// 打印食堂业务
    /// </summary>
    public class PrintFoodSet
    {
        /// <summary>
        /// Builds and prints one kitchen slip for a single KitchenFoodsRow. The serial number,
        /// gratis mark, specification and price come from the first Meal_FoodsPrintInfo row for
        /// kr.OrderFoodId. When no such row exists they are left unset, while the table, time,
        /// guest and food fields are still filled.
        /// </summary>
        public void KitchenPrint(Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.KitchenFoodsRow kr)
        {
            // Any TransBillStyle other than "58" or "label" keeps this 80 layout.
            string _OrderFormType = "KitchenSwipeFood80";
            if (MealEnvironment.TransBillStyle == "58")
            {
                _OrderFormType = "KitchenSwipeFood58";
            }
            else if (MealEnvironment.TransBillStyle == "label")
            {
                _OrderFormType = "KitchenSwipeFood40X20";
            }

            // A new DataStore is made on every call, so this slip shares no rows with earlier
            // prints.
            Sybase.DataWindow.DataStore ds = new Sybase.DataWindow.DataStore();
            GetFoodForm(_OrderFormType,ds);
            // The store is emptied by blanking and re-assigning DataWindowObject and then calling
            // Reset, so the slip begins with no rows.
            string dwTemp = ds.DataWindowObject;
            ds.DataWindowObject = "";
            ds.DataWindowObject = dwTemp;
            ds.Reset();

            // Only the first matching row is used. If the query returns nothing, r stays null and
            // every r-based field below is skipped.
            NewMealBusinessDataSet.Meal_FoodsPrintInfoDataTable mf = new Meal_FoodsPrintInfoTableAdapter().GetDataByOrderFoodId(kr.OrderFoodId);
            NewMealBusinessDataSet.Meal_FoodsPrintInfoRow r = null;
            if (mf != null && mf.Rows.Count > 0)
            {
                r = mf[0];
            }

            // Every SetItemString below writes to the row number returned here.
            int insertRow = ds.InsertRow(0);
            // Any exception from these two calls is swallowed, so the slip still prints. If the
            // SetProperty call throws, tableno is not set either.
            try
            {
                ds.SetProperty("t_tablename.Text", kr.DiningTableName);
                ds.SetItemString(insertRow, "tableno", kr.DiningTableNo);
            }
            catch
            {
            }
            // The time comes from the server clock and is formatted as month-day and hour:minute.
            ds.SetItemString(insertRow, "datatime", HsHotelEnvironment.GetServerDatetime().ToString("MM-dd HH:mm"));
            // The guest count gets a 人 suffix, so 4 prints as "4人".
            ds.SetItemString(insertRow, "customer", kr.NumberOfPerson.ToString() + "人");


            if (r != null)
            {
                if ((!r.IsSerialNoNull()))
                {
                    ds.SetItemString(insertRow, "serialno", "流水:" + r.SerialNo);
                }
            }
            // A captain name set in the layout's captainname tag wins. An empty or "?" tag falls
            // back to the fixed 划菜单 label; the first two comparisons test the same thing.
            if (ds.GetProperty("captainname.tag") == string.Empty || ds.GetProperty("captainname.tag") == "" || ds.GetProperty("captainname.tag") == "?")
            {
                ds.SetItemString(insertRow, "captainname", "划菜单");
            }
            else
            {
                ds.SetItemString(insertRow, "captainname", ds.GetProperty("captainname.tag"));      //打印机配置节点
            }

            string printer = string.Empty;
            // A transfer note goes into the printer field only when ChangeTableComment is present,
            // non-empty and differs from the current table number. For example, a food moved from
            // table 12 to table 15 prints "从12转来"; in all other cases the field stays empty.
            if (!kr.IsChangeTableCommentNull() && kr.ChangeTableComment != "" && kr.ChangeTableComment != kr.DiningTableNo)
            {
                printer = printer + "从" + kr.ChangeTableComment + "转来";
            }

            ds.SetItemString(insertRow, "printer", printer);
            ds.SetItemString(insertRow, "employeename", kr.OrderName);//根据要求打印点菜员
            ds.SetItemString(insertRow, "foodtype", kr.FoodTypeName);
            if (r != null)
            {
                if ((!r.IsOrderFoodCategoryNull()))
                {
                    // The category byte is compared with EnumOrderFoodCategory.Gratis. A gratis
                    // item gets 赠 and anything else gets an empty string.
                    ds.SetItemString(insertRow, "gritisfood", r.OrderFoodCategory == (byte)EnumOrderFoodCategory.Gratis ? "赠" : string.Empty);
                }
            }
            // IsServing picks 启; otherwise the slip shows 叫.
            ds.SetItemString(insertRow, "wait", kr.IsServing ? "启" : "叫");
            ds.SetItemString(insertRow, "foodname", kr.FoodName);

            string guige = string.Empty;
            if (r != null)
            {
                guige = r.Specification;
            }
            // When the layout hides the guige column, the specification is appended straight to
            // the quantity. Otherwise quantity and specification go to separate labelled fields.
            // The quantity is ordered minus returned, so 3 ordered and 1 returned gives 2,
            // formatted by GetDecString.
            if (ds.GetProperty("guige.visible") == "0")
            {
                ds.SetItemString(insertRow, "quatity", MealEnvironment.GetDecString(kr.OrderQuantity - kr.ReturnQuantity) + guige); //数量
            }
            else
            {
                ds.SetItemString(insertRow, "quatity", "数：" + MealEnvironment.GetDecString(kr.OrderQuantity - kr.ReturnQuantity)); //数量
                ds.SetItemString(insertRow, "guige", "规格:" + guige);
            }
            if (r != null)
            {
                ds.SetItemString(insertRow, "price", "单价:" + MealEnvironment.GetDecString(r.Price));//单价
            }
            ds.SetItemString(insertRow, "foodcode", kr.FoodNo);
            // The remark is set only for a non-null, non-empty Comment4Food.
            if (!(kr.IsComment4FoodNull()))
            {
                if (kr.Comment4Food!=string.Empty)
                {
                    ds.SetItemString(insertRow, "beizhu", kr.Comment4Food);
                }
            }

            ds.Print();
        }

        /// <summary>
        /// Loads a layout into ds. A file named after the requested type with a .psr extension in
        /// the application base directory is preferred, for example KitchenSwipeFood58.psr. If that
        /// file is absent, the d_datastore_print object in print.pbl from the same directory is
        /// used, so every missing type shares that one layout. Exceptions are logged with the
        /// server time and not rethrown, and ds keeps whatever state it had reached.
        /// </summary>
        void GetFoodForm(string OrderFormType,DataStore ds)
        {
            string path = AppDomain.CurrentDomain.BaseDirectory;
            string strPsrFile = path + OrderFormType + ".psr";
            string DataWindowLibrary = path + "print.pbl";

            try
            {
                if (System.IO.File.Exists(strPsrFile) == true)
                {
                    ds.DataWindowObject = "";
                    ds.DataWindowObject = strPsrFile;
                }
                else
                {
                    ds.DataWindowObject = "";
                    // LibraryList is set before naming d_datastore_print so that the object name
                    // can be resolved from print.pbl.
                    ds.LibraryList = DataWindowLibrary;
                    ds.DataWindowObject = "d_datastore_print";
                }
            }
            catch (Exception ee)
            {
                PrintErrorsLog.FunctionErrorslog(ee.Message, ee.ToString() + "时间为：" + HsHotelEnvironment.GetServerDatetime().ToString());
            }
        }

        /// <summary>
        /// Fills a DataStore owned by the caller with one row per entry of foodsPrintList, as a job
        /// for the printer named printerName, and leaves printing to the caller. foodsPrintList
        /// needs at least one row, because its first row is read before any count check. A
        /// non-empty oldDiningTableNo adds a table-transfer note. PrintCaptainName is used only
        /// when the layout's captainname tag is empty or "?".
        /// </summary>
        public static void SetFoodPrint(ProductionDataSet.FoodsPrintListDataTable foodsPrintList,
            Sybase.DataWindow.DataStore ds, string printerName, string oldDiningTableNo,
            string PrintCaptainName)
        {
            // Uses the same clear-and-reset step as KitchenPrint, so rows left from an earlier
            // call on this store are removed.
            string dwTemp = ds.DataWindowObject;
            ds.DataWindowObject = "";
            ds.DataWindowObject = dwTemp;                       //清空原有数据
            ds.Reset();                                         //清空原有数据

            // The header keeps a fixed height, while the detail band, the barcode and the remark
            // grow with their content. The detail band starts from a height of 10.
            ds.SetProperty("DataWindow.Header.Height.Autosize", "no");
            ds.SetProperty("DataWindow.Detail.Height", "10");
            ds.SetProperty("tiaoma.Height.Autosize", "yes");
            ds.SetProperty("beizhu.Height.Autosize", "yes");
            ds.SetProperty("DataWindow.Detail.Height.Autosize", "yes");

            // The batch label is taken from the first row only, with priority 催 (hurried) over 启
            // (served) over 退 (returned). A first row that is both hurried and returned therefore
            // gives 催.
            string orderfoodcatalog = foodsPrintList[0].IsHurried ? "催" :
            foodsPrintList[0].IsServed ? "启" :
            foodsPrintList[0].IsReturnSale ? "退" :
            string.Empty;


            string strHeight;
            int intHeight;

            // When a label applies, the header grows by 180 and the label takes the printer
            // field's old position. The printer field and every header control listed below move
            // down by the label's height, so a printer.Y of 40 becomes 220. Each GetProperty
            // result must parse as an integer for the Convert calls to succeed.
            if (orderfoodcatalog != string.Empty)
            {
                strHeight = Convert.ToString(Convert.ToInt32(ds.GetProperty("DataWindow.Header.Height")) + 180);
                ds.SetProperty("DataWindow.Header.Height", strHeight);
                ds.SetProperty("orderfoodcatalog.visible", "1");
                ds.SetProperty("orderfoodcatalog.Height", "180");
                ds.SetProperty("orderfoodcatalog.X", ds.GetProperty("printer.X"));
                ds.SetProperty("orderfoodcatalog.Y", ds.GetProperty("printer.Y"));

                intHeight = Convert.ToInt32(ds.GetProperty("printer.Y")) + Convert.ToInt32(ds.GetProperty("orderfoodcatalog.Height"));
                ds.SetProperty("printer.Y", intHeight.ToString());
                intHeight = Convert.ToInt32(ds.GetProperty("captainname.Y")) + Convert.ToInt32(ds.GetProperty("orderfoodcatalog.Height"));
                ds.SetProperty("captainname.Y", intHeight.ToString());
                intHeight = Convert.ToInt32(ds.GetProperty("serialno.Y")) + Convert.ToInt32(ds.GetProperty("orderfoodcatalog.Height"));
                ds.SetProperty("serialno.Y", intHeight.ToString());
                intHeight = Convert.ToInt32(ds.GetProperty("tableno.Y")) + Convert.ToInt32(ds.GetProperty("orderfoodcatalog.Height"));
                ds.SetProperty("tableno.Y", intHeight.ToString());
                intHeight = Convert.ToInt32(ds.GetProperty("customer.Y")) + Convert.ToInt32(ds.GetProperty("orderfoodcatalog.Height"));
                ds.SetProperty("customer.Y", intHeight.ToString());
                intHeight = Convert.ToInt32(ds.GetProperty("datatime.Y")) + Convert.ToInt32(ds.GetProperty("orderfoodcatalog.Height"));
                ds.SetProperty("datatime.Y", intHeight.ToString());
                // Setting Y1 and Y2 to the same shifted value keeps line l_2 horizontal.
                intHeight = Convert.ToInt32(ds.GetProperty("l_2.Y1")) + Convert.ToInt32(ds.GetProperty("orderfoodcatalog.Height"));
                ds.SetProperty("l_2.Y1", intHeight.ToString());
                ds.SetProperty("l_2.Y2", intHeight.ToString());

                // reopenflag, readdfood and foodsqty are each moved inside their own try block. A
                // failure on one is ignored and does not stop the others from moving.
                try
                {
                    intHeight = Convert.ToInt32(ds.GetProperty("reopenflag.Y")) + Convert.ToInt32(ds.GetProperty("orderfoodcatalog.Height"));
                    ds.SetProperty("reopenflag.Y", intHeight.ToString());
                }
                catch
                {
                }

                try
                {
                    intHeight = Convert.ToInt32(ds.GetProperty("readdfood.Y")) + Convert.ToInt32(ds.GetProperty("orderfoodcatalog.Height"));
                    ds.SetProperty("readdfood.Y", intHeight.ToString());
                }
                catch
                {
                }

                try
                {
                    intHeight = Convert.ToInt32(ds.GetProperty("foodsqty.Y")) + Convert.ToInt32(ds.GetProperty("orderfoodcatalog.Height"));
                    ds.SetProperty("foodsqty.Y", intHeight.ToString());
                }
                catch
                {
                }
            }

            // First reads whether the layout shows the reopenflag and readdfood markers; a failed
            // lookup counts as hidden. A marker that is shown is then checked through
            // OrderFoodsPrint against the first row's OrderFoodId, and hidden if that check
            // returns false.
            if (foodsPrintList.Rows.Count > 0)
            {
                bool flagReOpen = false, flagReAdd = false;
                try
                {
                    BooleanProperty dwflag = ds.GetObjectByName("reopenflag").Visible;
                    flagReOpen = dwflag.Value;
                }
                catch
                {
                    flagReOpen = false;
                }

                try
                {
                    BooleanProperty dwflag = ds.GetObjectByName("readdfood").Visible;
                    flagReAdd = dwflag.Value;
                }
                catch
                {
                    flagReAdd = false;
                }

                // foodprintlistRow is assigned only when one of the two flags is set, and it is
                // read only under those same flags.
                ProductionDataSet.FoodsPrintListRow foodprintlistRow = null;
                OrderFoodsPrint ofprint = new OrderFoodsPrint();
                if (flagReOpen || flagReAdd)
                {
                    foodprintlistRow = foodsPrintList.Rows[0] as ProductionDataSet.FoodsPrintListRow;
                }

                bool flagAddFoods = false;
                if (flagReAdd)
                {
                    flagAddFoods = ofprint.CheckAddFoods(foodprintlistRow.OrderFoodId);
                    try
                    {
                        if (flagAddFoods)
                        {
                            ds.SetProperty("readdfood.visible", "1");
                        }
                        else
                        {
                            ds.SetProperty("readdfood.visible", "0");
                        }
                    }
                    catch
                    {
                    }
                }

                bool flagCheckReOpen = false;
                if (flagReOpen)
                {
                    flagCheckReOpen = ofprint.CheckReOpenTable(foodprintlistRow.OrderFoodId);
                    try
                    {
                        if (flagCheckReOpen)
                        {
                            ds.SetProperty("reopenflag.visible", "1");
                        }
                        else
                        {
                            ds.SetProperty("reopenflag.visible", "0");
                        }
                    }
                    catch
                    {
                    }
                }
            }
            // Rows are read through DefaultView sorted by FoodNo. The sort stays on the table's
            // DefaultView after this method returns.
            foodsPrintList.DefaultView.Sort = "FoodNo ASC";
            int vT = foodsPrintList.Rows.Count;
            try
            {
                // The total count and the per-food numbers are shown only when there is more than
                // one food. Three foods print 共3个 and number the rows 1 to 3, while a single food
                // gets empty text in both places.
                if (vT > 1)
                {
                    ds.SetProperty("foodsqty.Text", "共" + foodsPrintList.Rows.Count.ToString() + "个");
                }
                else
                {
                    ds.SetProperty("foodsqty.Text", "");
                }

            }
            catch
            {
            }


            int ir = 0;
            // The old table is looked up once, before the loop. The result only changes the
            // wording of the transfer note.
            AreasManageDataSet.DiningTablesRow drOldDining = new DiningTable().GetADiningTable(oldDiningTableNo);
            foreach (DataRowView view in foodsPrintList.DefaultView)
            {
                ProductionDataSet.FoodsPrintListRow foodPrintList = view.Row as ProductionDataSet.FoodsPrintListRow;
                int insertRow = ds.InsertRow(0);          //在0行之前开始插入新行

                ds.SetItemString(insertRow, "tableno", foodPrintList.DiningTableNo + "(" + foodPrintList.DiningTableName + ")");
                // Unlike KitchenPrint, this prints the server time as a full default date-time
                // string.
                ds.SetItemString(insertRow, "datatime", HsHotelEnvironment.GetServerDatetime().ToString());
                ds.SetItemString(insertRow, "customer", foodPrintList.NumberOfPerson.ToString() + "人");
                ds.SetItemString(insertRow, "serialno", "流水:" + foodPrintList.SerialNo);
                if (ds.GetProperty("captainname.tag") == string.Empty || ds.GetProperty("captainname.tag") == "" || ds.GetProperty("captainname.tag") == "?")
                {
                    ds.SetItemString(insertRow, "captainname", PrintCaptainName);
                }
                else
                {
                    ds.SetItemString(insertRow, "captainname", ds.GetProperty("captainname.tag"));      //打印机配置节点
                }

                string printer = string.Empty;
                // A job that arrived at another printer gets 转自 and that printer's name. The
                // old-table note is appended after it, so printer A and old table 12 with no table
                // record give 转自A从12转来.
                if (foodPrintList.ReceivedJobPrinter != printerName)
                {
                    printer = printer + "转自" + foodPrintList.ReceivedJobPrinter;
                }

                if (oldDiningTableNo != null && oldDiningTableNo != string.Empty)
                {
                    if (drOldDining != null)
                    {
                        printer = printer + "从" + oldDiningTableNo + drOldDining.DiningTableName + "转来";
                    }
                    else
                    {
                        printer = printer + "从" + oldDiningTableNo + "转来";
                    }
                }

                ir++;//加上打印计数器（菜品个数的计数器）
                try
                {
                    if (vT > 1)
                    {
                        ds.SetItemString(insertRow, "foodnum", ir.ToString());//菜品个数
                    }
                    else
                    {
                        ds.SetItemString(insertRow, "foodnum", "");
                    }
                }
                catch
                {
                }

                ds.SetItemString(insertRow, "printer", printer);
                ds.SetItemString(insertRow, "employeename", foodPrintList.OrdererName);//根据要求打印点菜员

                ds.SetItemString(insertRow, "foodtype", foodPrintList.FoodTypeName);
                ds.SetItemString(insertRow, "gritisfood", foodPrintList.OrderFoodCategory == (byte)EnumOrderFoodCategory.Gratis ? "赠" : string.Empty);
                ds.SetItemString(insertRow, "wait", foodPrintList.IsServing ? "启" : "叫");
                ds.SetItemString(insertRow, "foodname", foodPrintList.FoodName);
                ds.SetItemString(insertRow, "quatity", "数：" + foodPrintList.Quantity);//数量
                ds.SetItemString(insertRow, "price", "单价:" + foodPrintList.Price);//单价
                ds.SetItemString(insertRow, "foodcode", foodPrintList.FoodNo);

                // A returned food prints only its food comment. Any other food gets, in order: the
                // set-meal part of its methods (text starting with 套餐), the whole-table
                // requirements, and then the single-food comment.
                StringBuilder remarkStr = new StringBuilder();
                //如果是退菜的话，只打印退菜方式
                if (foodPrintList.IsReturnSale)
                {
                    remarkStr.Append(foodPrintList.Comment4Food);
                }
                else
                {
                    if (foodPrintList.ProductMethods4Food.Length >= 2 && foodPrintList.ProductMethods4Food.Substring(0, 2) == "套餐")
                    {
                        // For "套餐A,少辣" this appends "套餐A" plus a line break and rewrites
                        // ProductMethods4Food in the row itself to ",少辣", keeping the comma.
                        // Without a comma, the whole value is appended and the field is emptied.
                        int commaIndex = foodPrintList.ProductMethods4Food.IndexOf(",");
                        remarkStr.Append((commaIndex >= 0 ? foodPrintList.ProductMethods4Food.Substring(0, commaIndex) : foodPrintList.ProductMethods4Food) + "\r\n");
                        if (commaIndex >= 0 && foodPrintList.ProductMethods4Food.Length > commaIndex)
                        {
                            foodPrintList.ProductMethods4Food = foodPrintList.ProductMethods4Food.Substring(foodPrintList.ProductMethods4Food.IndexOf(","));
                        }
                        else
                        {
                            foodPrintList.ProductMethods4Food = "";
                        }

                    }

                    // Whole-table requirements print only when the three fields together are not
                    // blank. A comma is placed before the avoid part and before the comment part
                    // only when that part is non-blank. Tastes 微辣, an empty avoid field and
                    // comment 快 give 整桌要求：微辣,快.
                    if ((foodPrintList.Tastes4Table + foodPrintList.AvoidCertains4Table + foodPrintList.Comment4Table).Trim() != string.Empty)
                    {
                        remarkStr.Append("整桌要求：" + foodPrintList.Tastes4Table + (foodPrintList.AvoidCertains4Table.Trim().Length > 0 ? "," : "") + foodPrintList.AvoidCertains4Table + (foodPrintList.Comment4Table.Trim().Length > 0 ? "," : "") + foodPrintList.Comment4Table + "\r\n");
                    }
                    if (foodPrintList.Comment4Food.Trim() != string.Empty)
                    {
                        remarkStr.Append("单菜要求：" + foodPrintList.Comment4Food);
                    }
                }
                ds.SetItemString(insertRow, "beizhu", remarkStr.ToString());
                //备注
                //打印条码
                BooleanProperty dwflag = ds.GetObjectByName("tiaoma").Visible;
                if (foodPrintList.IsReturnSale)
                {
                    ds.SetProperty("tiaoma.visible", "0");
                }
                else
                {
                    ds.SetProperty("tiaoma.visible", dwflag.Value ? "1" : "0");
                    ds.SetItemString(insertRow, "tiaoma", "*" + foodPrintList.DiningTableNo + "." + foodPrintList.FoodNo + "*");
                }

                ds.SetItemString(insertRow, "guige", "规格:" + foodPrintList.Specification);

                // Unlike the header label, the hurried and served marks come from the first row,
                // but the returned mark comes from the current row. In a batch whose first row is
                // neither hurried nor served, each returned food is therefore marked 退 on its own
                // row.
                string orderFoodCatalog = foodsPrintList[0].IsHurried ? "催" :
                foodsPrintList[0].IsServed ? "启" :
                foodPrintList.IsReturnSale ? "退" :
                string.Empty;

                ds.SetItemString(insertRow, "orderfoodcatalog", orderFoodCatalog);

            }


        }
    }
}
