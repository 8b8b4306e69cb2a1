/*
 * Base view model whose model is the Flexa root entity, exported for MEF composition and holding a
 * list of child items it owns. AddItem subscribes an item's PropertyChanged to a virtual hook.
 * RemoveItem undoes that subscription, disposes the item and calls another hook. ClearItems, and
 * disposal through it, route every item through RemoveItem. Derived classes override the three
 * empty hooks to react to additions, removals and item changes.
 */
using DalroVio.Entities;
using DalroVio.MVVM.Windows;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;


namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    [Export]
    public class EntityViewModelBase : BaseEntityViewModel<Flexa>, IHaveRootEntity<Flexa>
    {
        /// <summary>
        /// Items here are owned: removal disposes any that implement IDisposable.
        /// </summary>
        private readonly List<object> m_items;

        IEntity IHaveRootEntity.RootEntity => RootEntity;
        public Flexa RootEntity => Model;

        public IReadOnlyList<object> Items => m_items;


        public EntityViewModelBase()
        {
            m_items = new List<object>();
        }


        protected virtual void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <inheritdoc/>
        protected override void DisposeManagedResources()
        {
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
            // Duplicates are allowed; a notifier added twice is subscribed twice and needs two
            // removals, since List.Remove drops only the first match.
            m_items.Add(item);

            if (item is INotifyPropertyChanged notifier)
            {
                notifier.PropertyChanged += OnItemPropertyChanged;
            }

            OnItemAdded(item);
        }

        public void ClearItems()
        {
            // Iterates a copy because RemoveItem modifies m_items during the loop.
            foreach (var item in m_items.ToList())
            {
                RemoveItem(item);
            }
        }

        public bool RemoveItem(object item)
        {
            // Objects not in the list are left alone and not disposed.
            if (!m_items.Remove(item))
            {
                return false;
            }

            if (item is INotifyPropertyChanged notifier)
            {
                notifier.PropertyChanged -= OnItemPropertyChanged;
            }

            if (item is IDisposable disposable)
            {
                disposable.Dispose();
            }

            // The hook receives an item that has already been disposed.
            OnItemRemoved(item);
            return true;
        }
    }
}
