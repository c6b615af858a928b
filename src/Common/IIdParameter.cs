namespace Obneza.Common
{
    /// <summary>
    /// A form that the menu opens with an id (the menu item's parameter).
    /// </summary>
    public interface IIdParameter
    {
        string IdParameter { get; set; }
    }
}
