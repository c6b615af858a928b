/*
 * Serves chef-to-food records by forwarding each call to one data-access object, which returns
 * typed kitchen data-set tables and rows. The class holds no other state and adds no checks of its
 * own.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MealKitchenDataSetTableAdapters;

namespace Obneza.Meal
{
    public class Chef4Foods
    {
        

        /// <summary>
        /// Each instance creates its own DBChef4Foods, and every method shares that one object.
        /// </summary>
        private IChef4Foods iChef4Foods = new DBChef4Foods();

        public MealKitchenDataSet.Chef4FoodsDataTable GetChef4Foods()
        {
            return iChef4Foods.GetChef4Foods();
        }

        public MealKitchenDataSet.V_Chef4FoodsDataTable GetV_Chef4Foods()
        {
            return iChef4Foods.GetV_Chef4Foods();
        }


        public MealKitchenDataSet.Chef4FoodsDataTable GetChef4Foods(Guid chef)
        {
            return iChef4Foods.GetChef4Foods(chef);
        }

        public MealKitchenDataSet.Chef4FoodsRow GetAChef4Food(Guid Id)
        {
            return iChef4Foods.GetAChef4Food(Id);
        }

        public MealKitchenDataSet.Chef4FoodsRow GetAChef4FoodByFoodId(Guid FoodId)
        {
            return iChef4Foods.GetAChef4FoodByFoodId(FoodId);
        }

        /// <summary>
        /// 所有属性一起更新
        /// </summary>
        public int Update(MealKitchenDataSet.Chef4FoodsDataTable mChef4Foods)
        {
            // The global IsUseOldChefReport setting is read on each call and passed to the data
            // layer along with the table.
            return iChef4Foods.Update(mChef4Foods, MealEnvironment.IsUseOldChefReport);
        }


        public bool Delete(Guid chef)
        {
            return iChef4Foods.Delete(chef);
        }
    }
}
