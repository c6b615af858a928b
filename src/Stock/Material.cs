using Obneza.HsHotelDAL.StockDAL;
using Obneza.HsHotelDAL.StockDAL.MaterialDataSetTableAdapters;

namespace Obneza.Stock
{
    /// <summary>
    /// Stock materials (物品).
    /// </summary>
    public class Material
    {
        /// <summary>
        /// The material with the number, or null.
        /// </summary>
        public MaterialDataSet.MaterialsRow GetAMaterial(string materialNo)
        {
            MaterialDataSet.MaterialsDataTable table = new MaterialsTableAdapter().GetDataByNo(materialNo);
            return table.Count == 0 ? null : table[0];
        }

        public MaterialDataSet.MaterialsDataTable GetMaterials()
        {
            return new MaterialsTableAdapter().GetData();
        }

        /// <summary>
        /// Text filters are LIKE patterns ("%" for any); a null flag is not applied.
        /// </summary>
        public MaterialDataSet.MaterialsDataTable GetMaterials(string materialNo, string materialName, string spell, string specification, string materialClassName, bool? isFood, bool? isKitchenUnit, bool? isCount, bool? isProductionDate, bool? isInActive)
        {
            return new MaterialsTableAdapter().Query(materialNo, materialName, spell, specification, materialClassName, isFood, isKitchenUnit, isCount, isProductionDate, isInActive);
        }

        /// <summary>
        /// Writes the material's row (the other rows of its table stay as they are).
        /// </summary>
        public int Update(MaterialDataSet.MaterialsRow material)
        {
            MaterialDataSet.MaterialsDataTable table = new MaterialDataSet.MaterialsDataTable();
            table.ImportRow(material);
            int count = new MaterialsTableAdapter().Update(table);
            material.AcceptChanges();
            return count;
        }
    }
}
