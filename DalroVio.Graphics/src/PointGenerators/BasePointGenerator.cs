using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DalroVio.Graphics.PointGenerators;

/// <summary>
/// A point generator that samples a function of x from a minimum to a maximum x, one sample each
/// pass (the step); derived generators give the function. The points are computed by
/// <see cref="Update"/> and computed again by <see cref="InvalidatePoints"/> when a parameter of
/// the function changes, which raises PropertyChanged for "Points".
/// </summary>
public abstract class BasePointGenerator : IPointGenerator
{
    private readonly double m_MinX;
    private readonly double m_MaxX;
    private readonly double m_Pass;
    private List<Point> m_Points = new List<Point>();

    public event PropertyChangedEventHandler PropertyChanged;

    protected BasePointGenerator(double minX, double maxX, double pass)
    {
        if (pass <= 0) throw new ArgumentOutOfRangeException(nameof(pass), "The pass must be greater than zero");
        m_MinX = minX;
        m_MaxX = maxX;
        m_Pass = pass;
    }

    public IEnumerable<Point> Points => m_Points.AsReadOnly();

    /// <summary>
    /// The y of the function at x.
    /// </summary>
    public abstract double ComputeOutput(double input);

    /// <summary>
    /// Samples the function from the minimum x up to the maximum x (included when a pass lands on it).
    /// </summary>
    protected void Update()
    {
        var points = new List<Point>();
        for (int i = 0; m_MinX + i * m_Pass <= m_MaxX; i++)
        {
            double x = m_MinX + i * m_Pass;
            points.Add(new Point(x, ComputeOutput(x)));
        }
        m_Points = points;
    }

    /// <summary>
    /// Computes the points again and tells the plots.
    /// </summary>
    protected void InvalidatePoints()
    {
        Update();
        OnPropertyChanged(nameof(Points));
    }

    protected void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
