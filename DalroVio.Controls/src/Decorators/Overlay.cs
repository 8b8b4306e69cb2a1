using DalroVio.Controls.Converters;
using DalroVio.Diagnostics;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.Windows;
using DalroVio.Windows.Data;
using DalroVio.Windows.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using VisualTreeHelper = DalroVio.Windows.VisualTreeHelper;

namespace DalroVio.Controls.Decorators
{
    /// <summary>
    /// Rappresenta un <see cref="AdornerDecorator"/> in grado di mostrare elementi <see cref="OverlayAdorner"/> sopra gli elementi che adorna
    /// </summary>
    public class Overlay : AdornerDecorator
    {
        #region Commands

        /// <summary>
        /// Rappresenta il comando Show Overlay
        /// </summary>
        public static readonly RoutedUICommand ShowOverlay = new RoutedUICommand("Show overlay", "ShowOverlay", typeof(UIElement));

        /// <summary>
        /// Rappresenta il comando ShowOverlayAndHideSource
        /// </summary>
        public static readonly RoutedUICommand ShowOverlayAndHideSource = new RoutedUICommand("Show overlay and hide source", "ShowOverlayAndHideSource", typeof(UIElement));

        /// <summary>
        /// Rappresenta il comando Hide Overlay
        /// </summary>
        public static readonly RoutedUICommand HideOverlay = new RoutedUICommand("Hide overlay", "HideOverlay", typeof(UIElement));

        #endregion Commands

        #region DependencyProperties

        /// <summary>
        /// Individua la dependency property AdornerStyle
        /// </summary>
        public static readonly DependencyProperty AdornerStyleProperty =
            DependencyProperty.RegisterAttached("AdornerStyle", typeof(Style), typeof(Overlay), new FrameworkPropertyMetadata(null));

        #region BackgroundProperty

