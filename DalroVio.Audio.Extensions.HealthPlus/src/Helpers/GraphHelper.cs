/*
 * Turns plotted samples into line pieces that are kept or dropped by their position relative to a
 * horizontal area band and a tube. The tube's lower and upper bounds vary linearly between
 * consecutive samples. SplitWithFlags cuts the segment between two samples wherever it crosses the
 * band, a tube bound, or where a tube bound crosses the band, and then labels each piece.
 * AddPointWithAreaWrap must be called once per sample, in order, with the same
 * PreviousPointHandler. It appends the selected pieces to a point list and breaks lines with NaN-y
 * points. The pan and zoom helpers move a visible min/max window and keep it inside absolute
 * limits.
 */
namespace DalroVio.Audio.Extensions.HealthPlus.Helpers
{
    public static class GraphHelper
    {
        /// <summary>
        /// A tube bound only limits where it lies inside the area band. Outside the band it is
        /// replaced by an unbounded value, so that side is open.
        /// </summary>
        private static class fastSegmentSplit
        {
            private const double EPS = 1e-12;   // tolerance for parameter t
            private const double TOL = 1e-10;   // tolerance for y comparisons and dedup

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            private static void addCutIfInside(double[] cuts, ref int n, double? t)
            {
                // Only strictly interior parameters are kept, because the endpoints 0 and 1 are
                // added separately. A candidate is dropped silently once the array is full.
                if (!t.HasValue) return;
                double v = t.Value;
                if (v > EPS && v < 1.0 - EPS && n < cuts.Length) cuts[n++] = v;
            }

            /// <summary>
            /// For example, with band 0..10 and tube max 12, the effective max becomes
            /// double.MaxValue and the tube is open above.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            private static double getEffectiveTubeMax(double tubeMax, double refAreaMin, double refAreaMax) =>
                inInclusiveRange(tubeMax, refAreaMin, refAreaMax) ? tubeMax : double.MaxValue;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            private static double getEffectiveTubeMin(double tubeMin, double refAreaMin, double refAreaMax) =>
                inInclusiveRange(tubeMin, refAreaMin, refAreaMax) ? tubeMin : double.MinValue;

            /// <summary>
            /// Both limits are widened by TOL, so a value at the edge or a hair past it counts as
            /// inside.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            private static bool inInclusiveRange(double v, double min, double max) => v >= min - TOL && v <= max + TOL;


            // Quantization for robust dedup of nearly-equal cut points.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            private static long quantize(double t) => (long)System.Math.Round(t * 1e12);

            // Safe division: returns null instead of +/-Infinity to avoid ugly candidates.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            private static double? solveT(double den, double num) =>
                System.Math.Abs(den) <= EPS ? null : num / den;

