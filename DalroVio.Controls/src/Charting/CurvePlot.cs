using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using Caliburn.Micro;
using DalroVio.CurvesOperations;
using DalroVio.CurvesOperations.Enums;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.Extensions;
using DalroVio.Graphics;
using Rect = System.Windows.Rect;
using DalroVio.Graphics.Windows.Extensions;
using DalroVio.Controls.Extensions;
using Point = System.Windows.Point;

namespace DalroVio.Controls.Charting
{
    /// <summary>
    ///     Represents the curve plot
    /// </summary>
    public class CurvePlot : Plot2D
    {
        /// <summary>
        /// Process-wide coordinator shared by every CurvePlot, so that bursts of redraw requests
        /// from many plots are grouped into a single redraw pass about INVALIDATION_DELAY ms after
        /// the first request. Each plot subscribes to InvalidationAccepted when it asks for a
        /// redraw and unsubscribes in its own handler, so one delivery serves every plot that asked
        /// since the previous one.
        /// </summary>
        private class CurvePlotInvalidationManager
        {
            /// <summary>
            ///     Time to wait in milliseconds
            /// </summary>
            private const int INVALIDATION_DELAY = 10;
            /// <summary>
            ///     The lock used to safely retrieve the istance
            /// </summary>
            private static readonly object m_dcLocker = new();
            /// <summary>
            ///     The timer instance used to manage the invalidation of the visual
            /// </summary>
            private readonly Timer m_timer;
            /// <summary>
            ///     The singleton instance
            /// </summary>
            private static CurvePlotInvalidationManager? m_istance;
            /// <summary>
            ///     Indicates whether an invalidation is been delivered
            /// </summary>
            private volatile bool m_delivering;
            /// <summary>
            ///     Indicates whether a new invalidation has been requested
            ///     during the delivering of an invalidation
            /// </summary>
            private bool m_requestPending;
            /// <summary>
            ///     Indicates whether the timer is counting down to deliver an invalidation
            /// </summary>
            private volatile bool m_timerRunning;

            /// <summary>
            ///     Raised when the invalidation is been accepted
            /// </summary>
            public event EventHandler? InvalidationAccepted;
            /// <summary>
            ///     Gets the current istance for the <see cref="CurvePlotInvalidationManager" />
            /// </summary>
            public static CurvePlotInvalidationManager Istance
            {
                get
                {
                    // Double-checked locking: the unlocked test keeps later reads cheap, and the
                    // second test inside the lock stops two threads that both saw null from
                    // creating two managers with two timers.
                    if (m_istance == null)
                        lock (m_dcLocker)
                        {
                            if (m_istance == null)
                                m_istance = new CurvePlotInvalidationManager();
                        }
                    return m_istance;
                }
            }
            /// <summary>
            ///     Initializes a new instance of the <see cref="CurvePlotInvalidationManager" />
            /// </summary>
            private CurvePlotInvalidationManager()
            {
                // create timer
                m_timer = new Timer(onTimerEllapse);
                // The timer starts disarmed. It is only armed by RequestInvalidation and is always
                // disarmed again at the start of each delivery, so it never fires periodically.
                m_timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
            /// <summary>
            ///     Indicates when the timer has ellapsed
            /// </summary>
            private void onTimerEllapse(object? state)
            {
                // invoke method on UI thread
                Execute.OnUIThread(() =>
                {
                    // These are filled inside the lock and read outside it, so the handlers and
                    // the follow-up request never run while m_timerLocker is held.
                    bool requestsPending;
                    EventHandler? invalidationAccepted;

                    // safely
                    lock (m_timerLocker)
                    {
                        // stop the timer no matter what
                        m_timer.Change(Timeout.Infinite, Timeout.Infinite);

                        // safely get the callbacks of 
                        // the InvalidationAccepted event
                        invalidationAccepted = InvalidationAccepted;
                        // While this flag is set, new requests (including ones raised by the
                        // handlers themselves) are only recorded in m_requestPending. This stops
                        // the timer from being re-armed halfway through a delivery.
                        m_delivering = true;
                    }

                    // Handlers remove themselves from InvalidationAccepted while it is being
                    // raised. Invoking the copy taken under the lock means those removals do not
                    // change the list of handlers being called now.
                    try
                    {
                        // ensure there are callbacks
                        // and deliver the invalidation
                        if (invalidationAccepted != null)
                            invalidationAccepted(this, EventArgs.Empty);
                    }
                    finally
                    {
                        // This runs in finally so that a throwing handler cannot leave
                        // m_delivering or m_timerRunning stuck at true. If they stayed true, every
                        // later RequestInvalidation would be ignored and plots would stop
                        // redrawing.
                        lock (m_timerLocker)
                        {
                            m_delivering = false;
                            m_timerRunning = false;
                            // The pending flag is read and cleared in the same lock section that
                            // ends the delivery. A request arriving after this point therefore
                            // arms the timer directly instead of being lost.
                            requestsPending = m_requestPending;
                            m_requestPending = false;
                        }
                    }

                    // re-schedule a new invalidation
                    if (requestsPending)
                        RequestInvalidation();
                });
            }
            /// <summary>
            ///     Requests a visual invalidation
            /// </summary>
            public void RequestInvalidation()
            {
                // overlook all the invalidation requests
                if (m_timerRunning && !m_delivering)
                    return;

                // The state is checked again under the lock, because the flags may have changed
                // between the unlocked test and acquiring the lock.
                lock (m_timerLocker)
                {
                    // remember that a new request is been made to
                    // the invalidation manager
                    if (m_delivering)
                    {
                        // A request made during delivery, for example by a handler or by a plot
                        // that changed while redrawing, is replayed once the delivery ends.
                        // Several such requests collapse into one.
                        m_requestPending = true;
                        return;
                    }

                    // skip if the timer is already counting down
                    if (m_timerRunning)
                        return;

                    // start counting down
                    m_timerRunning = true;
                    // A one-shot countdown. For example, requests at 0, 3 and 8 ms all result in a
                    // single delivery at about 10 ms.
                    m_timer.Change(INVALIDATION_DELAY, Timeout.Infinite);
                }
            }

            /// <summary>
            ///     The lock used to safely play with the timer
            /// </summary>
            private readonly object m_timerLocker = new();
        }

