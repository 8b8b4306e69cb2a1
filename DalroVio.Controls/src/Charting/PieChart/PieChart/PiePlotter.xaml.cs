/*
 * Draws a pie or ring chart from the control's DataContext. It takes the default CollectionView of
 * that DataContext and sums, across the items, the value of the property named by PlottedProperty.
 * It then gives each AssetClass one PiePiece, whose wedge angle is proportional to that item's
 * share of the sum. Collection changes, item property changes, PlottedProperty changes and
 * HoleSize changes all rebuild the pieces. Loading or a DataContext change detaches every
 * subscription and then attaches them again, and unloading detaches them. FilterActive, on the
 * items or on the control, dims the slices that are not filtered through evaluatePiePieces.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using DalroVio.Controls.Charting.PieChart.Data;
using DalroVio.Controls.Charting.PieChart.Shapes;

namespace DalroVio.Controls.Charting.PieChart.PieChart
{
	/// <summary>
	///   Interaction logic for PiePlotter.xaml
	/// </summary>
	public partial class PiePlotter
	{
		#region Dependency Properties

		/// <summary>
		/// When true, every slice counts as filtered even if no item is, so slices whose item is
		/// not FilterActive are dimmed; changes are handled in OnPropertyChanged.
		/// </summary>
		public static readonly DependencyProperty FilterActiveProperty =
			DependencyProperty.Register("FilterActive", typeof(bool), typeof(PiePlotter), new PropertyMetadata(false));

		/// <summary>
		/// Receives the clicked piece's AssetClass; while it is null, clicks do nothing.
		/// </summary>
		public static readonly DependencyProperty OnClickChartProperty = DependencyProperty.Register(
			"OnClickChart", typeof(Action<AssetClass>), typeof(PiePlotter), new PropertyMetadata(null));

		/// <summary>
		/// Inner radius as a fraction of the outer radius; for example, Width 200 and HoleSize 0.5
		/// give a radius of 100 and an inner radius of 50.
		/// </summary>
		public static readonly DependencyProperty HoleSizeProperty = DependencyProperty.Register("HoleSize", typeof(double), typeof(PiePlotter), new UIPropertyMetadata(0.0));
		#endregion

		/// <summary>
		/// A shared descriptor used to subscribe each instance to changes of its PlottedProperty;
		/// onUnloaded removes the handler so the subscription does not outlive the control's use.
		/// </summary>
		private static readonly DependencyPropertyDescriptor m_plottedPropertyDescriptor =
			DependencyPropertyDescriptor.FromProperty(
				PieChartLayout.PlottedPropertyProperty,
				typeof (PiePlotter));

		#region event data

		private INotifyCollectionChanged m_observedCollection;
		private CollectionView m_observedCollectionView;
		private readonly List<INotifyPropertyChanged> m_observedItems = new List<INotifyPropertyChanged>();
		/// <summary>
		/// Items subscribed to ItemOnPropertyChanged while pieces are built; this list is separate
		/// from m_observedItems, whose items go to ItemPropertyChanged.
		/// </summary>
		private readonly List<AssetClass> m_observedPieceItems = new List<AssetClass>();
		#endregion

		#region Events

		/// <summary>
		/// Read only while pieces are built, so a change shows after the next rebuild.
		/// </summary>
		public bool ShowToolTip { get; set; }

		public bool PushOutEnabled { get; set; }

		public event EventHandler<AssetClass> ChartElementClicked;
		public bool EnableClickOnChart { get; set; }
		public bool FilterActive
		{
			get { return (bool)GetValue(FilterActiveProperty); }
			set { SetValue(FilterActiveProperty, value); }
		}

		/// <summary>
		/// Stored as the PieChartLayout attached property on this control; it names the numeric
		/// property that is read from each item through TypeDescriptor.
		/// </summary>
		public string PlottedProperty
		{
			get
			{
				return PieChartLayout.GetPlottedProperty(this);
			}
			set
			{
				PieChartLayout.SetPlottedProperty(this, value);
			}
		}

		public IColorSelector ColorSelector
		{
			get
			{
				return PieChartLayout.GetColorSelector(this);
			}
			set
			{
				PieChartLayout.SetColorSelector(this, value);
			}
		}

		public Action<AssetClass> OnClickChart
		{
			get { return (Action<AssetClass>)GetValue(OnClickChartProperty); }
			set { SetValue(OnClickChartProperty, value); }
		}

		public double HoleSize
		{
			get { return (double)GetValue(HoleSizeProperty); }
			set
			{
				SetValue(HoleSizeProperty, value);
				// Rebuilds straight away so the new hole size is drawn.
				ConstructPiePieces();
			}
		}

		#endregion

		#region Constructors

		public PiePlotter()
		{
			InitializeComponent();

			DataContextChanged += DataContextChangedHandler;
			Loaded += onLoaded;
			Unloaded += onUnloaded;
		}

		#endregion

		#region Event Handling

		private void DataContextChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Detaches before attaching so the previous DataContext keeps no handlers pointing at
			// this control.
			detachFromDataContext();
			attachToDataContext();
		}

		#endregion

		private void attachToDataContext()
		{
			var collection = DataContext as INotifyCollectionChanged;
			if (collection != null)
			{
				collection.CollectionChanged += BoundCollectionChanged;
				m_observedCollection = collection;
			}

			var collectionView = (CollectionView)CollectionViewSource.GetDefaultView(DataContext);
			if (collectionView != null)
			{
				collectionView.CurrentChanged += CollectionViewCurrentChanged;
				collectionView.CurrentChanging += CollectionViewCurrentChanging;
				m_observedCollectionView = collectionView;
			}

			// Builds the pieces first, then subscribes to each item so later value changes trigger
			// a rebuild.
			ConstructPiePieces();

			ObserveBoundCollectionChanges();
		}

		private void detachFromDataContext()
		{
			if (m_observedCollection != null)
			{
				m_observedCollection.CollectionChanged -= BoundCollectionChanged;
				m_observedCollection = null;
			}

			if (m_observedCollectionView != null)
			{
				m_observedCollectionView.CurrentChanged -= CollectionViewCurrentChanged;
				m_observedCollectionView.CurrentChanging -= CollectionViewCurrentChanging;
				m_observedCollectionView = null;
			}

			unobserveBoundCollectionItems();
			unobservePieceItems();
		}

		private void onLoaded(object sender, RoutedEventArgs e)
		{
			// Removing before adding keeps one handler even when Loaded fires again, for example
			// after re-parenting.
			m_plottedPropertyDescriptor.RemoveValueChanged(this, PlottedPropertyChanged);
			m_plottedPropertyDescriptor.AddValueChanged(this, PlottedPropertyChanged);

			// Reattaches because onUnloaded detached everything.
			detachFromDataContext();
			attachToDataContext();
		}

		private void onUnloaded(object sender, RoutedEventArgs e)
		{
			m_plottedPropertyDescriptor.RemoveValueChanged(this, PlottedPropertyChanged);

			detachFromDataContext();
		}

		private void PlottedPropertyChanged(object sender, EventArgs e)
		{
			ConstructPiePieces();
		}

		private void PiePieceMouseUp(object sender, MouseButtonEventArgs e)
		{
			if (OnClickChart == null)
				return;

			var piePiece = sender as PiePiece;
			if (piePiece == null) return;
			// Passes null when the piece's DataContext is not an AssetClass, then re-evaluates
			// opacities in case the callback changed filter flags.
			OnClickChart(piePiece.DataContext as AssetClass);
			evaluatePiePieces();
		}

		private void evaluatePiePieces()
		{
			// True when any slice's item is FilterActive or the control's own FilterActive is set.
			var anyFiltered = piePieces.Any(x =>
					{
						var dataContext = x.DataContext as AssetClass;

						return dataContext != null && dataContext.FilterActive;
					}) || FilterActive;

			foreach (var piePiece in piePieces)
			{
				var dataContext = piePiece.DataContext as AssetClass;

				if (dataContext == null)
					continue;

				// With three slices where only one is FilterActive, that slice's fill stays at 1.0
				// and the other two drop to 0.5; with nothing filtered, all three stay at 1.0.
				piePiece.Fill.Opacity = anyFiltered ? (dataContext.FilterActive ? 1.0 : 0.5) : 1.0;

				// A zero-sized slice hides its outline only when some other slice is non-zero; if
				// every slice is zero, it falls through and gets 0.5.
				if (piePiece.Percentage == 0.0)
				{
					if (piePieces.Any(x => x.Percentage != 0.0))
					{
						piePiece.Stroke.Opacity = 0;
						continue;
					}
				}

				// A non-zero slice's outline follows the same 1.0 or 0.5 rule as its fill when
				// filtering is active, and is 0.5 otherwise.
				piePiece.Stroke.Opacity = (piePiece.Percentage != 0.0 && anyFiltered) ? (dataContext.FilterActive ? 1.0 : 0.5) : 0.5;
			}
		}

		private void CollectionViewCurrentChanging(object sender, CurrentChangingEventArgs e)
		{
		}

		private void CollectionViewCurrentChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Items may have been added or removed, so the pieces are rebuilt and item subscriptions
		/// are renewed.
		/// </summary>
		private void BoundCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			ConstructPiePieces();
			ObserveBoundCollectionChanges();
		}

		private void ObserveBoundCollectionChanges()
		{
			// Clears the old subscriptions first so each item holds exactly one
			// ItemPropertyChanged handler.
			unobserveBoundCollectionItems();

			var collectionView = (CollectionView)CollectionViewSource.GetDefaultView(DataContext);
			if (collectionView == null) return;

			foreach (var item in collectionView)
			{
				var notifyingElement = item as INotifyPropertyChanged;
				if (notifyingElement != null)
				{
					notifyingElement.PropertyChanged += ItemPropertyChanged;
					m_observedItems.Add(notifyingElement);
				}
			}
		}

		private void unobserveBoundCollectionItems()
		{
			foreach (var notifyingElement in m_observedItems)
				notifyingElement.PropertyChanged -= ItemPropertyChanged;

			m_observedItems.Clear();
		}

		private void unobservePieceItems()
		{
			foreach (var notifyingElement in m_observedPieceItems)
				notifyingElement.PropertyChanged -= ItemOnPropertyChanged;

			m_observedPieceItems.Clear();
		}

		private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var action = new Action(
				() =>
				{
					// A null or empty PropertyName means all properties changed, so it rebuilds in
					// that case as well as when the plotted property changes.
					if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName.Equals(PlottedProperty))
					{
						ConstructPiePieces();
					}
				});

			// Runs inline on the UI thread; otherwise it queues at Background priority, because
			// rebuilding touches the canvas.
			if (Dispatcher.Thread == System.Threading.Thread.CurrentThread)
				action();
			else
				Dispatcher.BeginInvoke(action, DispatcherPriority.Background);
		}

		private double GetPlottedPropertyValue(object item)
		{
			// The property named by PlottedProperty must exist on each item and be of type double,
			// because the descriptor is used without a check and the boxed value is unboxed
			// directly.
			return (double)TypeDescriptor.GetProperties(item)[PlottedProperty].GetValue(item);
		}

		private void ConstructPiePieces()
		{
			var collectionView = (CollectionView)CollectionViewSource.GetDefaultView(DataContext);
			if (collectionView == null) return;

			// Half of Width serves as both the outer radius and the centre coordinate, so the pie
			// fills a square of side Width.
			var width = Width / 2;
			var innerRadius = width * HoleSize;

			var overallValue = 0.0;
			foreach (var item in collectionView)
			{
				overallValue += GetPlottedPropertyValue(item);
			}

			canvas.Children.Clear();
			piePieces.Clear();
			unobservePieceItems();

			// A zero total, including an empty collection, draws one transparent ring instead of
			// dividing by zero.
			if (overallValue.Equals(0.0))
			{
				addAnEmptyPiePiece(width, innerRadius);
				return;
			}

			var currentRotationAngle = 0.0;
			// The foreach casts each item, so every item must be an AssetClass.
			foreach (AssetClass item in collectionView)
			{
				var currentItem = collectionView.CurrentItem;

				// For example, values 30 and 10 give a total of 40, so the wedges are 270 and 90
				// degrees, with rotations 0 and 270.
				var itemWedgeAngle = (GetPlottedPropertyValue(item) * 360) / overallValue;

				var baseShape =
					new PiePiece
					{
						Radius = width,
						InnerRadius = innerRadius,
						CentreX = width,
						CentreY = width,
						WedgeAngle = itemWedgeAngle.Equals(360.0) ? 359 : itemWedgeAngle,
						PieceValue = GetPlottedPropertyValue(item),
						RotationAngle = currentRotationAngle,
						Fill = new SolidColorBrush(item.Color),
						Stroke = new SolidColorBrush(Colors.White),
						Tag = collectionView.IndexOf(item),
						ToolTip = ShowToolTip ? new ToolTip { Background = new SolidColorBrush(item.Color) } : null as ToolTip,
						DataContext = item
					};

				if (ShowToolTip)
					baseShape.ToolTipOpening += PiePieceToolTipOpening;

				if (EnableClickOnChart)
					baseShape.MouseUp += PiePieceMouseUp;

				// Unsubscribing first stops the same handler from being attached twice; the list
				// lets unobservePieceItems undo the subscription.
				item.PropertyChanged -= ItemOnPropertyChanged;
				item.PropertyChanged += ItemOnPropertyChanged;
				m_observedPieceItems.Add(item);

				piePieces.Add(baseShape);

				// Inserting at index 0 places later pieces under earlier ones, so the first item
				// is drawn on top.
				canvas.Children.Insert(0, baseShape);

				currentRotationAngle += itemWedgeAngle;
			}

			evaluatePiePieces();
		}

		private void ItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only filter changes matter here; value changes reach ItemPropertyChanged and rebuild
			// instead.
			if (e.PropertyName != "FilterActive")
				return;

			if (Dispatcher.Thread == System.Threading.Thread.CurrentThread)
				evaluatePiePieces();
			else
				Dispatcher.BeginInvoke(new Action(evaluatePiePieces));
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			// Re-evaluates opacities when the control-level filter flag changes, then lets the
			// base class process the change.
			if (e.Property == FilterActiveProperty)
			{
				evaluatePiePieces();
			}

			base.OnPropertyChanged(e);
		}

		/// <summary>
		/// Draws a full ring outline with a transparent fill and a half-opaque white stroke; it has
		/// no data item and no click or tooltip handler.
		/// </summary>
		private void addAnEmptyPiePiece(double halfWidth, double innerRadius)
		{
			var baseShape =
				new PiePiece
				{
					Radius = halfWidth,
					InnerRadius = innerRadius,
					CentreX = halfWidth,
					CentreY = halfWidth,
					WedgeAngle = 359,
					PieceValue = 0.0,
					RotationAngle = 0,
					Fill = Brushes.Transparent,
					Tag = 0,
					ToolTip = null,
					Stroke = new SolidColorBrush(Colors.White),
					StrokeThickness = 2.0
				};
			baseShape.Stroke.Opacity = 0.5;

			piePieces.Add(baseShape);

			canvas.Children.Insert(0, baseShape);
		}

		private void PiePieceToolTipOpening(object sender, ToolTipEventArgs e)
		{
			var currentPiePiece = (PiePiece)sender;
			var collectionView = (CollectionView)CollectionViewSource.GetDefaultView(DataContext);
			if (collectionView == null) return;

			// Sets the tooltip's DataContext, just before it opens, to the item at the index
			// stored in Tag during the build.
			var index = (int)currentPiePiece.Tag;
			if (currentPiePiece.ToolTip != null)
				((ToolTip)currentPiePiece.ToolTip).DataContext = collectionView.GetItemAt(index);
		}

		#region Content/Private Members

		/// <summary>
		/// Holds the pieces of the current build in collection order; this is the reverse of their
		/// order among the canvas children.
		/// </summary>
		private List<PiePiece> piePieces = new List<PiePiece>();

		#endregion
	}
}