            /// <summary>
            /// Split a segment into contiguous pieces and label each piece relative to:
            /// - Area band: refAreaMin <= y <= refAreaMax
            /// - Tube surface (y = TubeMin side): at or above the TubeMin boundary (y >= TubeMin)
            /// - Tube surface (y = TubeMax side): at or below the TubeMax boundary (y <= TubeMax)
            /// Each surface is horizontal if its min and max coincide; otherwise it is linear in x.
            /// At most 10 cut points are generated (2 endpoints + up to 8 intersections).
            /// </summary>
            public static List<GraphHelper.SegmentInfo> SplitWithFlags(
                DalroVio.Graphics.Point a,
                DalroVio.Graphics.Point b,
                double refAreaMin, double refAreaMax,
                double refTubeMinA, double refTubeMaxA,
                double refTubeMinB, double refTubeMaxB)
            {
                // Inverted ranges are rejected before any cuts are computed.
                if (refAreaMax < refAreaMin)
                    throw new System.ArgumentException("refAreaMax must be >= refAreaMin.");
                if (refTubeMaxA < refTubeMinA || refTubeMaxB < refTubeMinB)
                    throw new System.ArgumentException("TubeMax must be >= TubeMin (both at A and B).");

                // Points on the segment are a + t*(dx, dy) for t in [0,1]. Every cut below is a
                // value of t.
                double dx = b.X - a.X;
                double dy = b.Y - a.Y;

                // Degenerate segment → single piece.
                if (System.Math.Abs(dx) <= EPS && System.Math.Abs(dy) <= EPS)
                {
                    // A point-like segment is returned whole as one piece. Its labels come from
                    // a's y and the B-side tube bounds.
                    bool inArea = inInclusiveRange(a.Y, refAreaMin, refAreaMax);
                    // both boundaries here are the external one (be like region 1)
                    double effTubeMin = getEffectiveTubeMin(refTubeMinB, refAreaMin, refAreaMax);
                    double effTubeMax = getEffectiveTubeMax(refTubeMaxB, refAreaMin, refAreaMax);
                    bool inTube = inInclusiveRange(a.Y, effTubeMin, effTubeMax);
                    return [new(a, b, inArea, inTube)];
                }

                // TubeMin: m1 + m2 * t
                double mn1 = refTubeMinA;
                // Tube bounds are interpolated in t from the A value to the B value. That matches
                // interpolating in x, because x is linear in t too.
                double mn2 = refTubeMinB - refTubeMinA;

                // TubeMax: M1 + M2 * t
                double mx1 = refTubeMaxA;
                double mx2 = refTubeMaxB - refTubeMaxA;

                // Preallocation
                double[] cuts = new double[10]; // Es.: Max 10 cuts points
                // n counts filled entries: 2 endpoints plus up to 8 candidates, which exactly
                // fills the 10 slots.
                int n = 0;

                // A crossing between the segment and a tube bound matters only where that bound is
                // inside the band. Elsewhere the effective bound is unbounded, so the label cannot
                // change there.
                void AddTubeIntersectionCutIfRelevant(double? tCandidate, double tubeBoundaryA, double tubeBoundarySlope)
                {
                    if (!tCandidate.HasValue) return;
                    double t = tCandidate.Value;
                    double boundaryValue = tubeBoundaryA + t * tubeBoundarySlope;
                    if (!inInclusiveRange(boundaryValue, refAreaMin, refAreaMax)) return;
                    addCutIfInside(cuts, ref n, t);
                }

                // Endpoints.
                cuts[n++] = 0.0;
                // The endpoints guarantee that the pieces cover the whole segment.
                cuts[n++] = 1.0;

                // Solves a.Y + t*dy = band edge. For example, with a.Y = 0, b.Y = 20 and band
                // 5..15, the cuts are t = 0.25 and t = 0.75. A horizontal segment gives null and
                // adds no cut.
                addCutIfInside(cuts, ref n, solveT(dy, refAreaMin - a.Y));
                addCutIfInside(cuts, ref n, solveT(dy, refAreaMax - a.Y));

                // Solves a.Y + t*dy = bound + t*slope, giving t = (bound - a.Y) / (dy - slope). A
                // segment parallel to the bound gives null.
                AddTubeIntersectionCutIfRelevant(solveT(dy - mn2, mn1 - a.Y), mn1, mn2);
                AddTubeIntersectionCutIfRelevant(solveT(dy - mx2, mx1 - a.Y), mx1, mx2);

                // Finds where each tube bound itself crosses a band edge, because the effective
                // bound switches between its real value and unbounded there.
                addCutIfInside(cuts, ref n, solveT(mn2, refAreaMin - mn1));
                addCutIfInside(cuts, ref n, solveT(mn2, refAreaMax - mn1));

                addCutIfInside(cuts, ref n, solveT(mx2, refAreaMin - mx1));
                addCutIfInside(cuts, ref n, solveT(mx2, refAreaMax - mx1));

                // Sorting and dedup.
                System.Array.Sort(cuts, 0, n);
                // The array is sorted, so duplicates sit next to each other. They are compared
                // after quantizing, which merges cuts closer than about 1e-12 in t. m counts the
                // unique cuts written back to the front of the array.
                int m = 0;
                long prevQ = long.MinValue;
                for (int i = 0; i < n; i++)
                {
                    double t = cuts[i];
                    if (t < 0) t = 0; else if (t > 1) t = 1;
                    long q = quantize(t);
                    if (q == prevQ) continue;
                    cuts[m++] = t;
                    prevQ = q;
                }

                // Build pieces [t_i, t_{i+1}] and label them.
                List<SegmentInfo> result = new(System.Math.Max(0, m - 1));
                // Each consecutive pair of unique cuts forms one piece. Pieces that are still
                // shorter than EPS are skipped.
                for (int i = 0; i < m - 1; i++)
                {
                    double t0 = cuts[i], t1 = cuts[i + 1];
                    if (t1 - t0 <= EPS) continue; // skip (numerically) degenerate pieces

                    DalroVio.Graphics.Point p0 = new(a.X + t0 * dx, a.Y + t0 * dy);
                    DalroVio.Graphics.Point p1 = new(a.X + t1 * dx, a.Y + t1 * dy);

                    // Every crossing is a cut, so each piece is labelled from its midpoint rather
                    // than its endpoints, which sit exactly on boundaries.
                    double tm = 0.5 * (t0 + t1);
                    double y = a.Y + tm * dy;

                    // Band test (inclusive).
                    bool inArea = inInclusiveRange(y, refAreaMin, refAreaMax);

                    // Tube tests are inclusive now
                    double minBoundary = mn1 + tm * mn2;
                    double maxBoundary = mx1 + tm * mx2;
                    // The same band rule as in the degenerate case applies, evaluated at the
                    // midpoint's interpolated tube bounds.
                    double effMinBoundary = getEffectiveTubeMin(minBoundary, refAreaMin, refAreaMax);
                    double effMaxBoundary = getEffectiveTubeMax(maxBoundary, refAreaMin, refAreaMax);
                    bool inTube = inInclusiveRange(y, effMinBoundary, effMaxBoundary);

                    result.Add(new(p0, p1, inArea, inTube));
                }

                return result;
            }
        }

