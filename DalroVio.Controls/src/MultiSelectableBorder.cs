using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DalroVio.Controls.Interfaces;

namespace DalroVio.Controls
{
    /// <summary>
    /// Frame around the view of one item that shows and toggles whether the item is in the selection of
    /// an <see cref="ISelectionHolder"/>. A click selects or unselects <see cref="ItemToSelect"/> (and any
    /// items a derived border adds); the border follows selection changes made elsewhere.
    /// </summary>
    public class MultiSelectableBorder : ContentControl
    {
        public static readonly DependencyProperty SelectionHolderProperty = DependencyProperty.Register(
            "SelectionHolder", typeof(ISelectionHolder), typeof(MultiSelectableBorder),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, OnSelectionHolderPropertyChanged));

        public static readonly DependencyProperty ItemToSelectProperty = DependencyProperty.Register(
            "ItemToSelect", typeof(object), typeof(MultiSelectableBorder), new FrameworkPropertyMetadata(null, OnItemToSelectChanged));

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            "IsSelected", typeof(bool), typeof(MultiSelectableBorder),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnIsSelectedPropertyChanged));

        public static readonly DependencyProperty SelectedBackgroundProperty = DependencyProperty.Register(
            "SelectedBackground", typeof(Brush), typeof(MultiSelectableBorder), new FrameworkPropertyMetadata(SystemColors.HighlightBrush));

        public static readonly DependencyProperty SelectOnLeftClickProperty = DependencyProperty.Register(
            "SelectOnLeftClick", typeof(bool), typeof(MultiSelectableBorder), new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(
            "SelectionMode", typeof(Interfaces.SelectionMode), typeof(MultiSelectableBorder), new FrameworkPropertyMetadata(Interfaces.SelectionMode.Multiple));

        static MultiSelectableBorder()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MultiSelectableBorder), new FrameworkPropertyMetadata(typeof(MultiSelectableBorder)));
        }

        public MultiSelectableBorder()
        {
            Loaded += Control_Loaded;
            Unloaded += Control_Unloaded;
        }

        public ISelectionHolder SelectionHolder
        {
            get { return (ISelectionHolder)GetValue(SelectionHolderProperty); }
            set { SetValue(SelectionHolderProperty, value); }
        }

        /// <summary>
        /// The item this border stands for in the selection.
        /// </summary>
        public object ItemToSelect
        {
            get { return GetValue(ItemToSelectProperty); }
            set { SetValue(ItemToSelectProperty, value); }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }

        /// <summary>
        /// Whether a left click on the border selects or unselects its items (true by default).
        /// </summary>
        public bool SelectOnLeftClick
        {
            get { return (bool)GetValue(SelectOnLeftClickProperty); }
            set { SetValue(SelectOnLeftClickProperty, value); }
        }

        /// <summary>
        /// <see cref="Interfaces.SelectionMode.None"/> keeps the border out of the selection.
        /// </summary>
        public Interfaces.SelectionMode SelectionMode
        {
            get { return (Interfaces.SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// True while a rubber band (drag selection) selects or unselects the border, rather than a click.
        /// </summary>
        public bool IsDragSelecting { get; set; }

        /// <summary>
        /// The window the border is shown in; null while it is not in one.
        /// </summary>
        protected Window RootWindow
        {
            get { return Window.GetWindow(this); }
        }

        /// <summary>
        /// Selects or unselects the items of this border. Returns false when there is no holder or nothing
        /// to select.
        /// </summary>
        public virtual bool TrySetIsSelected(bool doSelect)
        {
            var holder = SelectionHolder;
            if (holder == null)
            {
                return false;
            }

            var items = GetFullItemsToSelect();
            if (items.Count == 0)
            {
                return false;
            }

            if (doSelect)
            {
                holder.SelectRange(items);
            }
            else
            {
                holder.UnselectRange(items);
            }

            return true;
        }

        /// <summary>
        /// The items a click on this border selects, for <see cref="MultiSelectableBorderExtensions"/>.
        /// </summary>
        internal List<object> FullItemsToSelect => GetFullItemsToSelect();

        /// <summary>
        /// The items a click on this border selects.
        /// </summary>
        protected virtual List<object> GetFullItemsToSelect()
        {
            var items = new List<object>();
            if (ItemToSelect != null)
            {
                items.Add(ItemToSelect);
            }
            return items;
        }

        /// <summary>
        /// While the border is selected, swaps the items it used to stand for (<paramref name="oldItems"/>)
        /// for the ones it stands for now (<paramref name="newItems"/>) in the selection.
        /// </summary>
        protected void UpdateSelection(List<object> oldItems, List<object> newItems)
        {
            var holder = SelectionHolder;
            if (holder == null || !IsSelected)
            {
                return;
            }

            var removed = oldItems.Except(newItems).ToList();
            if (removed.Count > 0)
            {
                holder.UnselectRange(removed);
            }

            var added = newItems.Where(item => !holder.SelectedItems.Contains(item)).ToList();
            if (added.Count > 0)
            {
                holder.SelectRange(added);
            }
        }

        /// <summary>
        /// Sets <see cref="IsSelected"/> from the holder's selection: selected when every item of the
        /// border is in <paramref name="list"/>.
        /// </summary>
        protected virtual void UpdateIsSelected(IList list)
        {
            if (list == null)
            {
                return;
            }

            var items = GetFullItemsToSelect();
            IsSelected = items.Count > 0 && items.All(list.Contains);
        }

        /// <summary>
        /// Before the holder selects items, adds the rest of this border's items when one of them is
        /// among those being selected, so the border's items are selected together.
        /// </summary>
        protected virtual void SelectionHolder_EnsureSelectionItems(object sender, EnsureSelectionItemsEventArgs e)
        {
            var items = GetFullItemsToSelect();
            if (items.Count > 1 && items.Any(item => e.Items.Contains(item)))
            {
                e.AddItems(items);
            }
        }

        protected virtual void OnSelectionHolderChanged(ISelectionHolder oldValue, ISelectionHolder newValue)
        {
            if (oldValue != null)
            {
                Unsubscribe(oldValue);
            }

            if (newValue != null && IsLoaded)
            {
                Subscribe(newValue);
                UpdateIsSelected(newValue.SelectedItems.ToList());
            }
        }

        protected virtual void Control_Loaded(object sender, RoutedEventArgs e)
        {
            var holder = SelectionHolder;
            if (holder != null)
            {
                Subscribe(holder);
                UpdateIsSelected(holder.SelectedItems.ToList());
            }
        }

        protected virtual void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            var holder = SelectionHolder;
            if (holder != null)
            {
                Unsubscribe(holder);
            }
        }

        /// <summary>
        /// Called when <see cref="IsSelected"/> changed.
        /// </summary>
        protected virtual void OnIsSelectedChanged(bool? oldValue, bool? newValue)
        {
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            if (!e.Handled && IsEnabled && SelectOnLeftClick && SelectionMode != Interfaces.SelectionMode.None)
            {
                e.Handled = TrySetIsSelected(!IsSelected);
            }
        }

        private void Subscribe(ISelectionHolder holder)
        {
            Unsubscribe(holder);
            holder.SelectionChanged += SelectionHolder_SelectionChanged;
            holder.EnsureSelectionItems += SelectionHolder_EnsureSelectionItems;
        }

        private void Unsubscribe(ISelectionHolder holder)
        {
            holder.SelectionChanged -= SelectionHolder_SelectionChanged;
            holder.EnsureSelectionItems -= SelectionHolder_EnsureSelectionItems;
        }

        private void SelectionHolder_SelectionChanged(object sender, EventArgs e)
        {
            var holder = SelectionHolder;
            if (holder != null)
            {
                UpdateIsSelected(holder.SelectedItems.ToList());
            }
        }

        private static void OnSelectionHolderPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MultiSelectableBorder)d).OnSelectionHolderChanged((ISelectionHolder)e.OldValue, (ISelectionHolder)e.NewValue);
        }

        private static void OnItemToSelectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var border = (MultiSelectableBorder)d;
            var oldItems = new List<object>();
            if (e.OldValue != null)
            {
                oldItems.Add(e.OldValue);
            }
            border.UpdateSelection(oldItems, border.GetFullItemsToSelect());
        }

        private static void OnIsSelectedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MultiSelectableBorder)d).OnIsSelectedChanged((bool?)e.OldValue, (bool?)e.NewValue);
        }
    }
}
