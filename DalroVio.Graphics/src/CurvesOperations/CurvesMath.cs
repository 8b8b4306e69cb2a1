using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.CurvesOperations.Enums;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.Graphics;

namespace DalroVio.CurvesOperations;

/// <summary>
/// Operations on curve point series; points are (frequency, value) sorted by frequency.
/// </summary>
public static class CurvesMath
{
    /// <summary>
    /// Resamples the points on a uniform grid: count points at 0, step, 2*step... Each value is
    /// linearly interpolated between the two points around its frequency. Outside the points'
    /// frequency range the value is NaN, or the nearest end value when extendEnds is true.
    /// </summary>
    public static List<Point> Uniform(float step, List<Point> points, int count, bool extendEnds)
    {
        var result = new List<Point>(count);
        int index = 0;
        for (int i = 0; i < count; i++)
        {
            double x = (double)step * i;
            double y = double.NaN;
            if (points.Count > 0 && x < points[0].X)
            {
                if (extendEnds) y = points[0].Y;
            }
            else if (points.Count > 0 && x > points[points.Count - 1].X)
            {
                if (extendEnds) y = points[points.Count - 1].Y;
            }
            else if (points.Count > 0)
            {
                // The grid grows, so the search goes on from the segment found for the last point.
                while (index < points.Count - 2 && points[index + 1].X < x) index++;
                Point a = points[index];
                Point b = points[System.Math.Min(index + 1, points.Count - 1)];
                y = b.X == a.X ? a.Y : PointMath.GetYBetweenPoints(x, a, b);
            }
            result.Add(new Point(x, y));
        }
        return result;
    }

    /// <summary>
    /// Full coherence (1) at every frequency of the given points, for curves that carry none.
    /// </summary>
    public static List<Point> DefaultCoherence(IEnumerable<Point> points)
    {
        return points.Select(p => new Point(p.X, 1.0)).ToList();
    }

    /// <summary>
    /// The point of the curve at frequency x, its value linearly interpolated between the two points
    /// around x. The search starts at startIndex (points are sorted by frequency, so a caller walking
    /// up the frequencies passes back the index it got) and index receives the segment found. Beyond
    /// the points' range the value is the nearest end value when extendEnds is true, else NaN; NaN for
    /// no points.
    /// </summary>
    public static Point GetPointOnCurve(double x, IList<Point> points, ref int index, int startIndex, bool extendEnds = true)
    {
        if (points == null || points.Count == 0)
            return new Point(x, double.NaN);

        int last = points.Count - 1;
        if (x < points[0].X)
        {
            index = 0;
            return new Point(x, extendEnds ? points[0].Y : double.NaN);
        }
        if (x > points[last].X)
        {
            index = last;
            return new Point(x, extendEnds ? points[last].Y : double.NaN);
        }

        // A start past x (the caller went back down) searches again from the first point.
        int i = startIndex < 0 || startIndex > last || points[startIndex].X > x ? 0 : startIndex;
        while (i < last && points[i + 1].X < x)
            i++;

        index = i;
        if (i == last || points[i].X == x)
            return new Point(x, points[i].Y);

        Point a = points[i];
        Point b = points[i + 1];
        return new Point(x, b.X == a.X ? a.Y : PointMath.GetYBetweenPoints(x, a, b));
    }
    /// <summary>
    /// The points from frequency lf to hf, both included.
    /// </summary>
    public static IEnumerable<Point> Trim(this IEnumerable<Point> points, double lf, double hf)
    {
        return points.Where(p => p.X >= lf && p.X <= hf).ToList();
    }

    /// <summary>
    /// Keeps only the curve's points from frequency lf to hf, in the three series.
    /// </summary>
    public static void Trim(this IBaseCurve curve, double lf, double hf)
    {
        curve.SetPoints(curve.Magnitude.Points.Trim(lf, hf), curve.Phase.Points.Trim(lf, hf), curve.Coherence.Points.Trim(lf, hf));
    }

    /// <summary>
    /// The points upside down: each value negated (a magnitude in dB becomes its inverse, a phase its
    /// opposite).
    /// </summary>
    public static IEnumerable<Point> InvertPoints(IEnumerable<Point> points)
    {
        return points.Select(p => new Point(p.X, -p.Y)).ToList();
    }

