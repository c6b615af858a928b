namespace WshBLL
{
    public partial class NewWshDataSet
    {
        public partial class WshCardRow
        {
            /// <summary>
            /// The member's coupons, as the service listed them with the card.
            /// </summary>
            public wshcouponsDataTable CountsDT { get; set; }
        }
    }
}
