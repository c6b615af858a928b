/*
 * Fills DataWindow DataStore print layouts for a dining bill's consumption slip and for notice
 * slips. SetConsumBillPrint loads the bill and writes header texts. It then clears the rows and
 * adds one row per ordered food, plus component rows for priced set meals when configured. Last,
 * it writes a footer with a width-sized divider and totals, and sorts. Flags come from an ini file
 * beside the executable. SetAdviceNoteBillPrint only sets a title by notice type, one row of
 * operator and text, and the server time.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;
using Sybase.DataWindow;
using Obneza.HsHotelDAL.MealDAL.ProductionDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL.MealReportsDataSetTableAdapters;
using Obneza.Common;
using Obneza.HsHotelDAL;

namespace Obneza.Meal
{
    public class PrintConsumBillsSet
    {
        /// <summary>
        /// Loaded at the start of each SetConsumBillPrint call and kept as a field between calls.
        /// </summary>
        private MealReportsDataSet.V_BillsRow m_billsrow;
        private EnumOrderFoodCategory enumorderfoodcategory;
        /// <summary>
        /// Holds only the current row's discounted amount; it is overwritten for each food, not
        /// accumulated.
        /// </summary>
        private decimal totalsum = 0;
        /// <summary>
        /// 设置消费单打印格式
        /// </summary>
        /// <param name="PPCBrow"></param>
        /// <param name="ds"></param>
        /// <returns></returns>
        public DataStore  SetConsumBillPrint(ProductionDataSet.PdaPrintConsumBillRow PPCBrow, DataStore ds)
        {
           
            m_billsrow = mealbusiness.GetABill(PPCBrow.BillsId);
            // When the bill is not found, the DataStore comes back untouched.
            if (m_billsrow == null)
                return ds;
            ds.SetProperty("t_head.text", HsHotelEnvironment.HotelBaseInfo.HotelName);
            // A layout can override the title through the tag of t_2; an empty tag or "?" falls
            // back to 消费单.
            if (ds.GetProperty("t_2.tag") == string.Empty || ds.GetProperty("t_2.tag") == "" || ds.GetProperty("t_2.tag") == "?")
            {
                ds.SetProperty("t_2.text", "消费单");
            }
            else
            {
                ds.SetProperty("t_2.text", ds.GetProperty("t_2.tag"));
            }
            ds.SetProperty("tableno.text", m_billsrow.DiningTableNo + "(" + m_billsrow.DiningTableName + ")");
            ds.SetProperty("customernum.text", m_billsrow.NumberOfPersons.ToString());
            ds.SetProperty("serialno.text", m_billsrow.IsBalanceSerialNoNull() ? string.Empty : m_billsrow.BalanceSerialNo);
            ds.SetProperty("begintime.text", m_billsrow.ArrangeDatetime.ToString());
            // The end time is the local machine's short date, unlike the begin time, which comes
            // from the bill.
            ds.SetProperty("overtime.text", DateTime.Now.ToShortDateString());
            ds.SetProperty("t_syy.text", m_billsrow.OperatorName);
            string sequenceno = mealbusiness.GetSerialNoByBillId(PPCBrow.BillsId);
            ds.SetProperty("sequenceno.text", sequenceno == null ? string.Empty : sequenceno);
            MealReportsDataSet.V_OrderFoodsDataTable dt = new MealReportsDataSet.V_OrderFoodsDataTable();
            string result = XmlConfigurationFileRW.IniReadValue("IsReturnFoodsDisplayInBill", configFileName);
            // An empty value counts as false; any other text that is not a boolean makes
            // Convert.ToBoolean throw.
            bool isr = result == string.Empty ? false : System.Convert.ToBoolean(result);
            if (isr)
            {
                dt = mealbusiness.GetPlacedOrderFoodsContainReturnFood(PPCBrow.BillsId);
            }
            else
            {
                dt = mealbusiness.GetPlacedOrderFoods(PPCBrow.BillsId);
            }
            // Clears existing rows so only this bill's foods are printed.
            ds.Reset();
            int FinRow;
            int Count = 0;
            Decimal FoodSumPrice = 0;
            foreach (MealReportsDataSet.V_OrderFoodsRow row in dt.Rows)
            {
                // InsertRow(0) appends at the end and returns the new row number used by every
                // setter below.
                FinRow = ds.InsertRow(0);
                ds.SetItemString(FinRow, "foodname", row.FoodName);
                ds.SetItemDecimal(FinRow, "price", row.Price);
                ds.SetItemString(FinRow, "unit", row.Specification);
                ds.SetItemDecimal(FinRow, "qty", row.Quantity);
                ds.SetItemDecimal(FinRow, "discountcost_7", (decimal)row.Discount);
                // A priced set meal gets a type key starting with "." plus Count, so its component
                // rows can share the key; without detail printing the key stays ".套餐0".
                if (row.FoodTypeName == "套餐"&&row.Price!=0)
                {
                    ds.SetItemString(FinRow, "foodtypeno", ".套餐" + Count.ToString());
                    ds.SetItemString(FinRow, "foodname", '.' + row.FoodName);
                }
                else
                {
                    ds.SetItemString(FinRow, "foodtypeno", row.FoodTypeName);
                    ds.SetItemString(FinRow, "foodname", row.FoodName);
                }

                ds.SetItemString(FinRow, "foodid", row.FoodId.ToString());
                ds.SetItemString(FinRow, "foodtypename", row.FoodTypeName);
                ds.SetItemString(FinRow, "isdiscountable", row.IsDisableDiscount.ToString());//增加是否可打折
                // Discount is a percentage: dues 200 at discount 85 gives 200 × 85 / 100 = 170.
                totalsum = (row.Dues4Food * (decimal)row.Discount) / 100;
                enumorderfoodcategory =(EnumOrderFoodCategory)row.OrderFoodCategory;
                // The undiscounted total, e.g. 2 × 38 = 76, is used in the footer only when wine
                // is not shown separately.
                FoodSumPrice += row.Quantity * row.Price;
                // Categories other than normal and presented leave cheep and present unset.
                switch (enumorderfoodcategory)
                {
                    case EnumOrderFoodCategory.NormalFoods:
                        ds.SetItemDecimal(FinRow, "cheep", totalsum);
                        ds.SetItemString(FinRow, "present", "0");
                        break;
                    case EnumOrderFoodCategory.PresentedFoods:
                        ds.SetItemDecimal(FinRow, "cheep", 0);
                        ds.SetItemString(FinRow, "present", "1");
                        break;
                }
                // Read again for every row inside the loop.
                string reslut = XmlConfigurationFileRW.IniReadValue("IsPrintSuitDetails", configFileName);
                bool ips = reslut == string.Empty ? false : System.Convert.ToBoolean(reslut);
                if (ips && row.FoodTypeName == "套餐" && row.Price != 0)
                {
                    // Count is raised before relabelling, so the set row and its components share
                    // the same number, e.g. ".套餐1".
                    Count++;
                    ds.SetItemString(FinRow, "foodtypeno", ".套餐" + Count.ToString());
                    MealReportsDataSet.V_OrderFoodsDataTable RowFood = mealbusiness.GetOrderFoods(row.FoodId,PPCBrow.BillsId);
                    foreach (MealReportsDataSet.V_OrderFoodsRow Fr in RowFood)
                    {
                        // Component rows carry the parent set's foodid and get no price, discount
                        // or cheep.
                        FinRow = ds.InsertRow(0);
                        ds.SetItemString(FinRow, "foodname", Fr.FoodName);
                        ds.SetItemString(FinRow, "unit", Fr.Specification);
                        ds.SetItemDecimal(FinRow, "qty", Fr.Quantity);
                        ds.SetItemString(FinRow, "foodtypeno", ".套餐" + Count.ToString());
                        ds.SetItemString(FinRow, "foodtypename", ".套餐" + Count.ToString());
                        ds.SetItemString(FinRow,"foodid",row.FoodId.ToString());
                    }
                }
            }
            #region  填充底部栏

            int tfWidth = Convert.ToInt32(ds.GetProperty("t_footall.Width"));
            string dividerLine = "─";
            double ck = 16;
            // The loop runs round(width / 16) + 2 times after the initial character: width 320
            // gives 20, so 22 more, 23 characters in all.
            for (int Nu = 0; Nu <= Convert.ToInt32(Math.Round(tfWidth / ck)) + 1; Nu++)
            {
                dividerLine += "─";
            }

            // True only when the ini value is "true", in any letter case; a missing or other value
            // counts as false.
            bool IsDistinguishWind = GetConfigurationValue("IsDistinguishWine");
            string foottext = "";
            if (IsDistinguishWind)
            { 
                decimal FoodSum = mealbusiness.GetIsConsignmentSum(PPCBrow.BillsId,false);
                decimal WineSum = mealbusiness.GetIsConsignmentSum(PPCBrow.BillsId,true);
                // When only wine has a total, the food line is dropped; otherwise both totals are
                // printed.
                if (FoodSum == 0 && WineSum != 0)
                {
                    foottext = dividerLine + "\r\n酒水合计:" + setDot(Math.Round(WineSum, 2));
                }
                else
                {
                    foottext = dividerLine + "\r\n菜例合计:" + setDot(Math.Round(FoodSum, 2));
                    foottext = foottext + "\r\n酒水合计:" + setDot(Math.Round(WineSum, 2));
                }
            }
            else
            {
                foottext = dividerLine + "\r\n菜金合计:" + setDot(Math.Round(FoodSumPrice, 2));
            }
            // The same footer text goes into both footer fields.
            ds.SetProperty("t_footall.text", foottext);
            ds.SetProperty("t_footinsummary.text",foottext);
            #endregion

            // Sorts by the layout's own sort settings once all rows are in.
            ds.Sort();
            return ds;
        }

        /// <summary>
        /// Formats to exactly two decimals: "5" becomes "5.00", "5.5" becomes "5.50", and text with
        /// more digits after the point is cut to two.
        /// </summary>
        private string setDot(decimal de)
        {
            string temp = Math.Round(de, 2).ToString();
            if (temp.LastIndexOf('.') < 0)
                temp += ".00";
            else
            {
                int dotindex = 0;
                dotindex = temp.LastIndexOf('.') + 1;
                string ldot = temp.Substring(dotindex);
                if (ldot.Length < 2)
                    temp += "0";
                else
                    temp = temp.Substring(0, dotindex + 2);
            }

            return temp;
        }

        protected bool GetConfigurationValue(string key)
        {
            string fileName = AppDomain.CurrentDomain.BaseDirectory + "MealBusiness.exe.ini";//组装文件名。
            string value = XmlConfigurationFileRW.IniReadValue(key, fileName);////读取餐牌设置
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            else
            {
                if (value.ToLower() == "true")

                    return true;

            }

            return false;
            
        }

        /// <summary>
        /// Business object shared by the lookups in SetConsumBillPrint.
        /// </summary>
        MealBusiness mealbusiness = new MealBusiness();

        //组装文件路径，通过AppDomain获得当前程序的根映射路径
        string configFileName = AppDomain.CurrentDomain.BaseDirectory + "MealBusiness.exe.ini";

        /// <summary>
        /// 设置转台、催菜、退套餐、启菜通知单打印格式
        /// </summary>
        /// <param name="ANPLrow"></param>
        /// <param name="ds"></param>
        /// <returns></returns>
        public DataStore SetAdviceNoteBillPrint(ProductionDataSet.AdviceNotePrintListRow ANPLrow, DataStore ds)
        {

            // The title follows the notice type; any style other than the three checked, known or
            // not, prints 启菜通知单.
            if (ANPLrow.AdviceNoteStyle == (int)EnumAdviceNoteType.ExchangeTable)
            {
                ds.SetProperty("t_1.text", "转台通知单");
            }
            else if (ANPLrow.AdviceNoteStyle == (int)EnumAdviceNoteType.ExpediteFood)
            {
                ds.SetProperty("t_1.text", "催菜通知单");
            }
            else if (ANPLrow.AdviceNoteStyle == (int)EnumAdviceNoteType.ReturnAllSuits)
            {
                ds.SetProperty("t_1.text", "退套餐通知单");
            }
            else
            {
                ds.SetProperty("t_1.text", "启菜通知单");
            }


            ds.InsertRow(0);
            // Values go into row 1, the first row of the 1-based DataStore, which is the inserted
            // row when the layout starts empty.
            ds.SetItemString(1, "operatorname", ANPLrow.EmployeeName);
            ds.SetItemString(1, "advicenotetext", ANPLrow.AdviceNoteText);
            // The print time is the server's clock, formatted to the minute.
            ds.SetProperty("t_3.text", Obneza.Common.HsHotelEnvironment.GetServerDatetime().ToString("yyyy-MM-dd HH:mm"));
            return ds;
        }

     }
  }//--NameSpace Obneza.Meal
