/*
 * Tracks where an anchor point sits inside its nearest DesignerCanvas and which connection paths
 * are attached to it. When the control loads, it subscribes to the canvas's children-layout
 * notifications. Each notification recomputes Position from RelativeCenter and the control's size,
 * and any change to Position raises the PositionChanged routed event. Connections are added
 * through RequestConnection, capped by AllowedConnections, and taken out through
 * NotifyConnectionRemoved. They are held as weak references and exposed to callers only through a
 * read-only observable view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;
using DalroVio.Controls.Designer.Events;
using DalroVio.Windows;
using Point = System.Windows.Point;

namespace DalroVio.Controls.Designer
{
    public abstract class BaseAnchorControl : Control
    {
        /// <summary>
        /// The key stays private, so only this class can assign Connections, while outside code can
        /// only read it.
        /// </summary>
        private static readonly DependencyPropertyKey m_connectionsPropertyKey =
            DependencyProperty.RegisterReadOnly("Connections", typeof(SimpleReadOnlyObservableCollection<WeakReference>),
                typeof(BaseAnchorControl), new FrameworkPropertyMetadata());
        /// <summary>
        /// Holds weak references, so the anchor does not keep connection paths alive. An entry
        /// stays here until NotifyConnectionRemoved finds and removes it.
        /// </summary>
        private readonly SimpleObservableCollection<WeakReference> m_connections;
        /// <summary>
        /// Token for the current canvas subscription, kept so that Loaded and Unloaded can
        /// deregister it.
        /// </summary>
        private WeakEventHandlerToken m_registeredChildrenLayoutChanged;

        static BaseAnchorControl()
        {
            AllowedConnectionsProperty = DependencyProperty.Register("AllowedConnections", typeof(int?),
                typeof(BaseAnchorControl), new FrameworkPropertyMetadata(null));

            AnchorIdProperty = DependencyProperty.Register("AnchorId", typeof (string),
                typeof (BaseAnchorControl),
                new PropertyMetadata(null, OnAnchorIdChanged));

            ConnectionsProperty = m_connectionsPropertyKey.DependencyProperty;

            RelativeCenterProperty = DependencyProperty.Register("RelativeCenter", typeof (Point),
                typeof (BaseAnchorControl),
                new FrameworkPropertyMetadata(new Point(0, 0)));

            PositionProperty = DependencyProperty.Register("Position", typeof (Point), typeof (BaseAnchorControl),
                new FrameworkPropertyMetadata(new Point(0, 0), OnPositionChanged));

            PositionChangedEvent = EventManager.RegisterRoutedEvent("PositionChanged", RoutingStrategy.Direct,
				typeof(RoutedEventHandler), typeof(BaseAnchorControl));
		}

        public event RoutedEventHandler PositionChanged
		{
             add { AddHandler(PositionChangedEvent, value); }
             remove { RemoveHandler(PositionChangedEvent, value); }
        }

        public static readonly DependencyProperty AllowedConnectionsProperty;

        /// <summary>
        /// Maximum number of connections, where null means no limit, as tested in
        /// AcceptsConnections.
        /// </summary>
        public int? AllowedConnections
        {
            get { return (int?)GetValue(AllowedConnectionsProperty); }
            set { SetValue(AllowedConnectionsProperty, value); }
        }

        public static readonly DependencyProperty AnchorIdProperty;

        public string AnchorId
        {
            get { return (string)GetValue(AnchorIdProperty); }
            set { SetValue(AnchorIdProperty, value); }
        }

        public static readonly DependencyProperty ConnectionsProperty;

        public SimpleReadOnlyObservableCollection<WeakReference> Connections
        {
            get { return (SimpleReadOnlyObservableCollection<WeakReference>)GetValue(ConnectionsProperty); }
            private set { SetValue(m_connectionsPropertyKey, value); }
        }

        public static readonly DependencyProperty RelativeCenterProperty;

        /// <summary>
        /// Anchor point as a fraction of Width and Height, so (0.5, 0.5) is the middle of the
        /// control.
        /// </summary>
        public Point RelativeCenter
        {
            get { return (Point)GetValue(RelativeCenterProperty); }
            set { SetValue(RelativeCenterProperty, value); }
        }

        public static readonly DependencyProperty PositionProperty;

        /// <summary>
        /// Anchor location in the parent canvas's coordinate space, written by updatePosition.
        /// </summary>
        public Point Position
        {
            get { return (Point)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public static readonly RoutedEvent PositionChangedEvent;

        protected BaseAnchorControl()
        {
            m_connections = new SimpleObservableCollection<WeakReference>();
            // The read-only wrapper is published once, and all later changes go through
            // m_connections.
            Connections = m_connections.AsReadOnlyObservable();

			Loaded += baseAnchorControl_Loaded;
			Unloaded += baseAnchorControl_Unloaded;
        }

        private void baseAnchorControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Receives the listener as a parameter instead of capturing this, so the registered
			// delegate holds no reference to the control.
			void Forward(BaseAnchorControl listener, object b, RoutedEventArgs args) =>
				listener.OnDesignerCanvasChildrenChanged(b, args);

			// Loaded can fire again after a reload, so the previous registration is dropped first
			// to avoid receiving each notification twice.
			m_registeredChildrenLayoutChanged?.Deregister();

			var canvas = GetParentDesignerCanvas();
			if(canvas != null)
			{
				m_registeredChildrenLayoutChanged = Events.DesignerCanvas.ChildrenLayoutChangedWeakEventHandler.Register(
					canvas, this, Forward, true);

				// Sets an initial Position right away instead of waiting for the first layout
				// change.
				updatePosition();
			}
		}

		private void baseAnchorControl_Unloaded(object sender, RoutedEventArgs e)
		{
			m_registeredChildrenLayoutChanged?.Deregister();
		}

        /// <summary>
        /// Overrides may add their own work, but they should still call this base method so that
        /// Position keeps following layout changes.
        /// </summary>
        protected virtual void OnDesignerCanvasChildrenChanged(object sender, RoutedEventArgs e)
		{
			updatePosition();
		}

        private static void OnAnchorIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
        }

        private static void OnPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
            ((BaseAnchorControl)d).OnPositionChanged(e);
		}

        private void updatePosition()
		{
			var parent = GetParentDesignerCanvas();
			if(parent != null)
			{
				// Example: with Width 20, Height 10 and RelativeCenter (0.5, 0.5), the center is
				// (10, 5) in local coordinates before it is transformed into canvas coordinates.
				var center = new Point((Width) * RelativeCenter.X, Height * RelativeCenter.Y);
				Position = TransformToAncestor(parent).Transform(center);
			}
		}

        protected DesignerBoxItem GetParentDesignerBoxItem() => VisualTreeHelper.FindParent<DesignerBoxItem>(this);

		protected DesignerCanvas GetParentDesignerCanvas() => VisualTreeHelper.FindParent<DesignerCanvas>(this);

		protected virtual void OnPositionChanged(DependencyPropertyChangedEventArgs e)
		{
			RaisePositionChangedEvent();
		}

		protected void RaisePositionChangedEvent()
		{
			RaiseEvent(new RoutedEventArgs(PositionChangedEvent));
		}

        public bool AcceptsConnections()
        {
            // A comparison against a null int? yields false, so the null test is what allows
            // unlimited connections. With AllowedConnections set to 2, a Count of 1 gives true and
            // a Count of 2 gives false.
            return m_connections.Count < AllowedConnections | AllowedConnections == null;
        }

        public void NotifyConnectionRemoved(ConnectionPathControl connection)
        {
            // Returning right after Remove ends the enumeration before it can continue over the
            // changed collection, and only the first matching entry is removed.
            foreach(var wrapper in m_connections)
            {
                if (Equals(wrapper.Target, connection))
                {
                    m_connections.Remove(wrapper);
                    return;
                }
            }
        }

        public bool RequestConnection(ConnectionPathControl connection)
        {
            var foundItems = m_connections.Where(item => Equals(item.Target, connection)).ToList();

            // A connection that is already registered is accepted even when the anchor is full,
            // and it is not added a second time.
            if (AcceptsConnections() || foundItems.Count > 0)
            {
                if (foundItems.Count == 0)
                {
                    m_connections.Add(new WeakReference(connection));
                }

                return true;
            }

            return false;
        }
    }
}
