using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Common;

namespace Obneza.Meal
{
    /// <summary>
    /// 餐桌分类统计
    /// </summary>
    public class DiningTablesStatusStat : IStatusStat
    {
        //餐桌分类类型
        private Type tableLevelTypeEnumType = typeof(EnumDiningTableLevelType);

        //餐桌的状态类型
        private Type tablestatusEnumType = typeof(EnumDiningTableStatus);

        #region IStatusStat 成员
        /// <summary>
        /// 统计资源分类及状态
        /// </summary>
        /// <returns></returns>
        public IList<IStatItem> Calculate(Guid? areaId)
        {
            // A null area counts tables in every area; otherwise only the given area's tables are
            // counted.
            if (areaId != null)
            {
                DiningTable DiningTable = new DiningTable();
                MealBusinessDataSet.V_DiningTablesDataTable dtDiningTable = DiningTable.GetV_DiningTables(areaId.Value);
                return this.Calculate(dtDiningTable);
            }
            else
            {
                DiningTable DiningTable = new DiningTable();
                MealBusinessDataSet.V_DiningTablesDataTable dtDiningTable = DiningTable.GetV_DiningTables();
                return this.Calculate(dtDiningTable);
            }
        }
        /// <summary>
        /// 统计资源分类及状态
        /// </summary>
        /// <returns></returns>
        private IList<IStatItem> Calculate(DataTable calcTables)
        {
            DataView myDataView = new System.Data.DataView(calcTables);

            //定义动态IList，用来存储统计结果
            IList<IStatItem> statResult = new List<IStatItem>();
            //餐桌的类别
            System.Reflection.FieldInfo[] levelTypes = tableLevelTypeEnumType.GetFields();
            //餐桌的状态
            System.Reflection.FieldInfo[] levelStatus = tablestatusEnumType.GetFields();

            //计算每一个餐桌类型
            for (int i = 1; i < levelTypes.Length; i++)
            {

                //获取一个餐桌类型
                System.Reflection.FieldInfo levelType = levelTypes[i];
                //级别编号
                string levelTypeNum = ((int)Enum.Parse(tableLevelTypeEnumType, levelType.Name)).ToString();
                // The view is refiltered for each table type. ToTable below copies only the rows
                // passing this filter.
                myDataView.RowFilter = "LevelType=" + levelTypeNum;

                // This is the total for the type: filtered rows whose table number,
                // case-insensitively, holds no "f". The per-status counts below do not apply this
                // exclusion.
                int statusCount = 0;
                foreach (DataRowView rowView in myDataView)
                {
                    if (!rowView["DiningTableNo"].ToString().ToLower().Contains("f"))
                    {
                        statusCount++;
                    }
                }


                //遍历状态集合求状态个数    
                HashSet<string> countedStatus = new HashSet<string>();
                for (int j = 1; j < levelStatus.Length; j++)
                {
                    //获一个状态
                    System.Reflection.FieldInfo itemStatus = levelStatus[j];
                    string levelStatus2 = ((int)Enum.Parse(tablestatusEnumType, itemStatus.Name)).ToString();

                    // This status value, and a second name of a status already counted, get no
                    // statistic item. With n types and m counted
                    // statuses, the result holds n×m items.
                    if (levelStatus2 == "16" || !countedStatus.Add(levelStatus2))
                    {
                        continue;
                    }

                    DiningTablesStatItem statResultAdd = new DiningTablesStatItem();

                    //获取英文名称
                    statResultAdd.StatItemName = levelType.Name + itemStatus.Name;

                    //根据反射获取该分类的中文描述
                    object[] levelTypeAttributes = levelType.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
                    // Every type and status field reached here needs a DescriptionAttribute;
                    // otherwise indexing [0] throws.
                    System.ComponentModel.DescriptionAttribute levelTypeDesc = (System.ComponentModel.DescriptionAttribute)levelTypeAttributes[0];

                    //根据反射获取该状态的中文描述
                    object[] itemStatusAttributes = itemStatus.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
                    System.ComponentModel.DescriptionAttribute itemStatusDesc = (System.ComponentModel.DescriptionAttribute)itemStatusAttributes[0];

                    //组织汉语描述
                    statResultAdd.StatItemTitle = levelTypeDesc.Description + itemStatusDesc.Description;

                    // Each status item of one type carries the same total. For example, 10 such
                    // tables give 10 on every status item of that type.
                    statResultAdd.StatItemsCount = statusCount;

                    // The filtered view is copied into a new table for each status, because Select
                    // runs on a DataTable, not on the view.
                    DataTable dtCalc = myDataView.ToTable();

                    // The status is compared as its integer value, matching how the type was
                    // filtered.
                    DataRow[] dataRowsStatus = dtCalc.Select("TableStatus=" + levelStatus2);
                    //获取某一个状态数
                    statResultAdd.TheStatItemCount = dataRowsStatus.Length;

                    statResult.Add(statResultAdd);
                }
            }

            return statResult;
        }
        #endregion
    }
}
