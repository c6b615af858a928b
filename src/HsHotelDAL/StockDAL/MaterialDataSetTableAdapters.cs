/*
 * Reads and saves stock materials and their classes, finds them by LIKE patterns on the text
 * columns plus optional flags, and numbers new classes through the base NextNo.
 */
namespace Obneza.HsHotelDAL.StockDAL.MaterialDataSetTableAdapters
{
    public class MaterialsTableAdapter : TableAdapterBase
    {
        public MaterialDataSet.MaterialsDataTable GetData()
        {
            return GetData<MaterialDataSet.MaterialsDataTable>("select * from dbo.Materials order by No");
        }

        public MaterialDataSet.MaterialsDataTable GetDataByNo(string no)
        {
            // An exact match, not a pattern.
            return GetData<MaterialDataSet.MaterialsDataTable>("select * from dbo.Materials where No = @p0", no);
        }

        /// <summary>
        /// Text filters are LIKE patterns ("%" for any); a null flag is not applied.
        /// </summary>
        public MaterialDataSet.MaterialsDataTable Query(string no, string materialName, string spell, string specification, string materialClassName, bool? isFood, bool? isKitchenUnit, bool? isCount, bool? isProductionDate, bool? isInActive)
        {
            // An empty text filter matches only empty values and a null one matches nothing. The
            // ::boolean cast gives each flag parameter a type the null test can use, and the inner
            // join leaves out materials whose MaterialClassId has no class row.
            return GetData<MaterialDataSet.MaterialsDataTable>("select m.* from dbo.Materials m join dbo.MaterialClasses c on c.Id = m.MaterialClassId "
                + "where m.No like @p0 and m.MaterialName like @p1 and m.Spell like @p2 and m.Specification like @p3 and c.MaterialClassName like @p4 "
                + "and (@p5::boolean is null or m.IsFood = @p5) and (@p6::boolean is null or m.IsKitchenUnit = @p6) and (@p7::boolean is null or m.IsCount = @p7) "
                + "and (@p8::boolean is null or m.IsProductionDate = @p8) and (@p9::boolean is null or m.IsInActive = @p9) order by m.No",
                no, materialName, spell, specification, materialClassName, isFood, isKitchenUnit, isCount, isProductionDate, isInActive);
        }

        public int Update(MaterialDataSet.MaterialsDataTable table)
        {
            return Update(table, "Materials");
        }
    }

    public class MaterialClassesTableAdapter : TableAdapterBase
    {
        public MaterialDataSet.MaterialClassesDataTable GetData()
        {
            return GetData<MaterialDataSet.MaterialClassesDataTable>("select * from dbo.MaterialClasses order by No");
        }

        public MaterialDataSet.MaterialClassesDataTable Query(string no, string materialClassName, string spell)
        {
            // The same pattern rules as Query: "01%", for example, selects the classes whose No
            // starts with 01.
            return GetData<MaterialDataSet.MaterialClassesDataTable>("select * from dbo.MaterialClasses where No like @p0 and MaterialClassName like @p1 and Spell like @p2 order by No",
                no, materialClassName, spell);
        }

        public int Update(MaterialDataSet.MaterialClassesDataTable table)
        {
            return Update(table, "MaterialClasses");
        }

        public string GetNextNo(string current)
        {
            // The No that follows current in MaterialClasses, returned without the zero padding
            // GetNextNo adds for queue types.
            return NextNo("MaterialClasses", "No", current);
        }
    }
}
