using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using DalroVio.BaseImplementations;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.CurvesOperations.PointsGenerators;
using DalroVio.Graphics;

namespace DalroVio.CurvesOperations;

/// <summary>
/// A curve that holds its own magnitude, phase and coherence points, such as the last response of
/// an equalizer. Setting the points replaces the three lists and raises PointsChanged.
/// </summary>
public class BaseCurve : DisposablePropertyChangedBase, IBaseCurve
{
    /// <summary>
    /// Number style and culture of the numbers a curve file holds, whatever the user's culture.
    /// </summary>
    public const NumberStyles BaseNumberStyle = NumberStyles.Float;
    public static readonly CultureInfo BaseCultureInfo = CultureInfo.InvariantCulture;

    private readonly MagnitudePointGenerator m_magnitude = new MagnitudePointGenerator();
    private readonly PointsHolder m_phase = new PointsHolder();
    private readonly PointsHolder m_coherence = new PointsHolder();
    private bool m_isSpectrum;

    public event EventHandler PointsChanged;

    public IPointGenerator Magnitude => m_magnitude;
    public IPointGenerator Phase => m_phase;
    public IPointGenerator Coherence => m_coherence;

    public bool IsSpectrum
    {
        get => m_isSpectrum;
        set
        {
            if (m_isSpectrum == value)
                return;

            m_isSpectrum = value;
            OnPropertyChanged(nameof(IsSpectrum));
            OnIsSpectrumChanged();
        }
    }

    public BaseCurve()
    {
    }

    public BaseCurve(IEnumerable<Point> magnitude, IEnumerable<Point> phase, IEnumerable<Point> coherence)
    {
        SetPoints(magnitude, phase, coherence);
    }

    /// <summary>
    /// A copy of another curve: its points and whether it is a spectrum.
    /// </summary>
    public BaseCurve(IBaseCurve curve)
        : this(curve.Magnitude.Points, curve.Phase.Points, curve.Coherence.Points)
    {
        m_isSpectrum = curve.IsSpectrum;
    }

    public void SetPoints(IEnumerable<Point> magnitude, IEnumerable<Point> phase, IEnumerable<Point> coherence)
    {
        // Each series is copied, so later changes to the caller's collections do not reach the curve.
        m_magnitude.SetPoints(magnitude?.ToList() ?? new List<Point>());
        m_phase.Points = phase?.ToList() ?? new List<Point>();
        m_coherence.Points = coherence?.ToList() ?? new List<Point>();

        OnPointsChanged();
    }

    public virtual IBaseCurve Clone()
    {
        return new BaseCurve(this);
    }

    protected virtual void OnPointsChanged()
    {
        PointsChanged?.Invoke(this, EventArgs.Empty);
    }

    protected virtual void OnIsSpectrumChanged()
    {
    }

    protected override void DisposeManagedResources()
    {
        PointsChanged = null;
        m_magnitude.SetPoints(new List<Point>());
        m_phase.Points = new List<Point>();
        m_coherence.Points = new List<Point>();

        base.DisposeManagedResources();
    }

    /// <summary>
    /// One point series of the curve. The list is replaced, never changed, so a reader always sees
    /// a whole series; each replacement raises PropertyChanged for Points.
    /// </summary>
    private sealed class PointsHolder : IPointGenerator
    {
        private List<Point> m_points = new List<Point>();

        public event PropertyChangedEventHandler PropertyChanged;

        public List<Point> Points
        {
            get => m_points;
            set
            {
                m_points = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Points)));
            }
        }

        IEnumerable<Point> IPointGenerator.Points => Points;
    }
}
