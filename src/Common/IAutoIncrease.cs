namespace Obneza.Common
{
    /// <summary>
    /// A store that numbers its rows: CurrentValue comes back as the next number.
    /// </summary>
    public interface IAutoIncrease
    {
        bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg);
    }
}
