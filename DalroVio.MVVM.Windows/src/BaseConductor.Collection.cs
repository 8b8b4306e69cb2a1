using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Caliburn.Micro;
using DalroVio.MVVM.Windows.Interfaces;

namespace DalroVio.MVVM.Windows
{
    public partial class BaseConductor<T>
    {
        /// <summary>
        /// The conductors of many items. Each routes Parent through GetParent/SetParent as
        /// <see cref="BaseConductor{T}"/> does; keep the four classes in step.
        /// </summary>
        public class Collection
        {
            /// <summary>
            /// All items are active while the conductor is.
            /// </summary>
            public class AllActive : Conductor<T>.Collection.AllActive, IConductor<T>
            {
                public sealed override object Parent
                {
                    get => GetParent();
                    set => SetParent(value);
                }

                protected object GetParent() => base.Parent;

                protected virtual bool SetParent(object value)
                {
                    var oldValue = base.Parent;
                    if (oldValue != value)
                    {
                        base.Parent = value;
                        OnParentChanged(oldValue, value);
                        return true;
                    }

                    return false;
                }

                protected virtual void OnParentChanged([AllowNull] object oldValue, [AllowNull] object newValue)
                {
                }
            }

            /// <summary>
            /// One item is active at a time; activating another deactivates the previous one
            /// without closing it.
            /// </summary>
            public class OneActive : Conductor<T>.Collection.OneActive, IConductor<T>, IHaveActiveItem<T>
            {
                public sealed override object Parent
                {
                    get => GetParent();
                    set => SetParent(value);
                }

                protected object GetParent() => base.Parent;

                protected virtual bool SetParent(object value)
                {
                    var oldValue = base.Parent;
                    if (oldValue != value)
                    {
                        base.Parent = value;
                        OnParentChanged(oldValue, value);
                        return true;
                    }

                    return false;
                }

                protected virtual void OnParentChanged([AllowNull] object oldValue, [AllowNull] object newValue)
                {
                }

                /// <summary>
                /// Sets DisplayName; true when it changed.
                /// </summary>
                protected virtual bool SetDisplayName(string value)
                {
                    if (!string.Equals(DisplayName, value))
                    {
                        DisplayName = value;
                        return true;
                    }

                    return false;
                }
            }

            /// <summary>
            /// Items are active one after the other, in the order they were activated: an item
            /// activated while another is active waits in Items, and becomes active once the items
            /// before it are closed (e.g. dialogs shown one at a time).
            /// </summary>
            public class Sequential : OneActive
            {
                public override void ActivateItem(T item)
                {
                    if (item != null && ActiveItem != null && !EqualityComparer<T>.Default.Equals(item, ActiveItem))
                    {
                        // Queued: ActivationProcessed is raised when its turn comes.
                        EnsureItem(item);
                        return;
                    }

                    base.ActivateItem(item);
                }

                /// <summary>
                /// The item queued right after the closed one; the one before it when it was the
                /// last.
                /// </summary>
                protected override T DetermineNextItemToActivate(IList<T> list, int lastIndex)
                {
                    if (lastIndex >= 0 && lastIndex + 1 < list.Count)
                        return list[lastIndex + 1];

                    if (lastIndex > 0 && lastIndex - 1 < list.Count)
                        return list[lastIndex - 1];

                    return default;
                }
            }

            /// <summary>
            /// Steps gone through both ways: besides the queued activation of <see cref="Sequential"/>,
            /// <see cref="JumpToItem"/> makes any item the active one at once (the one before it is
            /// deactivated, not closed, so it can be come back to). <see cref="IsNextVisible"/> tells the
            /// view whether to offer the step forward. The children reported through IParent are those
            /// of the protected <see cref="GetChildren"/>, which derived conductors may widen or narrow.
            /// </summary>
            public class TwoWaySequential : Sequential, IParent<T>
            {
                private bool m_IsNextVisible;

                public bool IsNextVisible
                {
                    get => m_IsNextVisible;
                    set
                    {
                        if (m_IsNextVisible != value)
                        {
                            m_IsNextVisible = value;
                            NotifyOfPropertyChange(nameof(IsNextVisible));
                        }
                    }
                }

                /// <summary>
                /// Makes <paramref name="item"/> the active item now, without waiting for the active one
                /// to close; null or the active item itself go the ordinary way.
                /// </summary>
                public void JumpToItem(T item)
                {
                    if (item != null && !EqualityComparer<T>.Default.Equals(item, ActiveItem))
                        ChangeActiveItem(item, false);
                    else
                        ActivateItem(item);
                }

                IEnumerable<T> IParent<T>.GetChildren() => GetChildren();

                System.Collections.IEnumerable IParent.GetChildren() => GetChildren();

                /// <summary>
                /// The children this conductor reports: its items.
                /// </summary>
                protected new virtual IEnumerable<T> GetChildren() => base.GetChildren();
            }
        }
    }
}
