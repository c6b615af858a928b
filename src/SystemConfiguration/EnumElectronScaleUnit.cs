namespace Obneza.SystemConfiguration
{
    /// <summary>
    /// The weight units a dish is sold by (its Specification).
    /// </summary>
    public enum EnumElectronScaleUnit
    {
        克,
        两,
        斤,
        千克
    }
}
