using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace DalroVio.Windows
{
    /// <summary>
    /// Searches of the visual tree (falling back to the logical tree where an element has no
    /// visual parent), plus designer and drag helpers. A max depth of -1 means no limit.
    /// </summary>
    public static class VisualTreeHelper
    {
        /// <summary>
        /// True when the code runs inside a XAML designer rather than in the application.
        /// </summary>
        public static bool IsInDesignMode
        {
            get
            {
                var descriptor = DependencyPropertyDescriptor.FromProperty(DesignerProperties.IsInDesignModeProperty, typeof(FrameworkElement));
                return (bool)descriptor.Metadata.DefaultValue;
            }
        }

        /// <summary>
        /// The closest ancestor of type <typeparamref name="T"/> that matches the predicate, not
        /// counting <paramref name="child"/> itself; null when there is none within maxDepth levels.
        /// </summary>
        public static T FindParent<T>(this DependencyObject child, Predicate<T> predicate = null, int maxDepth = -1) where T : DependencyObject
        {
            var depth = 0;
            for (var parent = getParent(child); parent != null && (maxDepth < 0 || depth < maxDepth); parent = getParent(parent), depth++)
            {
                if (parent is T match && (predicate == null || predicate(match)))
                {
                    return match;
                }
            }
            return null;
        }

        /// <summary>
        /// <paramref name="element"/> and its ancestors, nearest first, that are of type
        /// <typeparamref name="T"/> and match the predicate.
        /// </summary>
        public static IEnumerable<T> FindUp<T>(this DependencyObject element, Predicate<T> predicate = null, int maxDepth = -1) where T : DependencyObject
        {
            var depth = 0;
            for (var current = element; current != null && (maxDepth < 0 || depth <= maxDepth); current = getParent(current), depth++)
            {
                if (current is T match && (predicate == null || predicate(match)))
                {
                    yield return match;
                }
            }
        }

        /// <summary>
        /// The nearest descendant (breadth first) of type <typeparamref name="T"/> that matches
        /// the predicate; null when there is none within maxDepth levels.
        /// </summary>
        public static T FindChild<T>(this DependencyObject parent, Predicate<T> predicate = null, int maxDepth = -1) where T : DependencyObject
        {
            return FindChildren(parent, predicate, maxDepth).FirstOrDefault();
        }

        /// <summary>
        /// Every descendant (breadth first) of type <typeparamref name="T"/> that matches the
        /// predicate, within maxDepth levels.
        /// </summary>
        public static IEnumerable<T> FindChildren<T>(this DependencyObject parent, Predicate<T> predicate = null, int maxDepth = -1) where T : DependencyObject
        {
            if (parent == null)
            {
                yield break;
            }

            var level = new List<DependencyObject> { parent };
            for (var depth = 0; level.Count > 0 && (maxDepth < 0 || depth < maxDepth); depth++)
            {
                var next = new List<DependencyObject>();
                foreach (var item in level)
                {
                    foreach (var child in getChildren(item))
                    {
                        if (child is T match && (predicate == null || predicate(match)))
                        {
                            yield return match;
                        }
                        next.Add(child);
                    }
                }
                level = next;
            }
        }

        /// <summary>
        /// <paramref name="element"/> (when it is a <typeparamref name="T"/>) and its descendants, breadth first, of type
        /// <typeparamref name="T"/> that match the predicate; nothing when the element is no DependencyObject.
        /// </summary>
        public static IEnumerable<T> FindDown<T>(this object element, Predicate<T> predicate = null, int maxDepth = -1) where T : DependencyObject
        {
            if (!(element is DependencyObject root))
            {
                yield break;
            }

            if (root is T self && (predicate == null || predicate(self)))
            {
                yield return self;
            }

            foreach (var child in FindChildren(root, predicate, maxDepth))
            {
                yield return child;
            }
        }

        /// <summary>
        /// The topmost visual under <paramref name="point"/> (in <paramref name="reference"/>'s coordinates) that is a
        /// <typeparamref name="T"/>, as its hit-test result; null when no such visual is there.
        /// </summary>
        public static HitTestResult HitTest<T>(Visual reference, Point point) where T : DependencyObject
        {
            HitTestResult result = null;
            System.Windows.Media.VisualTreeHelper.HitTest(reference,
                null,
                hit =>
                {
                    if (!(hit.VisualHit is T))
                        return HitTestResultBehavior.Continue;
                    result = hit;
                    return HitTestResultBehavior.Stop;
                },
                new PointHitTestParameters(point));
            return result;
        }

        /// <summary>
        /// The first open window of the application of type <typeparamref name="T"/>.
        /// </summary>
        public static T FindWindow<T>() where T : Window
        {
            return Application.Current?.Windows.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// True when the pointer moved from <paramref name="start"/> farther than the system drag
        /// distance (scaled by <paramref name="factor"/>) on either axis.
        /// </summary>
        public static bool IsDragGesture(Point start, Point current, double factor = 1)
        {
            return Math.Abs(current.X - start.X) > SystemParameters.MinimumHorizontalDragDistance * factor
                || Math.Abs(current.Y - start.Y) > SystemParameters.MinimumVerticalDragDistance * factor;
        }

        private static DependencyObject getParent(DependencyObject element)
        {
            if (element is Visual || element is Visual3D)
            {
                var parent = System.Windows.Media.VisualTreeHelper.GetParent(element);
                if (parent != null)
                {
                    return parent;
                }
            }
            return LogicalTreeHelper.GetParent(element);
        }

        private static IEnumerable<DependencyObject> getChildren(DependencyObject element)
        {
            if (element is Visual || element is Visual3D)
            {
                var count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(element);
                for (var i = 0; i < count; i++)
                {
                    yield return System.Windows.Media.VisualTreeHelper.GetChild(element, i);
                }
            }
            else
            {
                foreach (var child in LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>())
                {
                    yield return child;
                }
            }
        }
    }
}
