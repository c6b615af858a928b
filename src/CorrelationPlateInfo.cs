/*
 * Data-transfer shapes for a payment lookup with no behaviour of their own. GetPayDetail wraps a
 * status result around an array of PayDetail, and each PayDetail can carry RefundInfo entries.
 * PayListDetail repeats the PayDetail amounts without any refund data.
 */
using System;

namespace Obneza.Meal
{
    /// <summary>
    /// 获取订单付款方式返回的类型
    /// </summary>
    public class GetPayDetail
    {
        /// <summary>
        /// ResultType, Message and ErrorCode are typed as object, so callers must check and cast
        /// them before use.
        /// </summary>
        public object ResultType { get; set; }
        public object Message { get; set; }
        public PayDetail[] PayDetail { get; set; }
        public object ErrorCode { get; set; }
    }

    /// <summary>
    /// 订单付款方式
    /// </summary>
    public class PayDetail
    {
        public string OrderNo { get; set; }
        public bool IsHaveRefund { get; set; }
        public decimal BillPrice { get; set; }
        public decimal Price { get; set; }
        public decimal RealPrice { get; set; }
        public decimal DiscountAmount { get; set; }
        public int payment { get; set; }
        public DateTime paytime { get; set; }
        public decimal AlipayDiscountPrice { get; set;}
        /// <summary>
        /// This array is separate from IsHaveRefund, and nothing here keeps the flag and the
        /// entries consistent.
        /// </summary>
        public RefundInfo[] RefundInfo { get;set; }
    }
    /// <summary>
    /// 退款信息
    /// </summary>
    public class RefundInfo
    {
        public decimal RefundAmount { get; set; }
        public string RefundNo { get; set; }
    }
    /// <summary>
    /// Unlike PayDetail, this has no refund flag or refund list, so it holds only flattened payment
    /// rows.
    /// </summary>
    public class PayListDetail
    {
        public string OrderNo { get; set; }
        public decimal BillPrice { get; set; }
        public decimal Price { get; set; }
        public decimal RealPrice { get; set; }
        public decimal DiscountAmount { get; set; }
        public int payment { get; set; }
        public DateTime paytime { get; set; }
        /// <summary>
        /// 支付宝优惠金额
        /// </summary>
        public decimal AlipayDiscountPrice { get; set; }
    }
}
