/*
 * Reads the printer lists and printer settings used by the meal production settings pages. Each
 * method sends one fixed SQL text through the base class's GetData, Scalar or Update, with its
 * arguments bound to @p0, @p1 in order. The printer chooser merges real printers and printer
 * groups into one table. Two checks read old-style flags from the environment settings, and the
 * order-form settings adapter saves one row at a time.
 */
using System;
using System.Data;

namespace Obneza.HsHotelDAL.MealDAL.NewProductionDataSetTableAdapters
{
    /// <summary>
    /// The printers to choose from: each printer in use and each printer group (IsGroup).
    /// </summary>
    public class PrintersTableAdapter : TableAdapterBase
    {
        public NewProductionDataSet.PrintersDataTable GetData()
        {
            // Column 3 is IsGroup and column 2 the name, so active printers (false) come first and
            // then every group (true), each sorted by name; groups are not filtered by IsInActive.
            return GetData<NewProductionDataSet.PrintersDataTable>("select Id, PrinterName, false as IsGroup from dbo.Printers where not IsInActive "
                + "union all select Id, PrinterGroupName, true from dbo.Production_PrinterGroups order by 3, 2");
        }

        /// <summary>
        /// The groups the printer is in.
        /// </summary>
        public NewProductionDataSet.PrintersDataTable GetPrinterGroupsByAPrinter(Guid printerId)
        {
            // Group members are matched by printer name, not by Id; distinct keeps a group once
            // even if that name appears in several of its detail rows. The group name is aliased
            // PrinterName so the rows fit the printers table's columns.
            return GetData<NewProductionDataSet.PrintersDataTable>("select distinct g.Id, g.PrinterGroupName as PrinterName, true as IsGroup from dbo.Production_PrinterGroups g "
                + "join dbo.Production_PrinterGroupDetails d on d.PrinterGroupId = g.Id join dbo.Printers p on p.PrinterName = d.PrinterName where p.Id = @p0", printerId);
        }

        /// <summary>
        /// 1 when the bill printers are set on the old settings page (the setting ConsumeBillUseOldStyle).
        /// </summary>
        public object CheckConsumeBillUseOldStyle()
        {
            // The comparison is exact, so 'true', any other text or a null ParamValue all give 0.
            return Scalar("select case when ParamValue = 'True' then 1 else 0 end from dbo.Meal_EnvironmentSettings where ParamCode = 'ConsumeBillUseOldStyle'");
        }

        /// <summary>
        /// 1 when the dish printers are set on the old settings page (the setting FoodPrinterSettingsUseOldStyle).
        /// </summary>
        public int? CheckFoodPrinterSettingsUseOldStyle()
        {
            // The case expression yields an integer, which is unboxed here to int?.
            return (int?)Scalar("select case when ParamValue = 'True' then 1 else 0 end from dbo.Meal_EnvironmentSettings where ParamCode = 'FoodPrinterSettingsUseOldStyle'");
        }
    }

    public class RealPrintersTableAdapter : TableAdapterBase
    {
        public NewProductionDataSet.RealPrintersDataTable GetData()
        {
            return GetData<NewProductionDataSet.RealPrintersDataTable>("select * from dbo.Printers where not IsInActive order by PrinterName");
        }
    }

    public class FoodPrinterSettingsTableAdapter : TableAdapterBase
    {
        public NewProductionDataSet.FoodPrinterSettingsDataTable GetData()
        {
            return GetData<NewProductionDataSet.FoodPrinterSettingsDataTable>("select * from dbo.FoodPrinterAssign");
        }
    }

    public class Production_FoodPrintOrderFormSettingsTableAdapter : TableAdapterBase
    {
        public NewProductionDataSet.Production_FoodPrintOrderFormSettingsDataTable GetData()
        {
            return GetData<NewProductionDataSet.Production_FoodPrintOrderFormSettingsDataTable>("select * from dbo.Production_FoodPrintOrderFormSettings order by OrderFormType");
        }

        /// <summary>
        /// Clone copies only the columns, and ImportRow brings this one row across with its row
        /// state. Update therefore sends just this row's change, not others pending in the same
        /// table. AcceptChanges then marks the original row unchanged so a later save does not send
        /// it again.
        /// </summary>
        public int Update(NewProductionDataSet.Production_FoodPrintOrderFormSettingsRow row)
        {
            DataTable table = row.Table.Clone();
            table.ImportRow(row);
            int count = Update(table, "Production_FoodPrintOrderFormSettings");
            row.AcceptChanges();
            return count;
        }
    }
}
