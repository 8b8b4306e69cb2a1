using System;
using System.Collections.Generic;
using DalroVio.Graphics;

namespace DalroVio.CurvesOperations.Interfaces;

/// <summary>
/// A measured or computed frequency curve: magnitude, phase and coherence, each as points of
/// (frequency, value). A spectrum curve carries magnitude only.
/// </summary>
public interface IBaseCurve : IDisposable
{
    IPointGenerator Magnitude { get; }
    IPointGenerator Phase { get; }
    IPointGenerator Coherence { get; }

    bool IsSpectrum { get; }

    /// <summary>
    /// Raised when any of the three point series changes.
    /// </summary>
    event EventHandler PointsChanged;

    /// <summary>
    /// Replaces the three point series at once; a null series leaves that part empty.
    /// </summary>
    void SetPoints(IEnumerable<Point> magnitude, IEnumerable<Point> phase, IEnumerable<Point> coherence);

    /// <summary>
    /// A new curve holding copies of this curve's points.
    /// </summary>
    IBaseCurve Clone();
}
