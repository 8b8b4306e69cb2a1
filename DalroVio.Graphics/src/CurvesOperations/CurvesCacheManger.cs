using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.Graphics;

namespace DalroVio.CurvesOperations;

/// <summary>
/// Keeps, for each curve, the point series computed from it for drawing (the curve combined with
/// its equalizer, its smoothing), so the plots showing a curve compute them once. Each kind of
/// series has its own slots for magnitude, phase and coherence, filled one by one. A curve's
/// entries go away with the curve.
/// </summary>
public class CurvesCacheManger
{
    /// <summary>
    /// The kind of cached series: None for the curve's own (or equalizer-combined) points,
    /// Smoothing for the smoothed ones.
    /// </summary>
    public enum CachedCurveType
    {
        None,
        Smoothing
    }

    /// <summary>
    /// One cached series; Points is null while it is not valid.
    /// </summary>
    public sealed class CachedPoints
    {
        internal static readonly CachedPoints Invalid = new CachedPoints(null);

        internal CachedPoints(IList<Point> points)
        {
            Points = points;
        }

        public bool IsValid => Points != null;

        public IList<Point> Points { get; }
    }

    /// <summary>
    /// The three cached series of a curve as they were when read.
    /// </summary>
    public sealed class CachedCurve
    {
        internal CachedCurve(CachedPoints magnitude, CachedPoints phase, CachedPoints coherence)
        {
            Magnitude = magnitude;
            Phase = phase;
            Coherence = coherence;
        }

        public CachedPoints Magnitude { get; }

        public CachedPoints Phase { get; }

        public CachedPoints Coherence { get; }
    }

    private sealed class Entry
    {
        public readonly Dictionary<CachedCurveType, CachedCurve> Curves = new Dictionary<CachedCurveType, CachedCurve>();
    }

    private static readonly CachedCurve m_empty = new CachedCurve(CachedPoints.Invalid, CachedPoints.Invalid, CachedPoints.Invalid);

    private readonly ConditionalWeakTable<IBaseCurve, Entry> m_entries = new ConditionalWeakTable<IBaseCurve, Entry>();

    public static CurvesCacheManger Istance { get; } = new CurvesCacheManger();

    /// <summary>
    /// The series of the given kind cached for the curve; the ones never stored or invalidated
    /// since are not valid.
    /// </summary>
    public CachedCurve GetCachedCurve(IBaseCurve curve, CachedCurveType type = CachedCurveType.None)
    {
        lock (m_entries)
        {
            return m_entries.TryGetValue(curve, out Entry entry) && entry.Curves.TryGetValue(type, out CachedCurve cached) ? cached : m_empty;
        }
    }

    /// <summary>
    /// Stores series of the given kind for the curve; a null series leaves that slot as it is.
    /// </summary>
    public void UpdateCache(IBaseCurve curve, CachedCurveType type, IList<Point> magnitude, IList<Point> phase, IList<Point> coherence)
    {
        lock (m_entries)
        {
            Entry entry = m_entries.GetValue(curve, _ => new Entry());
            CachedCurve old = entry.Curves.TryGetValue(type, out CachedCurve cached) ? cached : m_empty;
            entry.Curves[type] = new CachedCurve(
                magnitude != null ? new CachedPoints(magnitude) : old.Magnitude,
                phase != null ? new CachedPoints(phase) : old.Phase,
                coherence != null ? new CachedPoints(coherence) : old.Coherence);
        }
    }

    /// <summary>
    /// Drops the curve's cached series: for None all of them (every kind is computed from the
    /// curve's points), for Smoothing the smoothed ones only.
    /// </summary>
    public void InvalidateCache(IBaseCurve curve, CachedCurveType type = CachedCurveType.None)
    {
        lock (m_entries)
        {
            if (!m_entries.TryGetValue(curve, out Entry entry))
                return;

            if (type == CachedCurveType.None)
                entry.Curves.Clear();
            else
                entry.Curves.Remove(type);
        }
    }
}
