/*
 * A business-layer wrapper for discount promotion schemes that hands every call to one data-access
 * object held in a field. Six of the seven methods pass their arguments through unchanged and
 * return the data layer's result. GetPromotionNo instead supplies fixed arguments of its own.
 * Reads by ID return the master table, the detail table or a view, while updates send master and
 * detail tables together.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    public class Promotion4Discounts
    {
        /// <summary>
        /// Each instance creates its own concrete DBPromotion4Discounts here, so the storage
        /// backend can only be swapped by editing this initializer.
        /// </summary>
        private IPromotion4Discounts promotion4Discont = new DBPromotion4Discounts();

        /// <summary>
        /// 获取折扣优惠方案信息
        /// </summary>
        /// <returns>返回折扣优惠方案信息</returns>
        public PromotionDataSet.Meal_Promotion4DiscountsDataTable GetPromotion4Discounts()
        {
            return promotion4Discont.GetPromotion4Discounts();
        }

        /// <summary>
        /// 根据ID获取折扣优惠方案信息
        /// </summary>
        /// <param name="id">id</param>
        /// <returns>折扣优惠方案信息</returns>
        public PromotionDataSet.Meal_Promotion4DiscountsDataTable GetPromotion4DiscountsById(Guid id)
        {
            return promotion4Discont.GetPromotion4DiscountsById(id);
        }

        /// <summary>
        /// 更新折扣优惠方案信息
        /// </summary>
        /// <param name="dt">折扣优惠方案信息</param>
        /// <param name="dtDetails">折扣优惠方案子表信息</param>
        public void UpDateMealPromotion4Discounts(PromotionDataSet.Meal_Promotion4DiscountsDataTable dt,
            PromotionDataSet.Meal_PromotionDetails4DiscountsDataTable dtDetails)
        {
            // Master and detail tables go to the data layer in the same call, so a caller should
            // fill both before saving.
            promotion4Discont.UpDateMealPromotion4Discounts(dt,dtDetails);
        }
        
        /// <summary>
        /// 取得折扣优惠方案视图的信息
        /// </summary>
        /// <param name="id">优惠方案主表ID</param>
        /// <returns>返回优惠方案视图的信息</returns>
        public PromotionDataSet.Meal_V_Promotion4DiscountsDataTable GetVPromotion4DiscountsById(Guid id)
        {
            // Reads from the view table rather than the master table, through a differently named
            // data-layer method.
            return promotion4Discont.GetVPromotion4Discounts(id);
        }

        /// <summary>
        /// 取得折扣优惠方案子表的信息
        /// </summary>
        /// <param name="id">主表ID值</param>
        /// <returns>返回折扣优惠方案子表的信息</returns>
        public PromotionDataSet.Meal_PromotionDetails4DiscountsDataTable GetPromotionDetails4DiscountsById(Guid id)
        {
            return promotion4Discont.GetPromotionDetails4Discounts(id);
        }

        /// <summary>
        /// 获取方案单号
        /// </summary>
        public bool GetPromotionNo(ref string CurrentValue, out string ErrorMsg)
        {
            // Fixes the prefix "DP", the master table name, an empty string and 10 for the data
            // layer. CurrentValue is passed by reference and ErrorMsg as an out value, both
            // straight through.
            return promotion4Discont.GetPromotionNo("DP", "dbo.Meal_Promotion4Discounts", "", 10, ref CurrentValue, out ErrorMsg);
        }

        /// <summary>
        /// 删除折扣优惠方案信息
        /// </summary>
        /// <param name="drow">折扣优惠方案数据行</param>
        public void DeletePromotion4Discounts(PromotionDataSet.Meal_Promotion4DiscountsRow drow)
        {
            // Takes a typed master row rather than an ID and hands it on as is.
            promotion4Discont.DeletePromotion4Discounts(drow);
        }
    }
}
