/*
 * Exposes WeChat meal reservation queries and updates by forwarding each call, with its arguments
 * and results unchanged, to one data-access object held in a field. The class adds no validation,
 * caching or required call order of its own.
 */
using System;
using static Obneza.HsHotelDAL.MealDAL.WeixinReserved;

namespace Obneza.Meal
{
    public class WeixinReservation
    {
        /// <summary>
        /// Each WeixinReservation instance creates its own DBWeiXinReservation and holds it only
        /// through the IWeiXinReservation interface; every method below delegates to it, so
        /// changing this initializer changes the backing store for all of them.
        /// </summary>
        IWeiXinReservation WXReservation = new DBWeiXinReservation();

        #region 微信预订

        /// <summary>
        /// 查询微信预订最大ID
        /// </summary>
        /// <param name="Key">查询微信预订最大ID使用的唯一键</param>
        /// <returns>返回微信预订最大ID</returns>
        public int? MaxId(string Key)
        {
            // The nullable result is passed straight through, so callers must handle null
            // themselves; this wrapper supplies no default.
            return WXReservation.GetMaxId(Key);
        }

        /// <summary>
        /// 获取预订提交申请
        /// </summary>
        /// <param name="RunTime">运行时间</param>
        public Meal_WXReservationFoodsDataTable GetReservationRequest(DateTime RunTime)
        {
            return WXReservation.GetReservationRequest(RunTime);
        }

        /// <summary>
        /// 获取预订记录
        /// </summary>
        /// <returns>返回预订记录</returns>
        public Meal_WXReservationFoodsDataTable GetData()
        {
            return WXReservation.GetData();
        }

        /// <summary>
        /// 获取取消预订请求表
        /// </summary>
        /// <returns>返回取消预订请求表</returns>
        public Meal_WXReservationFoodsDataTable GetCancelReservationRequest()
        {
            return WXReservation.GetCancelReservationRequest();
        }

        /// <summary>
        /// 更新微信预订表中的数据
        /// </summary>
        /// <param name="dt">微信预订表数据集</param>
        public void UpdataWXResevation(Meal_WXReservationFoodsDataTable dt)
        {
            // Hands the whole table to the data layer in one call; UpdataWXResevationRow below
            // forwards a single row instead.
            WXReservation.UpdataWXReservation(dt);
        }

        /// <summary>
        /// 根据微信预订订单行，更新微信预订表
        /// </summary>
        /// <param name="row">微信预订表中的数据行</param>
        public void UpdataWXResevationRow(Meal_WXReservationFoodsRow row)
        {
            WXReservation.UpdataWXReservationRow(row);
        }

        /// <summary>
        /// 获取已订
        /// </summary>
        public Meal_WXReservationFoodsDataTable GetReservedRequest()
        {
            return WXReservation.GetReservedRequest();
        }

        /// <summary>
        /// 获取已订餐客户
        /// </summary>
        /// <param name="ReservedId">已订ID号</param>
        public Meal_WXReservationFoodsDataTable GetACustomerByReservedId(Guid ReservedId)
        {
            return WXReservation.GetACustomerByReservedId(ReservedId);
        }

        #endregion 微信预订
    }
}
