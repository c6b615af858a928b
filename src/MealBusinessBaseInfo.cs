using System;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    /// <summary>
    /// The base data the front desk keeps at hand while bills are printed: the dishes, the tables,
    /// the ordinary ("01") and set-meal ("06") order kinds, the set-meal charge item ("ct"), and
    /// the bill print switches of MealBusiness.exe.ini.
    /// </summary>
    public static class MealBusinessBaseInfo
    {
        private static NewMealBusinessDataSet.FoodsDataTable foodDT;
        private static MealBusinessBaseInfoDataSet.CaptainsOrdersRow orderCaptainRow;
        private static MealBusinessBaseInfoDataSet.CaptainsOrdersRow suitCaptainRow;
        private static ChargeItemsDataSet.ChargeItemsRow suitChargeItemRow;

        /// <summary>
        /// The dishes in use, read once; a dish looked up later is added to it by its reader.
        /// </summary>
        public static NewMealBusinessDataSet.FoodsDataTable FoodDT
        {
            get
            {
                if (foodDT == null)
                {
                    foodDT = new HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.FoodsTableAdapter().GetData();
                }
                return foodDT;
            }
        }

        /// <summary>
        /// The dining tables, read afresh so that a table added since is found.
        /// </summary>
        public static AreasManageDataSet.DiningTablesDataTable DiningTablesDT
        {
            get { return new HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters.DiningTablesTableAdapter().GetData(); }
        }

        public static MealBusinessBaseInfoDataSet.CaptainsOrdersRow OrderCaptainRow
        {
            get
            {
                if (orderCaptainRow == null)
                {
                    orderCaptainRow = new CaptainsOrder().GetACaptainsOrder("01");
                }
                return orderCaptainRow;
            }
        }

        public static MealBusinessBaseInfoDataSet.CaptainsOrdersRow SuitCaptainRow
        {
            get
            {
                if (suitCaptainRow == null)
                {
                    suitCaptainRow = new CaptainsOrder().GetACaptainsOrder("06");
                }
                return suitCaptainRow;
            }
        }

        /// <summary>
        /// The charge item numbered "ct" that set meals are typed by.
        /// </summary>
        public static ChargeItemsDataSet.ChargeItemsRow SuitChargeItemRow
        {
            get
            {
                if (suitChargeItemRow == null)
                {
                    foreach (ChargeItemsDataSet.ChargeItemsRow row in new ChargeItems().GetChargeItems())
                    {
                        if (row.No == "ct")
                        {
                            suitChargeItemRow = row;
                            break;
                        }
                    }
                }
                return suitChargeItemRow;
            }
        }

        /// <summary>
        /// Bills print a set meal's dishes under it (IsPrintSuitDetails=true).
        /// </summary>
        public static bool IsPrintSuitDetails
        {
            get { return IniValue("IsPrintSuitDetails") == "true"; }
        }

        /// <summary>
        /// Bills show returned dishes on lines of their own (IsReturnFoodsDisplayInBill=true).
        /// </summary>
        public static bool IsDisplayReturnFood
        {
            get { return IniValue("IsReturnFoodsDisplayInBill") == "true"; }
        }

        /// <summary>
        /// Bills give the food and the wine totals apart (IsDistinguishWine=true).
        /// </summary>
        public static bool IsDistinguishWine
        {
            get { return IniValue("IsDistinguishWine") == "true"; }
        }

        /// <summary>
        /// Whom a bill names: "1" the table's first orderer, "2" its first handheld, else the
        /// operator (IsDisplayOperator).
        /// </summary>
        public static string IsDisplayOperator
        {
            get { return IniValue("IsDisplayOperator"); }
        }

        private static string IniValue(string key)
        {
            return XmlConfigurationFileRW.IniReadValue(key, AppDomain.CurrentDomain.BaseDirectory + "MealBusiness.exe.ini").ToLower();
        }
    }
}
