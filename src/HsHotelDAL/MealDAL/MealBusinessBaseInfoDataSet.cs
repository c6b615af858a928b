namespace Obneza.HsHotelDAL.MealDAL
{
    public partial class MealBusinessBaseInfoDataSet
    {
        public partial class SuitsRow
        {
            private SuitDetailsDataTable suitDetails;
            private bool isSuitDetailsSet;

            /// <summary>
            /// The set meal's dishes, saved with it; a set meal read from the database reads them on
            /// first use unless they are set.
            /// </summary>
            public SuitDetailsDataTable SuitDetails
            {
                get
                {
                    if (!isSuitDetailsSet && RowState != System.Data.DataRowState.Detached && RowState != System.Data.DataRowState.Added)
                    {
                        suitDetails = new MealBusinessBaseInfoDataSetTableAdapters.SuitDetailsTableAdapter().GetDataBySuitId(Id);
                        isSuitDetailsSet = true;
                    }
                    return suitDetails;
                }
                set
                {
                    suitDetails = value;
                    isSuitDetailsSet = true;
                }
            }
        }
    }
}
