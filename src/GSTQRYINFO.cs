using System;

namespace Obneza.Meal
{
    /// <summary>
    /// 客人账务信息类
    /// </summary>
    public class GSTQRYINFO
    {
        /// <summary>
        /// 信息编号
        /// </summary>
        public int InfoNo { get; set; }
        /// <summary>
        /// 房号
        /// </summary>
        public String RoomNo { get; set; }
        /// <summary>
        /// 服务台卡号
        /// </summary>
        public String GuestNo { get; set; }
        /// <summary>
        /// 账单编号
        /// </summary>
        public String Accnt { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public String Sta { get; set; }
        /// <summary>
        /// 客人姓名
        /// </summary>
        public String GuestName { get; set; }
        /// <summary>
        /// 房间类型
        /// </summary>
        public String RoomType { get; set; }
        /// <summary>
        /// 入住时间
        /// </summary>
        public String ChkinDate { get; set; }
        /// <summary>
        /// 离开时间
        /// </summary>
        public String ChkoutDate { get; set; }
        /// <summary>
        /// 账户
        /// </summary>
        public String Post { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public String Amount { get; set; }
        /// <summary>
        /// 团队编号
        /// </summary>
        public String GroupNo { get; set; }
        /// <summary>
        /// 团队名字
        /// </summary>
        public String GroupName { get; set; }
    }
}
