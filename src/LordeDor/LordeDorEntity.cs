using System.Collections.Generic;
using System.Xml.Serialization;

namespace Obneza.Meal.LordeDor
{
    #region 菜原
    /// <summary>
    /// XML转实体对象，菜品
    /// </summary>
    [XmlRoot("eatcode")]
    public class FoodsEntity
    {
        /// <summary>构造函数</summary>
        public FoodsEntity()
        {

        }

        /// <summary>
        /// 定义存储菜品信息的集合
        /// </summary>
        [XmlElement("eat")]
        public List<FoodEntity> ListFoods = new List<FoodEntity>();
     
    }

    /// <summary>
    /// 菜品对象
    /// </summary>
    public class FoodEntity
    {
        /// <summary>
        /// 菜品编码
        /// </summary>
        [XmlAttribute(AttributeName = "code")]
        public string FoodNo { get; set; }
        /// <summary>
        /// 菜品名称
        /// </summary>
        [XmlAttribute(AttributeName = "desc")]
        public string FoodName { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        [XmlAttribute(AttributeName = "unit")]
        public string Specification { get; set; }
        /// <summary>
        /// 单价
        /// </summary>
        [XmlAttribute(AttributeName = "price")]
        public string Price { get; set; }
        /// <summary>
        /// 菜品类型
        /// </summary>
        [XmlAttribute(AttributeName = "igrpcode")]
        public string FoodTypeNo { get; set; }
        /// <summary>
        /// 删除标志
        /// </summary>
        [XmlAttribute(AttributeName = "del")]
        public string Del { get; set; }
    }
    #endregion
}
