namespace Obneza.HsHotelDAL.MealDAL
{
    public partial class ChargeItemsDataSet
    {
        public partial class ArrangedTableStateDataTable
        {
            /// <summary>
            /// The per-table charge rows worked out for these states, saved with them.
            /// </summary>
            public ArrangedTableChargesDataTable DtArrangedTableCharges { get; set; }

            /// <summary>
            /// The per-bill charge rows worked out for these states, saved with them.
            /// </summary>
            public BillTimeChargesDataTable DtBillTimeCharges { get; set; }
        }
    }
}
