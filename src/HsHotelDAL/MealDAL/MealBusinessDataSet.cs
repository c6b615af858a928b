using System;
using System.Collections.Generic;
using Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters;

namespace Obneza.HsHotelDAL.MealDAL
{
    public partial class MealBusinessDataSet
    {
        public partial class Meal_CaptainsOrdersRow
        {
            private Meal_OrderFoodsDataTable orderFoods;
            private bool isOrderFoodsSet;
            private Meal_CaptainsOrders4SuitsRow captainsOrders4Suit;
            private bool isCaptainsOrders4SuitSet;

            /// <summary>
            /// The slip's dishes; read from the database on first use unless set.
            /// </summary>
            public Meal_OrderFoodsDataTable OrderFoods
            {
                get
                {
                    if (!isOrderFoodsSet)
                    {
                        orderFoods = new Meal_OrderFoodsTableAdapter().GetFoodsByCaptainsOrderId(Id);
                        isOrderFoodsSet = true;
                    }
                    return orderFoods;
                }
                set
                {
                    orderFoods = value;
                    isOrderFoodsSet = true;
                }
            }

            /// <summary>
            /// The set meal ordered on the slip (null when there is none); read on first use
            /// unless set.
            /// </summary>
            public Meal_CaptainsOrders4SuitsRow CaptainsOrders4Suit
            {
                get
                {
                    if (!isCaptainsOrders4SuitSet)
                    {
                        Meal_CaptainsOrders4SuitsDataTable suits = new Meal_CaptainsOrders4SuitsTableAdapter().GetDataByCaptainsOrderId(Id);
                        captainsOrders4Suit = suits.Count > 0 ? suits[0] : null;
                        isCaptainsOrders4SuitSet = true;
                    }
                    return captainsOrders4Suit;
                }
                set
                {
                    captainsOrders4Suit = value;
                    isCaptainsOrders4SuitSet = true;
                }
            }
        }

        public partial class Meal_OrderFoodsRow
        {
            private Meal_TastesDataTable tasteList;
            private Meal_AvoidCertainsDataTable avoidCertainList;
            private Meal_OrderFoodProductionMethodsDataTable productionMethodList;

            /// <summary>
            /// The dish's tastes; read on first use unless set.
            /// </summary>
            public Meal_TastesDataTable TasteList
            {
                get { return tasteList ?? (tasteList = new Meal_TastesTableAdapter().GetDataByOrderFoodId(Id)); }
                set { tasteList = value; }
            }

            /// <summary>
            /// What the guest does not eat with this dish; read on first use unless set.
            /// </summary>
            public Meal_AvoidCertainsDataTable AvoidCertainList
            {
                get { return avoidCertainList ?? (avoidCertainList = new Meal_AvoidCertainsTableAdapter().GetDataByOrderFoodId(Id)); }
                set { avoidCertainList = value; }
            }

            /// <summary>
            /// The cooking methods asked for; read on first use unless set.
            /// </summary>
            public Meal_OrderFoodProductionMethodsDataTable ProductionMethodList
            {
                get { return productionMethodList ?? (productionMethodList = new Meal_OrderFoodProductionMethodsTableAdapter().GetDataByOrderFoodId(Id)); }
                set { productionMethodList = value; }
            }
        }

        public partial class Meal_ArrangedTablesRow
        {
            private Meal_TastesDataTable tasteList;
            private Meal_AvoidCertainsDataTable avoidCertainList;

            /// <summary>
            /// The tastes set for the whole table; read on first use unless set.
            /// </summary>
            public Meal_TastesDataTable TasteList
            {
                get { return tasteList ?? (tasteList = new Meal_TastesTableAdapter().GetDataByArrangedTableId(Id)); }
                set { tasteList = value; }
            }

