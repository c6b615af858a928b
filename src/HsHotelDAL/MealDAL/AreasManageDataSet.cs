namespace Obneza.HsHotelDAL.MealDAL
{
    public partial class AreasManageDataSet
    {
        public partial class CashierCountersRow
        {
            private DiningAreasDataTable diningAreas;

            /// <summary>
            /// The dining areas the counter serves: those assigned to it, all when none is; read on
            /// first use.
            /// </summary>
            public DiningAreasDataTable DiningAreas
            {
                get
                {
                    if (diningAreas == null)
                    {
                        diningAreas = new AreasManageDataSetTableAdapters.DiningAreasTableAdapter().GetDataByCashierCounterId(Id);
                        if (diningAreas.Count == 0)
                        {
                            diningAreas = new AreasManageDataSetTableAdapters.DiningAreasTableAdapter().GetData();
                        }
                    }
                    return diningAreas;
                }
                set { diningAreas = value; }
            }
        }
    }
}
