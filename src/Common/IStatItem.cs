namespace Obneza.Common
{
    /// <summary>
    /// One item of a statistic for a chart: its name, title, count and share of the total.
    /// </summary>
    public interface IStatItem
    {
        string StatItemName { get; set; }

        int TheStatItemCount { get; set; }

        decimal Percent { get; }

        int StatItemsCount { get; set; }

        string StatItemTitle { get; set; }
    }
}
