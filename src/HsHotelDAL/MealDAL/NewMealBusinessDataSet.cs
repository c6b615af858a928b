using System;
namespace Obneza.HsHotelDAL.MealDAL
{
    public partial class NewMealBusinessDataSet
    {
        public partial class FoodsRow
        {
            /// <summary>
            /// The dish's specifications, attached by NewCheckOut.GetFoods.
            /// </summary>
            public FoodMultiSpecificationDataTable MultiSpeci { get; set; }

            /// <summary>
            /// The cooking methods offered for the dish (ProductionMethods4Food), set when the
            /// menu is loaded; null when the dish has none.
            /// </summary>
            public FoodDataSet.ProductionMethodsDataTable ProductionMethods { get; set; }
        }

        public partial class FoodMultiSpecificationDataTable
        {
            /// <summary>
            /// The dish's specification with that number (the key's finder under its other name).
            /// </summary>
            public FoodMultiSpecificationRow FindByFoodIdAndSptNo(System.Guid FoodId, string SptNo)
            {
                return FindByFoodIdSptNo(FoodId, SptNo);
            }
        }

        public partial class PayedListDataTable
        {
            /// <summary>
            /// The payment with that serial number (a scan-pay order number); null when none has it.
            /// </summary>
            public PayedListRow FindByPaymentSN(string paymentSN)
            {
                foreach (PayedListRow row in this)
                {
                    if (row.RowState != System.Data.DataRowState.Deleted && !row.IsPaymentSNNull() && row.PaymentSN == paymentSN)
                    {
                        return row;
                    }
                }
                return null;
            }
        }

        public partial class Meal_MKPaymentListDataTable
        {
            /// <summary>
            /// The scan-pay payment method with that number; null when none has it.
            /// </summary>
            public Meal_MKPaymentListRow FindByPayMentNo(string payMentNo)
            {
                foreach (Meal_MKPaymentListRow row in this)
                {
                    if (row.PayMentNo == payMentNo)
                    {
                        return row;
                    }
                }
                return null;
            }
        }

        public partial class FoodsDataTable
        {
            /// <summary>
            /// The dish with this number, or null.
            /// </summary>
            public FoodsRow FindByFoodNo(string foodNo)
            {
                foreach (FoodsRow row in this)
                {
                    if (row.No == foodNo)
                    {
                        return row;
                    }
                }
                return null;
            }
        }

        public partial class Meal_OrderFoodProductionMethodsDataTable
        {
            /// <summary>
            /// Adds a copy of the row (from any table of this kind) as a new row of this table:
            /// every value but the Id, which this table numbers itself.
            /// </summary>
            public Meal_OrderFoodProductionMethodsRow ImportARow(Meal_OrderFoodProductionMethodsRow row)
            {
                Meal_OrderFoodProductionMethodsRow copy = NewMeal_OrderFoodProductionMethodsRow();
                foreach (System.Data.DataColumn column in Columns)
                {
                    if (column != IdColumn && row.Table.Columns.Contains(column.ColumnName))
                    {
                        copy[column] = row[column.ColumnName];
                    }
                }
                AddMeal_OrderFoodProductionMethodsRow(copy);
                return copy;
            }

            /// <summary>
            /// The method (taste, food to avoid) of that name, or null.
            /// </summary>
            public Meal_OrderFoodProductionMethodsRow FindByProductionName(string productionMethodName)
            {
                foreach (Meal_OrderFoodProductionMethodsRow row in this)
                {
                    if (row.RowState != System.Data.DataRowState.Deleted && row.ProductionMethodName == productionMethodName)
                    {
                        return row;
                    }
                }
                return null;
            }
        }
    }
}
