using System;

namespace Obneza.HsHotelDAL.MealDAL.PromotionDataSetTableAdapters
{
    public class Meal_Promotion4DiscountsTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.Meal_Promotion4DiscountsDataTable GetData()
        {
            return GetData<PromotionDataSet.Meal_Promotion4DiscountsDataTable>("select * from dbo.Meal_Promotion4Discounts order by PromotionNo");
        }

        public PromotionDataSet.Meal_Promotion4DiscountsDataTable GetDataById(Guid id)
        {
            return GetData<PromotionDataSet.Meal_Promotion4DiscountsDataTable>("select * from dbo.Meal_Promotion4Discounts where Id = @p0", id);
        }

        public int DeleteById(Guid id)
        {
            return Execute("delete from dbo.Meal_Promotion4Discounts where Id = @p0", id);
        }

        /// <summary>
        /// The number after the highest number with the prefix in tableName's PromotionNo, the
        /// prefix followed by digits up to length characters in all ("DP00000001" for the first).
        /// </summary>
        public string GetNextNo(string prefix, string tableName, int length)
        {
            string max = (string)Scalar("select PromotionNo from " + tableName + " where PromotionNo like @p0 order by length(PromotionNo) desc, PromotionNo desc limit 1", prefix + "%");
            long next = max == null ? 1 : long.Parse(max.Substring(prefix.Length)) + 1;
            return prefix + next.ToString().PadLeft(length - prefix.Length, '0');
        }
    }

    public class Meal_PromotionDetails4DiscountsTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.Meal_PromotionDetails4DiscountsDataTable GetDataByPromotionId(Guid promotionId)
        {
            return GetData<PromotionDataSet.Meal_PromotionDetails4DiscountsDataTable>("select * from dbo.Meal_PromotionDetails4Discounts where Promotion4DiscountsId = @p0", promotionId);
        }
    }

    public class Meal_V_Promotion4DiscountsTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.Meal_V_Promotion4DiscountsDataTable GetDataByPromotionId(Guid promotionId)
        {
            return GetData<PromotionDataSet.Meal_V_Promotion4DiscountsDataTable>("select * from dbo.Meal_V_Promotion4Discounts where Promotion4DiscountsId = @p0 order by FoodTypeNo", promotionId);
        }
    }
}
