using System;

namespace Obneza.Meal
{
    /// <summary>
    /// 长包房账户信息
    /// </summary>
    public class ACCQRYInfo
    {
        /// <summary>
        /// 信息编号
        /// </summary>
        public int InfoNo{get;set;}
        /// <summary>
        /// 账户
        /// </summary>
        public String Accnt{get;set;}
        /// <summary>
        /// 公司名
        /// </summary>
        public String CoName{get;set;}
        /// <summary>
        /// 开始时间
        /// </summary>
        public String BGNDate{get;set;}
        /// <summary>
        /// 结束时间
        /// </summary>
        public String ENDDate { get; set; }
        /// <summary>
        /// 账号
        /// </summary>
        public String Post { get; set; }
        /// <summary>
        /// 账务金额
        /// </summary>
        public String Aount { get; set; }
        /// <summary>
        /// 长包房允许的金额
        /// </summary>
        public String LimitAmount { get; set; }
    }
}