        /// <summary>
        /// Carries the last sample and its tube bounds from one AddPointWithAreaWrap call to the
        /// next. HasValue stays false until Value is first set, and Value reads as default until
        /// then.
        /// </summary>
        public class PreviousPointHandler
        {
            private DalroVio.Graphics.Point? m_value;

            [System.Diagnostics.CodeAnalysis.MemberNotNullWhen(true, nameof(m_value))]
            public bool HasValue => m_value.HasValue;

            public double RefTubeMax { get; set; }

            public double RefTubeMin { get; set; }
            public DalroVio.Graphics.Point Value { get => HasValue ? m_value.Value : default; set => m_value = value; }
        }

        /// <summary>
        /// One piece of a split segment: its endpoints, whether its midpoint is inside the band,
        /// and whether it is inside the effective tube.
        /// </summary>
        public readonly record struct SegmentInfo(
            DalroVio.Graphics.Point P0,
            DalroVio.Graphics.Point P1,
            bool InArea,
            bool InTube);

        /// <summary>
        /// Each selected piece appends its two endpoints. Before the next piece in the same call, a
        /// point with the previous end's x and a NaN y is appended, so consecutive selected pieces
        /// are always drawn apart. No NaN follows the last piece of a call, and the next call's
        /// segment starts where this one ended.
        /// </summary>
        public static void AddPointWithAreaWrap(
            double currentX,
            double currentY,
            double refAreaMin,
            double refAreaMax,
            double refTubeMin,
            double refTubeMax,
            ref PreviousPointHandler previousPoint,
            ref List<DalroVio.Graphics.Point> points,
            bool inverse = false)
        {
            DalroVio.Graphics.Point currentP = new(currentX, currentY);

            // On the first call there is no previous point, so the segment runs from the current
            // point to itself and takes the degenerate single-piece path, which uses only the
            // current tube bounds.
            var segments = fastSegmentSplit.SplitWithFlags(
                previousPoint.HasValue ? previousPoint.Value : currentP,
                currentP,
                refAreaMin, refAreaMax, previousPoint.RefTubeMin, previousPoint.RefTubeMax, refTubeMin, refTubeMax);

            bool prevEndAdded = false;
            DalroVio.Graphics.Point prevP = default;
            foreach (var seg in segments)
            {
                if (prevEndAdded)
                {
                    // Add always a joint point
                    prevEndAdded = false;
                    points.Add(new(prevP.X, double.NaN));
                }

                // inverse keeps the pieces outside the tube instead of those inside it.
                if (inverse && !seg.InTube)
                {
                    points.Add(seg.P0);
                    points.Add(seg.P1);
                    prevEndAdded = true;
                    prevP = seg.P1;
                }
                else if (!inverse && seg.InTube)
                {
                    points.Add(seg.P0);
                    points.Add(seg.P1);
                    prevEndAdded = true;
                    prevP = seg.P1;
                }
            }
            // The state is stored after splitting, so the next call measures its segment from this
            // sample and these tube bounds.
            previousPoint.Value = currentP;
            previousPoint.RefTubeMax = refTubeMax;
            previousPoint.RefTubeMin = refTubeMin;
        }
        /// <summary>
        /// Uses the same range for both the current window and the absolute limits.
        /// </summary>
        public static void CalculatePanMinMax(double variation, Models.Range range, out double newMin, out double newMax)
        {
            CalculatePanMinMax(variation, range, range, out newMin, out newMax);
        }

