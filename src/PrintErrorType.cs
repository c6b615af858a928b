namespace Obneza.Meal
{
    /// <summary>
    /// 打印出错类型错误枚举
    /// </summary>
    public enum PrintErrorType
    {
        /// <summary>
        /// 消息队列发送错误
        /// </summary>
        MessageQueueError=0,
        /// <summary>
        ///打印观察者错误 
        /// </summary>
        PrinterObserverError=1,
        /// <summary>
        /// 打印业务错误
        /// </summary>
        BusinessError=2
    }
}
