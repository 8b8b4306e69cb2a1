using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Graphics;

namespace DalroVio.CurvesOperations.PointsGenerators;

/// <summary>
/// The magnitude series of a curve: the points as set, each shifted by Offset (dB). Setting the
/// points or changing the offset raises PropertyChanged for Points, so plots redraw.
/// </summary>
public sealed class MagnitudePointGenerator : IPointGenerator
{
    private List<Point> m_points = new List<Point>();
    private double m_offset;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Level shift in dB added to every point.
    /// </summary>
    public double Offset
    {
        get => m_offset;
        set
        {
            if (m_offset == value)
                return;

            m_offset = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Offset)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Points)));
        }
    }

    public IEnumerable<Point> Points => m_offset == 0 ? m_points : m_points.Select(p => new Point(p.X, p.Y + m_offset));

    /// <summary>
    /// Replaces the series; the list is kept, not copied.
    /// </summary>
    public void SetPoints(List<Point> points)
    {
        m_points = points;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Points)));
    }
}
