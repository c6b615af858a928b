using System;
using System.Collections.Generic;

namespace Obneza.Common
{
    /// <summary>
    /// A statistic over resources (tables, rooms) by kind and status, for the floor figures.
    /// </summary>
    public interface IStatusStat
    {
        IList<IStatItem> Calculate(Guid? areaId);
    }
}
