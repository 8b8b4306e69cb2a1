/*
 * Represents a menu divider as a menu item with no text, description, image or children, so it can
 * sit in the same item collections as ordinary entries. Its only real state is a priority, a Guid
 * identity and a parent limited to menus or menu items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Caliburn.Micro;
using DalroVio.MVVM;
using DalroVio.MVVM.Interfaces;
using DalroVio.UI.Menu;

namespace DalroVio.UI.ViewModels.Menu
{
    public class Separator : PropertyChangedBase, IMenuItem, ISeparator
    {
        private object m_Parent;
        private IComparable m_Priority;        
        /// <summary>
        /// Every separator returns the same static empty collection, which is shared across all
        /// instances.
        /// </summary>
        BindableCollection<IMenuItem> IMenuItem.Items => m_Empty;
        public IComparable Priority { get => m_Priority; set { if (m_Priority != value) { m_Priority = value; NotifyOfPropertyChange(() => Priority); } } }
        Uri IHaveImageResource.ImageUri { get => null; set { } }
        public Guid Guid { get; private set; }
        public object Parent { get => GetParent(); set => SetParent(value); }
        string IHaveDisplayName.DisplayName { get => string.Empty; set { } }
        string IHaveDescription.Description { get => string.Empty; set { } }

        /// <summary>
        /// A supplied guid is kept as the identity, and without one a fresh random Guid is
        /// generated.
        /// </summary>
        public Separator(Guid? guid = null)
        {
            Guid = guid ?? Guid.NewGuid();
        }

        private static readonly BindableCollection<IMenuItem> m_Empty = new BindableCollection<IMenuItem>();

        IEnumerable IParent.GetChildren() { yield break; }
        IEnumerable<IMenuItem> IParent<IMenuItem>.GetChildren() { yield break; }

        protected object GetParent() => m_Parent;
        /// <summary>
        /// Null, an IMenuItem or an IMenu is accepted, and anything else throws. It returns true
        /// and raises the Parent notification only when the stored reference changes, and false
        /// when the same parent is set again.
        /// </summary>
        protected virtual bool SetParent(object value)
        {
            if (value != null && !(value is IMenuItem) && !(value is IMenu))
                throw new InvalidOperationException(string.Format("The parent of a {0} can only be a {1} or {2}", GetType(), typeof(IMenu), typeof(IMenuItem)));

            if (m_Parent != value)
            {
                m_Parent = value;
                NotifyOfPropertyChange(() => Parent);                
                return true;
            }

            return false;
        }
    }
}