    /// <summary>
    /// The curve multiplied by another, such as a measurement by an equalizer's response: on the
    /// curve's frequencies, magnitudes in dB add and phases in degrees add (wrapped to -180..180); the
    /// other curve is interpolated there (beyond its range see extendEnds of GetPointOnCurve). The
    /// coherence and the spectrum flag are the curve's. Neither curve changes.
    /// </summary>
    public static IBaseCurve Multiply(this IBaseCurve curve, IBaseCurve other, bool extendEnds = true)
    {
        IList<Point> otherMagnitude = other.Magnitude.Points.ToList();
        IList<Point> otherPhase = other.Phase.Points.ToList();

        var magnitude = new List<Point>();
        int index = 0;
        foreach (Point p in curve.Magnitude.Points)
            magnitude.Add(new Point(p.X, p.Y + GetPointOnCurve(p.X, otherMagnitude, ref index, index, extendEnds).Y));

        var phase = new List<Point>();
        index = 0;
        foreach (Point p in curve.Phase.Points)
            phase.Add(new Point(p.X, WrapPhase(p.Y + GetPointOnCurve(p.X, otherPhase, ref index, index, extendEnds).Y)));

        return new BaseCurve(magnitude, phase, curve.Coherence.Points) { IsSpectrum = curve.IsSpectrum };
    }

    /// <summary>
    /// A phase in degrees brought into -180 (included) to 180.
    /// </summary>
    private static double WrapPhase(double degrees)
    {
        return degrees - 360.0 * Math.Floor((degrees + 180.0) / 360.0);
    }

    /// <summary>
    /// Thins the curve's points out for drawing: see the list form.
    /// </summary>
    public static void Reduce(IBaseCurve curve, int maxPoints = 1000)
    {
        IList<Point> magnitude = curve.Magnitude.Points.ToList();
        IList<Point> phase = curve.Phase.Points.ToList();
        IList<Point> coherence = curve.Coherence.Points.ToList();

        int count = magnitude.Count;
        Reduce(ref magnitude, ref phase, ref coherence, maxPoints);
        if (magnitude.Count != count)
            curve.SetPoints(magnitude, phase, coherence);
    }

    /// <summary>
    /// Thins the points out to about maxPoints, spread evenly over the logarithm of the frequency (an
    /// FFT gives far more points in the high octaves than a log plot can show). The three series share
    /// their frequencies, so the same indexes are kept in each (a series of another length is left
    /// as it is). Points at or below 0 Hz are kept. Nothing changes with maxPoints points or fewer.
    /// </summary>
    public static void Reduce(ref IList<Point> magnitude, ref IList<Point> phase, ref IList<Point> coherence, int maxPoints)
    {
        int count = magnitude.Count;
        if (count <= maxPoints || maxPoints < 2)
            return;

        List<Point> positive = magnitude.Where(p => p.X > 0).ToList();
        if (positive.Count <= maxPoints)
            return;

        double step = (Math.Log10(positive[positive.Count - 1].X) - Math.Log10(positive[0].X)) / (maxPoints - 1);
        var kept = new List<int>();
        double lastLog = double.NegativeInfinity;
        for (int i = 0; i < count; i++)
        {
            double x = magnitude[i].X;
            if (x <= 0)
            {
                kept.Add(i);
                continue;
            }

            double log = Math.Log10(x);
            if (log - lastLog < step)
                continue;

            kept.Add(i);
            lastLog = log;
        }

        magnitude = pick(magnitude, kept, count);
        phase = pick(phase, kept, count);
        coherence = pick(coherence, kept, count);
    }

    private static IList<Point> pick(IList<Point> points, List<int> indexes, int count)
    {
        return points != null && points.Count == count ? indexes.Select(i => points[i]).ToList() : points;
    }
    /// <summary>
    /// Brings the curve's phase and coherence onto the frequencies of its magnitude, each value
    /// interpolated there (see GetPointOnCurve), so every frequency has the three values; an
    /// empty series stays empty.
    /// </summary>
    public static void Uniform(IBaseCurve curve, bool extendEnds = true)
    {
        List<Point> magnitude = curve.Magnitude.Points.ToList();
        curve.SetPoints(magnitude, resample(curve.Phase.Points.ToList(), magnitude, extendEnds), resample(curve.Coherence.Points.ToList(), magnitude, extendEnds));
    }

