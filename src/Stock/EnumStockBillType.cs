namespace Obneza.Stock
{
    /// <summary>
    /// The stock module's bill types.
    /// </summary>
    public enum EnumStockBillType
    {
        /// <summary>入库: goods received from a supplier into the store.</summary>
        Storage = 1,
        /// <summary>领用: a department draws from the store.</summary>
        OutStock = 2,
        /// <summary>报损: a loss written off.</summary>
        LoseOrGainLose = 3,
        /// <summary>报溢: a surplus found.</summary>
        LoseOrGainProfit = 4,
        /// <summary>退库: a department gives back to the store.</summary>
        BackOutStock = 5,
        /// <summary>仓库退供应商: the store returns goods to a supplier.</summary>
        StockBackSupplier = 6,
        /// <summary>直拨: a supplier delivers straight to a department.</summary>
        Purchase = 7,
        /// <summary>直退: a department returns straight to a supplier.</summary>
        BackStock = 8
    }
}
