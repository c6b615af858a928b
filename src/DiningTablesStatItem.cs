/*
 * Holds one category's count and the total count behind a statistics chart, plus the chart title,
 * and derives the category's whole-number percentage share from the two counts.
 */
using System;
using Obneza.Common;

namespace Obneza.Meal
{
    public class DiningTablesStatItem : IStatItem
    {
        private String m_StatItemName;              //菜品类型名称
        private int m_TheStatItemCount;             //本类菜品数目   
        private int m_StatItemsCount;               //菜品总数      
        private string m_StatItemTitle;             //图表标题名称

        //菜品类型名称
        public String StatItemName
        {
            get { return m_StatItemName; }
            set { m_StatItemName = value; }
        }
        //该类型菜所占数量
        public int TheStatItemCount
        {
            get { return m_TheStatItemCount; }
            set { m_TheStatItemCount = value; }
        }
        /// <summary>
        /// Percent is computed on every read from the two counts, so it reflects whatever
        /// StatItemsCount and TheStatItemCount hold at that moment.
        /// </summary>
        public decimal Percent
        {
            get
            {
                // A zero total returns 0 rather than dividing by zero.
                if(m_StatItemsCount==0)
                {
                    return 0;
                }
                else
                {
                    // Decimal division keeps the fraction until rounding, and Math.Round rounds
                    // halves to even: 1 of 3 gives 33.33 and rounds to 33, while 1 of 8 gives 12.5
                    // and rounds to 12.
                    return Math.Round(((decimal)m_TheStatItemCount / (decimal)m_StatItemsCount) * 100);
                }
            }
        }

        //所有菜品数量
        public int StatItemsCount
        {
            get { return m_StatItemsCount; }
            set { m_StatItemsCount = value; }
        }
        //菜品类型图表标题
        public string StatItemTitle
        {
            get { return m_StatItemTitle; }
            set { m_StatItemTitle = value; }
        }
        public DiningTablesStatItem()
        { }
}
}