    private static List<Point> resample(IList<Point> points, IList<Point> grid, bool extendEnds)
    {
        if (points.Count == 0)
            return new List<Point>();

        int index = 0;
        return grid.Select(g => GetPointOnCurve(g.X, points, ref index, index, extendEnds)).ToList();
    }

    /// <summary>
    /// Ratio between a frequency and the upper edge of the band around it that a smoothing
    /// averages (the lower edge is the frequency divided by it): half of 1/N octave, or 1% for
    /// Percentage99; 1 (no band) for None.
    /// </summary>
    private static double halfBandRatio(SmoothingEnum smoothing)
    {
        switch (smoothing)
        {
            case SmoothingEnum.Octave: return Math.Pow(2.0, 1.0 / 2.0);
            case SmoothingEnum.OctaveOver3: return Math.Pow(2.0, 1.0 / 6.0);
            case SmoothingEnum.OctaveOver6: return Math.Pow(2.0, 1.0 / 12.0);
            case SmoothingEnum.OctaveOver12: return Math.Pow(2.0, 1.0 / 24.0);
            case SmoothingEnum.OctaveOver24: return Math.Pow(2.0, 1.0 / 48.0);
            case SmoothingEnum.OctaveOver48: return Math.Pow(2.0, 1.0 / 96.0);
            case SmoothingEnum.Percentage99: return 1.0 / 0.99;
            default: return 1.0;
        }
    }

    /// <summary>
    /// The weight a point gets in a coherence-weighted average: the signal to noise ratio its
    /// coherence c (0..1) stands for, c²/(1 - c²), capped at maxWeight so that fully coherent
    /// points do not weigh infinitely. A missing coherence (NaN) counts as full.
    /// </summary>
    private static double coherenceWeight(double coherence, double maxWeight)
    {
        if (double.IsNaN(coherence) || coherence >= 1.0)
            return maxWeight;
        if (coherence <= 0.0)
            return 0.0;

        double c2 = coherence * coherence;
        return Math.Min(c2 / (1.0 - c2), maxWeight);
    }

    /// <summary>
    /// For each point, the weighted sums of values over the points of the band around its
    /// frequency (f / ratio to f * ratio): sums[i] holds (sum of weight * a, sum of weight * b,
    /// sum of weight). The points are sorted by frequency, so the band edges only move up and
    /// running sums give each band at once. Points at or below 0 Hz get their own values.
    /// </summary>
    private static (double a, double b, double w)[] bandSums(IList<Point> points, double ratio, Func<int, (double a, double b, double w)> term)
    {
        int count = points.Count;
        var prefix = new (double a, double b, double w)[count + 1];
        for (int i = 0; i < count; i++)
        {
            var t = term(i);
            prefix[i + 1] = (prefix[i].a + t.w * t.a, prefix[i].b + t.w * t.b, prefix[i].w + t.w);
        }

        var sums = new (double a, double b, double w)[count];
        int low = 0, high = 0;
        for (int i = 0; i < count; i++)
        {
            double x = points[i].X;
            if (x <= 0)
            {
                var t = term(i);
                sums[i] = (t.a, t.b, 1.0);
                continue;
            }

            while (low < i && points[low].X < x / ratio) low++;
            if (high < i + 1) high = i + 1;
            while (high < count && points[high].X <= x * ratio) high++;
            sums[i] = (prefix[high].a - prefix[low].a, prefix[high].b - prefix[low].b, prefix[high].w - prefix[low].w);
        }
        return sums;
    }

    /// <summary>
    /// The magnitude (dB) smoothed: each point becomes the power average of the points in the band
    /// of the smoothing around its frequency, each weighted by its coherence (see coherenceWeight;
    /// the coherence is interpolated at the magnitude's frequencies). A band whose points all have
    /// no coherence keeps the point's own value. None gives the points unchanged.
    /// </summary>
    public static List<Point> SmoothMagnitude(IList<Point> magnitude, IList<Point> coherence, SmoothingEnum smoothing, double maxCoherenceWeight)
    {
        double ratio = halfBandRatio(smoothing);
        if (ratio <= 1.0)
            return magnitude.ToList();

        double[] weights = weightsAt(magnitude, coherence, maxCoherenceWeight);
        var sums = bandSums(magnitude, ratio, i => (Math.Pow(10.0, magnitude[i].Y / 10.0), 0.0, weights[i]));

        var result = new List<Point>(magnitude.Count);
        for (int i = 0; i < magnitude.Count; i++)
        {
            var s = sums[i];
            result.Add(new Point(magnitude[i].X, s.w > 0 && magnitude[i].X > 0 ? 10.0 * Math.Log10(s.a / s.w) : magnitude[i].Y));
        }
        return result;
    }

