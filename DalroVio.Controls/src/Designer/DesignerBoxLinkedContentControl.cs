using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DalroVio.Controls.Designer
{
    /// <summary>
    /// A content control laid out inside another control (e.g. the members of an array group) whose data context
    /// also stands as an item of the surrounding <see cref="DesignerBox"/>: the linked item is kept over this
    /// control (<see cref="Realign"/>) and at its size (<see cref="RefreshSize"/>).
    /// </summary>
    public class DesignerBoxLinkedContentControl : ContentControl
    {
        private static readonly List<System.WeakReference<DesignerBoxLinkedContentControl>> m_loaded = new List<System.WeakReference<DesignerBoxLinkedContentControl>>();

        public DesignerBoxLinkedContentControl()
        {
            Loaded += (s, e) => register(this);
            Unloaded += (s, e) => unregister(this);
        }

        /// <summary>
        /// Realigns every loaded linked control (after a layout was loaded, for instance).
        /// </summary>
        public static void RequestRealign()
        {
            List<DesignerBoxLinkedContentControl> controls;
            lock (m_loaded)
            {
                m_loaded.RemoveAll(x => !x.TryGetTarget(out _));
                controls = m_loaded.Select(x => x.TryGetTarget(out var c) ? c : null).Where(x => x != null).ToList();
            }
            foreach (var control in controls)
                control.Realign();
        }

        private static void register(DesignerBoxLinkedContentControl control)
        {
            lock (m_loaded)
            {
                if (!m_loaded.Any(x => x.TryGetTarget(out var c) && c == control))
                    m_loaded.Add(new System.WeakReference<DesignerBoxLinkedContentControl>(control));
            }
        }

        private static void unregister(DesignerBoxLinkedContentControl control)
        {
            lock (m_loaded)
                m_loaded.RemoveAll(x => !x.TryGetTarget(out var c) || c == control);
        }

        /// <summary>
        /// The item of the surrounding designer box that shows this control's data context (directly, or through a
        /// content control wrapping it).
        /// </summary>
        public bool TryGetLinkedItem(out DesignerBoxItem linkedItem)
        {
            linkedItem = null;
            var box = findParent<DesignerBox>(this);
            if (box == null || DataContext == null)
                return false;

            foreach (var item in box.Items)
            {
                var content = item is ContentControl wrapper && !(item is DesignerBoxItem) ? wrapper.Content : item;
                if (!Equals(content, DataContext))
                    continue;
                linkedItem = box.ItemContainerGenerator.ContainerFromItem(item) as DesignerBoxItem;
                return linkedItem != null;
            }
            return false;
        }

        /// <summary>
        /// Moves the linked item over this control.
        /// </summary>
        public void Realign()
        {
            if (!TryGetLinkedItem(out var linkedItem))
                return;
            var canvas = VisualTreeHelper.GetParent(linkedItem) as UIElement;
            if (canvas == null || !IsVisible)
                return;
            var position = TransformToVisual(canvas).Transform(new Point(0, 0));
            Canvas.SetLeft(linkedItem, position.X);
            Canvas.SetTop(linkedItem, position.Y);
        }

        /// <summary>
        /// Gives the linked item this control's size.
        /// </summary>
        public void RefreshSize()
        {
            if (!TryGetLinkedItem(out var linkedItem))
                return;
            linkedItem.Width = ActualWidth;
            linkedItem.Height = ActualHeight;
        }

        /// <summary>
        /// Releases the linked item from this control, whose data context left the control that lays it out (an array
        /// group): unless it keeps its place, the item moves just outside that control's area, beside a vertical stack
        /// and below a horizontal one.
        /// </summary>
        /// <param name="keepPosition">Leave the linked item where it stands</param>
        /// <param name="groupWidth">Width of the control that laid the item out</param>
        /// <param name="groupHeight">Height of the control that laid the item out</param>
        /// <param name="orientation">Stacking direction of that control</param>
        public void Unlink(bool keepPosition, double groupWidth, double groupHeight, Orientation orientation)
        {
            if (keepPosition || !TryGetLinkedItem(out var linkedItem))
                return;
            var left = Canvas.GetLeft(linkedItem);
            var top = Canvas.GetTop(linkedItem);
            if (orientation == Orientation.Vertical)
                Canvas.SetLeft(linkedItem, (double.IsNaN(left) ? 0 : left) + groupWidth);
            else
                Canvas.SetTop(linkedItem, (double.IsNaN(top) ? 0 : top) + groupHeight);
        }

        private static T findParent<T>(DependencyObject child) where T : DependencyObject
        {
            var parent = VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
                parent = VisualTreeHelper.GetParent(parent);
            return parent as T;
        }
    }
}
