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

        private static T findParent<T>(DependencyObject child) where T : DependencyObject
        {
            var parent = VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
                parent = VisualTreeHelper.GetParent(parent);
            return parent as T;
        }
    }
}
