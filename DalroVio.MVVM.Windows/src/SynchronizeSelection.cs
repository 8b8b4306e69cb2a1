/*
 * Keeps a ListBox's SelectedItems and a view-model collection in step, in both directions. The
 * collection arrives through a one-way binding on ViewModelCollectionProperty, built from Path
 * against the attached ListBox. When that value changes, CreateActions picks add and remove
 * delegates for its type, and the current items are copied into the selection. View-model changes
 * come in through the weak CollectionChanged listener and edit SelectedItems. View changes come in
 * through Invoke, which expects SelectionChangedEventArgs, and edit the collection through those
 * delegates. Two flags stop each direction from echoing the other's edits back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Xaml.Behaviors;
using DalroVio.Extensions;
using DalroVio.Windows.Extensions;

namespace DalroVio.MVVM.Windows
{
	public class SynchronizeSelection : TriggerAction<ListBox>, System.Windows.IWeakEventListener
    {
        /// <summary>
        /// Private, so it is set only by the binding made in OnAttached and OnPathChanged. Its
        /// change callback drives all re-wiring.
        /// </summary>
        private static readonly DependencyProperty ViewModelCollectionProperty = DependencyProperty.Register(
            "ViewModelCollection",
            typeof(object),
            typeof(SynchronizeSelection),
            new FrameworkPropertyMetadata(null, (DependencyObject obj, DependencyPropertyChangedEventArgs e) => ((SynchronizeSelection) obj).OnViewModelCollectionChanged(e.OldValue, e.NewValue))
        );

	    public static readonly DependencyProperty PathProperty = DependencyProperty.Register(
			"Path",
			typeof(PropertyPath),
			typeof(SynchronizeSelection),
            new FrameworkPropertyMetadata(null, (DependencyObject obj, DependencyPropertyChangedEventArgs e) => ((SynchronizeSelection) obj).OnPathChanged(e))
		);

        /// <summary>
        /// Takes the collection first and the item second, so one delegate shape serves IList,
        /// ICollection&lt;T&gt; and the case with no collection.
        /// </summary>
        private Action<object, object> m_Add;
        /// <summary>
        /// Set while view changes are written to the collection. A CollectionChanged raised by that
        /// write then skips editing SelectedItems.
        /// </summary>
        private bool m_IsUpdatingFromView;
        /// <summary>
        /// Set while SelectedItems is edited from the collection. The SelectionChanged this causes
        /// would otherwise reach Invoke and write the same items back.
        /// </summary>
        private bool m_IsUpdatingFromViewModel;
        private Action<object, object> m_Remove;
        
        public PropertyPath Path
        {
            get { return (PropertyPath) GetValue(PathProperty); }
            set { SetValue(PathProperty, value); }
        }

        private object Value => GetValue(ViewModelCollectionProperty);

        /// <summary>
        /// A Reset carries no item lists, so the whole selection is cleared. Other actions remove
        /// OldItems and add NewItems; for example, replacing X with Y deselects X and selects Y.
        /// </summary>
        bool System.Windows.IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(CollectionChangedEventManager))
            {
                var collectionChangedEvent = (NotifyCollectionChangedEventArgs) e;
                if (collectionChangedEvent.Action == NotifyCollectionChangedAction.Reset)
                    ClearSelectionFromViewModel();
                else
                    UpdateSelectionFromViewModel(collectionChangedEvent.OldItems, collectionChangedEvent.NewItems);
                return true;
            }
            return false;
        }

        public static bool IsSupported(Type collectionType)
        {
            return typeof(IList).IsAssignableFrom(collectionType) ||
                   collectionType.IsImplementationOf(typeof(ICollection<>));
        }

	    /// <summary>
	    /// The old collection is unhooked and the selection cleared first, then the delegates are
	    /// rebuilt, and only then are the new items selected and the listener added. This way no
	    /// event from the new collection arrives before its delegates exist. A collection without
	    /// INotifyCollectionChanged gets delegates but no initial selection and no listener.
	    /// </summary>
	    private void OnViewModelCollectionChanged(object oldValue, object newValue)
        {
            var oldCollChanged = oldValue as INotifyCollectionChanged;
            if (oldCollChanged != null)
            {
                CollectionChangedEventManager.RemoveListener(oldCollChanged, this);
                ClearSelectionFromViewModel();
            }

            CreateActions(newValue);

            var newCollChanged = newValue as INotifyCollectionChanged;
            if (newCollChanged != null)
            {
                UpdateSelectionFromViewModel(null, (IEnumerable) newValue);
                CollectionChangedEventManager.AddListener(newCollChanged, this);
            }
        }
        
        /// <summary>
        /// Rebuilds the binding so ViewModelCollection follows the new path. Any resulting value
        /// change re-wires everything through OnViewModelCollectionChanged.
        /// </summary>
        protected virtual void OnPathChanged(DependencyPropertyChangedEventArgs e)
        {
			this.SetBinding(ViewModelCollectionProperty, AssociatedObject, Path, null, null, BindingMode.OneWay);
        }

        private void ClearSelectionFromViewModel()
        {
            if (!m_IsUpdatingFromView)
            {
                m_IsUpdatingFromViewModel = true;
                AssociatedObject.SelectedItems.Clear();
                m_IsUpdatingFromViewModel = false;
            }
        }

        private void UpdateSelectionFromViewModel(IEnumerable oldItems, IEnumerable newItems)
        {
            if (!m_IsUpdatingFromView)
            {
                m_IsUpdatingFromViewModel = true;

                // Removals run before additions, so an item that appears in both lists ends up
                // selected.
                IList selectedItems = AssociatedObject.SelectedItems;
                if (oldItems != null)
                {
                    foreach (object oldItem in oldItems)
                        selectedItems.Remove(oldItem);
                }

                if (newItems != null)
                {
                    foreach (object newItem in newItems)
                        selectedItems.Add(newItem);
                }

                m_IsUpdatingFromViewModel = false;
            }
        }

        protected override void OnAttached()
		{
		    base.OnAttached();

			this.SetBinding(ViewModelCollectionProperty, AssociatedObject, Path, null, null, BindingMode.OneWay);
		}

		protected override void OnDetaching()
		{
		    base.OnDetaching();

			BindingOperations.ClearBinding(this, ViewModelCollectionProperty);
		}

		protected override void Invoke(object parameter)
        {
            var selectionChangedEventArgs = (SelectionChangedEventArgs) parameter;
            UpdateSelectionFromView(selectionChangedEventArgs.RemovedItems, selectionChangedEventArgs.AddedItems);
        }

        /// <summary>
        /// CreateActions runs only from the ViewModelCollection change callback. Until that value
        /// has changed at least once, this does nothing.
        /// </summary>
        private void UpdateSelectionFromView(IEnumerable removedItems, IEnumerable addedItems)
        {
            if (m_Add == null || m_Remove == null)
                return;

			if (m_IsUpdatingFromViewModel) return;

            m_IsUpdatingFromView = true;
            
			// Grab the collection from the view model
			object collection = Value;
		
			// The flag must be reset on this early exit. If it were not, both view-model update
			// methods would keep skipping their work.
			if (collection == null || collection == DependencyProperty.UnsetValue)
			{
				m_IsUpdatingFromView = false;
				return;
			}

            if (removedItems != null)
            {
                foreach (object oldItem in removedItems)
                    m_Remove(collection, oldItem);
            }

            if (addedItems != null)
            {
                foreach (object newItem in addedItems)
                    m_Add(collection, newItem);
            }

            m_IsUpdatingFromView = false;
        }

        /// <summary>
        /// A null collection gets no-op delegates, so selection changes from the view are dropped.
        /// IList is checked before ICollection&lt;T&gt;, so a type that implements both uses the
        /// non-generic path. Any other type throws, and the exception comes out of the
        /// ViewModelCollection change callback.
        /// </summary>
        private void CreateActions(object collection)
        {
            Type collectionType = collection?.GetType() ?? null;
            if (collectionType == null)
            {
                m_Add = (list, item) => { };
                m_Remove = (list, item) => { };
            }
            else if (typeof(IList).IsAssignableFrom(collectionType))
            {
                m_Add = (list, item) => ((IList) list).Add(item);
                m_Remove = (list, item) => ((IList) list).Remove(item);
            }
            else if (collectionType.IsImplementationOf(typeof(ICollection<>)))
            {
                // The element type is the argument of the ICollection<T> the type implements. For
                // example, HashSet<string> gives Add<HashSet<string>, string>.
                Type elementType = collectionType.GetInterfaces()
                    .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>))
                    .GetGenericArguments()[0];
                // The generic Add and Remove helpers below are closed over the concrete collection
                // and element types and wrapped as Action<object, object>, so each call after this
                // one needs no reflection.
                m_Add = (Action<object, object>) Delegate.CreateDelegate(typeof(Action<object, object>),
                    GetType()
                        .GetMethod("Add", BindingFlags.Static | BindingFlags.NonPublic)
                        .MakeGenericMethod(collectionType, elementType));
                m_Remove = (Action<object, object>) Delegate.CreateDelegate(typeof(Action<object, object>),
                    GetType()
                        .GetMethod("Remove", BindingFlags.Static | BindingFlags.NonPublic)
                        .MakeGenericMethod(collectionType, elementType));
            }
            else
            {
                throw new InvalidOperationException($"Unable to create Add/Remove actions for {collectionType} (unsupported type)");
            }
        }

        /// <summary>
        /// The item is cast to TValue, so an item whose type does not fit the element type throws
        /// InvalidCastException.
        /// </summary>
        private static void Add<TList, TValue>(object collection, object item) where TList : ICollection<TValue>
        {
            ((TList) collection).Add((TValue) item);
        }

        private static void Remove<TList, TValue>(object collection, object item) where TList : ICollection<TValue>
        {
            ((TList) collection).Remove((TValue) item);
        }
    }
}