        /// <summary>
        ///     The <see cref="DependencyProperty" /> for the <see cref="SmoothJoin" /> property
        /// </summary>
        public static readonly DependencyProperty SmoothJoinProperty =
            DependencyProperty.Register(
                nameof(SmoothJoin),
                typeof(bool),
                typeof(CurvePlot),
                new FrameworkPropertyMetadata(
                    true,
                    FrameworkPropertyMetadataOptions.AffectsMeasure |
                    FrameworkPropertyMetadataOptions.AffectsRender,
                                             onSmoothJoinChanged));
        /// <summary>
        ///     The <see cref="DependencyProperty" /> for the <see cref="CoherenceThreshold" /> property
        /// </summary>
        public static readonly DependencyProperty CoherenceThresholdProperty =
            DependencyProperty.Register(
                nameof(CoherenceThreshold),
                typeof(double),
                typeof(CurvePlot),
                new FrameworkPropertyMetadata(0.0,
                                              onCoherenceThresholdChanged));
        /// <summary>
        ///     The <see cref="DependencyProperty" /> for the <see cref="Smoothing" /> property
        /// </summary>
        public static readonly DependencyProperty SmoothingProperty =
            DependencyProperty.Register(
                nameof(Smoothing),
                typeof(SmoothingEnum),
                typeof(CurvePlot),
                new FrameworkPropertyMetadata(SmoothingEnum.None,
                                              onSmoothingChanged));
        /// <summary>
        ///     The <see cref="DependencyProperty" /> for the <see cref="Curve" /> property
        /// </summary>
        public static readonly DependencyProperty CurveProperty =
            DependencyProperty.Register(
                nameof(Curve),
                typeof(ICustomCurve),
                typeof(CurvePlot),
                new FrameworkPropertyMetadata(
                    null,
                    onCurveChanged));
        /// <summary>
        ///     The <see cref="DependencyProperty" /> for the <see cref="LinkedCurve" /> property
        /// </summary>
        public static readonly DependencyProperty LinkedCurveProperty =
            DependencyProperty.Register(
                nameof(LinkedCurve),
                typeof(IBaseCurve),
                typeof(CurvePlot),
                new FrameworkPropertyMetadata(
                    null,
                    onLinkedCurveChanged));

        /// <summary>
        ///     Defining geometry of the plot
        /// </summary>
        private readonly StreamGeometry m_geometry;

        /// <summary>
        ///     Coherence threshold can be used
        /// </summary>
        private bool m_canCoherence;
        /// <summary>
        ///     Array containing the coherence points
        /// </summary>
        private DalroVio.Graphics.Point[]? m_coherenceArray;
        /// <summary>
        ///     Reference to the curve points changed event
        /// </summary>
        private WeakEventHandlerToken? m_curvePointsToken;
        /// <summary>
        ///     Reference to the curve property changed event
        /// </summary>
        private WeakEventHandlerToken? m_curveToken;
        /// <summary>
        ///     Determines whether the defining geometry is valid
        /// </summary>
        private bool m_isGeometryValid;
        /// <summary>
        ///     Reference to the curve points changed event
        /// </summary>
        private WeakEventHandlerToken? m_linkedCurvePointsToken;

