/*
 * Gives the meal module read access to the accounting package's Btype and atypecw tables, and read
 * and write access to the two tables that map local items and details onto them. Each call builds
 * a new generated table adapter and keeps no state. Mapping rows are removed in bulk by the
 * DeleteAll methods and written through the matching UpDate overload.
 */
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.GJPDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface IGJP
    {
        GJPDataSet.BtypeDataTable GetGJPCustomers();

        GJPDataSet.atypecwDataTable GetGJPTypeData();

        GJPDataSet.GJPInterfaceSetDataTable GetInterfaceSetData(EnumGJPDataType type);

        GJPDataSet.GJPInterfaceSetRow GetInterfaceSetData(string dataItem, string direction);

        GJPDataSet.GJPInterfaceSetDetailDataTable GetInterfaceSetDetailData(EnumGJPDetailTypecs type);

        void DeleteInterfaceSetData();

        void DeleteInterfaceSetDetailData();

        void UpDate(GJPDataSet.GJPInterfaceSetDataTable table);

        void UpDate(GJPDataSet.GJPInterfaceSetDetailDataTable table);
    }

    /// <summary>
    /// The accounting package's accounts (its own database) and this database's mappings to them.
    /// </summary>
    public class DBGJP : IGJP
    {
        public GJPDataSet.BtypeDataTable GetGJPCustomers()
        {
            return new BtypeTableAdapter().GetData();
        }

        public GJPDataSet.atypecwDataTable GetGJPTypeData()
        {
            return new atypecwTableAdapter().GetData();
        }

        public GJPDataSet.GJPInterfaceSetDataTable GetInterfaceSetData(EnumGJPDataType type)
        {
            // The enum member's name, not its number, is what is matched against DataItemType, so
            // renaming a member changes which rows match.
            return new GJPInterfaceSetTableAdapter().GetDataByDataItemType(type.ToString());
        }

        /// <summary>
        /// The mapping of the item on that side, or null.
        /// </summary>
        public GJPDataSet.GJPInterfaceSetRow GetInterfaceSetData(string dataItem, string direction)
        {
            GJPDataSet.GJPInterfaceSetDataTable table = new GJPInterfaceSetTableAdapter().GetDataByDataItem(dataItem, direction);
            // If several rows share an item and direction, only the first is returned.
            return table.Count == 0 ? null : table[0];
        }

        public GJPDataSet.GJPInterfaceSetDetailDataTable GetInterfaceSetDetailData(EnumGJPDetailTypecs type)
        {
            // Uses the same name-based match as the item mappings.
            return new GJPInterfaceSetDetailTableAdapter().GetDataByType(type.ToString());
        }

        /// <summary>
        /// Deletes every item mapping (GJP.SaveRelationData then writes the ones kept).
        /// </summary>
        public void DeleteInterfaceSetData()
        {
            new GJPInterfaceSetTableAdapter().DeleteAll();
        }

        public void DeleteInterfaceSetDetailData()
        {
            // No filter is applied: every detail mapping is removed, whatever its type.
            new GJPInterfaceSetDetailTableAdapter().DeleteAll();
        }

        public void UpDate(GJPDataSet.GJPInterfaceSetDataTable table)
        {
            // The generated adapter writes each row according to its RowState; the count it
            // returns is dropped here.
            new GJPInterfaceSetTableAdapter().Update(table);
        }

        public void UpDate(GJPDataSet.GJPInterfaceSetDetailDataTable table)
        {
            new GJPInterfaceSetDetailTableAdapter().Update(table);
        }
    }
}
