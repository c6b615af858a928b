/*
 * Defines the XML shape for ordered food items: a root "eatxfbmitem" element holding repeated
 * "item" elements, with each field stored as an attribute. Every value is kept as a string, so
 * quantities and amounts are not parsed or checked when the XML is read.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Obneza.Meal.LordeDor
{
    [XmlRoot("eatxfbmitem")]
    public class OrderFoodsEntity
    {
        /// <summary>
        /// The items sit directly under the root, with no wrapping list element.
        /// </summary>
        [XmlElement(ElementName = "item")]
        public List<OrderFood> ListOrderFoods { get; set; }
    }

    public class OrderFood
    {
        [XmlAttribute(AttributeName = "chhroom")]
        public string FoodTypeName { get; set; }
        [XmlAttribute(AttributeName = "begintime")]
        public string BeginTime { get; set; }
        [XmlAttribute(AttributeName = "xfbmcode")]
        public string FoodNo { get; set; }
        [XmlAttribute(AttributeName = "xfbmname")]
        public string FoodName { get; set; }
        /// <summary>
        /// Attribute names are matched case-sensitively, so "NUM" and "Remark" must appear exactly
        /// as written.
        /// </summary>
        [XmlAttribute(AttributeName = "NUM")]
        public string Quantity { get; set; }
        [XmlAttribute(AttributeName = "price")]
        public string Price { get; set; }
        [XmlAttribute(AttributeName = "amt")]
        public string Dues4Food { get; set; }
        [XmlAttribute(AttributeName = "itemmonty")]
        public string Charge4Food { get; set; }
        [XmlAttribute(AttributeName = "Remark")]
        public string Remark { get; set; }
    }
}
