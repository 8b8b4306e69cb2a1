using System.Collections.Generic;
using System.ComponentModel;

namespace DalroVio.Graphics;

/// <summary>
/// Anything that yields a series of points, such as a filter response or one part of a curve;
/// it raises PropertyChanged for "Points" when the series changes, so plots redraw.
/// </summary>
public interface IPointGenerator : INotifyPropertyChanged
{
    IEnumerable<Point> Points { get; }
}
