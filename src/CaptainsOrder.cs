/*
 * Business-layer facade over the dish-preparation (作法) data: most methods forward their arguments
 * to the DBCaptainsOrder held in the field and return the data layer's result unchanged. Two
 * methods add logic of their own. The two-flag GetCaptainsOrders overload drops preparation number
 * 06 from the loaded table. GetCaptainsOrderType classifies a preparation as L or F from its
 * IsGratis and IsReturnSales flags. No state is kept apart from the data-access object.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    /// <summary>
    /// 菜品作法业务类
    /// </summary>
    public partial class CaptainsOrder
    {
        /// <summary>
        /// Each CaptainsOrder builds its own DBCaptainsOrder, and every method goes through it
        /// except IsHaveCaptainsOrder, which creates a separate instance on each call.
        /// </summary>
        private ICaptainsOrder iCaptainsOrder = new DBCaptainsOrder();

        /// <summary>
        /// 获取菜品作法信息
        /// </summary>
        /// <returns>返回菜品作法信息</returns>
        public MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable GetCaptainsOrders()
        {
            return iCaptainsOrder.GetCaptainsOrders();
        }

        /// <summary>
        /// Passes isReturnSales straight to the data layer with no local filtering; the two-flag
        /// overload below adds the removal of preparation 06.
        /// </summary>
        public MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable GetCaptainsOrders(bool isReturnSales)
        {
            return iCaptainsOrder.GetCaptainsOrders(isReturnSales);
        }

        /// <summary>
        /// 根据IsReturnSales获取菜品作法信息
        /// </summary>
        /// <param name="isReturnSales">(参数为假的情况下:作法06不可见)</param>
        /// <param name="isSuitSales"></param>
        /// <returns>返回菜品作法信息</returns>
        public MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable GetCaptainsOrders(bool isReturnSales,bool isSuitSales)
        {
            // The data layer receives only isReturnSales; the suit-sales flag matters only for the
            // local filtering that follows, and a null table is returned as is.
            MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable captainsOrderData = iCaptainsOrder.GetCaptainsOrders(isReturnSales);
            if (captainsOrderData != null)
            {
                // Row 06 is kept if either flag is true, and removed only when the caller is in
                // neither return-sales nor suit-sales mode.
                if (!isReturnSales && !isSuitSales)
                {
                    foreach (MealBusinessBaseInfoDataSet.CaptainsOrdersRow row in captainsOrderData)
                    {
                        // 6.ToString().PadLeft(2, '0') yields "06", so only a CaptainsOrderNo
                        // exactly equal to "06" matches; "6" would not.
                        if (row.CaptainsOrderNo == 6.ToString().PadLeft(2, Convert.ToChar("0")))
                        {
                            captainsOrderData.RemoveCaptainsOrdersRow(row);
                            // Leaving the loop right after the removal keeps the foreach from
                            // advancing over a table that just changed, and means only the first
                            // row numbered 06 is removed.
                            break;
                        }
                    }
                }
            }
            return captainsOrderData;
        }

        /// <summary>
        /// 修改菜品作法
        /// </summary>
        /// <param name="captainsOrder">菜品作法类</param>
        /// <returns>返回操作影响的行数</returns>
        public int Update(MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable captainsOrder)
        {
            return iCaptainsOrder.Update(captainsOrder);
        }

        /// <summary>
        /// 获取菜品作法的下一个可用的自动编号
        /// </summary>
        /// <param name="CurrentValue">返回下一个可用的自动编号</param>
        /// <param name="ErrorMsg">返回错误提示</param>
        /// <returns>操作错误返回false 操作成功返回true</returns>
        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            // CurrentValue is passed by reference, so the caller's string goes in and the next
            // available number comes back in it; the data layer fills ErrorMsg, and the bool
            // reports success.
            return iCaptainsOrder.GetCurrentNo(ref CurrentValue, out ErrorMsg);
        }

        /// <summary>
        /// 根据台位单ID获取台位作法信息
        /// </summary>
        /// <param name="Meal_ArrangedTableId">台位单ID</param>
        /// <returns>返回台位作法信息</returns>
        public MealBusinessDataSet.Meal_CaptainsOrdersDataTable GetMeal_CaptainsOrders(Guid Meal_ArrangedTableId)
        {
            return iCaptainsOrder.GetMeal_CaptainsOrders(Meal_ArrangedTableId);
        }

        /// <summary>
        /// 修改台位作法
        /// </summary>
        /// <param name="meal_CaptainsOrders">台位作法类</param>
        /// <returns>返回操作影响的行数</returns>
        public int UpdateMealCaptainsOrders(MealBusinessDataSet.Meal_CaptainsOrdersDataTable meal_CaptainsOrders)
        {
            return iCaptainsOrder.UpdateMealCaptainsOrders(meal_CaptainsOrders);
        }

        /// <summary>
        /// 根据菜品作法ID获取菜品作法信息
        /// </summary>
        /// <param name="captainsOrderId"></param>
        /// <returns></returns>
        public MealBusinessBaseInfoDataSet.CaptainsOrdersRow GetACaptainsOrder(Guid captainsOrderId)
        {
            return iCaptainsOrder.GetACaptainsOrder(captainsOrderId);
        }

        /// <summary>
        /// 根据菜品作法编号获取菜品作法信息
        /// </summary>
        /// <param name="captainsOrderNo"></param>
        /// <returns></returns>
        public MealBusinessBaseInfoDataSet.CaptainsOrdersRow GetACaptainsOrder(String captainsOrderNo)
        {
            return iCaptainsOrder.GetACaptainsOrder(captainsOrderNo);
        }

        /// <summary>
        /// 根据台位作法ID获取台位作法信息
        /// </summary>
        /// <param name="mealCaptainsId">台位作法ID</param>
        /// <returns>返回台位作法信息</returns>
        public MealBusinessDataSet.Meal_CaptainsOrdersRow GetAMeal_CaptainsOrder(Guid mealCaptainsId)
        {
            return iCaptainsOrder.GetAMeal_CaptainsOrderById(mealCaptainsId);
        }

        /// <summary>
        /// 根据ID删除一条记录
        /// </summary>
        /// <param name="id">菜品作法ID</param>
        /// <returns>返回操作影响的行数</returns>
        public int DeleteCaptainsOrder(Guid id)
        {
            return iCaptainsOrder.DeleteCaptainsOrderById(id);
        }


        /// <summary>
        /// L赠送   F反送
        /// </summary>
        public EnumCaptainsOrder? GetCaptainsOrderType(Guid CaptainsOrderId)
        {
            // Loads the full preparation table on every call and scans it for the given Id, rather
            // than querying a single row.
            foreach (MealBusinessBaseInfoDataSet.CaptainsOrdersRow row in iCaptainsOrder.GetCaptainsOrders())
            {
                if (row.Id != CaptainsOrderId)
                {
                    continue;
                }
                // IsGratis is tested before IsReturnSales, so a row with both flags set is
                // reported as L.
                if (row.IsGratis)
                {
                    return EnumCaptainsOrder.L;
                }
                if (row.IsReturnSales)
                {
                    return EnumCaptainsOrder.F;
                }
            }
            // Null when the slip type has neither flag or is not in the list.
            return null;
        }

        /// <summary>
        /// 根据作法类型获得台位对应的最初下单的服务员
        /// </summary>
        /// <param name="ArrangedTableId">台位ID</param>
        /// <param name="ReturnType">作法类型</param>
        /// <returns></returns>
        public string GetFirstOperator(Guid ArrangedTableId, string ReturnType)
        {
            return iCaptainsOrder.GetFirstOperator(ArrangedTableId, ReturnType);
        }

        /// <summary>
        /// 根据台位ID和座位号判断是否已有自助
        /// </summary>
        /// <param name="arrangedTableId">台位ID</param>
        /// <param name="ordererId">顾客ID</param>
        /// <param name="seqNo">座位号</param>
        /// <returns></returns>
        public bool IsHaveCaptainsOrder(Guid arrangedTableId,Guid ordererId,string seqNo)
        {
            // Bypasses the iCaptainsOrder field and asks a fresh DBCaptainsOrder whether the
            // table, orderer and seat number already have a record.
            return new DBCaptainsOrder().IsHaveCaptainsOrder(arrangedTableId, ordererId, seqNo);
        }

    }
}
