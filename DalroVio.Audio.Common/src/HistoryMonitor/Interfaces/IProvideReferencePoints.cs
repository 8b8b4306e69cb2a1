using System.Collections.Generic;
using DalroVio.Graphics;

namespace DalroVio.Audio.Common.HistoryMonitor.Interfaces
{
    /// <summary>
    /// Points of the reference curve drawn beside a history plot.
    /// </summary>
    public interface IProvideReferencePoints
    {
        IEnumerable<Point> ReferencePoints { get; }
    }
}