        /// <summary>
        ///     Gets the defined geometry
        /// </summary>
        protected override Geometry? DefiningGeometry => GetDefiningGeometry();
        /// <summary>
        ///     Gets or sets the coordinates of the visual frame of this <see cref="Plot2D" />
        /// </summary>
        public override Rect Bounds
        {
            // Reading Bounds forces the geometry to be rebuilt first, because the stored bounds
            // are only written by createDefiningGeometry.
            get => getBounds();
            protected set => base.Bounds = value;
        }
        /// <summary>
        ///     Determines whether the join point must be
        ///     filleted with a smooth curve
        /// </summary>
        public bool SmoothJoin
        {
            get => (bool)GetValue(SmoothJoinProperty);
            set => SetValue(SmoothJoinProperty, value);
        }
        /// <summary>
        ///     Gets or sets the threshold under which a coherence point
        ///     must be interpreted as invalid
        /// </summary>
        public double CoherenceThreshold
        {
            get => (double)GetValue(CoherenceThresholdProperty);
            set => SetValue(CoherenceThresholdProperty, value);
        }
        /// <summary>
        ///     Determines the kind of smothing to apply to the
        ///     curve to display
        /// </summary>
        public SmoothingEnum Smoothing
        {
            get => (SmoothingEnum)GetValue(SmoothingProperty);
            set => SetValue(SmoothingProperty, value);
        }
        /// <summary>
        ///     Curve represented by the plot
        /// </summary>
        public ICustomCurve? Curve
        {
            get => (ICustomCurve)GetValue(CurveProperty);
            set => SetValue(CurveProperty, value);
        }
        /// <summary>
        ///     LinkedCurve represented by the plot
        ///     as counterpart of Curve
        /// </summary>
        public IBaseCurve? LinkedCurve
        {
            get => (IBaseCurve)GetValue(LinkedCurveProperty);
            set => SetValue(LinkedCurveProperty, value);
        }

        /// <summary>
        ///     Creates the static <see cref="CurvePlot" /> class
        /// </summary>
        static CurvePlot()
        {
#pragma warning disable IDE0019 // Use pattern matching
            // The stroke defaults to black and the fill defaults to none, so a plain CurvePlot
            // draws an open line rather than a filled shape.
            StrokeProperty.OverrideMetadata(
                typeof(CurvePlot),
                new FrameworkPropertyMetadata(Brushes.Black));

            FillProperty.OverrideMetadata(
                typeof(CurvePlot),
                new FrameworkPropertyMetadata(null));
#pragma warning restore IDE0019 // Use pattern matching
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CurvePlot" />
        /// </summary>
        public CurvePlot()
        {
            // create new instances
            m_geometry = new StreamGeometry();
        }
        /// <summary>
        ///     Called when a property of the curve has
        ///     changed
        /// </summary>
        private void onCurvePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // always invoke in the 
            // UI thread
            Execute.OnUIThread(() =>
            {
                // ensure the message is coming from the same
                // curve that we are listening to
                if (sender != Curve)
                    return;

                // EqInteract changes which points are combined with LinkedCurve, so the cached
                // data must be dropped. Invert and the LF/HF display range are applied after the
                // cache is read, so only the geometry needs to be rebuilt.
                switch (e.PropertyName)
                {
                    // trigger a recalculation of the curve because this must be either
                    // recalculated or cached
                    case "EqInteract":
                        invalidateGeometry(true);
                        return;
                    case "Invert":
                    case "LFDisplay":
                    case "HFDisplay":
                        invalidateGeometry(false);
                        return;
                }
            });
        }
        /// <summary>
        ///     Called when the points of the curve
        ///     have changed
        /// </summary>
        private void onCurvePointsChanged(object? sender)
        {
            // ensure call from the UI thread
            Execute.OnUIThread(() =>
            {
                // ensure the message coming from the same
                // curve that we are listening to
                if (sender != Curve)
                    return;

                // reset coherence
                m_coherenceArray = null;

                // we must recalculate the entire geometry and cache
                invalidateGeometry(true);
            });
        }
        /// <summary>
        ///     Called when the control has been unloaded
        /// </summary>
        protected override void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // delegate
            base.Control_Unloaded(sender, e);

            // release token for the Curve
            releaseCurveToken();
            // release token for the LinkedCurve
            releaseLinkedCurveToken();

            // stop listening to the invalidation manager
            CurvePlotInvalidationManager.Istance.InvalidationAccepted -=
                onInvalidationAccepted;
        }
        /// <summary>
        ///     Called when the control has been loaded
        /// </summary>
        protected override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            // delegate
            base.Control_Loaded(sender, e);

            // listen to the Curve
            listenToCurve(Curve);
            // listen to the LinkedCurve
            listenToLinkedCurve(LinkedCurve);

