/*
 * Gives the meal layer one entry point for reading, saving and deleting cost cards and their
 * detail rows, and material processing standards and their details, with a view-based query of
 * cost cards by business type. Each method makes a single call to the same-named method on the
 * IFoodsCostCarts field and returns its result unchanged. No checking, caching or combining of
 * calls happens here, so handling of unknown ids, null rows or failures is left entirely to the
 * data layer.
 */
using System;
using Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSetTableAdapters;

namespace Obneza.Meal
{
    #region > 类:配菜成本卡BLL <
    /// <summary>
    /// 配菜成本卡BLL
    /// </summary>
    public class FoodsCostCarts
    {
        //执行Select *  FROM [dbo].[FoodsCostCarts] 
        public Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSet.FoodsCostCartsDataTable GetFoodsCostCarts()
        {
            return mFoodsCostCarts.GetFoodsCostCarts();
        }
        //执行Select *  FROM [dbo].[FoodsCostCarts] Where FoodsCostCartsId=@FoodsCostCartsId
        public Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSet.FoodsCostCartsRow GetAFoodsCostCart(Guid id)
        {
            return mFoodsCostCarts.GetAFoodsCostCart(id);
        }
        public Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSet.FoodsCostCartsRow GetAFoodsCostCartByFoodId(Guid foodId)
        {
            // Looks up by the food's id rather than the card's own id; what comes back when no
            // card, or several, match is decided by the data layer.
            return mFoodsCostCarts.GetAFoodsCostCartByFoodId(foodId);
        }
        //执行SELECT*  FROM [dbo].[FoodsCostDetails] WHERE FoodsCostCartsId=@FoodsCostCartsId
        public Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSet.FoodsCostCartsDetailsDataTable GetFoodsCostDetails(Guid foodsCostCartId)
        {
            // The key is the card id, so a caller usually passes the id of a row obtained from
            // GetAFoodsCostCart or GetAFoodsCostCartByFoodId.
            return mFoodsCostCarts.GetFoodsCostDetails(foodsCostCartId);
        }
        //执行SaveAFoodsCostCart
        public void SaveAFoodsCostCart(Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSet.FoodsCostCartsRow theFoodsCostCart)
        {
            // The row is handed over as is; whether it is inserted or updated depends on the data
            // layer.
            mFoodsCostCarts.SaveAFoodsCostCart(theFoodsCostCart);
        }
        //执行DeleteAFoodsCostCart
        public void DeleteAFoodsCostCart(Guid FoodsCostCartId)
        {
            mFoodsCostCarts.DeleteAFoodsCostCart(FoodsCostCartId);
        }
        // 执行查询 SELECT  * FROM [dbo].[MaterialProcessings] 
        public Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSet.MaterialProcessingsDataTable QueryMaterialProcessings()
        {
            return mFoodsCostCarts.QueryMaterialProcessings();
        }
        // 执行查询 SELECT *  FROM [dbo].[V_MaterialProcessingStandards] Where MaterialProcessingStandardsId=@MaterialProcessingStandardsId
        public Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSet.V_MaterialProcessingStandardsDataTable GetAV_MaterialProcessingStandardsById(Guid materialProcessingStandardsId)
        {
            return mFoodsCostCarts.GetAV_MaterialProcessingStandardsById(materialProcessingStandardsId);
        }
        // 执行WHERE MaterialProcessingStandardsId=@MaterialProcessingStandardsID
        public Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSet.V_MaterialProcessingDetailsDataTable GetV_MaterialProcessingDetailsById(Guid materialProcessingStandardsId)
        {
            // Uses the same standards id as GetAV_MaterialProcessingStandardsById, so calling both
            // yields a standard and its detail lines.
            return mFoodsCostCarts.GetV_MaterialProcessingDetailsById(materialProcessingStandardsId);
        }


        //执行SaveAMaterialProcessingStandards
        public void SaveAMaterialProcessingStandards(Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSet.V_MaterialProcessingStandardsRow theMaterialProcessingStandards)
        {
            mFoodsCostCarts.SaveAMaterialProcessingStandards(theMaterialProcessingStandards);
        }
        //执行DeleteAMaterialProcessingStandards
        public void DeleteAMaterialProcessingStandards(Guid MaterialProcessingStandardsId)
        {
            mFoodsCostCarts.DeleteAMaterialProcessingStandards(MaterialProcessingStandardsId);
        }

        // 执行查询 
        // businessType	int,						-- 0 目前采用查询对外营业的标准工艺、1 查询内部会议的标准工艺
        //SELECT *
        //FROM dbo.V_FoodsCostCarts
        //WHERE isnull(BusinessType,0)=@BusinessType
        public Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSet.V_FoodsCostCartsDataTable QueryFoodsCostCarts(int businessType)
        {
            // The value is not checked here, so numbers other than 0 or 1 reach the query
            // unchanged.
            return mFoodsCostCarts.QueryFoodsCostCarts(businessType);
        }

        public Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSet.V_FoodsCostCartsDetailsDataTable GetV_FoodsCostCartsDetailsById(Guid FoodsCostCartsId)
        {
            return mFoodsCostCarts.GetV_FoodsCostCartsDetailsById(FoodsCostCartsId);
        }
        //执行SaveAFoodsCostCartsByView
        public void SaveAFoodsCostCartsByView(Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSet.V_FoodsCostCartsRow theFoodsCostCarts)
        {
            // Takes a view row type, unlike SaveAFoodsCostCart, which takes a table row.
            mFoodsCostCarts.SaveAFoodsCostCartsByView(theFoodsCostCarts);
        }

        /// <summary>
        /// This initializer is the only place bound to the concrete class, and each instance gets
        /// its own data-layer object.
        /// </summary>
        private IFoodsCostCarts mFoodsCostCarts = new DBFoodsCostCarts();
    }
    #endregion
}
