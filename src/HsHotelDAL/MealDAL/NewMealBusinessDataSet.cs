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
    }
}