            // recalculate curve
            invalidateGeometry(true);
        }
        /// <summary>
        ///     Called when the points of the linked curve
        ///     have changed 
        /// </summary>
        private void onLinkedCurvePointsChanged(object? sender)
        {
            // ensure call from the UI thread
            Execute.OnUIThread(() =>
            {
                // ensure the message coming from the same
                // curve that we are listening to
                if (sender != LinkedCurve)
                    return;

                // invalidate geometry
                // NOTE: we must do this only if the Curve
                // owning this plot is EQ interactive
                if (Curve != null && Curve.EqInteract)
                    invalidateGeometry(true);
            });
        }
        /// <summary>
        ///     Called when the invalidation manager has 
        ///     accepted the invalidation request
        /// </summary>
        private void onInvalidationAccepted(object? sender, EventArgs e)
        {
            // stop listening
            CurvePlotInvalidationManager.Istance.InvalidationAccepted -= onInvalidationAccepted;

            // update curves
            m_isGeometryValid = false;
            // Only the flag is cleared here. The rebuild happens lazily when the measure pass,
            // Bounds or DefiningGeometry next asks for the geometry.
            InvalidateMeasure();
        }
        /// <summary>
        ///     Determines whether the coherence can be applied
        /// </summary>
        private bool canCoherence() => CoherenceThreshold > 0.0;
        /// <summary>
        ///     Checks whether the specified point is a coherence
        ///     valid value
        /// </summary>
        private bool checkPointCoherence(Point point, ref int coherenceStartIndex)
        {
            // m_canCoherence is computed once per rebuild in createDefiningGeometry. With a
            // threshold of 0 (the default), every point passes.
            if (!m_canCoherence)
                return true;

            // Coherence filtering applies only to magnitude plots. Phase points are always
            // accepted here and are checked for wrap jumps in isPointValid instead.
            switch (CurrentCurveType)
            {
                case CurveType.Magnitude:
                    // coherenceStartIndex is carried forward between calls as a search hint into
                    // the coherence array. This relies on the points being visited in increasing X
                    // order, so each lookup can resume where the previous one stopped.
                    var value = CurvesMath.GetPointOnCurve(
                        point.X,
                        getCoherenceArray(),
                        ref coherenceStartIndex,
                        coherenceStartIndex);

                    // A point whose interpolated coherence is below the threshold is rejected. For
                    // example, with a threshold of 0.5, a coherence of 0.42 at that X starts a new
                    // figure instead of drawing a line to the point.
                    return value.Y >= CoherenceThreshold;
                case CurveType.Missed:
                    break;
                case CurveType.Phase:
                    break;
                default:
                    break;
            }
            return true;
        }
        /// <summary>
        ///     Creates the defining geometry
        /// </summary>
        private void createDefiningGeometry()
        {
            // need a curve
            if (Curve == null || CurrentCurveType == CurveType.Missed)
                return;
            // generate points to display
            var points = generatePoints();

            // get scale providers
            var h = HorizontalScaleProvider;
            // These scale providers map curve values to screen coordinates. The same pair is used
            // later to map the geometry bounds back to curve values, so the bounds are in the same
            // units as the points.
            var v = VerticalScaleProvider;

            // calculate whether the points are coherent
            m_canCoherence = canCoherence();

            // open the streamer
            m_geometry.Clear();

            // we need at least 1 point
            if (points != null && points.Count != 0)
            {
                // Fill and Stroke are read once per rebuild, so a change made during the build
                // does not apply until the next invalidation.
                var isFilled = Fill != null;
                var isStroked = Stroke != null;
                var smoothJoin = SmoothJoin;

                using (var ctx = m_geometry.Open())
                {
                    // In the filled branch NaN points are not skipped. A point that fails the
                    // validity check closes the current area and starts a new closed, filled
                    // figure at that point.
                    if (isFilled)
                    {
                        // create new filled figure
                        ctx.BeginFigure(ScaleHelper.Transform(points[0], h, v), true, true);

                        var index0 = 0;
                        for (var index = 1; index < points.Count; index++)
                        {
                            // draw the line or start a new figure on invalid points
                            if (isPointValid(index, points, ref index0))
                                ctx.LineTo(ScaleHelper.Transform(points[index], h, v), isStroked, smoothJoin);
                            else
                                ctx.BeginFigure(ScaleHelper.Transform(points[index], h, v), true, true);
                        }
                    }
                    else
                    {
                        // find the first defined point
                        var firstIndex = -1;
                        // The open line must start at a defined point. If every Y is NaN, the
                        // geometry stays empty.
                        for (var index = 0; index < points.Count; index++)
                        {
                            if (!double.IsNaN(points[index].Y))
                            {
                                firstIndex = index;
                                break;
                            }
                        }

                        // If every point is NaN, firstIndex stays at -1 and no figure is begun, so
                        // the geometry remains empty.
                        if (firstIndex > -1)
                        {
                            // create new figure
                            ctx.BeginFigure(ScaleHelper.Transform(points[firstIndex], h, v), false, false);

                            // After a NaN gap the next defined point starts a new figure, so no
                            // line segment crosses the gap. For example, Y values 1, NaN, 3 draw
                            // two separate one-point figures.
                            var previousDefined = true;
                            var index0 = 0;
                            for (var index = firstIndex + 1; index < points.Count; index++)
                            {
                                // undefined points break the line
                                if (double.IsNaN(points[index].Y))
                                {
                                    previousDefined = false;
                                    continue;
                                }

                                // draw the line or start a new figure
                                if (previousDefined && isPointValid(index, points, ref index0))
                                    ctx.LineTo(ScaleHelper.Transform(points[index], h, v), isStroked, smoothJoin);
                                else
                                    ctx.BeginFigure(ScaleHelper.Transform(points[index], h, v), false, false);

                                previousDefined = true;
                            }
                        }
                    }
                }
            }

            // The bounds are measured on the untransformed geometry, because the plot's Transform
            // must not leak into the curve-space Bounds. The transform is restored immediately
            // after measuring.
            if (!m_geometry.Transform.Equals(Transform.Identity))
            {
                var tempT = m_geometry.Transform;
                m_geometry.Transform = Transform.Identity;
                var bounds = m_geometry.Bounds;
                m_geometry.Transform = tempT;

                Bounds = bounds.IsEmpty ? Rect.Empty : ScaleHelper.AntiTransform(new Rect(bounds.Left, bounds.Top,
                                                        bounds.Width, bounds.Height),
                                               h, v);
            }
            else
            {
                var bounds = m_geometry.Bounds;
                Bounds = bounds.IsEmpty ? Rect.Empty : ScaleHelper.AntiTransform(new Rect(bounds.Left, bounds.Top,
                                       bounds.Width, bounds.Height),
                                       h, v);
            }

            // This flag is set even when Curve is null or the curve type is Missed; in those cases
            // the method returns early, before this line, so the old geometry stays in place.
            m_isGeometryValid = true;
        }
        /// <summary>
        ///     Generates the points collection
        /// </summary>
        private IList<Point>? generatePoints()
        {
            IList<DalroVio.Graphics.Point> generatedPoints;
            IList<DalroVio.Graphics.Point>? magnitudesPointsForSpectrum = null;
            IEnumerable<DalroVio.Graphics.Point> trimmedPoint;

            // Coherence plots show the raw coherence, trimmed to the display range. They skip EQ
            // combination, smoothing and inversion.
            switch (CurrentCurveType)
            {
                case CurveType.Coherence:
                    return getCoherenceArray()
                         .Trim(Curve!.LFDisplay, Curve.HFDisplay)
                         .ToWpfPoint()
                         .ToList();
                case CurveType.Magnitude:
                    break;
                case CurveType.Missed:
                    break;
                case CurveType.Phase:
                    break;
                default:
                    break;
            }

            // ensure the caching in the Curve is regarding the current situation
            // that is EQInteract
            if (Curve!.EqInteract && LinkedCurve != null)
            {
                // When EQ interaction is on, the plotted curve is LinkedCurve multiplied by Curve.
                // The product is cached under CachedCurveType.None. Magnitude and phase are
                // computed and stored together, so the cache is only reused when both are valid.
                var cachedCurve = CurvesCacheManger.Istance.GetCachedCurve(Curve);

                IList<DalroVio.Graphics.Point> updatedMagnitude;
                IList<DalroVio.Graphics.Point> updatedPhase;

                if (cachedCurve.Magnitude.IsValid && cachedCurve.Phase.IsValid)
                {
                    magnitudesPointsForSpectrum = cachedCurve.Magnitude.Points;

                    updatedMagnitude = cachedCurve.Magnitude.Points;
                    updatedPhase = cachedCurve.Phase.Points;
                }
                else
                {
                    var curve = LinkedCurve.Multiply(Curve, false);
                    // The combined magnitude is kept because phase smoothing further down needs
                    // the magnitude that matches the phase being smoothed.
                    magnitudesPointsForSpectrum = curve.Magnitude.Points.ToList();

                    updatedMagnitude = magnitudesPointsForSpectrum;
                    updatedPhase = curve.Phase.Points.ToList();

                    // update cache
                    CurvesCacheManger.Istance.UpdateCache(
                        Curve,
                        CurvesCacheManger.CachedCurveType.None,
                        updatedMagnitude,
                        updatedPhase,
                        null);
                }

                // From here on, generatedPoints holds a single series, either phase or magnitude,
                // chosen by the current curve type.
                generatedPoints = CurrentCurveType == CurveType.Phase ? updatedPhase : updatedMagnitude;
            }
            else
            {
                generatedPoints = CurrentCurveType == CurveType.Phase ?
                                        Curve.Phase.Points.AsList() :
                                        Curve.Magnitude.Points.AsList();

                // When a phase plot has no combined magnitude, magnitudesPointsForSpectrum stays
                // null. The magnitude is then fetched only if phase smoothing actually needs it.
                if (CurrentCurveType != CurveType.Phase)
                    magnitudesPointsForSpectrum = generatedPoints;
            }

            // ensure smoothing is requested 
            if (Smoothing != SmoothingEnum.None)
            {
                // Spectrum curves use band smoothing on any curve type, and the result is stored
                // in the magnitude slot of the smoothing cache.
                if (Curve.IsSpectrum)
                {
                    // calculate the bandspectrum
                    var cached = CurvesCacheManger.Istance.GetCachedCurve(Curve, CurvesCacheManger.CachedCurveType.Smoothing);
                    if (cached.Magnitude.IsValid)
                        generatedPoints = cached.Magnitude.Points;
                    else
                    {
                        generatedPoints = CurvesMath.BandSpectrum(
                            generatedPoints,
                            Smoothing);

                        CurvesCacheManger.Istance.UpdateCache(
                            Curve,
                            CurvesCacheManger.CachedCurveType.Smoothing,
                            generatedPoints,
                            null,
                            null);
                    }
                }
                // ensure we have a cahced version of the smoothing
                else
                {
                    // The smoothing cache holds magnitude and phase in separate slots, so each
                    // curve type checks only its own slot. Changing the Smoothing property clears
                    // this cache.
                    switch (CurrentCurveType)
                {
                    case CurveType.Magnitude:
                        {
                            var cached = CurvesCacheManger.Istance.GetCachedCurve(Curve, CurvesCacheManger.CachedCurveType.Smoothing);
                            if (cached.Magnitude.IsValid)
                                generatedPoints = cached.Magnitude.Points;
                            else
                            {
                                // create new smoothing
                                generatedPoints = CurvesMath.SmoothMagnitude(
                                    generatedPoints,
                                    getCoherenceArray(),
                                    Smoothing,
                                    512.0);

                        // update cache
                                CurvesCacheManger.Istance.UpdateCache(
                                    Curve,
                                    CurvesCacheManger.CachedCurveType.Smoothing,
                                    generatedPoints,
                                    null,
                                    null);
                            }
                    }
                    break;
                case CurveType.Phase:
                        {
                            var cached = CurvesCacheManger.Istance.GetCachedCurve(Curve, CurvesCacheManger.CachedCurveType.Smoothing);
                            if (cached.Phase.IsValid)
                                generatedPoints = cached.Phase.Points;
                            else
                            {
                                // Phase smoothing is weighted by magnitude, so a magnitude series
                                // is always supplied. The combined one is preferred so that it
                                // matches the phase.
                                if (magnitudesPointsForSpectrum == null)
                                    magnitudesPointsForSpectrum = Curve.Magnitude.Points.AsList();

                                generatedPoints = CurvesMath.SmoothPhase(
                                       magnitudesPointsForSpectrum,
                                       generatedPoints,
                                       getCoherenceArray(),
                                       Smoothing,
                                       512.0);

                        // update cache
                                CurvesCacheManger.Istance.UpdateCache(
                                    Curve,
                                    CurvesCacheManger.CachedCurveType.Smoothing,
                                    null,
                                    generatedPoints,
                                    null);
                            }
                    }
                    break;
                }
            }
            }

            // if curve is spectrum then apply a soft smoothing to
            // attenuate the peaks.
            if (Curve.IsSpectrum && Smoothing == SmoothingEnum.None)
            {
                // With no smoothing selected, spectrum curves still get a fixed 99% smoothing with
                // a default coherence to soften peaks. This result is recomputed on every rebuild
                // and is not cached.
                generatedPoints = CurvesMath.SmoothMagnitude(
                    generatedPoints,
                    CurvesMath.DefaultCoherence(generatedPoints),
                    SmoothingEnum.Percentage99,
                    2000.0); // Coherence value choice to avoid unefficient attenuation.
            }

            // Trimming and inversion run last, on the cached or smoothed data. This is why Invert
            // and the LF/HF range only need a rebuild and not a cache reset.
            trimmedPoint = generatedPoints.Trim(Curve.LFDisplay, Curve.HFDisplay);
            if (Curve.Invert)
                trimmedPoint = CurvesMath.InvertPoints(trimmedPoint);

            return trimmedPoint.ToWpfPoint().ToList();
        }
        /// <summary>
        ///     Ensures the defining geometry is valid
        /// </summary>
        private void ensureDefiningGeometry()
        {
            // Every reader of the geometry or its bounds goes through this call, so at most one
            // rebuild happens per invalidation.
            if (!m_isGeometryValid)
                createDefiningGeometry();
        }
        /// <summary>
        ///     Gets the bounds of this control
        /// </summary>
        private Rect getBounds()
        {
            // ensure geometry is valid
            ensureDefiningGeometry();

            // return the value
            return (Rect)GetValue(BoundsProperty);
        }
        /// <summary>
        ///     Gets the coherence array
        /// </summary>
        private DalroVio.Graphics.Point[] getCoherenceArray()
        {
            // The coherence points are copied into an array on first use and reused until the
            // points or the Curve change. Both of those events reset m_coherenceArray to null.
            return m_coherenceArray ?? (m_coherenceArray = Curve!.Coherence.Points.ToArray());
        }
        /// <summary>
        ///     Invalidates the current defining geometry
        /// </summary>
        /// <param name="needInvalidation">
        ///     Determines whether the current cache must be
        ///     invalidated
        /// </param>
        /// <param name="invalidateCacheType">Determines which cache must be invalidated</param>
        private void invalidateGeometry(
            bool needInvalidation, 
            CurvesCacheManger.CachedCurveType invalidateCacheType = CurvesCacheManger.CachedCurveType.None)
        {
            // invalidate the current cache for the current curve
            if(needInvalidation && Curve != null)
                CurvesCacheManger.Istance.InvalidateCache(Curve, invalidateCacheType);

            // request a new invalidation
            CurvePlotInvalidationManager.Istance.InvalidationAccepted -= onInvalidationAccepted;
            // Removing the handler before adding it keeps exactly one subscription per plot,
            // however many requests this plot makes before the next delivery.
            CurvePlotInvalidationManager.Istance.InvalidationAccepted += onInvalidationAccepted;
            CurvePlotInvalidationManager.Istance.RequestInvalidation();
        }
        /// <summary>
        ///     Part of the standard .NET weak event listener pattern used to 
        ///     forward the propety changed from a source instance to a weakly-referenced listener
        /// </summary>
        private static void forwardCurvePropertyChanged(CurvePlot target, object? sender, PropertyChangedEventArgs args)
        {
            // This static forwarder takes the plot as an argument, so the weak registration can
            // call the plot without the curve holding a strong reference to it.
            target.onCurvePropertyChanged(sender, args);
        }
        /// <summary>
        ///     Part of the standard .NET weak event listener pattern used to 
        ///     forward an event raised by the source to a weakly-referenced listener
        /// </summary>
        private static void forwardCurvePointsChanged(CurvePlot target, object? sender, EventArgs args)
        {
            target.onCurvePointsChanged(sender);
        }
        /// <summary>
        ///     Part of the standard .NET weak event listener pattern used to
        ///     forward an event raised by the source to a weakly-referenced listener
        /// </summary>
        private static void forwardLinkedCurvePointsChanged(CurvePlot target, object? sender, EventArgs args)
        {
            target.onLinkedCurvePointsChanged(sender);
        }
        /// <summary>
        ///     Registers to the <see cref="IBaseCurve.PointsChanged" /> event
        /// </summary>
        private static void startListeningToPointsChanged(IBaseCurve source, EventHandler handler)
        {
            source.PointsChanged += handler;
        }
        /// <summary>
        ///     Deregisters from the <see cref="IBaseCurve.PointsChanged" /> event
        /// </summary>
        private static void stopListeningToPointsChanged(IBaseCurve source, EventHandler handler)
        {
            source.PointsChanged -= handler;
        }
        /// <summary>
        ///     Listens to the given curve
        /// </summary>
        private void listenToCurve(ICustomCurve? curve)
        {
            // release the current token
            releaseCurveToken();

            // ignore without a curve
            if (curve == null)
                return;

            // listen
            m_curveToken = WeakPropertyChangedEventHandler.Register(
                curve,
                this,
                forwardCurvePropertyChanged,
                true);

            // PropertyChanged and PointsChanged are registered as two separate weak subscriptions,
            // and releaseCurveToken releases both of them.
            m_curvePointsToken = WeakEventHandler.Register(
                curve,
                this,
                startListeningToPointsChanged,
                stopListeningToPointsChanged,
                forwardCurvePointsChanged,
                true);
        }
        /// <summary>
        ///     Listens to the given linked curve
        /// </summary>
        private void listenToLinkedCurve(IBaseCurve? linkedCurve)
        {
            // release the current token
            releaseLinkedCurveToken();

            // ignore without a curve
            if (linkedCurve == null)
                return;

            // listen for the points changed event
            m_linkedCurvePointsToken = WeakEventHandler.Register(
                linkedCurve,
                this,
                startListeningToPointsChanged,
                stopListeningToPointsChanged,
                forwardLinkedCurvePointsChanged,
                true);
        }
        /// <summary>
        ///     Releases the token of the curve
        /// </summary>
        private void releaseCurveToken()
        {
            // release the token
            m_curveToken?.Deregister();
            // The token is cleared after deregistering, so a second release, such as unloading
            // after the curve has changed, does nothing.
            m_curveToken = null;

            m_curvePointsToken?.Deregister();
            m_curvePointsToken = null;
        }
        /// <summary>
        ///     Releases the token of the linked curve
        /// </summary>
        private void releaseLinkedCurveToken()
        {
            // release the token
            m_linkedCurvePointsToken?.Deregister();
            m_linkedCurvePointsToken = null;
        }
        /// <summary>
        ///     Checks if the specified point at the given index is a valid point
        /// </summary>
        /// <param name="index">Index where the point is situated in postion X</param>
        /// <param name="points">Array of the points </param>
        /// <param name="coherenceStartIndex">Index from which the coherence curve is searched</param>
        private bool isPointValid(int index, IList<Point> points, ref int coherenceStartIndex)
        {
            // A coherence failure rejects the point before the phase check runs. The coherence
            // search index still advances for every point tested.
            var valid = checkPointCoherence(points[index],ref coherenceStartIndex);
            if (!valid)
                return false;

            // Adjacent phase points more than 180° apart are treated as a wrap and start a new
            // figure. For example, going from 170° to -170° is a jump of 340°, so no line is drawn
            // across the plot.
            if (CurrentCurveType == CurveType.Phase && index-1 >= 0)
            {
                // check if the points distance is less than 180° because is the maximum magnitude delta in phase plot
                // NOTE: this has to be done because is not verified if they span in 360°.
                valid &= Math.Abs(points[index].Y - points[index-1].Y) <= 180.0;
            }

            return valid;
        }

