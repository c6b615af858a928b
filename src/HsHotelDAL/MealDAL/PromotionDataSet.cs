using Obneza.HsHotelDAL.CRMDAL;

namespace Obneza.HsHotelDAL.MealDAL
{
    public partial class PromotionDataSet
    {
        public partial class Meal_PromotionRow
        {
            /// <summary>
            /// The contacts a promotion for named contacts (customer type 8) is for.
            /// </summary>
            public OP_Promotion4ContactsDataTable ContactsDT { get; set; }

            /// <summary>
            /// The amount tiers of a spend-an-amount promotion (charge type 1).
            /// </summary>
            public OP_Promotion4ChargeDataTable ChargeDT { get; set; }

            /// <summary>
            /// The dish tiers of an order-a-dish promotion (charge type 2).
            /// </summary>
            public OP_Promotion4FoodDataTable FoodDT { get; set; }

            /// <summary>
            /// The seating-order tiers of an early-table promotion (charge type 4).
            /// </summary>
            public OP_Promotion4TimeDataTable TimeDT { get; set; }
        }

        public partial class OP_Promotion4ChargeRow
        {
            public OP_ProCharge4FoodTypeDataTable FoodTypeDT { get; set; }

            public OP_ProCharge4GiftsDataTable Charge4GiftsDT { get; set; }
        }

        public partial class OP_Promotion4FoodRow
        {
            public OP_ProFood4GiftsDataTable Food4GiftsDT { get; set; }
        }

        public partial class OP_Promotion4TimeRow
        {
            public OP_ProTime4GiftsDataTable Time4GiftsDT { get; set; }
        }

        public partial class UseClubCardsDataTable
        {
            private CRMBLLDataSet.V_ClubCardsDataTable clubCardsDT;

            /// <summary>
            /// The member records of the bill's cards.
            /// </summary>
            public CRMBLLDataSet.V_ClubCardsDataTable ClubCardsDT
            {
                get
                {
                    if (clubCardsDT == null)
                    {
                        clubCardsDT = new CRMBLLDataSet.V_ClubCardsDataTable();
                    }
                    return clubCardsDT;
                }
                set { clubCardsDT = value; }
            }
        }
    }
}
