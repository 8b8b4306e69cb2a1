/*
 * Keeps an ordered list of child items for an entity view model. Adding an item subscribes to its
 * property-change notifications. Removing an item unsubscribes it, disposes it if it is
 * disposable, and then reports the removal. ClearItems and disposal both go through RemoveItem, so
 * derived classes get OnItemRemoved for each item that is actually taken out of the list.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.MVVM;

#endregion

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    [Export]
    public class EntityViewModelBase : BaseEntityViewModel<Flexa>, IHaveRootEntity<Flexa>
    {
        private readonly List<object> m_items;

        #region IHaveRootEntity<Flexa> Members

        IEntity IHaveRootEntity.RootEntity
        {
            get { return RootEntity; }
        }

        public Flexa RootEntity
        {
            get { return Model; }
        }

        #endregion

        public IReadOnlyList<object> Items
        {
            get { return m_items; }
        }

        public EntityViewModelBase()
        {
            m_items = new List<object>();
        }

        protected virtual void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected override void DisposeManagedResources()
        {
            // Clears the items before base disposal, so each child is unsubscribed, disposed and
            // reported through OnItemRemoved first.
            ClearItems();

            base.DisposeManagedResources();
        }

        protected virtual void OnItemAdded(object item)
        {
        }

        protected virtual void OnItemRemoved(object item)
        {
        }

        public void AddItem(object item)
        {
            m_items.Add(item);

            var notifier = item as INotifyPropertyChanged;
            if (notifier != null)
                notifier.PropertyChanged += OnItemPropertyChanged;

            OnItemAdded(item);
        }

        public void ClearItems()
        {
            // Loops over a copy because RemoveItem changes m_items, and changing the live list
            // while enumerating it would throw.
            foreach (var item in m_items.ToList())
                RemoveItem(item);
        }

        public bool RemoveItem(object item)
        {
            // Removes only the first equal entry. If the item is not present, it returns false
            // without unsubscribing or disposing anything.
            var result = m_items.Remove(item);

            if (!result)
                return false;

            var notifier = item as INotifyPropertyChanged;
            if (notifier != null)
                notifier.PropertyChanged -= OnItemPropertyChanged;

            (item as IDisposable)?.Dispose();

            OnItemRemoved(item);

            return true;
        }
    }
}
