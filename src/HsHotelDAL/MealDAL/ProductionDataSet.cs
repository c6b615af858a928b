namespace Obneza.HsHotelDAL.MealDAL
{
    public partial class ProductionDataSet
    {
        public partial class Production_PrinterGroupsRow
        {
            /// <summary>
            /// The group's printers, attached by NewProductionClass.QueryPrinterGroups.
            /// </summary>
            public Production_PrinterGroupDetailsDataTable PrinterGroupDetailsDT { get; set; }
        }
    }
}
