namespace Obneza.Meal
{
    /// <summary>
    /// 后台服务与客户端交互的命令自定义枚举
    /// </summary>
    public enum EnumFoodPrintSrvCommand
    {
        /// <summary>
        /// 打印机设置更新
        /// </summary>
        PrinterSetUpdate = 128,

        /// <summary>
        /// 印单格式设置更新
        /// </summary>
        PrinterFormStyleUpdate = 129,

        /// <summary>
        /// 替换打印机设置更新
        /// </summary>
        SubtituePrinterSetUpdate = 130
    }
}