        /// <summary>
        /// Identifies the <see cref="Background"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BackgroundProperty =
            DependencyProperty.Register("Background", typeof(Brush), typeof(Overlay),
                new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromArgb(128, 0, 0, 0)), new PropertyChangedCallback(OnBackgroundPropertyChanged)));

        #endregion BackgroundProperty

        #region AdornerPropertyKey

        /// <summary>
        /// Identifies the <see cref="Adorner"/> dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey AdornerPropertyKey =
            DependencyProperty.RegisterAttachedReadOnly("Adorner", typeof(System.WeakReference<OverlayAdorner>), typeof(Overlay),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.OverridesInheritanceBehavior));

        /// <summary>
        /// Identifies the <see cref="Adorner"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AdornerProperty = Overlay.AdornerPropertyKey.DependencyProperty;

        #endregion AdornerPropertyKey

        #region IsShowingOverlayPropertyKey

        /// <summary>
        /// Identifies the <see cref="IsShowingOverlay"/> dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey IsShowingOverlayPropertyKey =
            DependencyProperty.RegisterReadOnly("IsShowingOverlay", typeof(bool), typeof(Overlay), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="IsShowingOverlay"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsShowingOverlayProperty = Overlay.IsShowingOverlayPropertyKey.DependencyProperty;

        #endregion IsShowingOverlayPropertyKey

        /// <summary>
        /// Individua la dependency property AdornerDataContextProperty
        /// </summary>
        public static DependencyProperty AdornerDataContextProperty =
            DependencyProperty.RegisterAttached("AdornerDataContext", typeof(object), typeof(Overlay), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Individua la dependency property AdornerContent
        /// </summary>
        public static DependencyProperty AdornerContentProperty =
            DependencyProperty.RegisterAttached("AdornerContent", typeof(object), typeof(Overlay), new FrameworkPropertyMetadata(null));

        #endregion DependencyProperties

        #region MethoRegion

        #region AdornerDataContext

        /// <summary>
        /// Permette di recuperare la proprietà AdornerDataContext attacched
        /// </summary>
        /// <param name="element"></param>
        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static object GetAdornerDataContext(UIElement element) => element.GetValue(AdornerDataContextProperty);

        /// <summary>
        /// Permette di impostare la proprietà AdornerDataContext attacched
        /// </summary>
        /// <param name="element"></param>
        /// <param name="value"></param>
        public static void SetAdornerDataContext(UIElement element, object value)
        {
            element.SetValue(AdornerDataContextProperty, value);
            // The adorner is held weakly, so it may already be gone; only a live adorner gets the
            // new value pushed into it.
            var wAdorner = GetAdorner(element);
            if (wAdorner != null && wAdorner.TryGetTarget(out var adorner))
            {
                adorner.DataContext = value;
            }
        }

        #endregion AdornerDataContext

        #region AdornerContent

        /// <summary>
        /// Permette di recuperare la proprietà AdornerContent attacched
        /// </summary>
        /// <param name="element"></param>
        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static object GetAdornerContent(UIElement element) => element.GetValue(AdornerContentProperty);

        /// <summary>
        /// Permette di impostare la proprietà AdornerContent attacched
        /// </summary>
        /// <param name="element"></param>
        /// <param name="value"></param>
        public static void SetAdornerContent(UIElement element, object value)
        {
            element.SetValue(AdornerContentProperty, value);
            var wAdorner = GetAdorner(element);
            if (wAdorner != null && wAdorner.TryGetTarget(out var adorner))
            {
                // The cast throws if a non-UIElement value is set here.
                adorner.Content = (UIElement)value;
            }
        }

        #endregion AdornerContent

        #region Adorner

        /// <summary>
        /// Gets the value of the <see cref="AdornerProperty"/> attached property
        /// for a given dependency object.
        /// </summary>
        /// <param name="obj">The object to which the property value is written.</param>
        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static System.WeakReference<OverlayAdorner> GetAdorner(UIElement obj)
        {
            // The property inherits down the tree, so a descendant of a shown element can read the
            // same weak reference.
            return (System.WeakReference<OverlayAdorner>)obj.GetValue(Overlay.AdornerProperty);
        }

        private static void SetAdorner(UIElement obj, System.WeakReference<OverlayAdorner> value)
        {
            obj.SetValue(Overlay.AdornerPropertyKey, value);
            var wAdorner = value;
            var dataContext = GetAdornerDataContext(obj);
            // A null data context is not pushed, so an adorner keeps whatever DataContext it
            // already has unless a value was set on the element.
            if(dataContext != null && wAdorner != null && wAdorner.TryGetTarget(out var adorner))
            {
                adorner.DataContext = dataContext;
            }
        }

        #endregion Adorner

        #region TryShowAsOverlay

        /// <summary>
        /// Permette di mostrare l'<see cref="OverlayAdorner"/> agganciandolo al primo <see cref="Overlay"/> trovato risalendo il visual tree dal parametro parent. 
        /// </summary>
        /// <param name="parent">il <see cref="UIElement"/> di riferimento</param>
        /// <param name="overlayStyle">lo stile da applicare all'<see cref="OverlayAdorner"/></param>
        /// <param name="key">Al key per individuare l'<see cref="OverlayAdorner"/></param>
        public static OverlayAdorner TryShowAsOverlay(UIElement parent, Style overlayStyle, string key = null)
        {
             // Returns null instead of throwing when no Overlay is found above the parent.
             var overlay = VisualTreeHelper.FindUp<Overlay>(parent)?.FirstOrDefault() ;
            return overlay == null ? null : overlay.Show(overlayStyle, key);
        }

        /// <summary>
        /// Permette di mostrare l'<see cref="OverlayAdorner"/> agganciandolo al primo <see cref="Overlay"/> trovato risalendo il visual tree dal parametro parent. 
        /// </summary>
        /// <param name="parent">il <see cref="UIElement"/> di riferimento</param>
        /// <param name="element">il <see cref="UIElement"/> da mostrare sopra l'adorner</param>
        /// <param name="key">Al key per individuare l'<see cref="OverlayAdorner"/></param>
        public static OverlayAdorner TryShowAsOverlay(UIElement parent, UIElement element, string key = null)
        {
            var overlay = VisualTreeHelper.FindUp<Overlay>(parent)?.FirstOrDefault();
            return overlay == null ? null : overlay.Show(element, key);
        }

        #endregion TryShowAsOverlay

        #region TryHideOverlay

        /// <summary>
        /// Permette di nascondere gli <see cref="OverlayAdorner"/> del primo <see cref="Overlay"/> trovato risalendo il visual tree dal parametro parent. 
        /// </summary>
        /// <param name="parent">il <see cref="UIElement"/> di riferimento</param>
        /// <param name="key">Al key per individuare l'<see cref="OverlayAdorner"/></param>
        public static bool TryHideOverlay(UIElement parent, string key = null)
        {
            var overlay = VisualTreeHelper.FindUp<Overlay>(parent)?.FirstOrDefault();
            // True only if at least one adorner with a matching key was hidden; a null key matches
            // adorners that were shown without a key.
            return overlay != null && overlay.Hide(key) > 0;
        }

        /// <summary>
        /// Permette di nascondere l'<see cref="OverlayAdorner"/> del primo <see cref="Overlay"/> trovato risalendo il visual tree dal parametro parent. 
        /// </summary>
        /// <param name="parent">il <see cref="UIElement"/> di riferimento</param>
        /// <param name="element">il <see cref="UIElement"/> da cui risalire all'<see cref="OverlayAdorner"/> </param>
        public static bool TryHideOverlay(UIElement parent, UIElement element)
        {
            var overlay = VisualTreeHelper.FindUp<Overlay>(parent)?.FirstOrDefault();
            return overlay != null && overlay.Hide(element);
        }

        /// <summary>
        /// Permette di nascondere l'<see cref="OverlayAdorner"/> dall'<see cref="Overlay"/> che adorna. 
        /// </summary>
        /// <param name="adorner">il <see cref="OverlayAdorner"/> da nascondere</param>
        public static bool TryHideOverlay(OverlayAdorner adorner)
        {
            // The adorner is always created with an Overlay as its adorned element, so this cast
            // holds for adorners made by Show.
            return ((Overlay)adorner.AdornedElement).Hide(adorner.Content);
        }
        #endregion TryHideOverlay

        #region AdornerStyle

        /// <summary>
        /// Permette di impostare la proprietà AdornerStyle
        /// </summary>
        /// <param name="element"></param>
        /// <param name="value"></param>
        public static void SetAdornerStyle(UIElement element, Style value) =>
             element.SetValue(AdornerStyleProperty, value);

        /// <summary>
        /// Permette di recuperare la proprietà AdornerStyle
        /// </summary>
        /// <param name="element"></param>
        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static Style GetAdornerStyle(UIElement element) =>
           (Style)element.GetValue(AdornerStyleProperty);

        #endregion AdornerStyle

        #endregion MethoRegion

        #region EventHandler
        /// <summary>
        /// The background adorner draws the brush in OnRender, so a new brush needs a redraw to
        /// appear.
        /// </summary>
        private static void OnBackgroundPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((Overlay)obj).m_BackgroundAdorner.InvalidateVisual();
        }
        #endregion EventHandler

        #region Properties
        private readonly BackgroundAdorner m_BackgroundAdorner;
        /// <summary>
        /// Counts the overlay adorners currently in the layer; the dimmed background is shown while
        /// it is above zero.
        /// </summary>
        private int m_Overlays;

        /// <summary>
        /// Gets or sets the background used to hide the <see cref="UIElement"/> below the <see cref="Overlay"/>.
        /// </summary>
        /// <value>The <see cref="Brush"/> that is used to hide the <see cref="UIElement"/> below the <see cref="Overlay"/>.</value>
        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="UIElement"/> that hosts the <see cref="Overlay"/>.
        /// </summary>
        /// <value>The <see cref="UIElement"/> that is being overlayed.</value>
        public override UIElement Child
        {
            get
            {
                return base.Child;
            }
            set
            {
                if (Child != value)
                {
                    UIElement old = Child;
                    base.Child = value;
                    OnChildChanged(old, value);
                }
            }
        }

        /// <summary>
        /// Gets a <see cref="bool"/> value that indicates if the <see cref="Overlay"/> is being displayed.
        /// </summary>
        /// <value><c>True</c> if the overlay is being displayed; <c>false</c> otherwise.</value>
        public bool IsShowingOverlay
        {
            get { return (bool)GetValue(IsShowingOverlayProperty); }
            private set { SetValue(Overlay.IsShowingOverlayPropertyKey, value); }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Overlay"/> class.
        /// </summary>
        public Overlay()
        {
            // Clipping keeps overlay content from drawing outside the decorator.
            base.AdornerLayer.ClipToBounds = true;

            m_BackgroundAdorner = new BackgroundAdorner(this) { Visibility = Visibility.Collapsed, IsHitTestVisible = false };
            base.AdornerLayer.Add(m_BackgroundAdorner);

            m_Overlays = 0;

            // Sizing the adorner layer to the decorator makes the adorners measure against its
            // full area.
            base.AdornerLayer.SetBinding(Overlay.WidthProperty, this, new PropertyPath("ActualWidth"), null, null, BindingMode.Default);
            base.AdornerLayer.SetBinding(Overlay.HeightProperty, this, new PropertyPath("ActualHeight"), null, null, BindingMode.Default);

            base.CommandBindings.Add(new CommandBinding(ShowOverlay, OnShowOverlayExecuted));
            base.CommandBindings.Add(new CommandBinding(ShowOverlayAndHideSource, OnShowOverlayAndHideSourceExecuted));
            base.CommandBindings.Add(new CommandBinding(HideOverlay, OnHideOverlayExecuted));
        }

        /// <summary>
        /// The overlay is shown before the source is hidden, so the source is hidden even if Show
        /// returned null for an element already on display.
        /// </summary>
        private void OnShowOverlayAndHideSourceExecuted(object obj, ExecutedRoutedEventArgs e)
        {
            OnShowOverlayExecuted(obj, e);
            var source = e.Source as UIElement;
            if(source != null)
            {
                // Hidden rather than Collapsed keeps the source's space in the layout; Hide
                // restores it to Visible.
                source.Visibility = Visibility.Hidden;
            }
        }

        private void OnShowOverlayExecuted(object obj, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is UIElement overlayElement)
            {
                var adorner = Show(overlayElement, sourceElement: e.Source as UIElement, originalSourceElement: e.OriginalSource as UIElement);
            }
            else
            {
                if(e.OriginalSource is FrameworkElement frameworkElement)
                {
                    if(frameworkElement.DataContext is IProvideWindowsInteraction<int> providerWindowsInteraction)
                    {
                        // Copies the source data into the destination before the overlay opens, so
                        // the overlay starts from the current values.
                        providerWindowsInteraction.DstData = providerWindowsInteraction.SrcData;
                    }
                }
                // With no element parameter, the overlay content comes from the AdornerStyle set
                // on the original source.
                var adorner = Show(Overlay.GetAdornerStyle(e.OriginalSource as UIElement),sourceElement: e.Source as UIElement, originalSourceElement: e.OriginalSource as UIElement);

                if (e.OriginalSource is FrameworkElement)
                {
                    // Binding rather than copying keeps the overlay in step if the source's
                    // DataContext changes later.
                    adorner.SetBinding(OverlayAdorner.DataContextProperty, e.OriginalSource, new PropertyPath("DataContext"), null, null, BindingMode.Default);
                }
                // A string parameter becomes the key later used by the HideOverlay command or
                // Hide(string).
                adorner.Key = e.Parameter as string;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Parameters that are neither a UIElement nor a string are ignored.
        /// </summary>
        private void OnHideOverlayExecuted(object obj, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is UIElement element)
            {
                Hide(element);
            }
            else if (e.Parameter is string key)
            {
                Hide(key);
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The child is disabled while an overlay is showing, so it cannot be used beneath the
        /// dimmed area.
        /// </summary>
        protected virtual void OnChildChanged(UIElement oldValue, UIElement newValue)
        {
            if (oldValue != null)
            {
                BindingOperations.ClearBinding(oldValue, UIElement.IsEnabledProperty);
            }

            if (newValue != null)
            {
                newValue.SetBinding(UIElement.IsEnabledProperty, this, new PropertyPath("IsShowingOverlay"), NotBooleanConverter.Default, null, BindingMode.OneWay);
            }
        }

        public OverlayAdorner Show(Style overlayStyle, string key = null, UIElement sourceElement = null, UIElement originalSourceElement = null)
        {
            UIElement element = new ContentControl()
            {
                Style = overlayStyle,
                FocusVisualStyle = null
            };
            return Show(element, key,sourceElement,originalSourceElement);
        }

        /// <summary>
        /// Returns null when the element already has a live adorner, so the same element is never
        /// shown twice.
        /// </summary>
        public OverlayAdorner Show(UIElement element, string key = null, UIElement sourceElement = null, UIElement originalSourceElement = null)
        {
            var wAdorner = GetAdorner(element);

            if (wAdorner == null || !wAdorner.TryGetTarget(out var adorner))
            {
                var overlayAdorner = new OverlayAdorner(this, element)
                {
                    Key = key,
                    SourceElement = sourceElement,
                    OriginalSourceElement = originalSourceElement
                };
                // The weak reference is stored on the element so Hide can find the adorner from
                // the content alone.
                SetAdorner(element, new System.WeakReference<OverlayAdorner>(overlayAdorner));

                AddOverlayAdorner(overlayAdorner);

                return overlayAdorner;
            }

            return null;
        }

        public bool Hide(OverlayAdorner adorner) => Hide(adorner.Content);

        public bool Hide(UIElement element)
        {
            var wAdorner = GetAdorner(element);

            if (wAdorner == null || !wAdorner.TryGetTarget(out var adorner))
            {
                return false;
            }

            // Only an adorner that belongs to this Overlay is removed; otherwise nothing changes
            // and false is returned.
            if (RemoveOverlayAdorner(adorner))
            {
                if(adorner.SourceElement != null)
                {
                    adorner.SourceElement.Visibility = Visibility.Visible;
                    // Focus is returned after a delay so the overlay's removal and the source's
                    // re-showing have taken effect; focus goes to the nearest focusable, enabled
                    // ancestor of the original source.
                    Task.Factory.StartOnNextUiCycle(() => {
                        Keyboard.ClearFocus();
                        Keyboard.Focus(VisualTreeHelper.FindUp<UIElement>(adorner.OriginalSourceElement, x => x.Focusable && x.IsEnabled).FirstOrDefault());
                    },500);
                }
                // Clearing the reference lets the same element be shown again later.
                SetAdorner(adorner.Content, null);
                return true;
            }

            return false;
        }

        public int Hide(string key)
        {
            int cnt = 0;
            var adorners = this.AdornerLayer.GetAdorners(this);
            if(adorners != null)
            {
                // ToArray snapshots the matches because hiding removes adorners from the layer
                // being enumerated.
                foreach (var adorner in adorners.OfType<OverlayAdorner>().Where(adorner => string.Equals(adorner.Key, key)).ToArray())
                {
                    Hide(adorner.Content);
                    ++cnt;
                }
            }
            return cnt;
        }

        private void Show()
        {
            m_BackgroundAdorner.Visibility = Visibility.Visible;
            m_BackgroundAdorner.IsHitTestVisible = true;
            IsShowingOverlay = true;
        }

        private void Hide()
        {
            m_BackgroundAdorner.Visibility = Visibility.Collapsed;
            m_BackgroundAdorner.IsHitTestVisible = false;
            IsShowingOverlay = false;
        }

        private void AddOverlayAdorner(OverlayAdorner adorner)
        {
            base.AdornerLayer.Add(adorner);

            ++m_Overlays;
            // Only the first overlay turns the background on, so stacked overlays share one dimmed
            // layer.
            if (m_Overlays == 1)
            {
                Show();
            }
            adorner.IsEnabled = true;
        }

        private bool RemoveOverlayAdorner(OverlayAdorner adorner)
        {
            if (adorner.AdornedElement == this)
            {
                base.AdornerLayer.Remove(adorner);

                --m_Overlays;
                // The background stays until the last overlay is removed.
                if (m_Overlays == 0)
                {
                    Hide();
                }
                return true;
            }

            return false;
        }

        #endregion Methods

        #region BackgroundAdorner

        /// <summary>
        /// Represents a private <see cref="Adorner"/> type that is used as the background for the <see cref="Overlay"/>.
        /// </summary>
        private class BackgroundAdorner : Adorner
        {
            #region Methods

            /// <summary>
            /// Initializes the static members of the <see cref="BackgroundAdorner"/> class.
            /// </summary>
            static BackgroundAdorner()
            {
                // The coercion forces IsEnabled to true, so the background is never disabled, not
                // even when the Overlay itself is disabled.
                IsEnabledProperty.OverrideMetadata(typeof(BackgroundAdorner),
                    new UIPropertyMetadata(true, null, (obj, value) => true));
            }

            #endregion Methods

            #region Properties

            private Overlay AdornedOverlay
            {
                get
                {
                    return (Overlay)AdornedElement;
                }
            }

            #endregion Properties

            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="BackgroundAdorner"/> class.
            /// </summary>
            /// <param name="overlay">The adorned <see cref="Overlay"/>.</param>
            public BackgroundAdorner(Overlay overlay)
                : base(overlay)
            {
            }

            #endregion Constructors

            #region UIElement Overrides

            protected override Size MeasureOverride(Size constraint)
            {
                base.MeasureOverride(constraint);
                // Returning the whole constraint makes the background fill the adorner layer,
                // which is bound to the Overlay's size.
                return constraint;
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                drawingContext.DrawRectangle(AdornedOverlay.Background, null, new Rect(DesiredSize));
            }

            #endregion UIElement Overrides
        }

        #endregion BackgroundAdorner
    }
}
