/*
 * Acts as one slot of a RackControl on a designer canvas: setting RackedItem records the
 * DesignerBoxItem's size, scales it to the slot's width, centres it over the slot, tags it with
 * the rack's group ID, places it above the rack in z-order and adorns it. Replacing or clearing
 * the item restores its recorded size, clears its group ID and raises RackedItemRemoved, while a
 * newly racked item raises ItemHasRacked. OnApplyTemplate must find PART_AdornerArea and resolves
 * ParentRack, whose change hooks the rack's own DesignerBoxItem LayoutUpdated so each layout pass
 * re-runs Realign. The designer box, canvas and rack item are cached through weak references.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using DalroVio.Controls.Converters;
using DalroVio.Windows;

namespace DalroVio.Controls.Designer
{
	public class RackItemControl : Control
	{
		public delegate void RackedItemRemovedRoutedEventHandler(object sender, RackedItemRemovedRoutedEventArgs e);

		/// <summary>
		/// Path "(0)" resolves to the IsSelected dependency property given in the parameter array,
		/// used for the adorner's visibility bindings.
		/// </summary>
		private static readonly PropertyPath m_IsSelectedPropertyPath;

		/// <summary>
		/// Executing this unracks the item; CanToggleLock keeps it always enabled.
		/// </summary>
		public static RoutedCommand ToggleLock;

		public static readonly DependencyProperty ParentRackProperty;

		public static readonly DependencyProperty OccupiedByProperty;

		public static readonly DependencyProperty RackedItemProperty;

		public static readonly DependencyProperty RackedItemHeightProperty;

		public static readonly DependencyProperty RackedItemWidthProperty;

		public static readonly RoutedEvent RackedItemRemovedEvent;

		/// <summary>
		/// The adorner currently in the rack's adorner layer; it is removed from that layer before
		/// a replacement is made.
		/// </summary>
		private RackItemAdorner m_Adorner;

		/// <summary>
		/// The weak references here and in the cache properties below let this control point at
		/// template parts and ancestors without keeping them alive.
		/// </summary>
		private WeakReference m_AdornerArea;

		private WeakReference m_DesignerBox;


		public event RackedItemRemovedRoutedEventHandler RackedItemRemoved
		{
			add
			{
				AddHandler(RackedItemRemovedEvent, value);
			}
			remove
			{
				RemoveHandler(RackedItemRemovedEvent, value);
			}
		}

		public static readonly RoutedEvent ItemHasRackedEvent;

		public delegate void ItemHasRackedRoutedEventHandler(object sender, ItemHasRackedRoutedEventArgs e);

		public event ItemHasRackedRoutedEventHandler ItemHasRacked
		{
			add
			{
				AddHandler(ItemHasRackedEvent, value);
			}
			remove
			{
				RemoveHandler(ItemHasRackedEvent, value);
			}
		}

		public RackControl ParentRack
		{
			get
			{
				return (RackControl)GetValue(ParentRackProperty);
			}
			// The value is supplied through a one-way binding whose Source is the given object and
			// which has no path, so the bound value is that object itself.
			private set
			{
				var b = new Binding { Source = value, Mode = BindingMode.OneWay };

				SetBinding(ParentRackProperty, b);
			}
		}

		public DesignerBoxItem OccupiedBy
		{
			get
			{
				return (DesignerBoxItem)GetValue(OccupiedByProperty);
			}
			set
			{
				var b = new Binding { Source = value, Mode = BindingMode.OneWay };

				SetBinding(OccupiedByProperty, b);
			}
		}

		public DesignerBoxItem RackedItem
		{
			get
			{
				return (DesignerBoxItem)GetValue(RackedItemProperty);
			}
			set
			{
				var b = new Binding { Source = value, Mode = BindingMode.OneWay };

				SetBinding(RackedItemProperty, b);
			}
		}

		/// <summary>
		/// Holds the racked item's ActualHeight from before it was scaled, so it can be restored on
		/// removal; 0 means nothing was recorded.
		/// </summary>
		public double RackedItemHeight
		{
			get
			{
				return (double)GetValue(RackedItemHeightProperty);
			}
			set
			{
				SetValue(RackedItemHeightProperty, value);
			}
		}

		public double RackedItemWidth
		{
			get
			{
				return (double)GetValue(RackedItemWidthProperty);
			}
			set
			{
				SetValue(RackedItemWidthProperty, value);
			}
		}

		/// <summary>
		/// Yields null when never set, when set to null, or once the target has been collected; the
		/// other weak-reference properties behave the same way.
		/// </summary>
		private Control AdornerArea
		{
			get
			{
				if (m_AdornerArea != null)
				{
					if (!m_AdornerArea.IsAlive)
					{
						return null;
					}

					return m_AdornerArea.Target as Control;
				}

				return null;
			}

			set
			{
				m_AdornerArea = new WeakReference(value);
			}
		}

		private DesignerBox DesignerBox
		{
			get
			{
				if (m_DesignerBox != null)
				{
					if (!m_DesignerBox.IsAlive)
					{
						return null;
					}

					return m_DesignerBox.Target as DesignerBox;
				}

				return null;
			}

			set
			{
				m_DesignerBox = new WeakReference(value);
			}
		}

		WeakReference m_cacheRackItemDesignerBox;
		DesignerBoxItem CacheRackItemDesigner
		{
			get
			{
				if (m_cacheRackItemDesignerBox != null)
				{
					if (!m_cacheRackItemDesignerBox.IsAlive)
					{
						return null;
					}

					return m_cacheRackItemDesignerBox.Target as DesignerBoxItem;
				}

				return null;
			}

			set
			{
				m_cacheRackItemDesignerBox = new WeakReference(value);
			}
		}

		WeakReference m_cacheDesignerCanvas;
		DesignerCanvas CacheDesignerCanvas
		{
			get
			{
				if (m_cacheDesignerCanvas != null)
				{
					if (!m_cacheDesignerCanvas.IsAlive)
					{
						return null;
					}

					return m_cacheDesignerCanvas.Target as DesignerCanvas;
				}

				return null;
			}

			set
			{
				m_cacheDesignerCanvas = new WeakReference(value);
			}
		}




		/// <summary>
		/// Registers the dependency properties, the ToggleLock command and the two bubbling routed
		/// events, and makes the default style key this type so the theme style for RackItemControl
		/// is used.
		/// </summary>
		static RackItemControl()
		{
			m_IsSelectedPropertyPath = new PropertyPath("(0)", new object[] { ListBoxItem.IsSelectedProperty });

			ToggleLock = new RoutedCommand("ToggleLock", typeof(RackItemControl));

			ParentRackProperty = DependencyProperty.Register(
				"ParentRack",
				typeof(RackControl),
				typeof(RackItemControl),
				new FrameworkPropertyMetadata(null, OnParentRackChanged));

			OccupiedByProperty = DependencyProperty.Register(
				"OccupiedBy",
				typeof(DesignerBoxItem),
				typeof(RackItemControl),
				new FrameworkPropertyMetadata(null, OnOccupiedByChanged));

			RackedItemProperty = DependencyProperty.Register(
				"RackedItem",
				typeof(DesignerBoxItem),
				typeof(RackItemControl),
				new FrameworkPropertyMetadata(null, OnRackedItemChanged));

			RackedItemHeightProperty = DependencyProperty.Register(
				"RackedItemHeight",
				typeof(double),
				typeof(RackItemControl),
				new FrameworkPropertyMetadata(0d));

			RackedItemWidthProperty = DependencyProperty.Register(
				"RackedItemWidth",
				typeof(double),
				typeof(RackItemControl),
				new FrameworkPropertyMetadata(0d));

			RackedItemRemovedEvent = EventManager.RegisterRoutedEvent(
				"RackedItemRemoved",
				RoutingStrategy.Bubble,
				typeof(RackedItemRemovedRoutedEventHandler),
				typeof(RackItemControl));

			ItemHasRackedEvent = EventManager.RegisterRoutedEvent(
				"ItemHasRacked",
				RoutingStrategy.Bubble,
				typeof(ItemHasRackedRoutedEventHandler),
				typeof(RackItemControl));

			DefaultStyleKeyProperty.OverrideMetadata(typeof(RackItemControl), new FrameworkPropertyMetadata(typeof(RackItemControl)));
		}

		/// <summary>
		/// These static callbacks only cast and forward to the virtual instance handlers, so
		/// subclasses override those instead.
		/// </summary>
		private static void OnParentRackChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var o = (RackItemControl)d;
			o.OnParentRackChanged(e);
		}

		private static void OnOccupiedByChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var o = (RackItemControl)d;
			o.OnOccupiedByChanged(e);
		}

		private static void OnRackedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var o = (RackItemControl)d;

			o.OnRackedItemChanged(e);
		}



		PropertyPath propertyPath = new PropertyPath("(0)", new object[] { ListBoxItem.IsSelectedProperty });

		/// <summary>
		/// Binds ToggleLock on this control, so the command is handled when it is raised from
		/// inside the slot.
		/// </summary>
		public RackItemControl()
		{
			CommandBindings.Add(new CommandBinding(ToggleLock, OnToggleLockExecuted, CanToggleLock));
		}


		
		/// <summary>
		/// Moves the LayoutUpdated subscription from the old rack's DesignerBoxItem to the new one,
		/// so that layout changes of the rack realign the racked item.
		/// </summary>
		protected virtual void OnParentRackChanged(DependencyPropertyChangedEventArgs e)
		{
			var nr = e.NewValue as RackControl;
			var oldRack = e.OldValue as RackControl;

			if (oldRack != null)
			{
				var parent = VisualTreeHelper.FindParent<DesignerBoxItem>(oldRack);

				if (parent != null)
				{
					parent.LayoutUpdated -= OnParentRackLayoutUpdated;
				}
			}

			if (nr != null)
			{
				var parent = VisualTreeHelper.FindParent<DesignerBoxItem>(nr);

				if (parent != null)
				{
					CacheRackItemDesigner = parent;
					// Removing before adding keeps exactly one subscription when the same
					// DesignerBoxItem is seen again.
					parent.LayoutUpdated -= new EventHandler(OnParentRackLayoutUpdated);
					parent.LayoutUpdated += new EventHandler(OnParentRackLayoutUpdated);
				}

				Realign();
			}
		}

		void OnParentRackLayoutUpdated(object sender, EventArgs e)
		{
			Realign();
		}

		protected virtual void OnOccupiedByChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// A new item runs the full racking path; null only undoes the old item and tears down the
		/// adorner.
		/// </summary>
		protected virtual void OnRackedItemChanged(DependencyPropertyChangedEventArgs e)
		{
			var nu = e.NewValue as DesignerBoxItem;
			var ou = e.OldValue as DesignerBoxItem;

			if (nu != null)
			{
				if (ou != null)
				{
					// Both saved sizes must be non-zero; otherwise the old item keeps its current
					// size.
					if (RackedItemWidth != 0.0 && RackedItemHeight != 0.0)
					{
						ou.Width = RackedItemWidth;
						ou.Height = RackedItemHeight;
					}

					RaiseRackedItemRemovedEvent(ou);

					// SetGroupID is a static call, so it works whether or not a DesignerBox is
					// currently referenced.
					DesignerBox.SetGroupID(ou, string.Empty);
				}

				DesignerCanvas d = tryGetDesignerCanvas();

				if (d != null)
				{
					// The item's size is recorded before it is scaled, which is what the restore
					// path writes back later.
					RackedItemWidth = nu.ActualWidth;
					RackedItemHeight = nu.ActualHeight;

					// Both slot corners are mapped into canvas coordinates; e.g. slot width 80 and
					// item 200×100 give ratio 0.4, so the item becomes 80×40.
					var physical = TransformToAncestor(d).Transform(new Point());
					var placeholder = TransformToAncestor(d).Transform(new Point(ActualWidth, ActualHeight));
					var packer = new Rect(physical, placeholder);
					var ratio = packer.Width / nu.ActualWidth;

					nu.Width = packer.Width;
					nu.Height = nu.ActualHeight * ratio;
				}

				// The group ID ties the item to the rack; Loaded and Unloaded set and clear it
				// again later.
				if (ParentRack != null)
				{
					DesignerBox.SetGroupID(nu, ParentRack.Id);
				}

				CenterRackedItem();

				if (DesignerBox != null)
				{
					DesignerBox.ItemsRemoved -= OnDesignerBoxItemsRemoved;
				}

				// The ItemsRemoved handler is moved from the previous DesignerBox to the one above
				// this control, so deleting the item from the box unracks it.
				DesignerBox = VisualTreeHelper.FindParent<DesignerBox>(this);

				if (DesignerBox != null)
				{
					DesignerBox.ItemsRemoved -= OnDesignerBoxItemsRemoved;
					DesignerBox.ItemsRemoved += OnDesignerBoxItemsRemoved;
				}

				if (AdornerArea != null)
				{
					if (ParentRack != null)
					{
						AdornerLayer l = AdornerLayer.GetAdornerLayer(ParentRack);

						if (l != null)
						{
							// Any earlier adorner is taken out of the layer first, so only one
							// adorner is in the layer at a time.
							if (m_Adorner != null)
							{
								l.Remove(m_Adorner);
								m_Adorner.ClearValue(VisibilityProperty);
							}

							m_Adorner = new RackItemAdorner(AdornerArea);
							m_Adorner.ClearValue(VisibilityProperty);

							// Visibility comes from the converter applied to the IsSelected of the
							// racked item and, when found, of the rack's DesignerBoxItem, with
							// Hidden passed as the parameter.
							var mb = new MultiBinding
							{
								Converter = new BooleanOrToVisibilityMultiConverter(),
								Mode = BindingMode.OneWay,
								ConverterParameter = Visibility.Hidden,
							};

							var b1 = new Binding
							{
								Mode = BindingMode.OneWay,
								Path = m_IsSelectedPropertyPath,
								Source = RackedItem,
							};

							mb.Bindings.Add(b1);

							var parentDesignerBox = tryGetParentRackDesignerBox();
							if (parentDesignerBox != null)
							{

								var b2 = new Binding
								{
									Mode = BindingMode.OneWay,
									Path = m_IsSelectedPropertyPath,
									Source = parentDesignerBox,
								};

								mb.Bindings.Add(b2);
							}


							m_Adorner.SetBinding(VisibilityProperty, mb);
							

							l.Add(m_Adorner);
						}
					}
				}

				// Raised last, after sizing, grouping and the adorner are in place.
				RaiseItemHasRackedEvent(nu);
			}
			else
			{
				if (ou != null)
				{
					if (RackedItemWidth != 0.0 && RackedItemHeight != 0.0)
					{
						ou.Width = RackedItemWidth;
						ou.Height = RackedItemHeight;
					}

					RaiseRackedItemRemovedEvent(ou);

					if (DesignerBox != null)
					{
						DesignerBox.ItemsRemoved -= OnDesignerBoxItemsRemoved;
					}

					// The designer box reference is dropped after unsubscribing; the next racked
					// item looks it up again.
					m_DesignerBox = null;
					DesignerBox.SetGroupID(ou, string.Empty);
				}

				// The adorner is removed and discarded only when the adorner area, the parent rack
				// and its adorner layer are all available.
				if (m_Adorner != null)
				{
					if (AdornerArea != null)
					{
						if (ParentRack != null)
						{
							AdornerLayer l = AdornerLayer.GetAdornerLayer(ParentRack);

							if (l != null)
							{
								l.Remove(m_Adorner);
								m_Adorner.ClearVisualChildren();
								m_Adorner.ClearValue(VisibilityProperty);

								m_Adorner = null;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Z-order is fixed first, then the item is resized and centred; this runs on every rack
		/// layout pass.
		/// </summary>
		public void Realign()
		{
			AdjustZIndex();
			CenterRackedItem();
		}

		protected void RaiseRackedItemRemovedEvent(DesignerBoxItem removed)
		{
			// Raises the event from this control, so it bubbles up through the slot's ancestors.
			if (!ReferenceEquals(RackedItemRemovedEvent, null))
			{
				RaiseEvent(new RackedItemRemovedRoutedEventArgs(removed, RackedItemRemovedEvent));
			}
		}

		protected void RaiseItemHasRackedEvent(DesignerBoxItem racked)
		{
			if (!ReferenceEquals(ItemHasRackedEvent, null))
			{
				RaiseEvent(new ItemHasRackedRoutedEventArgs(this, racked, ItemHasRackedEvent));
			}
		}
		
		public override void OnApplyTemplate()
		{
			// The template must contain a Control named PART_AdornerArea; without it applying the
			// template throws.
			var AdornerArea = Template.FindName("PART_AdornerArea", this) as Control;

			if (AdornerArea == null)
			{
				throw new Exception("Cannot find PART_AdornerArea in RackItemControl template.");
			}

			this.AdornerArea = AdornerArea;

			// The rack is the nearest RackControl above this control; setting it triggers
			// OnParentRackChanged.
			ParentRack = VisualTreeHelper.FindParent<RackControl>(this);
			Loaded += OnRackItemControlLoaded;
			Unloaded += OnRackItemControlUnloaded;

			base.OnApplyTemplate();
		}

		/// <summary>
		/// Clears the adorner area, the cached ancestors, the parent rack and the Loaded/Unloaded
		/// handlers before a new template is applied, and OnApplyTemplate sets them up again.
		/// </summary>
		protected override void OnTemplateChanged(ControlTemplate oldTemplate, ControlTemplate newTemplate)
		{
			m_AdornerArea = null;
			Loaded -= OnRackItemControlLoaded;
			Unloaded -= OnRackItemControlUnloaded;
			ParentRack = null;
			m_cacheDesignerCanvas = null;
			m_cacheRackItemDesignerBox = null;

			base.OnTemplateChanged(oldTemplate, newTemplate);
		}

		/// <summary>
		/// When a removal leaves the box without the racked item's Content, RackedItem is cleared
		/// and the unracking path runs; the check compares Content, not the container.
		/// </summary>
		void OnDesignerBoxItemsRemoved(object sender, RoutedEventArgs e)
		{
			var box = sender as DesignerBox;

			if (box != null)
			{
				if (RackedItem != null)
				{
					if (!box.Items.Contains(RackedItem.Content))
					{
						RackedItem = null;
					}
				}
			}
		}

		/// <summary>
		/// Unloaded clears the item's group ID and Loaded sets it back, so the item is tied to the
		/// rack only while the slot is loaded.
		/// </summary>
		void OnRackItemControlUnloaded(object sender, RoutedEventArgs e)
		{
			if (RackedItem != null)
			{
				DesignerBox.SetGroupID(RackedItem, string.Empty);
			}
		}

		void OnRackItemControlLoaded(object sender, RoutedEventArgs e)
		{
			if (RackedItem != null)
			{
				if (ParentRack != null)
				{
					DesignerBox.SetGroupID(RackedItem, ParentRack.Id);
				}
			}
		}

		/// <summary>
		/// The item is shifted right by half its current width before unracking; e.g. left 100 and
		/// width 80 give left 140, after which its saved size is restored.
		/// </summary>
		void OnToggleLockExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			if (RackedItem != null)
			{
				DesignerCanvas.SetLeft(RackedItem, DesignerCanvas.GetLeft(RackedItem) + RackedItem.ActualWidth / 2.0);
				RackedItem = null;
			}
		}

		/// <summary>
		/// Always executable, and marking the query handled stops it routing further.
		/// </summary>
		static void CanToggleLock(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
			e.Handled = true;
		}

		/// <summary>
		/// Puts the racked item one level above the rack's DesignerBoxItem, e.g. rack z-index 5
		/// gives 6; it returns quietly when the item, rack or that container is missing.
		/// </summary>
		public void AdjustZIndex()
		{
			if (RackedItem == null)
				return;

			if (ParentRack == null)
				return;

			var parentDesignerBox = tryGetParentRackDesignerBox();

			if (parentDesignerBox == null)
				return;

			var parentZIndex = Panel.GetZIndex(parentDesignerBox);
			Panel.SetZIndex(RackedItem, parentZIndex + 1);
		}

		/// <summary>
		/// Returns the cached container when still alive, otherwise searches upward from ParentRack
		/// and caches a hit.
		/// </summary>
		private DesignerBoxItem tryGetParentRackDesignerBox()
		{
			if (CacheRackItemDesigner != null)
				return CacheRackItemDesigner;

			var parentDesignerBox = VisualTreeHelper.FindParent<DesignerBoxItem>(ParentRack);

			if (parentDesignerBox == null)
				return null;

			CacheRackItemDesigner = parentDesignerBox;
			return CacheRackItemDesigner;
		}

		/// <summary>
		/// Scales the item to the slot's width and places its centre on the slot's centre in canvas
		/// coordinates; it does nothing without an item or an ancestor canvas.
		/// </summary>
		public void CenterRackedItem()
		{
			if (RackedItem == null)
			{
				return;
			}

			DesignerCanvas designerCanvas = tryGetDesignerCanvas();

			if (designerCanvas == null)
				return;

			var physical = TransformToAncestor(designerCanvas).Transform(new Point());
			var placeholder = TransformToAncestor(designerCanvas).Transform(new Point(ActualWidth, ActualHeight));
			var packer = new Rect(physical, placeholder);
			// With an item ActualWidth of 0 the ratio is infinite, so the height then falls back
			// to the slot's ActualHeight.
			var ratio = packer.Width / RackedItem.ActualWidth;

			RackedItem.Width = packer.Width;

			if (double.IsInfinity(ratio) == false)
			{
				RackedItem.Height = RackedItem.ActualHeight * ratio;
			}
			else
			{
				RackedItem.Height = ActualHeight;
			}

			// The ActualWidth and ActualHeight read here come from the last layout pass; e.g. a
			// slot at (100,50) sized 80×60 has centre (140,80), and an 80×40 item gets left 100
			// and top 60.
			var center = TransformToAncestor(designerCanvas).Transform(new Point(ActualWidth / 2.0, ActualHeight / 2.0));

			DesignerCanvas.SetLeft(RackedItem, center.X - RackedItem.ActualWidth / 2.0);
			DesignerCanvas.SetTop(RackedItem, center.Y - RackedItem.ActualHeight / 2.0);
		}

		/// <summary>
		/// Same caching as for the rack container, but the search starts at this control.
		/// </summary>
		private DesignerCanvas tryGetDesignerCanvas()
		{
			if (CacheDesignerCanvas != null)
				return CacheDesignerCanvas;

			var designerCanvas = VisualTreeHelper.FindParent<DesignerCanvas>(this);

			if (designerCanvas == null)
				return null;

			CacheDesignerCanvas = designerCanvas;
			return CacheDesignerCanvas;
		}
	}
}
