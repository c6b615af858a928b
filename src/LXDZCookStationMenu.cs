using System;

namespace Obneza.Meal
{
    /// <summary>
    /// Video record of a cooking station, held as plain data with no checks. It nests three levels:
    /// this record holds Menu entries, and each entry holds COOK methods. Time is kept as text, so
    /// no date parsing or ordering happens here. The arrays stay null until they are assigned.
    /// </summary>
    public class LXDZCookingStation
    {
        /// <summary>
        /// 多尊设备对应的录像名
        /// </summary>
        /// <returns>String</returns>
        public String LXM { get; set; }
        /// <summary>
        /// 多尊设备对应的IP
        /// </summary>
        /// <returns>String</returns>
        public String IP { get; set; }
        /// <summary>
        /// 餐厅交易的财政编码
        /// </summary>
        /// <returns>String</returns>
        public String Trade { get; set; }
        /// <summary>
        /// 录像所对应多尊设备的卡号
        /// </summary>
        /// <returns>String</returns>
        public String CardNum { get; set; }
        /// <summary>
        /// 录像对应多尊设备的密码
        /// </summary>
        public String CardPW { get; set; }
        /// <summary>
        /// 增加录像的时间
        /// </summary>
        public String Time { get; set; }
        /// <summary>
        /// 给录像增加的备注
        /// </summary>
        public String Note { get; set; }

        /// <summary>
        /// 做法总信息
        /// </summary>
        public LXDZCookStationMenu[] Menu { get; set; }
    }
    /// <summary>
    /// 录像对应的做法信息的编码
    /// </summary>
    public class LXDZCookStationMenu
    {
        /// <summary>
        /// 菜品编码，与Meal_DishesTypesInfo表的Code字段对应
        /// </summary>
        public String CPNum { get; set; }
        /// <summary>
        /// 菜品编号，与Meal_DishesInfo表的Guid字段对应
        /// </summary>
        public String CPID { get; set; }
        /// <summary>
        /// 叫法名称编码，与Meal_DishesAliasInfo表的Guid字段对应
        /// </summary>
        public String WTNM { get; set; }
        /// <summary>
        /// 标记
        /// </summary>
        public String WFlag { get; set; }

        /// <summary>
        /// 对应录像的做法
        /// </summary>
        public LXDZCookStationCook[] COOK { get; set; }
    }

    /// <summary>
    /// 录像对应的做法
    /// </summary>
    public class LXDZCookStationCook   
    {
        /// <summary>
        /// 做法编码，与Sys_UsageInfo表的Code字段对应
        /// </summary>
        public String CKMTH { get; set; }
    }
}