        public static void CalculatePanMinMax(double variation, Models.Range currentRange, Models.Range referenceRange, out double newMin, out double newMax)
        {
            // The window comes from Min and Max, and the limits come from AbsoluteMin and
            // AbsoluteMax.
            CalculatePanMinMax(variation, currentRange.Min, currentRange.Max, referenceRange.AbsoluteMin, referenceRange.AbsoluteMax, out newMin, out newMax);
        }

        public static void CalculatePanMinMax(double variation, double min, double max, double absMin, double absMax, out double newMin, out double newMax)
        {
            // The shift is a percentage of the span, and both ends move by it. For example, with
            // window 0..100, limits 0..120 and variation 30, the window becomes 30..130. Max is
            // then over the limit, so newMin = max(0, 30 - 10) = 20 and newMax = 120, which keeps
            // the span of 100. If both ends would be out of bounds, the window is set to the full
            // limits.
            double delta = (max - min) * variation / 100;

            newMax = max + delta;
            newMin = min + delta;
            bool outsideMax = newMax > absMax;
            bool outsideMin = newMin < absMin;
            if (outsideMax && outsideMin)
            {
                newMax = absMax;
                newMin = absMin;
            }
            else if (outsideMax)
            {
                newMin = System.Math.Max(absMin, newMin + (absMax - newMax));
                newMax = absMax;
            }
            else if (outsideMin)
            {
                newMax = System.Math.Min(absMax, newMax + (absMin - newMin));
                newMin = absMin;
            }
        }

        public static void CalculateZoomMinMax(double steps, Models.Range range, double targetPosPerc, out double newMin, out double newMax)
        {
            CalculateZoomMinMax(steps, range, range, targetPosPerc, out newMin, out newMax);
        }

        public static void CalculateZoomMinMax(double steps, Models.Range currentRange, Models.Range referenceRange, double targetPosPerc, out double newMin, out double newMax)
        {
            // The reference range's SmallChange sets the minimum zoom amount.
            CalculateZoomMinMax(steps, currentRange.Min, currentRange.Max, referenceRange.AbsoluteMin, referenceRange.AbsoluteMax, targetPosPerc, referenceRange.SmallChange, out newMin, out newMax);
        }

        public static void CalculateZoomMinMax(double steps, double min, double max, double absMin, double absMax, double targetPosPerc, double minChange, out double newMin, out double newMax)
        {
            // The amount grows as steps*sqrt(|steps|) and is a percentage of the span, doubled.
            // For example, span 100 with steps 2 gives about 5.66. Positive values shrink the
            // window, and the magnitude is raised to at least minChange; a steps of 0 takes the
            // negative branch and gives -minChange.
            double delta = (max - min) * (steps * System.Math.Sqrt(System.Math.Abs(steps))) / 100 * 2;

            if (delta > 0)
                delta = Math.Max(minChange, delta);
            else
                delta = Math.Min(-minChange, delta);

            // The shrink is split so that the point at targetPosPerc of the window stays put. For
            // example, with window 0..100, delta 10 and target 25, the window becomes 2.5..92.5,
            // and 25 is still at 25% of it.
            double targetPosPercInv = 100 - targetPosPerc;
            newMax = max - delta * targetPosPercInv / 100;
            newMin = min + delta * targetPosPerc / 100;

            bool outsideMax = newMax > absMax;
            bool outsideMin = newMin < absMin;

            // Clamping to the limits keeps the span where it can, as in the pan calculation.
            if (outsideMax && outsideMin)
            {
                newMax = absMax;
                newMin = absMin;
            }
            else if (outsideMax)
            {
                newMin = System.Math.Max(absMin, newMin + (absMax - newMax));
                newMax = absMax;
            }
            else if (outsideMin)
            {
                newMax = System.Math.Min(absMax, newMax + (absMin - newMin));
                newMin = absMin;
            }
            // If the shrink overshoots and the ends cross, the original window is returned
            // unchanged.
            if (newMax < newMin || newMin > newMax)
            {
                newMax = max;
                newMin = min;
            }
        }
    }
}
