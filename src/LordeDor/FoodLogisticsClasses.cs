/*
 * Maps an XML document whose eatigrp root holds repeated eat elements onto a list, so
 * XmlSerializer can read and write each element's code, desc and lastcode attributes as strings.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Obneza.Meal.LordeDor
{
    [XmlRoot("eatigrp")]
    public class FoodTypesEntity
    {
        [XmlElement(ElementName = "eat")]
        public List<FoodTypeEntity> ListFoodTypes { get; set; }
    }

    public class FoodTypeEntity
    {
        [XmlAttribute(AttributeName = "code")]
        public string No { get; set; }

        [XmlAttribute(AttributeName = "desc")]
        public string Name { get; set; }

        //上级菜类标识，当没有上级菜类时此项无数据
        [XmlAttribute(AttributeName = "lastcode")]
        public string LastCode { get; set; }
    }
}
