/*
 * Screen grouping option items under an options pane, with an image Uri, a Guid and a Priority.
 * Items holds the children. Both GetChildren forms enumerate it lazily, so the collection is read
 * only when iterated, and changing it mid-iteration makes the enumerator throw. SetParent
 * restricts the parent to an IOptionsPane or null.
 */
using System;
using Caliburn.Micro;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.UI.Options;
using DalroVio.MVVM.Interfaces;
using System.Collections.Generic;

namespace DalroVio.UI.ViewModels.Options
{
    public class OptionItemGroup : LocalizableScreen, IOptionItemGroup
    {
        private Uri m_ImageResource;

        public BindableCollection<IOptionItem> Items { get; private set; }

        public Uri ImageUri
        {
            get
            {
                return m_ImageResource;
            }
            set
            {
                // Uri's equality operator compares values, so an equal Uri in a new instance
                // raises no notification.
                if (m_ImageResource != value)
                {
                    m_ImageResource = value;
                    NotifyOfPropertyChange(() => ImageUri);
                }
            }
        }

        public new IOptionsPane Parent
        {
            // The base parent is an IOptionsPane or null, as SetParent enforces.
            get { return (IOptionsPane)base.GetParent(); }
            set { SetParent(value); }
        }

        public Guid Guid { get; private set; }

        public OptionItemGroup(Guid? guid = null) 
        {
            Guid = guid ?? Guid.NewGuid();
            Items = new BindableCollection<IOptionItem>();
        }

        /// <summary>
        /// The typed enumeration reads Items directly and does not pass through the virtual
        /// GetChildren, so overriding that method changes only the untyped view.
        /// </summary>
        IEnumerable<IOptionItem> IParent<IOptionItem>.GetChildren()
        {
            foreach (var i in Items)
            {
                yield return i;
            }
        }

        System.Collections.IEnumerable IParent.GetChildren()
        {
            return GetChildren();
        }

        /// <summary>
        /// Overridable untyped child list. By default it yields each entry of Items in order.
        /// </summary>
        protected virtual System.Collections.IEnumerable GetChildren()
        {
            foreach (var i in Items)
            {
                yield return i;
            }
        }

        protected override bool SetParent(object value)
        {
            if (value != null && !(value is IOptionsPane))
            {
                throw new InvalidOperationException(string.Format("The parent of a {0} can only be a {1}", GetType(), typeof(IOptionsPane)));
            }

            return base.SetParent(value);
        }

        private System.IComparable m_Priority;
        public System.IComparable Priority
        {
            get
            {
                return m_Priority;
            }
            set
            {
                if (m_Priority != value)
                {
                    m_Priority = value;
                    NotifyOfPropertyChange(() => Priority);
                }
            }
        }
    }
}