    /// <summary>
    /// The phase (degrees) smoothed: each point becomes the angle of the vector sum of the points
    /// in the band of the smoothing around its frequency, each a unit vector at its phase scaled
    /// by its amplitude (from the magnitude in dB) and its coherence weight, so loud and coherent
    /// points lead and the wrap at +-180 does no harm. None gives the points unchanged.
    /// </summary>
    public static List<Point> SmoothPhase(IList<Point> magnitude, IList<Point> phase, IList<Point> coherence, SmoothingEnum smoothing, double maxCoherenceWeight)
    {
        double ratio = halfBandRatio(smoothing);
        if (ratio <= 1.0)
            return phase.ToList();

        double[] weights = weightsAt(phase, coherence, maxCoherenceWeight);
        var amplitudes = new double[phase.Count];
        int index = 0;
        for (int i = 0; i < phase.Count; i++)
        {
            double db = GetPointOnCurve(phase[i].X, magnitude, ref index, index).Y;
            amplitudes[i] = double.IsNaN(db) ? 1.0 : Math.Pow(10.0, db / 20.0);
        }

        var sums = bandSums(phase, ratio, i =>
        {
            double radians = phase[i].Y * Math.PI / 180.0;
            return (amplitudes[i] * Math.Cos(radians), amplitudes[i] * Math.Sin(radians), weights[i]);
        });

        var result = new List<Point>(phase.Count);
        for (int i = 0; i < phase.Count; i++)
        {
            var s = sums[i];
            bool keep = phase[i].X <= 0 || s.w <= 0 || (s.a == 0 && s.b == 0);
            result.Add(new Point(phase[i].X, keep ? phase[i].Y : Math.Atan2(s.b, s.a) * 180.0 / Math.PI));
        }
        return result;
    }

    private static double[] weightsAt(IList<Point> points, IList<Point> coherence, double maxWeight)
    {
        var weights = new double[points.Count];
        int index = 0;
        for (int i = 0; i < points.Count; i++)
            weights[i] = coherenceWeight(GetPointOnCurve(points[i].X, coherence, ref index, index).Y, maxWeight);
        return weights;
    }

    /// <summary>
    /// A spectrum (dB per point) summed into the bands of the smoothing, as a real-time analyser
    /// shows it: bands of 1/N octave centred on 1 kHz * (band ratio)^k, each point at its band's
    /// centre frequency with the level of the power sum of the points inside the band. Bands with
    /// no point are left out, as are points at or below 0 Hz. None gives the points unchanged.
    /// </summary>
    public static List<Point> BandSpectrum(IList<Point> points, SmoothingEnum smoothing)
    {
        double ratio = halfBandRatio(smoothing);
        if (ratio <= 1.0)
            return points.ToList();

        double logBand = 2.0 * Math.Log(ratio);
        var result = new List<Point>();
        long band = long.MinValue;
        double power = 0.0;
        foreach (Point p in points)
        {
            if (p.X <= 0)
                continue;

            // The band whose edges (centre / ratio, centre * ratio) hold the frequency.
            long k = (long)Math.Floor(Math.Log(p.X / 1000.0) / logBand + 0.5);
            if (k != band)
            {
                if (band != long.MinValue)
                    result.Add(new Point(1000.0 * Math.Exp(band * logBand), 10.0 * Math.Log10(power)));
                band = k;
                power = 0.0;
            }
            power += Math.Pow(10.0, p.Y / 10.0);
        }
        if (band != long.MinValue)
            result.Add(new Point(1000.0 * Math.Exp(band * logBand), 10.0 * Math.Log10(power)));
        return result;
    }
    /// <summary>
    /// DoCurvesOperation with the math panel's default settings: coherence-weighted average, merge
    /// at 5 kHz over +-50 Hz, number 1.
    /// </summary>
    public static IBaseCurve DoCurvesOperation(this IList<IBaseCurve> curves, MathOperation operation, bool extendEnds)
    {
        return DoCurvesOperation(curves, operation, true, 5000.0, 50.0, 1.0, extendEnds);
    }

