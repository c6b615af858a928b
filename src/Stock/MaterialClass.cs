/*
 * Reads, queries, numbers and saves material classes, each method creating a new
 * MaterialClassesTableAdapter for its single call.
 */
using Obneza.HsHotelDAL.StockDAL;
using Obneza.HsHotelDAL.StockDAL.MaterialDataSetTableAdapters;

namespace Obneza.Stock
{
    /// <summary>
    /// The classes materials are filed under.
    /// </summary>
    public class MaterialClass
    {
        public MaterialDataSet.MaterialClassesDataTable GetMaterialClasses()
        {
            return new MaterialClassesTableAdapter().GetData();
        }

        /// <summary>
        /// Number, name and spelling are LIKE patterns.
        /// </summary>
        public MaterialDataSet.MaterialClassesDataTable QueryMateClass(string no, string materialClassName, string spell)
        {
            return new MaterialClassesTableAdapter().Query(no, materialClassName, spell);
        }

        /// <summary>
        /// Replaces CurrentValue with what the adapter's GetNextNo returns for it. ErrorMsg is
        /// always empty and the result always true, so a failure shows only as an exception.
        /// </summary>
        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            ErrorMsg = string.Empty;
            CurrentValue = new MaterialClassesTableAdapter().GetNextNo(CurrentValue);
            return true;
        }

        /// <summary>
        /// Writes the table's added, changed and deleted rows and returns the count of affected
        /// rows.
        /// </summary>
        public int Update(MaterialDataSet.MaterialClassesDataTable materialClasses)
        {
            return new MaterialClassesTableAdapter().Update(materialClasses);
        }
    }
}
