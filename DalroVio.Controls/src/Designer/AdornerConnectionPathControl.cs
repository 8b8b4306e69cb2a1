using DalroVio.Entities;
using DalroVio.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DalroVio.Controls.Designer
{
    /// <summary>
    /// Represents a control that connects 2 nodes in a flow chart designer.
    /// </summary>
    public class AdornerConnectionPathControl : Control
    {
        #region Fields

        /// <summary>
        /// Identifies the BreakPointHeightAndWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty BreakPointHeightAndWidthProperty = DependencyProperty.Register("BreakPointHeightAndWidth", typeof(Double), typeof(AdornerConnectionPathControl), new PropertyMetadata(10.0));

        /// <summary>
        /// Identifies the ConnectionStart dependency property.
        /// </summary>
        public static readonly DependencyProperty ConnectionStartProperty = DependencyProperty.Register("ConnectionStart", typeof(Control), typeof(AdornerConnectionPathControl), new FrameworkPropertyMetadata());

        /// <summary>
        /// Identifies the ConnectionEnd dependency property.
        /// </summary>
        public static readonly DependencyProperty ConnectionEndProperty = DependencyProperty.Register("ConnectionEnd", typeof(Control), typeof(AdornerConnectionPathControl), new FrameworkPropertyMetadata());

        /// <summary>
        /// Identifies the Points dependency property.
        /// </summary>
        public static readonly DependencyProperty PointsProperty = DependencyProperty.Register("Points", typeof(IReadOnlyList<Point>), typeof(AdornerConnectionPathControl), new FrameworkPropertyMetadata(null, OnPointsChanged));

        /// <summary>
        /// Key of the read-only StartPoint dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey StartPointPropertyKey = DependencyProperty.RegisterReadOnly("StartPoint", typeof(Point), typeof(AdornerConnectionPathControl), new FrameworkPropertyMetadata(OnStartPointChanged));

        /// <summary>
        /// Identifies the StartPoint dependency property.
        /// </summary>
        public static readonly DependencyProperty StartPointProperty = StartPointPropertyKey.DependencyProperty;

        /// <summary>
        /// Key of the read-only EndPoint dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey EndPointPropertyKey = DependencyProperty.RegisterReadOnly("EndPoint", typeof(Point), typeof(AdornerConnectionPathControl), new FrameworkPropertyMetadata(OnEndPointChanged));

        /// <summary>
        /// Identifies the EndPoint dependency property.
        /// </summary>
        public static readonly DependencyProperty EndPointProperty = EndPointPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the SourcePoint dependency property.
        /// </summary>
        public static readonly DependencyProperty SourcePointProperty = DependencyProperty.Register("SourcePoint", typeof(Point), typeof(AdornerConnectionPathControl), new FrameworkPropertyMetadata(new Point(0, 0), OnSourcePointChanged));

        /// <summary>
        /// Identifies the TargetPoint dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetPointProperty = DependencyProperty.Register("TargetPoint", typeof(Point), typeof(AdornerConnectionPathControl), new FrameworkPropertyMetadata(new Point(0, 0), OnTargetPointChanged));

        /// <summary>
        /// Identifies the SourceAnchorDesignerBoxItemBounds dependency property.
        /// </summary>
        public static readonly DependencyProperty SourceAnchorDesignerBoxItemBoundsProperty = DependencyProperty.Register("SourceAnchorDesignerBoxItemBounds", typeof(Rect), typeof(AdornerConnectionPathControl), new FrameworkPropertyMetadata(Rect.Empty, OnSourceAnchorDesignerBoxItemBoundsChanged));

        /// <summary>
        /// Identifies the TargetAnchorDesignerBoxItemBounds dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetAnchorDesignerBoxItemBoundsProperty = DependencyProperty.Register("TargetAnchorDesignerBoxItemBounds", typeof(Rect), typeof(AdornerConnectionPathControl), new FrameworkPropertyMetadata(Rect.Empty, OnTargetAnchorDesignerBoxItemBoundsChanged));

        /// <summary>
        /// Identifies the PathThickness dependency property.
        /// </summary>
        public static readonly DependencyProperty PathThicknessProperty = DependencyProperty.Register("PathThickness", typeof(Double), typeof(AdornerConnectionPathControl), new FrameworkPropertyMetadata(2.0, OnPathThicknessChanged));

        /// <summary>
        /// Identifies the ConnectionStartHeightAndWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty ConnectionStartHeightAndWidthProperty = DependencyProperty.Register("ConnectionStartHeightAndWidth", typeof(Double), typeof(AdornerConnectionPathControl), new FrameworkPropertyMetadata(10.0));

        /// <summary>
        /// Identifies the ConnectionEndHeightAndWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty ConnectionEndHeightAndWidthProperty = DependencyProperty.Register("ConnectionEndHeightAndWidth", typeof(Double), typeof(AdornerConnectionPathControl), new FrameworkPropertyMetadata(10.0, OnConnectionEndHeightAndWidthChanged));

        /// <summary>
        /// Identifies the ConnectionEndAngle dependency property.
        /// </summary>
        public static readonly DependencyProperty ConnectionEndAngleProperty = DependencyProperty.Register("ConnectionEndAngle", typeof(Double), typeof(AdornerConnectionPathControl), new FrameworkPropertyMetadata(0.0, OnConnectionEndAngleChanged));

        /// <summary>
        /// Identifies the ConnectionStartAngle dependency property.
        /// </summary>
        public static readonly DependencyProperty ConnectionStartAngleProperty = DependencyProperty.Register("ConnectionStartAngle", typeof(Double), typeof(AdornerConnectionPathControl), new FrameworkPropertyMetadata(0.0, OnConnectionStartAngleChanged));

        /// <summary>
        /// Identifies the PathColor dependency property.
        /// </summary>
        public static readonly DependencyProperty PathColorProperty = DependencyProperty.Register("PathColor", typeof(Color), typeof(AdornerConnectionPathControl), new FrameworkPropertyMetadata((Color)ColorConverter.ConvertFromString("#FF000000"), OnPathColorChanged));

        /// <summary>
        /// Identifies the ConnectionEndColor dependency property.
        /// </summary>
        public static readonly DependencyProperty ConnectionEndColorProperty = DependencyProperty.Register("ConnectionEndColor", typeof(Color), typeof(AdornerConnectionPathControl), new FrameworkPropertyMetadata((Color)ColorConverter.ConvertFromString("#FF020000")));

        /// <summary>
        /// Identifies the ConnectionStartColor dependency property.
        /// </summary>
        public static readonly DependencyProperty ConnectionStartColorProperty = DependencyProperty.Register("ConnectionStartColor", typeof(Color), typeof(AdornerConnectionPathControl), new FrameworkPropertyMetadata((Color)ColorConverter.ConvertFromString("#FF020000")));

        /// <summary>
        /// Set from the template part PART_ConnectionDesignerCanvas in OnApplyTemplate; null until
        /// a template has been applied.
        /// </summary>
        private DesignerCanvas m_ConnectionDesignerCanvas;
        /// <summary>
        /// Set from the template part PART_ConnectionMoveControl in OnApplyTemplate; null until a
        /// template has been applied.
        /// </summary>
        private Control m_MoveControl;

        #endregion

        #region Constructor

        /// <summary>
        /// Sets the default style key of the AdornerConnectionPathControl class.
        /// </summary>
        static AdornerConnectionPathControl()
        {
            // Makes the theme style keyed by this type apply, which supplies the template whose
            // named parts OnApplyTemplate requires.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AdornerConnectionPathControl), new FrameworkPropertyMetadata(typeof(AdornerConnectionPathControl)));
        }

        /// <summary>
        /// Creates a new instance of the AdornerConnectionPathControl class.
        /// </summary>
        public AdornerConnectionPathControl()
        {
            // StartPoint and EndPoint are first taken from SourcePoint and TargetPoint when the
            // control loads, because SourcePoint changes made before loading are not copied.
            Loaded += ConnectionPathControl_Loaded;
        }

        #endregion

        /// <summary>
        /// Called when the value of the Points property changes.
        /// </summary>
        /// <param name="d">The DependencyObject on which
        /// the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that
        /// tracks changes to the effective value of this property.</param>
        private static void OnPointsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AdornerConnectionPathControl)d).OnPointsChanged(e);
        }

        /// <summary>
        /// Called when the value of the StartPoint property changes.
        /// </summary>
        /// <param name="d">The DependencyObject on which
        /// the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that
        /// tracks changes to the effective value of this property.</param>
        private static void OnStartPointChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AdornerConnectionPathControl)d).OnStartPointChanged(e);
        }

        /// <summary>
        /// Called when the value of the EndPoint property changes.
        /// </summary>
        /// <param name="d">The DependencyObject on which
        /// the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that
        /// tracks changes to the effective value of this property.</param>
        private static void OnEndPointChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AdornerConnectionPathControl)d).OnEndPointChanged(e);
        }

        /// <summary>
        /// Called when the value of the SourcePoint property changes.
        /// </summary>
        /// <param name="d">The DependencyObject on which
        /// the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that
        /// tracks changes to the effective value of this property.</param>
        private static void OnSourcePointChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AdornerConnectionPathControl)d).OnSourcePointChanged(e);
        }

        /// <summary>
        /// Called when the value of the TargetPoint property changes.
        /// </summary>
        /// <param name="d">The DependencyObject on which
        /// the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that
        /// tracks changes to the effective value of this property.</param>
        private static void OnTargetPointChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AdornerConnectionPathControl)d).OnTargetPointChanged(e);
        }

        /// <summary>
        /// Called when the value of the SourceAnchorDesignerBoxItemBounds property changes.
        /// </summary>
        /// <param name="d">The DependencyObject on which
        /// the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that
        /// tracks changes to the effective value of this property.</param>
        private static void OnSourceAnchorDesignerBoxItemBoundsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AdornerConnectionPathControl)d).OnSourceAnchorDesignerBoxItemBoundsChanged(e);
        }

        /// <summary>
        /// Called when the value of the TargetAnchorDesignerBoxItemBounds property changes.
        /// </summary>
        /// <param name="d">The DependencyObject on which
        /// the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that
        /// tracks changes to the effective value of this property.</param>
        private static void OnTargetAnchorDesignerBoxItemBoundsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AdornerConnectionPathControl)d).OnTargetAnchorDesignerBoxItemBoundsChanged(e);
        }

        /// <summary>
        /// Called when the value of the PathThickness property changes.
        /// </summary>
        /// <param name="d">The DependencyObject on which
        /// the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that
        /// tracks changes to the effective value of this property.</param>
        private static void OnPathThicknessChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AdornerConnectionPathControl)d).OnPathThicknessChanged(e);
        }

        /// <summary>
        /// Called when the value of the ConnectionEndHeightAndWidth property changes.
        /// </summary>
        /// <param name="d">The DependencyObject on which
        /// the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that
        /// tracks changes to the effective value of this property.</param>
        private static void OnConnectionEndHeightAndWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AdornerConnectionPathControl)d).OnConnectionEndHeightAndWidthChanged(e);
        }

        /// <summary>
        /// Called when the value of the ConnectionEndAngle property changes.
        /// </summary>
        /// <param name="d">The DependencyObject on which
        /// the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that
        /// tracks changes to the effective value of this property.</param>
        private static void OnConnectionEndAngleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AdornerConnectionPathControl)d).OnConnectionEndAngleChanged(e);
        }

        /// <summary>
        /// Called when the value of the ConnectionStartAngle property changes.
        /// </summary>
        /// <param name="d">The DependencyObject on which
        /// the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that
        /// tracks changes to the effective value of this property.</param>
        private static void OnConnectionStartAngleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AdornerConnectionPathControl)d).OnConnectionStartAngleChanged(e);
        }

        /// <summary>
        /// Called when the value of the PathColor property changes.
        /// </summary>
        /// <param name="d">The DependencyObject on which
        /// the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that
        /// tracks changes to the effective value of this property.</param>
        private static void OnPathColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AdornerConnectionPathControl)d).OnPathColorChanged(e);
        }

        #region Properties

        /// <summary>
        /// Gets or sets the BreakPointHeightAndWidth dependency property.
        /// </summary>
        public double BreakPointHeightAndWidth
        {
            // Defaults to 10 and has no change callback.
            get => (Double)GetValue(BreakPointHeightAndWidthProperty);
            set => SetValue(BreakPointHeightAndWidthProperty, value);
        }

        /// <summary>
        /// Gets or sets the ConnectionStart dependency property.
        /// </summary>
        public Control ConnectionStart
        {
            get => (Control)GetValue(ConnectionStartProperty);
            // OnApplyTemplate overwrites this with the PART_ConnectionStart element, so any value
            // set before the template is applied is replaced.
            set => SetValue(ConnectionStartProperty, value);
        }

        /// <summary>
        /// Gets or sets the ConnectionEnd dependency property.
        /// </summary>
        public Control ConnectionEnd
        {
            get => (Control)GetValue(ConnectionEndProperty);
            // OnApplyTemplate overwrites this with the PART_ConnectionEnd element, so any value
            // set before the template is applied is replaced.
            set => SetValue(ConnectionEndProperty, value);
        }

        /// <summary>
        /// Gets or sets the Points dependency property.
        /// </summary>
        public IReadOnlyList<Point> Points
        {
            // May be null, which CalculateConnectionEndAngle treats as an empty list. Changing it
            // does not recompute ConnectionEndAngle by itself.
            get => (IReadOnlyList<Point>)GetValue(PointsProperty);
            set => SetValue(PointsProperty, value);
        }

        /// <summary>
        /// Gets or sets the StartPoint dependency property.
        /// </summary>
        public Point StartPoint
        {
            get => (Point)GetValue(StartPointProperty);
            // Only this class or derived types can write it through the private key. Other code
            // moves it by setting SourcePoint.
            protected set => SetValue(StartPointPropertyKey, value);
        }

        /// <summary>
        /// Gets or sets the EndPoint dependency property.
        /// </summary>
        public Point EndPoint
        {
            get => (Point)GetValue(EndPointProperty);
            // Only this class or derived types can write it through the private key. Other code
            // moves it by setting TargetPoint.
            protected set => SetValue(EndPointPropertyKey, value);
        }

        /// <summary>
        /// Gets or sets the SourcePoint dependency property.
        /// </summary>
        public Point SourcePoint
        {
            get => (Point)GetValue(SourcePointProperty);
            // Once the control is loaded, every change is copied to StartPoint. Before that, only
            // the value current at Loaded is taken over.
            set => SetValue(SourcePointProperty, value);
        }

        /// <summary>
        /// Gets or sets the TargetPoint dependency property.
        /// </summary>
        public Point TargetPoint
        {
            get => (Point)GetValue(TargetPointProperty);
            // Every change is copied to EndPoint at once, whether or not the control has loaded.
            set => SetValue(TargetPointProperty, value);
        }

        /// <summary>
        /// Gets or sets the SourceAnchorDesignerBoxItemBounds dependency property.
        /// </summary>
        public Rect SourceAnchorDesignerBoxItemBounds
        {
            get => (Rect)GetValue(SourceAnchorDesignerBoxItemBoundsProperty);
            set => SetValue(SourceAnchorDesignerBoxItemBoundsProperty, value);
        }

        /// <summary>
        /// Gets or sets the TargetAnchorDesignerBoxItemBounds dependency property.
        /// </summary>
        public Rect TargetAnchorDesignerBoxItemBounds
        {
            get => (Rect)GetValue(TargetAnchorDesignerBoxItemBoundsProperty);
            set => SetValue(TargetAnchorDesignerBoxItemBoundsProperty, value);
        }

        /// <summary>
        /// Gets or sets the PathThickness dependency property.
        /// </summary>
        public double PathThickness
        {
            get => (double)GetValue(PathThicknessProperty);
            set => SetValue(PathThicknessProperty, value);
        }

        /// <summary>
        /// Gets or sets the ConnectionStartHeightAndWidth dependency property.
        /// </summary>
        public double ConnectionStartHeightAndWidth
        {
            get => (Double)GetValue(ConnectionStartHeightAndWidthProperty);
            set => SetValue(ConnectionStartHeightAndWidthProperty, value);
        }

        /// <summary>
        /// Gets or sets the ConnectionEndHeightAndWidth dependency property.
        /// </summary>
        public double ConnectionEndHeightAndWidth
        {
            get => (Double)GetValue(ConnectionEndHeightAndWidthProperty);
            set => SetValue(ConnectionEndHeightAndWidthProperty, value);
        }

        /// <summary>
        /// Gets or sets the ConnectionEndAngle dependency property.
        /// </summary>
        public double ConnectionEndAngle
        {
            get => (double)GetValue(ConnectionEndAngleProperty);
            // Written by CalculateConnectionEndAngle in degrees, from -180 to 180.
            set => SetValue(ConnectionEndAngleProperty, value);
        }

        /// <summary>
        /// Gets or sets the ConnectionStartAngle dependency property.
        /// </summary>
        public double ConnectionStartAngle
        {
            get => (double)GetValue(ConnectionStartAngleProperty);
            set => SetValue(ConnectionStartAngleProperty, value);
        }

        /// <summary>
        /// Gets or sets the PathColor dependency property.
        /// </summary>
        public Color PathColor
        {
            get => (Color)GetValue(PathColorProperty);
            set => SetValue(PathColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the ConnectionEndColor dependency property.
        /// </summary>
        public Color ConnectionEndColor
        {
            get => (Color)GetValue(ConnectionEndColorProperty);
            set => SetValue(ConnectionEndColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the ConnectionStartColor dependency property.
        /// </summary>
        public Color ConnectionStartColor
        {
            get => (Color)GetValue(ConnectionStartColorProperty);
            set => SetValue(ConnectionStartColorProperty, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Can be used by derived types to provide a callback for Points property change.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnPointsChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Can be used by derived types to provide a callback for StartPoint property change.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnStartPointChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Can be used by derived types to provide a callback for EndPoint property change.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnEndPointChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Can be used by derived types to provide a callback for SourcePoint property change.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnSourcePointChanged(DependencyPropertyChangedEventArgs e)
        {
            // While the control is not loaded, the value is left for ConnectionPathControl_Loaded
            // to copy, so StartPoint does not move before then.
            if (IsLoaded)
                this.StartPoint = SourcePoint;
        }

        /// <summary>
        /// Can be used by derived types to provide a callback for TargetPoint property change.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnTargetPointChanged(DependencyPropertyChangedEventArgs e)
        {
            // Unlike StartPoint, EndPoint follows TargetPoint even before loading. The Loaded
            // handler then assigns the same value again.
            this.EndPoint = TargetPoint;
        }

        /// <summary>
        /// Can be used by derived types to provide a callback for SourceAnchorDesignerBoxItemBounds property change.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnSourceAnchorDesignerBoxItemBoundsChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Can be used by derived types to provide a callback for TargetAnchorDesignerBoxItemBounds property change.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnTargetAnchorDesignerBoxItemBoundsChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Can be used by derived types to provide a callback for PathThickness property change.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnPathThicknessChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Can be used by derived types to provide a callback for ConnectionEndHeightAndWidth property change.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnConnectionEndHeightAndWidthChanged(DependencyPropertyChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// Can be used by derived types to provide a callback for ConnectionEndAngle property change.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnConnectionEndAngleChanged(DependencyPropertyChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// Can be used by derived types to provide a callback for ConnectionStartAngle property change.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnConnectionStartAngleChanged(DependencyPropertyChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// Can be used by derived types to provide a callback for PathColor property change.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnPathColorChanged(DependencyPropertyChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// Called when the Loaded event of the AdornerConnectionPathControl is being invoked.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        /// <remarks>
        /// Takes over the source and target points as start and end points and unsubscribes from the event.
        /// </remarks>
        private void ConnectionPathControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Catches up on SourcePoint values set before loading, which OnSourcePointChanged
            // skipped.
            StartPoint = SourcePoint;
            EndPoint = TargetPoint;
            // The handler runs only once, so later Loaded events do not copy the points again.
            Loaded -= this.ConnectionPathControl_Loaded;
        }

        /// <summary>
        /// Sets ConnectionEndAngle to the direction of the last segment entering EndPoint, so the
        /// arrow head can be turned to match. Nothing here calls it when the points change; it must
        /// be called explicitly.
        /// </summary>
        public void CalculateConnectionEndAngle()
        {
            // A null Points counts as no break points. ToList builds a new list, so the list
            // handed to GeneratePoints is not the Points value itself.
            List<Point> points = Points?.ToList() ?? new List<Point>();

            // The angle uses the points returned here, not Points. GeneratePoints must return at
            // least one point, or indexing the last element below throws.
            points = ConnectionPathFinder.GeneratePoints(StartPoint, points, EndPoint,
                SourceAnchorDesignerBoxItemBounds,
                TargetAnchorDesignerBoxItemBounds);

            // Atan2 of the vector from the last routed point to EndPoint, converted from radians
            // to degrees. With the last point at (0,0), an EndPoint of (10,10) gives 45, (-10,0)
            // gives 180 and (0,-10) gives -90. WPF y grows downward, so positive angles turn
            // clockwise on screen. If the last point equals EndPoint, Atan2(0,0) yields 0.
            var result = 180 * Math.Atan2(EndPoint.Y - points[points.Count - 1].Y,
                EndPoint.X - points[points.Count - 1].X) / Math.PI;

            // OnConnectionEndAngleChanged runs only if the new angle differs from the current one.
            ConnectionEndAngle = result;
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Called when the control gets applied a style.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base call comes first so the template is in place before its parts are looked
            // up.
            base.OnApplyTemplate();

            // Replaces any value set on ConnectionStart with the template part. A missing part, or
            // one that is not a Control, ends in the exception below.
            this.ConnectionStart = Template.FindName("PART_ConnectionStart", this) as Control;

            if (ConnectionStart == null)
                throw new Exception("PART_ConnectionStart is missing!");

            // Same rule as for the start part: a missing part, or one that is not a Control,
            // throws.
            ConnectionEnd = Template.FindName("PART_ConnectionEnd", this) as Control;

            if (ConnectionEnd == null)
                throw new Exception("PART_ConnectionEnd is missing!");

            // The template must contain this part as a Control, or the exception below is thrown.
            m_MoveControl = Template.FindName("PART_ConnectionMoveControl", this) as Control;
            if (m_MoveControl == null)
                throw new Exception("PART_ConnectionMoveControl is missing!");

            // Because of the as cast, a part with this name that is not a DesignerCanvas also
            // throws.
            m_ConnectionDesignerCanvas = Template.FindName("PART_ConnectionDesignerCanvas", this) as DesignerCanvas;
            if (m_ConnectionDesignerCanvas == null)
                throw new Exception("PART_ConnectionDesignerCanvas is missing!");

            // Both handlers attach to the parts of the current template. Applying a new template
            // attaches them to the new parts.
            ConnectionStart.PreviewMouseLeftButtonDown += ConnectionConnector_PreviewMouseLeftButtonDown;
            ConnectionEnd.PreviewMouseLeftButtonDown += ConnectionConnector_PreviewMouseLeftButtonDown;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called when the left mouse button is pressed on the connection start or end.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        /// <remarks>
        /// Marks the event as handled.
        /// </remarks>
        private static void ConnectionConnector_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the tunneling preview event handled makes the paired bubbling
            // MouseLeftButtonDown arrive already handled. Ancestors without handledEventsToo
            // therefore do not react to a press on either connector.
            e.Handled = true;
        }


        #endregion
    }
}