    /// <summary>
    /// A new curve made of the curves by the operation (see MathOperation); magnitudes in dB,
    /// phases in degrees. The result lies on the frequencies of the first curve (Merge: of the
    /// first below mergeFrequency, of the second above); the other curves are interpolated there,
    /// beyond their range as extendEnds says (see GetPointOnCurve; a value missing there is left
    /// out of an average). Multiply and Divide raise the response to the power number (1/number):
    /// magnitude and phase are multiplied (divided) by it. No curve changes.
    /// </summary>
    public static IBaseCurve DoCurvesOperation(this IList<IBaseCurve> curves, MathOperation operation, bool useCoherenceWeight, double mergeFrequency, double mergeBandwidth, double number, bool extendEnds)
    {
        if (curves == null || curves.Count == 0)
            throw new ArgumentException("No curve to operate on", nameof(curves));

        IBaseCurve first = curves[0];
        switch (operation)
        {
            case MathOperation.Average:
                return combine(curves, extendEnds, useCoherenceWeight, false);
            case MathOperation.AbsoluteValue:
                return combine(curves, extendEnds, false, true);
            case MathOperation.Merge:
                return merge(first, curves.Count > 1 ? curves[1] : first, mergeFrequency, mergeBandwidth, extendEnds);
            case MathOperation.Multiply:
                IBaseCurve product = first;
                for (int i = 1; i < curves.Count; i++)
                    product = product.Multiply(curves[i], extendEnds);
                return scale(product, number);
            case MathOperation.Divide:
                if (number == 0)
                    throw new ArgumentOutOfRangeException(nameof(number), "A curve cannot be divided by 0");
                return scale(first, 1.0 / number);
            case MathOperation.Normalize:
                List<double> levels = first.Magnitude.Points.Select(p => p.Y).Where(y => !double.IsNaN(y)).ToList();
                double mean = levels.Count > 0 ? levels.Average() : 0.0;
                return new BaseCurve(first.Magnitude.Points.Select(p => new Point(p.X, p.Y - mean)), first.Phase.Points, first.Coherence.Points) { IsSpectrum = first.IsSpectrum };
            default:
                return first.Clone();
        }
    }

    /// <summary>
    /// Average (weighted by coherence when asked) or, for absoluteSum, the absolute value of the
    /// complex sum (phase 0) of the curves on the first curve's frequencies. Phases average as
    /// vectors, so the wrap at +-180 does no harm; coherences average plainly.
    /// </summary>
    private static IBaseCurve combine(IList<IBaseCurve> curves, bool extendEnds, bool coherenceWeighted, bool absoluteSum)
    {
        IBaseCurve first = curves[0];
        List<Point> grid = first.Magnitude.Points.ToList();
        List<Point> phaseGrid = first.Phase.Points.ToList();
        var magnitudes = curves.Select(c => new Cursor(c.Magnitude.Points, extendEnds)).ToList();
        var phases = curves.Select(c => new Cursor(c.Phase.Points, extendEnds)).ToList();
        var weights = curves.Select(c => new Cursor(coherenceWeighted ? c.Coherence.Points : null, extendEnds)).ToList();

        var magnitude = new List<Point>();
        foreach (Point p in grid)
        {
            double sum = 0, total = 0, re = 0, im = 0;
            for (int j = 0; j < curves.Count; j++)
            {
                double db = magnitudes[j].At(p.X);
                if (double.IsNaN(db))
                    continue;
                double phase = phases[j].IsEmpty ? 0.0 : phases[j].At(p.X) * Math.PI / 180.0;
                double amplitude = Math.Pow(10.0, db / 20.0);
                re += amplitude * Math.Cos(phase);
                im += amplitude * Math.Sin(phase);
                double w = weights[j].WeightAt(p.X);
                sum += w * db;
                total += w;
            }
            magnitude.Add(new Point(p.X, absoluteSum ? 20.0 * Math.Log10(Math.Sqrt(re * re + im * im)) : total > 0 ? sum / total : double.NaN));
        }

        phases = curves.Select(c => new Cursor(c.Phase.Points, extendEnds)).ToList();
        weights = curves.Select(c => new Cursor(coherenceWeighted ? c.Coherence.Points : null, extendEnds)).ToList();
        var phaseResult = new List<Point>();
        foreach (Point p in phaseGrid)
        {
            double re = 0, im = 0;
            for (int j = 0; j < curves.Count && !absoluteSum; j++)
            {
                double phase = phases[j].At(p.X) * Math.PI / 180.0;
                if (double.IsNaN(phase))
                    continue;
                double w = weights[j].WeightAt(p.X);
                re += w * Math.Cos(phase);
                im += w * Math.Sin(phase);
            }
            phaseResult.Add(new Point(p.X, absoluteSum ? 0.0 : Math.Atan2(im, re) * 180.0 / Math.PI));
        }

        var coherences = curves.Select(c => new Cursor(c.Coherence.Points, extendEnds)).ToList();
        var coherence = first.Coherence.Points.Select(p =>
        {
            var values = coherences.Select(c => c.At(p.X)).Where(c => !double.IsNaN(c)).ToList();
            return new Point(p.X, values.Count > 0 ? values.Average() : p.Y);
        }).ToList();

        return new BaseCurve(magnitude, phaseResult, coherence) { IsSpectrum = first.IsSpectrum };
    }

