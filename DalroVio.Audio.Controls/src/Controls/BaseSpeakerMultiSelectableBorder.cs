/*
 * Abstract base for selectable speaker tiles placed inside a DesignerBox. It keeps an IsAssigned
 * flag with a hook for subclasses and can show a semi-transparent text preview in the box's
 * adorner layer. AddAdorner builds the preview and records the tile's offset within the box. It
 * also subscribes to the root window's MouseMove, so the preview moves with the cursor, and
 * RemoveAdorner takes it down and unsubscribes. The container and its adorner layer are looked up
 * lazily and cached through weak references. GetNextValid searches the box's sorted items for
 * another tile that is enabled, unassigned and visible.
 */
using DalroVio.Audio.Entities;
using DalroVio.Controls;
using DalroVio.Controls.DragDrop;
using DalroVio.Controls.Designer;
using DalroVio.Extensions;
using DalroVio.Windows;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.ComponentModel;

namespace DalroVio.Audio.Controls
{
    public abstract class BaseSpeakerMultiSelectableBorder : MultiSelectableBorder
    {        
	    /// <summary>
	    /// Default is false. AffectsRender re-renders the tile on every change, and the change
	    /// callback passes e to the virtual OnIsAssignedChanged.
	    /// </summary>
	    public static readonly DependencyProperty IsAssignedProperty =
            DependencyProperty.Register("IsAssigned", typeof(bool), typeof(BaseSpeakerMultiSelectableBorder), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, onIsAssignedPropertyChanged));

        /// <summary>
        /// Default brush is ForestGreen; nothing in this class reads it.
        /// </summary>
        public static readonly DependencyProperty IsAssignedBackgroundProperty =
            DependencyProperty.Register("IsAssignedBackground", typeof(Brush), typeof(BaseSpeakerMultiSelectableBorder), new FrameworkPropertyMetadata(Brushes.ForestGreen));

