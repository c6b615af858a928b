/*
 * Holds one ordered dish line. The constructor sets every property from its arguments, and all
 * properties remain publicly settable afterwards.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Generic;

namespace Obneza.Meal
{
    public class FoodInfo
    {
        /// <summary>
        /// Id, FoodTypeId and Price are nullable but are taken here as non-nullable values, so a
        /// new instance always has them set. Only OrderFoodId can start as null.
        /// </summary>
        public FoodInfo(Guid id, Guid foodTypeId, string foodNo, string foodName, decimal price, decimal quantity, bool isWait, string require, string specification, string foodADDTypeMark, Guid? orderFoodId, int orderFoodCategory)
        {
            Id = id;
            FoodTypeId = foodTypeId;
            FoodNo = foodNo;
            FoodName = foodName;
            Price = price;
            Quantity = quantity;
            IsWait = isWait;
            Require = require;
            Specification = specification;
            FoodADDTypeMark = foodADDTypeMark;
            OrderFoodId = orderFoodId;
            OrderFoodCategory = orderFoodCategory;
        }

        public Guid? Id { get; set; }

        public Guid? FoodTypeId { get; set; }

        public string FoodNo { get; set; }

        public string FoodName { get; set; }

        public decimal? Price { get; set; }

        /// <summary>
        /// Quantity is a decimal, so fractional amounts such as 0.5 can be stored.
        /// </summary>
        public decimal Quantity { get; set; }

        public bool IsWait { get; set; }

        public string Require { get; set; }

        public string Specification { get; set; }

        public string FoodADDTypeMark { get; set; }

        public Guid? OrderFoodId { get; set; }

        public int OrderFoodCategory { get; set; }
    }

}