            /// <summary>
            /// What the table's guests do not eat; read on first use unless set.
            /// </summary>
            public Meal_AvoidCertainsDataTable AvoidCertainList
            {
                get { return avoidCertainList ?? (avoidCertainList = new Meal_AvoidCertainsTableAdapter().GetDataByArrangedTableId(Id)); }
                set { avoidCertainList = value; }
            }
        }

        public partial class Meal_BillsRow
        {
            private Meal_PaymentListDataTable paymentList;
            private Meal_PaymentListDataTable payedList;
            private Meal_FoodDiscountSettingDataTable foodDiscountSetting;

            /// <summary>
            /// The payment lines of the checkout being prepared (those not paid yet); read on first
            /// use unless set.
            /// </summary>
            public Meal_PaymentListDataTable PaymentList
            {
                get { return paymentList ?? (paymentList = new Meal_PaymentListTableAdapter().GetDataByBillId(Id, false)); }
                set { paymentList = value; }
            }

            /// <summary>
            /// What has been paid on the bill already (part payments, imported deposits).
            /// </summary>
            public Meal_PaymentListDataTable PayedList
            {
                get { return payedList ?? (payedList = new Meal_PaymentListTableAdapter().GetDataByBillId(Id, true)); }
                set { payedList = value; }
            }

            /// <summary>
            /// The bill's discount per dish type; read on first use unless set.
            /// </summary>
            public Meal_FoodDiscountSettingDataTable FoodDiscountSetting
            {
                get { return foodDiscountSetting ?? (foodDiscountSetting = new Meal_FoodDiscountSettingTableAdapter().GetDataByBillId(Id)); }
                set { foodDiscountSetting = value; }
            }

            // What a combined checkout (合并结账) of several linked tables carries with the
            // primary table's bill.
            public bool IsCombinedCheckOut { get; set; }

            public V_DiningTablesRow PrimaryTableRow { get; set; }

            public Meal_ArrangedTablesRow PrimaryArrangedTablesRows { get; set; }

            public IList<V_DiningTablesRow> OtherCombinedTableRows { get; set; }

            public IList<Meal_ArrangedTablesRow> OtherCombinedArrangedTablesRows { get; set; }

            public IList<Meal_PaymentListRow> OtherCombinedPayedList { get; set; }

            /// <summary>
            /// The points turned into cash on the bill (RetrieveScoreCompensate).
            /// </summary>
            public ScoreCompensateRow RowScoreCompensate { get; set; }
        }

        public partial class Meal_PaymentListDataTable
        {
            /// <summary>
            /// The first line paid by the method; null when there is none.
            /// </summary>
            public Meal_PaymentListRow GetByPaymentMethodId(Obneza.Common.EnumPaymentMethods paymentMethod)
            {
                foreach (Meal_PaymentListRow row in this)
                {
                    if (row.RowState != System.Data.DataRowState.Deleted && row.PaymentMethodId == (int)paymentMethod)
                    {
                        return row;
                    }
                }
                return null;
            }
        }

        public partial class V_Foods4OrderRow
        {
            private FoodDataSet.FoodMultiSpecificationDataTable multiSpeci;

            /// <summary>
            /// The dish's other sizes and their prices; read on first use.
            /// </summary>
            public FoodDataSet.FoodMultiSpecificationDataTable MultiSpeci
            {
                get { return multiSpeci ?? (multiSpeci = new FoodDataSetTableAdapters.FoodMultiSpecificationTableAdapter().GetDataByFoodId(Id)); }
                set { multiSpeci = value; }
            }
        }
    }

    public partial class FoodDataSet
    {
        public partial class FoodMultiSpecificationDataTable
        {
            /// <summary>
            /// The size by its number as an ordered dish keeps it (text); null when there is none.
            /// </summary>
            public FoodMultiSpecificationRow FindByFoodIdAndSptNo(Guid FoodId, string SptNo)
            {
                int no;
                return int.TryParse(SptNo, out no) ? FindByFoodIdSptNo(FoodId, no) : null;
            }
        }
    }
}
