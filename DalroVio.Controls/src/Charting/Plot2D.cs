/*
 * Serves as the abstract WPF Shape base for 2D plots, holding dependency properties for bounds,
 * horizontal and vertical scale providers, a transform, a point generator, a curve type and a
 * description. Each property-changed callback casts the sender to Plot2D and forwards the old
 * and/or new value to a protected virtual hook that derived plots override. For Bounds, Transform
 * and both scale providers, a bubbling routed event is raised after the hook returns. Changes on
 * the point generator reach OnPointGeneratorPropertyChanged in two ways: a weak registration made
 * when the PointGenerator property changes, and a direct subscription that Loaded adds and
 * Unloaded removes.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using DalroVio.Graphics;
using Rect = System.Windows.Rect;
using DalroVio.Events;

namespace DalroVio.Controls.Charting
{
	public abstract class Plot2D : Shape
	{
		#region ctor

		/// <summary>
		/// Wires the load and unload handlers that manage the direct subscription to the point
		/// generator's PropertyChanged.
		/// </summary>
		protected Plot2D()
		{
			Unloaded += Control_Unloaded;
			Loaded += Control_Loaded;
		}

		/// <summary>
		/// Removing the handler before adding it keeps at most one direct subscription, even when
		/// Loaded fires more than once for the same instance.
		/// </summary>
		protected virtual void Control_Loaded( object sender, RoutedEventArgs e )
		{
			if( this.PointGenerator != null )
			{
				this.PointGenerator.PropertyChanged -= this.OnPointGeneratorPropertyChanged;
				this.PointGenerator.PropertyChanged += this.OnPointGeneratorPropertyChanged;
			}
		}
		/// <summary>
		/// Drops only the direct subscription; the weak registration held in
		/// m_weakOnPointGeneratorPropertyChanged is left in place.
		/// </summary>
		protected virtual void Control_Unloaded( object sender, RoutedEventArgs e )
		{
			if( this.PointGenerator != null )
			{
				this.PointGenerator.PropertyChanged -= this.OnPointGeneratorPropertyChanged;
			}
		}

		/// <summary>
		/// Empty by default; both the direct subscription and the weak registration route the
		/// generator's PropertyChanged here, so derived plots override it to react.
		/// </summary>
		protected virtual void OnPointGeneratorPropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
		{
		}

		#endregion //ctor

		#region Events

		/// <summary>
		/// CLR wrapper over a bubbling routed event; its registered name is
		/// "HorizontalScaleChanged", not the wrapper's name.
		/// </summary>
		public event RoutedEventHandler HorizontalScaleProviderChanged
		{
			add { AddHandler( HorizontalScaleProviderChangedEvent, value ); }
			remove { RemoveHandler( HorizontalScaleProviderChangedEvent, value ); }
		}

		public event RoutedEventHandler VerticalScaleProviderChanged
		{
			add { AddHandler( VerticalScaleProviderChangedEvent, value ); }
			remove { RemoveHandler( VerticalScaleProviderChangedEvent, value ); }
		}

		public event RoutedEventHandler BoundsChanged
		{
			add { AddHandler( BoundsChangedEvent, value ); }
			remove { RemoveHandler( BoundsChangedEvent, value ); }
		}

		public event RoutedEventHandler TransformChanged
		{
			add { AddHandler( TransformChangedEvent, value ); }
			remove { RemoveHandler( TransformChangedEvent, value ); }
		}
		#endregion

		#region Properties

		/// <summary>
		/// Read-only to outside callers; only this class and subclasses can write it, through
		/// BoundsKey, and each change raises BoundsChanged.
		/// </summary>
		public virtual Rect Bounds
		{
			[DebuggerStepThrough]
			get { return (Rect)GetValue(BoundsProperty); }
			protected set { SetValue( BoundsKey, value ); }
		}

		/// <summary>
		/// Defaults to ScaleProvider.Default and passes through ScaleHelper.DefaultCoerceCallback
		/// on every set.
		/// </summary>
		public ScaleProvider HorizontalScaleProvider
		{
			[DebuggerStepThrough]
			get { return (ScaleProvider)GetValue( HorizontalScaleProviderProperty ); }
			 set { SetValue( HorizontalScaleProviderProperty, value ); }
		}

		public ScaleProvider VerticalScaleProvider
		{
			[DebuggerStepThrough]
			get { return (ScaleProvider)GetValue( VerticalScaleProviderProperty ); }
			set { SetValue( VerticalScaleProviderProperty, value ); }
		}

		public string Description
		{
			[DebuggerStepThrough]
			get { return (string)GetValue( DescriptionProperty ); }
			 set { SetValue( DescriptionProperty, value ); }
		}

		/// <summary>
		/// Setting null is coerced to Transform.Identity, so readers get the identity transform
		/// instead of null.
		/// </summary>
		public Transform Transform
		{
			[DebuggerStepThrough]
			get { return (Transform)GetValue( TransformProperty ); }
			 set { SetValue( TransformProperty, value ); }
		}

		public IPointGenerator PointGenerator
		{
			[DebuggerStepThrough]
			get { return (IPointGenerator)GetValue(PointGeneratorProperty); }
			set { SetValue(PointGeneratorProperty, value); }
		}

		/// <summary>
		/// Unlike the other plot properties, changes do not trigger a re-render by themselves; only
		/// the onCurrentCurveTypeChanged hook runs.
		/// </summary>
		public CurveType CurrentCurveType
		{
			[DebuggerStepThrough]
			get { return (CurveType)GetValue(CurrentCurveTypeProperty); }
			set { SetValue(CurrentCurveTypeProperty, value); }
		}


		#endregion

		#region Dependency Properties and Routed Events

		public static readonly RoutedEvent BoundsChangedEvent;
		public static readonly RoutedEvent HorizontalScaleProviderChangedEvent;
		public static readonly RoutedEvent TransformChangedEvent;
		public static readonly RoutedEvent VerticalScaleProviderChangedEvent;

		public static readonly DependencyProperty HorizontalScaleProviderProperty;
		public static readonly DependencyProperty VerticalScaleProviderProperty;
		public static readonly DependencyProperty CurrentCurveTypeProperty;

		/// <summary>
		/// Private key for the read-only Bounds property; the protected setter is its only writer
		/// in this class.
		/// </summary>
		private static readonly DependencyPropertyKey BoundsKey;
		public static readonly DependencyProperty BoundsProperty;
		public static readonly DependencyProperty DescriptionProperty;
		public static readonly DependencyProperty TransformProperty;
		public static readonly DependencyProperty PointGeneratorProperty;

		#endregion

		#region Callbacks

		/// <summary>
		/// BoundsKey must be registered before BoundsProperty, which is read from the key.
		/// </summary>
		static Plot2D()
		{
			BoundsChangedEvent = EventManager.RegisterRoutedEvent( "BoundsChanged",
				RoutingStrategy.Bubble, typeof( RoutedEventHandler ), typeof( Plot2D ) );

			// The registered name "HorizontalScaleChanged" differs from the CLR event
			// HorizontalScaleProviderChanged that exposes it.
			HorizontalScaleProviderChangedEvent = EventManager.RegisterRoutedEvent( "HorizontalScaleChanged",
				RoutingStrategy.Bubble, typeof( RoutedEventHandler ), typeof( Plot2D ) );

			TransformChangedEvent = EventManager.RegisterRoutedEvent( "TransformChanged",
				RoutingStrategy.Bubble, typeof( RoutedEventHandler ), typeof( Plot2D ) );

			VerticalScaleProviderChangedEvent = EventManager.RegisterRoutedEvent( "VerticalScaleChanged",
				RoutingStrategy.Bubble, typeof( RoutedEventHandler ), typeof( Plot2D ) );

			HorizontalScaleProviderProperty = DependencyProperty.Register(
				"HorizontalScaleProvider", typeof( ScaleProvider ), typeof( Plot2D ),
				new FrameworkPropertyMetadata( ScaleProvider.Default,
					FrameworkPropertyMetadataOptions.AffectsRender,
					onHorizontalScaleProviderPropertyChanged,
					ScaleHelper.DefaultCoerceCallback ) );

			VerticalScaleProviderProperty = DependencyProperty.Register(
				"VerticalScaleProvider", typeof( ScaleProvider ), typeof( Plot2D ),
				new FrameworkPropertyMetadata( ScaleProvider.Default,
					FrameworkPropertyMetadataOptions.AffectsRender,
					onVerticalScaleProviderPropertyChanged,
					ScaleHelper.DefaultCoerceCallback ) );

			CurrentCurveTypeProperty = DependencyProperty.Register(
				"CurrentCurveType", typeof(CurveType), typeof(Plot2D),
				new FrameworkPropertyMetadata(CurveType.Undefined,
					onCurrentCurveTypeChanged));


			BoundsKey = DependencyProperty.RegisterReadOnly(
				"Bounds", typeof( Rect ), typeof( Plot2D ),
				new FrameworkPropertyMetadata( Rect.Empty, FrameworkPropertyMetadataOptions.AffectsRender,
					onBoundsPropertyChanged ) );

			BoundsProperty = BoundsKey.DependencyProperty;

			// Description uses plain UI metadata with an empty-string default and has no change
			// callback or render effect.
			DescriptionProperty = DependencyProperty.Register( "Description",
				typeof( string ), typeof( Plot2D ), new UIPropertyMetadata( "" ) );

			TransformProperty = DependencyProperty.Register( "Transform", typeof( Transform ),
				typeof( Plot2D ), new FrameworkPropertyMetadata( Transform.Identity,
					FrameworkPropertyMetadataOptions.AffectsRender,
					onTransformPropertyChanged, onTransformPropertyCoerced ) );

			PointGeneratorProperty = DependencyProperty.Register("PointGenerator",
				typeof(IPointGenerator), typeof(Plot2D), new FrameworkPropertyMetadata(null,
					FrameworkPropertyMetadataOptions.AffectsRender, onPointGeneratorChanged));
		}

		private static void onBoundsPropertyChanged( DependencyObject obj,
			DependencyPropertyChangedEventArgs e )
		{
			Plot2D control = (Plot2D)obj;

			// Raised after the new value is stored, with the control as source, so handlers
			// reading Bounds see the updated rectangle.
			control.RaiseEvent( new RoutedEventArgs( BoundsChangedEvent, control ) );
		}

		private static void onCurrentCurveTypeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			Plot2D control = (Plot2D)obj;
			control.onCurrentCurveTypeChanged((CurveType)e.OldValue, (CurveType)e.NewValue);
		}

		private static void onHorizontalScaleProviderPropertyChanged( DependencyObject obj,
			DependencyPropertyChangedEventArgs e )
		{
			Plot2D control = (Plot2D)obj;
			// The derived hook runs before the routed event, so handlers observe any state the
			// subclass updated for the new provider.
			control.OnHorizontalScaleProviderChanged( (ScaleProvider)e.OldValue, (ScaleProvider)e.NewValue );

			control.RaiseEvent( new RoutedEventArgs( HorizontalScaleProviderChangedEvent, control ) );
		}

		private static void onPointGeneratorChanged( DependencyObject obj,
			DependencyPropertyChangedEventArgs e )
		{
			Plot2D control = (Plot2D)obj;
			// Unlike the other callbacks, no routed event is raised when the generator changes.
			control.OnPointGeneratorChanged((IPointGenerator)e.OldValue, (IPointGenerator)e.NewValue);
		}

		private static void onTransformPropertyChanged( DependencyObject obj,
			DependencyPropertyChangedEventArgs e )
		{
			Plot2D control = (Plot2D)obj;
			control.onTransformChanged( (Transform)e.NewValue );

			control.RaiseEvent( new RoutedEventArgs( TransformChangedEvent, control ) );
		}

		/// <summary>
		/// Only null is replaced; any other value, including a non-identity transform, is returned
		/// unchanged.
		/// </summary>
		private static object onTransformPropertyCoerced( DependencyObject obj, object value )
		{
			if( value == null )
				return Transform.Identity;

			return value;
		}

		private static void onVerticalScaleProviderPropertyChanged( DependencyObject obj,
			DependencyPropertyChangedEventArgs e )
		{
			Plot2D control = (Plot2D)obj;
			control.onVerticalScaleProviderChanged( (ScaleProvider)e.OldValue, (ScaleProvider)e.NewValue );

			control.RaiseEvent( new RoutedEventArgs( VerticalScaleProviderChangedEvent, control ) );
		}

		/// <summary>
		/// Keeps an unbounded size from reaching layout; if base measurement returns infinity on
		/// either axis, both axes become 3000, e.g. (∞, 200) becomes (3000, 3000).
		/// </summary>
		protected override Size MeasureOverride(Size constraint)
		{
			Size size =  base.MeasureOverride(constraint);

			if(double.IsPositiveInfinity(size.Width) || double.IsPositiveInfinity(size.Height))
			{
				size.Width = 3000;
				size.Height = 3000;
			}

			return size;
		}

		protected virtual void onCurrentCurveTypeChanged(CurveType oldType, CurveType newType)
		{
			
		}
		protected virtual void OnHorizontalScaleProviderChanged( ScaleProvider oldProvider,
			ScaleProvider newProvider )
		{}

		/// <summary>
		/// Token for the current weak PropertyChanged registration on the point generator; null
		/// when none is registered.
		/// </summary>
		private WeakEventHandlerToken m_weakOnPointGeneratorPropertyChanged;
		protected virtual void OnPointGeneratorChanged(IPointGenerator oldGenerator,
		   IPointGenerator newGenerator)
		{
			// The old registration is released before a new one is made, so at most one weak
			// registration exists at a time.
			if(m_weakOnPointGeneratorPropertyChanged != null)
			{
				m_weakOnPointGeneratorPropertyChanged.Deregister();
				m_weakOnPointGeneratorPropertyChanged = null;
			}

			if(oldGenerator != null)
			{
				// Also removes any direct subscription that Control_Loaded added to the old
				// generator.
				oldGenerator.PropertyChanged -= this.OnPointGeneratorPropertyChanged;
			}

			if(newGenerator != null)
			{
				// The lambda reaches the plot only through its listener argument l instead of
				// capturing this, so the registration itself does not hold the plot.
				m_weakOnPointGeneratorPropertyChanged = WeakPropertyChangedEventHandler.Register(newGenerator, this,
					(l, s, e) => l.OnPointGeneratorPropertyChanged(s, e),
					canScheduleAutoPurge: true);
			}
		}

		/// <summary>
		/// Receives the coerced value, so value is Transform.Identity rather than null when null
		/// was assigned.
		/// </summary>
		protected virtual void onTransformChanged( Transform value )
		{}

		protected virtual void onVerticalScaleProviderChanged( ScaleProvider oldProvider,
			ScaleProvider newProvider )
		{}

		#endregion
	}
}
