using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    /// <summary>
    /// Business wrapper for dish tastes; every method forwards to this one data-layer object.
    /// </summary>
    public class Taste
    {
        private ITaste iTaste = new DBTaste();

        /// <summary>
        /// 获取菜的口味的下一个编号
        /// </summary>
        /// <param name="CurrentNo">返回菜品口味的下一个编号</param>
        /// <param name="ErrorMsg">返回错误提示的字符串</param>
        /// <returns>操作成功返回true 操作失败返回false</returns>
        public bool GetCurrentNo(ref string CurrentNo, out string ErrorMsg)
        {
            return iTaste.GetCurrentNo(ref CurrentNo, out ErrorMsg);
        }

        /// <summary>
        /// 获取菜品口味信息
        /// </summary>
        /// <returns>返回菜品口味信息</returns>
        public MealBusinessBaseInfoDataSet.TastesDataTable GetTastes()
        {
            return iTaste.GetTastes();
        }

        /// <summary>
        /// 修改菜品口味
        /// </summary>
        /// <param name="tastes">菜品口味类</param>
        /// <returns>返回操作影响的行数</returns>
        public int Update(MealBusinessBaseInfoDataSet.TastesDataTable tastes)
        {
            return iTaste.Update(tastes);
        }


        /// <summary>
        /// 根据ID删除一条记录
        /// </summary>
        /// <param name="tasteId">口味ID</param>
        /// <returns>返回操作影响的行数</returns>
        public int DeleteTasteById(int tasteId)
        {
            return iTaste.DeleteTasteById(tasteId);
        }


        /// <summary>
        /// 根据口味ID获取口味信息
        /// </summary>
        /// <param name="tasteId">口味ID</param>
        /// <returns>返回口味信息</returns>
        public MealBusinessBaseInfoDataSet.TastesRow GetTasteById(int tasteId)
        {
            return iTaste.GetTasteById(tasteId);
        }

    }
}
