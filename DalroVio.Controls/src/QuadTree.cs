using System.Collections.Generic;
using System.Windows;

namespace DalroVio.Controls
{
    /// <summary>
    /// Spatial index of values by their bounds: <see cref="GetNodesInside"/> returns the values whose
    /// bounds intersect a rectangle without looking at every value. A node splits in four once it holds
    /// more than <see cref="MaxNodeItems"/> values; a value whose bounds straddle the split lines stays
    /// in the node above.
    /// </summary>
    public class QuadTree<T>
    {
        private const int MaxNodeItems = 8;
        private const int MaxDepth = 16;

        private readonly Node m_Root;

        /// <summary>
        /// An empty tree with empty bounds.
        /// </summary>
        public QuadTree()
            : this(Rect.Empty)
        {
        }

        public QuadTree(Rect bounds)
        {
            Bounds = bounds;
            m_Root = new Node(bounds, 0);
        }

        /// <summary>
        /// The area the tree was built for; values outside it are still found, they are kept at the root.
        /// </summary>
        public Rect Bounds { get; private set; }

        public void Insert(T value, Rect bounds)
        {
            m_Root.Insert(new Entry(value, bounds));
        }

        /// <summary>
        /// Values whose bounds intersect <paramref name="bounds"/>.
        /// </summary>
        public IEnumerable<T> GetNodesInside(Rect bounds)
        {
            var result = new List<T>();
            m_Root.Collect(bounds, result);
            return result;
        }

        private readonly struct Entry
        {
            public Entry(T value, Rect bounds)
            {
                Value = value;
                Bounds = bounds;
            }

            public T Value { get; }

            public Rect Bounds { get; }
        }

        private sealed class Node
        {
            private readonly Rect m_Bounds;
            private readonly int m_Depth;
            private readonly List<Entry> m_Entries = new List<Entry>();
            private Node[] m_Children;

            public Node(Rect bounds, int depth)
            {
                m_Bounds = bounds;
                m_Depth = depth;
            }

            public void Insert(Entry entry)
            {
                if (m_Children != null)
                {
                    var child = ChildContaining(entry.Bounds);
                    if (child != null)
                    {
                        child.Insert(entry);
                        return;
                    }
                }

                m_Entries.Add(entry);

                if (m_Children == null && m_Entries.Count > MaxNodeItems && m_Depth < MaxDepth && !m_Bounds.IsEmpty && m_Bounds.Width > 0 && m_Bounds.Height > 0)
                {
                    Split();
                }
            }

            public void Collect(Rect bounds, List<T> result)
            {
                foreach (var entry in m_Entries)
                {
                    if (entry.Bounds.IntersectsWith(bounds))
                    {
                        result.Add(entry.Value);
                    }
                }

                if (m_Children == null)
                {
                    return;
                }

                foreach (var child in m_Children)
                {
                    if (child.m_Bounds.IntersectsWith(bounds))
                    {
                        child.Collect(bounds, result);
                    }
                }
            }

            private void Split()
            {
                var halfWidth = m_Bounds.Width / 2;
                var halfHeight = m_Bounds.Height / 2;
                m_Children = new[]
                {
                    new Node(new Rect(m_Bounds.Left, m_Bounds.Top, halfWidth, halfHeight), m_Depth + 1),
                    new Node(new Rect(m_Bounds.Left + halfWidth, m_Bounds.Top, halfWidth, halfHeight), m_Depth + 1),
                    new Node(new Rect(m_Bounds.Left, m_Bounds.Top + halfHeight, halfWidth, halfHeight), m_Depth + 1),
                    new Node(new Rect(m_Bounds.Left + halfWidth, m_Bounds.Top + halfHeight, halfWidth, halfHeight), m_Depth + 1),
                };

                var entries = m_Entries.ToArray();
                m_Entries.Clear();
                foreach (var entry in entries)
                {
                    var child = ChildContaining(entry.Bounds);
                    if (child != null)
                    {
                        child.Insert(entry);
                    }
                    else
                    {
                        m_Entries.Add(entry);
                    }
                }
            }

            private Node ChildContaining(Rect bounds)
            {
                foreach (var child in m_Children)
                {
                    if (child.m_Bounds.Contains(bounds))
                    {
                        return child;
                    }
                }
                return null;
            }
        }
    }
}
