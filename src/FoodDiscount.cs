using System;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    /// <summary>
    /// 菜式折扣管理(优惠方式管理)
    /// 折扣编号产生逻辑：优惠方式编码(0:满位优惠,1日期优惠,2会员优惠,3服务优惠)+日期(6位)+编先顺序号(4位)
    /// </summary>
    public class FoodDiscount
    {
        /// <summary>
        /// 折扣数据(菜式会员优惠和每日折价优惠,是系统定义好的,除了开放期限外,不允许维护编辑的)
        /// </summary>
        IFoodDiscount foodDiscount =new DBFoodDiscount();

        /// <summary>
        /// 取得当前序号
        /// </summary>
        /// <param name="CurrentValue"></param>
        /// <param name="ErrorMsg"></param>
        /// <returns></returns>
        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            // The cast requires DBFoodDiscount to also implement IAutoIncrease, otherwise it
            // throws InvalidCastException.
            return ((IAutoIncrease)foodDiscount).GetCurrentNo(ref CurrentValue, out ErrorMsg);
        }

        /// <summary>
        /// 取得所有折扣数据
        /// </summary>
        public FoodDataSet.FoodDiscountsDataTable GetFoodDiscount()
        {
            return foodDiscount.GetFoodDiscount();
        }

        /// <summary>
        /// 更新(添加,删除,保存)菜式折扣数据
        /// </summary>
        /// <param name="foodDiscounts"></param>
        public int Update(FoodDataSet.FoodDiscountsDataTable foodDiscounts)
        {
            // Returns the count reported by the data layer for the table update.
            return foodDiscount.Update(foodDiscounts);
        }

        /// <summary>
        /// 更新(添加,删除,保存)菜式折扣数据
        /// </summary>
        /// <param name="AFoodDiscount"></param>
        /// <returns></returns>
        public int Update(FoodDataSet.FoodDiscountsRow AFoodDiscount)
        {
            return foodDiscount.Update(AFoodDiscount);
        }

        /// <summary> 
        /// 彻底删除一个优惠方式(主要优惠方式中有默认的带菜式折扣，和每天折扣。将这两种默认的折扣也设置"不可用"，
        /// 这样在这里就不用单独考虑这两种折扣了。) 
        /// </summary> 
        /// <param name="foodDiscountId">优惠方式标识</param> 
        /// <returns></returns> 
        public int DeleteAFoodDiscount(Guid foodDiscountId)
        {
            // Per the summary above, the two default discounts are handled by being made unusable,
            // so this call needs no special case for them.
            return foodDiscount.DeleteAFoodDiscount(foodDiscountId);
        }

        /// <summary>
        /// 根据优惠方式标识取得定义的优惠方式
        /// </summary>
        /// <param name="foodDisId"></param>
        /// <returns></returns>
        public FoodDataSet.FoodDiscountsRow GetAFoodDiscount(Guid foodDisId)
        {
            return foodDiscount.GetAFoodDiscount(foodDisId);
        }

        /// <summary>
        /// 根据授权人标识取得折扣数据
        /// </summary>
        /// <param name="approverId"></param>
        /// <param name="dicountUnconstrained"></param>
        /// <param name="isLimitDiscount">true，限定折扣率界限内，false，不限</param>
        /// <returns></returns>
        public FoodDataSet.FoodDiscountsRow GetAFoodDiscount(Guid approverId,out bool dicountUnconstrained,out bool isLimitDiscount)
        {
            // Both out flags come from the same approver check, made before the discount row is
            // fetched.
            dicountUnconstrained = foodDiscount.IsDiscountUnconstrained(approverId,out isLimitDiscount);
            // The row is looked up by the approver's employee id, separately from the two flags.
            return foodDiscount.GetAFoodDiscountByEmpId(approverId);
        }
           /// <summary>
        /// 根据客户的会员卡号取得折扣数据
        /// </summary>
        /// <param name="clubCardNo"></param>
        /// <returns></returns>
        public FoodDataSet.FoodDiscountsRow GetAFoodDiscount(string clubCardNo)
        {
            // The card discount is resolved against the current business date, so the same card
            // can give different results on different days.
            return foodDiscount.GetAFoodDiscount(clubCardNo,MealEnvironment.BusinessDate);
        }

        /// <summary>
        /// 根据优惠方式标识取得定义的优惠方式对应的折扣设置
        /// </summary>
        /// <param name="foodDisId"></param>
        /// <returns></returns>
        public FoodDataSet.V_DiscountSettingDataTable GetAFoodDiscountSettings(Guid foodDisId)
        {
            return foodDiscount.GetAFoodDiscountSettings(foodDisId);
        }

        /// <summary>
        /// 检查某员工当天是否有优惠方式，若有取得。
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="businessdate"></param>
        /// <param name="errString"></param>
        /// <returns></returns>
        public bool CheckOperatorDiscount(Guid employeeId,DateTime businessdate,out string errString)
        {
            // errString carries the reason when the employee has no usable discount for that date.
            return foodDiscount.CheckOperatorDiscount(employeeId, businessdate, out errString);
        }


    }
}
