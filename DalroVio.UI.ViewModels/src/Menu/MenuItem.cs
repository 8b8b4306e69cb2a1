/*
 * Base menu item view model. Each item has a Guid, a priority, an image URI and its own bindable
 * child items, so items nest into a tree under a menu. Its children are kept parented to it, and
 * SetParent rejects any parent that is not a menu or another menu item. The setters raise change
 * notifications only when the value differs.
 */
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.UI.Menu;
using Caliburn.Micro;
using System;
using System.Collections.Generic;

namespace DalroVio.UI.ViewModels.Menu
{
    /// <summary>
    /// Defines a basic menu item.
    /// </summary>
    public class MenuItem : LocalizableChild, IMenuItem
    {
        #region - Properties -

        public BindableCollection<IMenuItem> Items { get; private set; }

        #endregion

        #region - IHavePriority -

        public IComparable Priority
        {
            get
            {
                return this.m_Priority;
            }
            set
            {
                // Priority is compared by reference, not by value, so assigning an equal but
                // separately boxed value, e.g. a new boxed 5 over an old boxed 5, still raises a
                // notification.
                if (ReferenceEquals(this.m_Priority, value) == false)
                {
                    this.m_Priority = value;
                    NotifyOfPropertyChange(() => Priority);
                }
            }
        }
        #endregion

        #region - MVVM.IHaveImage -

        /// <summary>
        /// Gets or sets the image resource.
        /// </summary>
        public System.Uri ImageUri
        {
            get { return this.m_ImageResource; }
            set
            {
                // The != on Uri uses Uri's overloaded equality, so assigning an equal address does
                // not notify.
                if (m_ImageResource != value)
                {
                    m_ImageResource = value;
                    NotifyOfPropertyChange(() => ImageUri);
                }
            }
        }
        #endregion

        #region IUnique implementation

        public Guid Guid { get; private set; }
        #endregion

        #region - Fields -

        private Uri m_ImageResource;
        private IComparable m_Priority;
        #endregion

        #region - Constructors -
        public MenuItem(Guid? guid = null) : base()
        {
            // Without a supplied Guid each item gets a new one.
            Guid = guid ?? Guid.NewGuid();
            Items = new BindableCollection<IMenuItem>();

            // Synchronize the items' parent.
            this.SyncParent(Items);
        }
        #endregion

        #region - IParent -

        /// <summary>
        /// Returns the current Items lazily for Caliburn's non-generic parent interface; the
        /// generic version below does the same.
        /// </summary>
        System.Collections.IEnumerable Caliburn.Micro.IParent.GetChildren()
        {
            foreach (var item in Items)
            {
                yield return item;
            }

            yield break;
        }
        IEnumerable<IMenuItem> IParent<IMenuItem>.GetChildren()
        {
            foreach (var item in Items)
            {
                yield return item;
            }

            yield break;
        }
        #endregion

        #region - IHaveParent Overrides -

        protected override bool SetParent(object value)
        {
            // Null passes the check so an item can be detached from its parent.
            if (value != null)
            {
                // Verify if the value is an IMenuItem.
                if (!(value is IMenuItem || value is IMenu))
                {
                    // Throws before the base call, so the base setter is never reached with a
                    // parent of the wrong type.
                    throw new InvalidOperationException(
                        String.Format(
                            "The parent of a {0} can only be a {1} or {2}", 
                            GetType(), 
                            typeof(IMenu), 
                            typeof(IMenuItem)));
                }
            }

            return base.SetParent(value);
        }

        #endregion
    }
}