        /// <summary>
        /// Sets this type as the default style key, so a theme style keyed on
        /// BaseSpeakerMultiSelectableBorder applies. Subclasses that do not override the key
        /// inherit it.
        /// </summary>
        static BaseSpeakerMultiSelectableBorder()
        {            
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BaseSpeakerMultiSelectableBorder), new FrameworkPropertyMetadata(typeof(BaseSpeakerMultiSelectableBorder)));
        }

        /// <summary>
        /// Non-null only while a preview is in the layer; RemoveAdorner uses it to decide whether
        /// there is anything to take down.
        /// </summary>
        private DropPreviewAdorner m_adorner;
        /// <summary>
        /// The weak references cache the ancestor box and the layer without keeping them alive.
        /// Once a target is collected, the getters look it up again.
        /// </summary>
        private System.WeakReference<AdornerLayer> m_adornerLayer;

        private System.WeakReference<DesignerBox> m_container;

        public bool IsAssigned
        {
            get { return (bool)GetValue(IsAssignedProperty); }
            set { SetValue(IsAssignedProperty, value); }
        }

        public Brush IsAssignedBackground
        {
            get { return (Brush)GetValue(IsAssignedBackgroundProperty); }
            set { SetValue(IsAssignedBackgroundProperty, value); }
        }

        /// <summary>
        /// Returns the cached box if it is still alive, otherwise searches the ancestors. A null
        /// result is not cached, so each call repeats the search until a box is found.
        /// </summary>
        protected DesignerBox Container
        {
            get
            {
                DesignerBox c;
                if (m_container != null && m_container.TryGetTarget(out c))
                    return c;
                c = DalroVio.Windows.VisualTreeHelper.FindParent<DesignerBox>(this);
                if (c == null)
                    return null;
                m_container = new System.WeakReference<DesignerBox>(c);
                return c;
            }
        }

        /// <summary>
        /// Built on Container, so it is null when the tile has no DesignerBox ancestor or the box
        /// has no adorner layer. A null result is not cached.
        /// </summary>
        protected AdornerLayer AdornerLayer
        {
            get
            {
                AdornerLayer layer;
                if (m_adornerLayer != null && m_adornerLayer.TryGetTarget(out layer))
                    return layer;
                DesignerBox box = Container;
                if (box == null)
                    return null;
                layer = AdornerLayer.GetAdornerLayer(box);
                if (layer == null)
                    return null;
                m_adornerLayer = new System.WeakReference<AdornerLayer>(layer);
                return layer;
            }
        }

        /// <summary>
        /// Tile origin within the box plus 25 on each axis, set in AddAdorner. Example: a tile at
        /// (100, 40) stores (125, 65), and a cursor at (130, 70) then places the preview at Left 5,
        /// Top 5.
        /// </summary>
        private Point m_initialPosition;
        private void m_mouseMoveHandler(object sender, MouseEventArgs e)
        {
            DesignerBox box = Container;
            // The window event can fire when no preview is shown or the box is gone; then there is
            // nothing to move.
            if (m_adorner == null || box == null)
                return;
            Point cur = e.GetPosition(box);
            m_adorner.Left = cur.X - m_initialPosition.X;
            m_adorner.Top = cur.Y - m_initialPosition.Y;
        }

        private static void onIsAssignedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BaseSpeakerMultiSelectableBorder)d).OnIsAssignedChanged(e);
        }

        /// <summary>
        /// Uses the text of the TextBlock returned by FindChild under this tile, or an empty string
        /// when none is found.
        /// </summary>
        protected virtual string GetAdornerContent()
        {
            TextBlock content = DalroVio.Windows.VisualTreeHelper.FindChild<TextBlock>(this);
            if (content != null)
                return content.Text;
            else return "";
        }

        /// <summary>
        /// Empty hook, called on every IsAssigned change with the old and new values in e.
        /// </summary>
        protected virtual void OnIsAssignedChanged(DependencyPropertyChangedEventArgs e)
        { }

        public void AddAdorner()
        {
            // Needs the tile loaded and a root window, box and layer; if any is missing, no
            // preview is made.
            if (!IsLoaded)
                return;
            Window w = RootWindow;
            DesignerBox box = Container;
            AdornerLayer layer = AdornerLayer;
            if (box == null || layer == null || w == null)
                return;
            // Clears any earlier preview first, so the layer holds only this tile's newest one.
            RemoveAdorner();
            //Create here the adorner content
            Grid adornerGrid = new Grid();
            adornerGrid.Height = 25;
            adornerGrid.Background = SelectedBackground;
            adornerGrid.Opacity = 0.5;
            Viewbox v = new Viewbox();
            TextBlock content = new TextBlock();
            content.Text = GetAdornerContent();
            content.Margin = new Thickness(5,5,5,5);
            v.Child = content;
            adornerGrid.Children.Add(v);
            // TransformToAncestor throws InvalidOperationException when the box is not an ancestor
            // of this tile. The method then returns with no preview, and the earlier one is
            // already removed.
            try {
                m_initialPosition = this.TransformToAncestor(box).Transform(new Point(0, 0));
                m_initialPosition.X += 25;
                m_initialPosition.Y += 25;
            }
            catch(InvalidOperationException)
            {
                return;
            }

            m_adorner = new DropPreviewAdorner(adornerGrid, this);
            layer.Add(m_adorner);
            // Removing before adding leaves exactly one subscription, even when RemoveAdorner
            // returned early and did not unsubscribe.
            w.MouseMove -= m_mouseMoveHandler;
            w.MouseMove += m_mouseMoveHandler;
        }

        /// <summary>
        /// this method return the next valid output that is enabled, not already assigned and visible.
        /// It checks only the first DesignerBox parent.
        /// </summary>
        public BaseSpeakerMultiSelectableBorder GetNextValid()
        {
            DesignerBox container = Container;
            if (container == null)
                return null;
            // Flattens each sorted item's BaseSpeakerMultiSelectableBorder descendants in order,
            // then calls NextOrDefault with this tile, the enabled, unassigned and visible test,
            // and true.
            BaseSpeakerMultiSelectableBorder child =
            container.GetSortedItems()
            .SelectMany((System.Windows.Controls.ContentControl child) => DalroVio.Windows.VisualTreeHelper.FindChildren<BaseSpeakerMultiSelectableBorder>(child))
            .NextOrDefault(this, (sp) => sp.IsEnabled && !sp.IsAssigned && sp.IsVisible, true);
            return child;
        }

        public void RemoveAdorner()
        {
            AdornerLayer layer = AdornerLayer;
            // Returns early when there is no preview or no layer is found.
            if (m_adorner == null || layer == null)
                return;
            layer.Remove(m_adorner);
            // Clearing the field tells the move handler and later calls that no preview is shown.
            m_adorner = null;
            Window w = RootWindow;
            if (w != null)
                w.MouseMove -= m_mouseMoveHandler;
        }
    }
}