    /// <summary>
    /// Reads a point series at rising frequencies, going on from the segment found last.
    /// </summary>
    private sealed class Cursor
    {
        private readonly List<Point> m_points;
        private readonly bool m_extendEnds;
        private int m_index;

        public Cursor(IEnumerable<Point> points, bool extendEnds)
        {
            m_points = points?.ToList() ?? new List<Point>();
            m_extendEnds = extendEnds;
        }

        public bool IsEmpty => m_points.Count == 0;

        public double At(double x) => GetPointOnCurve(x, m_points, ref m_index, m_index, m_extendEnds).Y;

        /// <summary>
        /// The series read as coherence, its value the weight (at least 0); 1 where there is none.
        /// </summary>
        public double WeightAt(double x)
        {
            double c = IsEmpty ? double.NaN : At(x);
            return double.IsNaN(c) ? 1.0 : Math.Max(c, 0.0);
        }
    }

    /// <summary>
    /// The low curve up to frequency, the high curve above it, faded linearly from one into the
    /// other between frequency - bandwidth and frequency + bandwidth.
    /// </summary>
    private static IBaseCurve merge(IBaseCurve low, IBaseCurve high, double frequency, double bandwidth, bool extendEnds)
    {
        // Share of the low curve at x: 1 below the fade, 0 above it.
        double lowShare(double x) => bandwidth <= 0 ? (x <= frequency ? 1.0 : 0.0) : Math.Clamp((frequency + bandwidth - x) / (2.0 * bandwidth), 0.0, 1.0);

        List<Point> mergeSeries(IEnumerable<Point> lowPoints, IEnumerable<Point> highPoints, bool isPhase)
        {
            List<Point> a = lowPoints.ToList(), b = highPoints.ToList();
            Cursor ca = new Cursor(a, extendEnds), cb = new Cursor(b, extendEnds);
            var result = new List<Point>();
            foreach (Point p in a.Where(p => p.X <= frequency).Concat(b.Where(p => p.X > frequency)))
            {
                double share = lowShare(p.X);
                double va = share > 0 ? ca.At(p.X) : 0.0;
                double vb = share < 1 ? cb.At(p.X) : 0.0;
                double y = isPhase && share > 0 && share < 1 ? WrapPhase(va + (1 - share) * WrapPhase(vb - va)) : share * va + (1 - share) * vb;
                result.Add(new Point(p.X, y));
            }
            return result;
        }

        return new BaseCurve(
            mergeSeries(low.Magnitude.Points, high.Magnitude.Points, false),
            mergeSeries(low.Phase.Points, high.Phase.Points, true),
            mergeSeries(low.Coherence.Points, high.Coherence.Points, false)) { IsSpectrum = low.IsSpectrum };
    }

    /// <summary>
    /// The response raised to the power factor: magnitude (dB) and phase multiplied by it, the
    /// phase wrapped back to -180..180.
    /// </summary>
    private static IBaseCurve scale(IBaseCurve curve, double factor)
    {
        return new BaseCurve(
            curve.Magnitude.Points.Select(p => new Point(p.X, p.Y * factor)),
            curve.Phase.Points.Select(p => new Point(p.X, WrapPhase(p.Y * factor))),
            curve.Coherence.Points) { IsSpectrum = curve.IsSpectrum };
    }
}