        /// <summary>
        ///     Called when the <see cref="CoherenceThreshold" /> property
        ///     has changed
        /// </summary>
        private static void onCoherenceThresholdChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // A negative threshold leaves the geometry as it is. A threshold of 0 turns coherence
            // filtering off (see canCoherence).
            var self = (CurvePlot)obj;
            if (self.CoherenceThreshold < 0.0)
            {
                // ignore values out of range
                return;
            }

            self.invalidateGeometry(false);
        }
        /// <summary>
        ///     Called when the <see cref="Curve" /> property has
        ///     changed
        /// </summary>
        private static void onCurveChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((CurvePlot)obj).onCurveChanged(e.NewValue as ICustomCurve);
        }
        /// <summary>
        ///     Called when the <see cref="Curve" /> property has
        ///     changed
        /// </summary>
        private void onCurveChanged(ICustomCurve? newValue)
        {
            // listen for curve changes
            listenToCurve(newValue);

            // invalidate the current defining geometry because the curve has changed
            m_coherenceArray = null;
            // The coherence array belongs to the previous curve, so it must be dropped before the
            // rebuild reads it.
            invalidateGeometry(true);
        }
        /// <summary>
        ///     Called when the <see cref="LinkedCurve" /> property has
        ///     changed
        /// </summary>
        private static void onLinkedCurveChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((CurvePlot)obj).onLinkedCurveChanged(e.NewValue as IBaseCurve);
        }
        /// <summary>
        ///     Called when the <see cref="LinkedCurve" /> property has
        ///     changed
        /// </summary>
        private void onLinkedCurveChanged(IBaseCurve? newCurve)
        {
            // listen for linked curve changes
            listenToLinkedCurve(newCurve);

            // the combined curve depends on the linked curve when EQ interactive
            if (Curve != null && Curve.EqInteract)
                invalidateGeometry(true);
        }
        /// <summary>
        ///     Called when the <see cref="Smoothing" /> property has
        ///     changed
        /// </summary>
        private static void onSmoothingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((CurvePlot)obj).onSmoothingChanged((SmoothingEnum)e.OldValue, (SmoothingEnum)e.NewValue);
        }
        /// <summary>
        ///     Called when the <see cref="Smoothing" /> property has
        ///     changed
        /// </summary>
        private void onSmoothingChanged(SmoothingEnum oldValue, SmoothingEnum newValue)
        {
            // invalidate current defining geometry
            invalidateGeometry(true, CurvesCacheManger.CachedCurveType.Smoothing);
        }
        /// <summary>
        ///     Called when the <see cref="SmoothJoin" /> property
        ///     has changed
        /// </summary>
        private static void onSmoothJoinChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // invalidate the current defining geometry no matter
            // what
            ((CurvePlot)obj).invalidateGeometry(false);
        }

        /// <summary>
        ///     Measures child elements and determines a size for a FrameworkElement derived class
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            // NOTE: we override how we do measure because the default implementation
            // call in background the DefiningGeometry to calculate the bounds, except
            // we don't want anymore because the geometry has been already processed at this
            // point

            // need to get bounds
            ensureDefiningGeometry();

            // no changes
            return base.MeasureOverride(constraint);
        }
        /// <summary>
        ///     Called when the <see cref="Plot2D.CurrentCurveType" /> property
        ///     has changed
        /// </summary>
        protected override void onCurrentCurveTypeChanged(CurveType oldType, CurveType newType)
        {
            // The cache is cleared along with the geometry, so cached smoothing or combined data
            // is not reused after a change of curve type.
            base.onCurrentCurveTypeChanged(oldType, newType);

            // invalidate current defining geometry because it depends on the curve
            // type
            invalidateGeometry(true);
        }
        /// <summary>
        ///     Called when the <see cref="Plot2D.HorizontalScaleProvider" />
        ///     is changed but the <see cref="Plot2D.Scale" /> property then
        ///     must not be changed
        /// </summary>
        protected override void OnHorizontalScaleProviderChanged(ScaleProvider? oldProvider, ScaleProvider? newProvider)
        {
            // invalidate the current defining geometry no matter
            // what
            invalidateGeometry(false);
        }
        /// <summary>
        ///     Called when the <see cref="Geometry.Transform" /> property has changed
        /// </summary>
        protected override void onTransformChanged(Transform value)
        {
            // The new transform is stored on the geometry first, so the rebuild measures the
            // bounds with this transform removed and then puts it back.
            m_geometry.Transform = value;
            // invalidate the current defining geometry no matter
            // what
            invalidateGeometry(false);
        }
        /// <summary>
        ///     Called when the <see cref="Plot2D.VerticalScaleProvider" />
        ///     is changed but the <see cref="Plot2D.Scale" /> property then
        ///     must not be changed
        /// </summary>
        protected override void onVerticalScaleProviderChanged(ScaleProvider? oldProvider, ScaleProvider? newProvider)
        {
            // invalidate the current defining geometry no matter
            // what
            invalidateGeometry(false);
        }
        /// <summary>
        ///     Gets the <see cref="Geometry" /> of this element
        /// </summary>
        public Geometry GetDefiningGeometry()
        {
            // we will always return the stored geometry because it will
            // be always updated at each invalidation
            ensureDefiningGeometry();
            // The same StreamGeometry instance is always returned, so callers holding a reference
            // see each rebuild in place.
            return m_geometry;
        }

    }
}
