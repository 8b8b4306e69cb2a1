/*
 * Code-behind for a finder view. It drives keyboard focus through the detail controls shown for a
 * selected item: the item count, rack count, racked and mirror options, parallel mode and
 * quantity, HizSwitch, transformer, array group and the add buttons. It keeps the view model's
 * lists, SelectedItem and FocusedList in step with where focus goes. Preview handlers on the
 * detail controls set m_notListBox when a letter, digit or Backspace reaches them, so the next
 * finderWindow_KeyDown skips its list navigation and search-box redirection once. Scroll offsets
 * per list are recorded on selection change and restored when a list loads. Most handlers
 * hard-cast DataContext, so they expect it to be the finder view model.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Armonia.UI.OfflineObjectsFinder;
using Armonia.UI.ViewModels.Enum;
using Armonia.UI.ViewModels.OfflineObjectsFinder;
using Armonia.UI.OfflineObjFinder;
using DalroVio.Controls;
using DalroVio.Windows;

#endregion

namespace Armonia.UI.Views.OfflineObjectsFinder
{
    // Named apart from this namespace's OfflineObjectsFinder window, which an alias of that name would clash with.
    using FinderViewModel = Armonia.UI.ViewModels.OfflineObjectsFinder.OfflineObjectsFinder;

    public partial class VirtualObjectsFinder
    {
        /// <summary>
        /// One-shot flag set by the detail controls' preview handlers when a typed character
        /// reaches them. finderWindow_KeyDown reads it, clears it and returns, so typing into a
        /// detail control does not also move the list selection or jump to the search box.
        /// </summary>
        private bool m_notListBox;

        /// <summary>
        /// Last vertical scroll offset of each item list, written by
        /// ListBoxModels_OnSelectionChanged outside search mode and read by ListBoxModels_OnLoaded.
        /// The key comes from getListboxIndex, so every list without an enclosing ItemsControl
        /// shares key -1.
        /// </summary>
        private readonly Dictionary<int, double> m_offsetsStore = new Dictionary<int, double>();

        public VirtualObjectsFinder()
        {
            InitializeComponent();
            // Once loaded, the view moves keyboard focus to its next focusable element, so keys
            // work without a first click.
            Loaded += VirtualObjectsFinder_Loaded;
        }

        private void XOverClearSelection_Click(object sender, RoutedEventArgs e)
        {
            // The dropdown is closed before the view model acts. The null-conditional call makes
            // the click a no-op when DataContext is not the finder view model.
            XOverChosenDropDown.IsDropDownOpen = false;
            (DataContext as FinderViewModel)?.ClearXOverMatch();
        }

        private void XOverChangeSelection_Click(object sender, RoutedEventArgs e)
        {
            // Same order as the clear handler: close the dropdown first, then let the view model
            // show the selection.
            XOverChosenDropDown.IsDropDownOpen = false;
            (DataContext as FinderViewModel)?.ShowXOverSelection();
        }

        /// <summary>
        /// Key handling for the add button. Backward keys step focus back through whichever detail
        /// controls the mode and visibility leave active. Forward keys go to addCloseButton. Typed
        /// characters only raise m_notListBox.
        /// </summary>
        private void add_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var dataContext = (FinderViewModel)DataContext;

            // With no IModelDetail selected, the handler does nothing: keys are neither handled
            // nor flagged.
            if(!(dataContext.SelectedItem is IModelDetail)) return;
            // && binds tighter than ||, so this matches Left, Up, or Tab while left Shift is held.
            // Right Shift is not checked.
            if (e.Key == Key.Left ||
                (e.Key == Key.Tab && System.Windows.Input.Keyboard.IsKeyDown(Key.LeftShift) || e.Key == Key.Up))
            {
                // When mirror options are shown, they sit directly before add in the backward
                // order, whatever the mode.
                if (mirrorOptions.Visibility == Visibility.Visible)
                {
                    mirrorOptions.Focus();
                }
                else
                {
                    // Trapezoidal order, checked in turn: the transformer when HizSwitch is
                    // visible and on; the array group when it is visible and the switch is off;
                    // the switch itself when visible; then the parallel quantity if enabled, else
                    // the parallel mode.
                    if (dataContext.Mode == OfflineObjFinderMode.Trapezoidal)
                    {
                        if (HizSwitch.Visibility == Visibility.Visible && HizSwitch.IsChecked.GetValueOrDefault())
                        {
                            CbxTransformer.Focus();
                        }
                        else if (CbxArrayGroup.Visibility == Visibility.Visible && !HizSwitch.IsChecked.GetValueOrDefault())
                        {
                            CbxArrayGroup.Focus();
                        }
                        else if (HizSwitch.Visibility == Visibility.Visible)
                        {
                            HizSwitch.Focus();
                        }
                        else if (NbParallelQty.IsEnabled)
                        {
                            NbParallelQty.Focus();
                        }
                        else
                        {
                            CbxParallelMode.Focus();
                        }

                    }
                    else if (dataContext.Mode == OfflineObjFinderMode.Directional)
                    {
                        // Directional mode goes back to the array group when shown, otherwise
                        // straight to the item count.
                        if (CbxArrayGroup.Visibility == Visibility.Visible)
                        {
                            CbxArrayGroup.Focus();
                        }
                        else
                        {
                            nbItems.Focus();
                        }
                    }
                    else //all others FinderModes
                    {
                        // Every other mode steps back to the rack count, then the racked options,
                        // then the item count, taking the first one that is enabled.
                        if (nbRack.IsEnabled)
                            nbRack.Focus();
                        else if (rackedOptions.IsEnabled)
                            rackedOptions.Focus();
                        else
                            nbItems.Focus();
                    }
                }
                e.Handled = true;
            }
            else if (e.Key == Key.Right || e.Key == Key.Tab || e.Key == Key.Down)
            {
                // Plain Tab lands here because Shift+Tab was matched above.
                addCloseButton.Focus();
                e.Handled = true;
            }
            else
            {
                // Convert.ToString on a Key gives the enum name, and char.TryParse succeeds only
                // on a one-character string. Key.A gives "A", which parses to a letter and sets
                // the flag. Key.D5 gives "D5", which fails and is caught by the digit range below.
                // Key.Back gives "Back", which also fails and reaches the Backspace check.
                char key;
                if (char.TryParse(Convert.ToString(e.Key), out key))
                {
                    if (char.IsLetterOrDigit(key) || char.IsNumber(key))
                    {
                        m_notListBox = true;
                        return;
                    }
                }
                else
                {
                    // The top-row digits D0 to D9 are contiguous in the Key enum, so this range
                    // test covers them all.
                    if (e.Key >= Key.D0 && e.Key <= Key.D9)
                    {
                        m_notListBox = true;
                        return;
                    }
                    // Backspace is flagged as well, so finderWindow_KeyDown does not trim the
                    // search text when a detail control is being edited.
                    if (e.Key == Key.Back)
                    {
                        m_notListBox = true;
                    }
                }
            }
        }


        /// <summary>
        /// Key handling for the last button in the detail row. Backward keys return to add. Right
        /// and Down are swallowed. Tab wraps round to the search box.
        /// </summary>
        private void addClose_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var dataContext = (FinderViewModel)DataContext;
            // As in the other detail handlers, nothing happens unless an IModelDetail is selected.
            if (!(dataContext.SelectedItem is IModelDetail)) return;

            if (e.Key == Key.Left ||
                (e.Key == Key.Tab && System.Windows.Input.Keyboard.IsKeyDown(Key.LeftShift) || e.Key == Key.Up))
            {
                add.Focus();
                e.Handled = true;
                return;
            }

            switch (e.Key)
            {
                case Key.Right:
                case Key.Down:
                    // This is the last control, so Right and Down are consumed and focus stays
                    // put.
                    e.Handled = true;
                    break;
                case Key.Tab:
                    // Tab leaves the details and resets the finder state in the same order used
                    // elsewhere: focus the search box, clear both selections, set FocusedList to
                    // -1 (no list), and clear the lists from index 0.
                    SearchBoxView.Focus();
                    // Indexing [0] expects ItemsList to hold at least one list.
                    dataContext.ItemsList[0].SelectedItem = null;
                    dataContext.SelectedItem = null;
                    dataContext.FocusedList = -1;
                    dataContext.ClearItemListFromIndex(0);
                    e.Handled = true;
                    break;
            }

            char key;
            // Tab, Right and Down still fall through to this check. Their names are longer than
            // one character and are neither digits nor Backspace, so they never set the flag.
            if (char.TryParse(Convert.ToString(e.Key), out key))
            {
                if (char.IsLetterOrDigit(key) || char.IsNumber(key))
                {
                    m_notListBox = true;
                    return;
                }
            }
            else
            {
                if (e.Key >= Key.D0 && e.Key <= Key.D9)
                {
                    m_notListBox = true;
                    return;
                }
                if (e.Key == Key.Back)
                {
                    m_notListBox = true;
                }
            }
        }

        private void Borders_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A click on the borders moves keyboard focus to borderWindow, the element that list
            // navigation is routed through.
            borderWindow.Focus();
        }

        /// <summary>
        /// Transformer key handling: backward goes to HizSwitch, forward goes to add. Up and Down
        /// are left to the control itself.
        /// </summary>
        private void CbxTransformer_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!(((FinderViewModel)DataContext).SelectedItem is IModelDetail)) return;

            if (e.Key == Key.Left ||
                (e.Key == Key.Tab && System.Windows.Input.Keyboard.IsKeyDown(Key.LeftShift)))
            {
                HizSwitch.Focus();
                e.Handled = true;
                return;
            }

            switch (e.Key)
            {
                case Key.Right:
                case Key.Tab:
                    add.Focus();
                    e.Handled = true;
                    break;
            }

            char key;
            if (char.TryParse(Convert.ToString(e.Key), out key))
            {
                if (char.IsLetterOrDigit(key) || char.IsNumber(key))
                {
                    m_notListBox = true;
                    return;
                }
            }
            else
            {
                if (e.Key >= Key.D0 && e.Key <= Key.D9)
                {
                    m_notListBox = true;
                    return;
                }
                if (e.Key == Key.Back)
                {
                    m_notListBox = true;
                }
            }
        }

        /// <summary>
        /// A click on a filter option whose DataContext is a SpeakersFilterEnum toggles that filter
        /// in the view model and closes the filter dropdown. Focus then returns to the models list.
        /// </summary>
        private void FilterOption_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var frameworkElement = sender as FrameworkElement;
            if (frameworkElement == null) return;

            if (frameworkElement.DataContext is SpeakersFilterEnum)
            {

                var vm = DataContext as FinderViewModel;
                if (vm == null) return;

                vm.ToggleActiveFilter((SpeakersFilterEnum)frameworkElement.DataContext);

                DownButtonFilter.IsDropDownOpen = false;

                // After the filter changes, the ListBox found under Categories gets focus and
                // scrolls to the current selection, so arrow keys carry on from the selected item.
                // This is skipped when nothing is selected.
                var listboxModels = Categories.FindChild<ListBox>();
                if (listboxModels != null && vm.SelectedItem != null)
                {
                    listboxModels.Focus();
                    listboxModels.ScrollIntoView(vm.SelectedItem);
                }
            }
        }


        /// <summary>
        /// Window-level key handling, tried in this order: the one-shot flag; Up on the first item
        /// of any list; Shift+Tab from the first list; Right or Tab on a detail item; the view
        /// model's own OnKeyDown; and last, redirecting typed characters to the search box.
        /// </summary>
        private void finderWindow_KeyDown(object sender, KeyEventArgs e)
        {

            // if the key down event was fired by modifying items on the another ListBox SAFE RETURN
            if (m_notListBox)
            {
                // The flag is cleared before returning, so it suppresses only the one event that
                // follows a flagged preview.
                m_notListBox = false;
                return;
            }

            var dataContext = (FinderViewModel)DataContext;

            // Up returns to the search box when the selection is the first item of any list, not
            // only the first list. With two lists where the selection heads the second, Up still
            // clears every list from index 0.
            if (e.Key == Key.Up && dataContext.ItemsList.Count > 0)
            {
                foreach (var list in dataContext.ItemsList)
                {
                    if (list.FilteredItems.Any() && list.FilteredItems.First() == dataContext.SelectedItem)
                    {
                        SearchBoxView.Focus();
                        dataContext.ItemsList[0].SelectedItem = null;
                        dataContext.SelectedItem = null;
                        dataContext.FocusedList = -1;
                        dataContext.ClearItemListFromIndex(0);
                        e.Handled = true;
                        return;
                    }
                }
            }

            if (e.Key == Key.Tab && System.Windows.Input.Keyboard.IsKeyDown(Key.LeftShift))
            {
                // Shift+Tab leaves the lists for the search box when the selection is the first
                // item of the first list, or when the first list has focus.
                if (dataContext.ItemsList.Count > 0)
                {
                    if (dataContext.ItemsList[0].FilteredItems.Any())
                    {
                        if (dataContext.ItemsList[0].FilteredItems.FirstOrDefault() == dataContext.SelectedItem ||
                            dataContext.FocusedList == 0)
                        {
                            SearchBoxView.Focus();
                            dataContext.ItemsList[0].SelectedItem = null;
                            dataContext.SelectedItem = null;
                            dataContext.FocusedList = -1;
                            dataContext.ClearItemListFromIndex(0);
                            e.Handled = true;
                            return;
                        }
                    }
                }
            }

            // Right, or Tab without left Shift, moves from a selected IModelDetail into the first
            // detail control, the item count.
            if ((e.Key == Key.Right && dataContext.SelectedItem is IModelDetail) ||
                (e.Key == Key.Tab && Keyboard.IsKeyDown(Key.LeftShift) == false && dataContext.SelectedItem is IModelDetail))
            {
                nbItems.Focus();
                e.Handled = true;
                return;
            }

            // Anything not handled above goes to the view model. A true result means it consumed
            // the key.
            if (dataContext.OnKeyDown(sender, e))
            {
                e.Handled = true;
                return;
            }

            char key;
            if (char.TryParse(Convert.ToString(e.Key), out key))
            {
                // A letter or digit only focuses the search box, and the event stays unhandled.
                if (char.IsLetterOrDigit(key) || char.IsNumber(key))
                {
                    SearchBoxView.Focus();
                    return;
                }
            }
            else
            {
                if (e.Key >= Key.D0 && e.Key <= Key.D9)
                {
                    SearchBoxView.Focus();
                    return;
                }
                // Backspace trims the search text here, because the key was pressed outside the
                // box. For example, "abc" becomes "ab" with the caret placed at 2. The caret is
                // only set while text remains.
                if (e.Key == Key.Back)
                {
                    if (SearchBoxView.Text.Length > 0)
                    {
                        SearchBoxView.Text = SearchBoxView.Text.Remove(SearchBoxView.Text.Length - 1);
                        if (SearchBoxView.Text.Length > 0)
                        {
                            SearchBoxView.SelectionStart = SearchBoxView.Text.Length;
                        }
                    }
                    SearchBoxView.Focus();
                }
            }
        }

        /// <summary>
        /// HizSwitch key handling. Backward goes to the parallel quantity if enabled, otherwise to
        /// the parallel mode. Forward depends on the switch state.
        /// </summary>
        private void HizSwitch_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!(((FinderViewModel)DataContext).SelectedItem is IModelDetail)) return;

            if (e.Key == Key.Left ||
                (e.Key == Key.Tab && System.Windows.Input.Keyboard.IsKeyDown(Key.LeftShift)))
            {
                if (NbParallelQty.IsEnabled)
                    NbParallelQty.Focus();
                else
                    CbxParallelMode.Focus();
                e.Handled = true;
                return;
            }

            switch (e.Key)
            {
                case Key.Right:
                case Key.Tab:
                    // When the switch is on, the transformer comes next. When it is off, the array
                    // group comes next if visible, else add. This mirrors the backward order in
                    // add_PreviewKeyDown.
                    if (HizSwitch.IsChecked.GetValueOrDefault())
                        CbxTransformer.Focus();
                    else if (CbxArrayGroup.Visibility == Visibility.Visible)
                        CbxArrayGroup.Focus();
                    else
                        add.Focus();
                    e.Handled = true;
                    break;
            }

            char key;
            if (char.TryParse(Convert.ToString(e.Key), out key))
            {
                if (char.IsLetterOrDigit(key) || char.IsNumber(key))
                {
                    m_notListBox = true;
                    return;
                }
            }
            else
            {
                if (e.Key >= Key.D0 && e.Key <= Key.D9)
                {
                    m_notListBox = true;
                    return;
                }
                if (e.Key == Key.Back)
                {
                    m_notListBox = true;
                }
            }
        }

        /// <summary>
        /// A mouse press on an element whose DataContext is an IModelComponent selects that item in
        /// the nearest enclosing ListBox. Clicks on anything else are ignored.
        /// </summary>
        private void ListBoxItem_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            var sen = sender as FrameworkElement;
            if (sen == null) return;
            var item = sen.DataContext as IModelComponent;
            if (item == null) return;

            var clickedListBox = sen.FindParent<ListBox>();
            if (clickedListBox == null) return;
            clickedListBox.SelectedItem = item;

        }

        /// <summary>
        /// When a list is (re)loaded, it tries to restore the scroll offset saved for it, so the
        /// selected item shows where it was. If that cannot be worked out, it falls back to
        /// ScrollIntoView.
        /// </summary>
        private void ListBoxModels_OnLoaded(object sender, RoutedEventArgs e)
        {
            var listbox = sender as ListBox;
            if (listbox == null) return;
            var selectedItem = listbox.SelectedItem;
            // If the selected item's container is not generated or not visible, the cast yields
            // null, and the method goes straight to ScrollIntoView.
            var container = listbox.ItemContainerGenerator.ContainerFromItem(selectedItem) as FrameworkElement;

            //if the container of the selected item is visible
            if (container is not null && container.IsVisible)
            {
                //this is the ScrollViewer of the current ListBox
                ScrollViewer scrollview = listbox.FindChild<ScrollViewer>();
                if (scrollview != null)
                {
                    //this gives us the offset relative to the scrollviewer that contains the listbox
                    var offset = container.TransformToVisual(scrollview) as MatrixTransform;
                    // TransformToVisual returns a GeneralTransform. When it is not a
                    // MatrixTransform, the offset is unknown and the fallback is used.
                    if (offset != null)
                    {
                        // The same index that ListBoxModels_OnSelectionChanged used to store the
                        // offset.
                        var index = getListboxIndex(listbox);

                        //need to scroll to offset before listbox was unloaded
                        double myOffset = 0;
                        // If no offset was stored, TryGetValue leaves myOffset at 0.
                        m_offsetsStore.TryGetValue(index, out myOffset);

                        //need to check if offset from listbox loaded is not visible inside of the scrollviewer
                        var fromListToScroll = offset.Value.OffsetY - myOffset;
                        // fromListToScroll is how far the item sits below the saved offset. With
                        // an item at Y 300, a saved offset of 200, height 20 and a viewport of
                        // 150, it is 100. Since 120 < 150, the saved offset 200 is restored.
                        if (fromListToScroll >= 0)
                        {
                            if (fromListToScroll + container.ActualHeight < scrollview.ViewportHeight)
                            {
                                scrollview.ScrollToVerticalOffset(myOffset);
                                return;
                            }
                        }
                        else
                        {
                            // The item lies above the saved offset, for example at Y 100 against a
                            // saved 200, giving -100. Scrolling to 200 + (-100) = 100 puts the
                            // item at the top of the viewport.
                            scrollview.ScrollToVerticalOffset(myOffset + fromListToScroll);
                            return;
                        }
                    }
                }
            }
            // Reached when the item would fall below the viewport at the saved offset, or when any
            // lookup failed.
            listbox.ScrollIntoView(selectedItem);
        }

        /// <summary>
        /// Keeps scroll state in step with the selection. In search mode it just scrolls the
        /// selection into view. Otherwise it records the current offset for ListBoxModels_OnLoaded
        /// to restore.
        /// </summary>
        private void ListBoxModels_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listbox = sender as ListBox;
            if (listbox == null) return;
            var dataContext = DataContext as FinderViewModel;
            if (dataContext != null && dataContext.SearchMode)
            {
                listbox.ScrollIntoView(listbox.SelectedItem);
            }
            else
            {
                var scrollview = listbox.FindChild<ScrollViewer>();
                if (scrollview != null)
                {
                    var index = getListboxIndex(listbox);
                    // The indexer overwrites any earlier value, so only the latest offset per list
                    // is kept.
                    m_offsetsStore[index] = scrollview.VerticalOffset;
                }
            }
        }

        /// <summary>
        /// Mirror options key handling. Backward depends on the mode and on whether the item can be
        /// racked. Forward goes to add.
        /// </summary>
        private void mirrorOptions_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var dataContext = (FinderViewModel)DataContext;
            if (!(dataContext.SelectedItem is IModelDetail)) return;

            if (e.Key == Key.Left ||
                (e.Key == Key.Tab && System.Windows.Input.Keyboard.IsKeyDown(Key.LeftShift)))
            {
                // In Trapezoidal mode the array group comes before the mirror options. In other
                // modes it is the rack count when CanBeRacked, otherwise the racked options.
                if (dataContext.Mode == OfflineObjFinderMode.Trapezoidal)
                    CbxArrayGroup.Focus();
                else if (dataContext.CanBeRacked)
                    nbRack.Focus();
                else
                    rackedOptions.Focus();
                e.Handled = true;
                return;
            }

            switch (e.Key)
            {
                case Key.Right:
                case Key.Tab:
                    add.Focus();
                    e.Handled = true;
                    break;
                case Key.Up:
                case Key.Down:
                    // Up and Down are marked handled, so in the preview phase they do not reach
                    // the control and do not bubble on to the window handler.
                    e.Handled = true;
                    break;
            }

            char key;
            if (char.TryParse(Convert.ToString(e.Key), out key))
            {
                if (char.IsLetterOrDigit(key) || char.IsNumber(key))
                {
                    m_notListBox = true;
                    return;
                }
            }
            else
            {
                if (e.Key >= Key.D0 && e.Key <= Key.D9)
                {
                    m_notListBox = true;
                    return;
                }
                if (e.Key == Key.Back)
                {
                    m_notListBox = true;
                }
            }
        }

        /// <summary>
        /// Item-count key handling, the first detail control. Backward returns to the lists.
        /// Forward picks the next control by mode.
        /// </summary>
        private void nbItems_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var dataContext = (FinderViewModel)DataContext;
            if (!(dataContext.SelectedItem is IModelDetail)) return;

            if (e.Key == Key.Left || e.Key == Key.Tab && System.Windows.Input.Keyboard.IsKeyDown(Key.LeftShift))
            {
                borderWindow.Focus();
                // FocusedList -1 means no list has focus. In that case the first item is selected,
                // so the list has a selection to show when focus returns.
                if (dataContext.FocusedList == -1)
                {
                    dataContext.SelectFirstItem();
                }
                e.Handled = true;
                return;
            }

            if (e.Key == Key.Right || e.Key == Key.Tab)
            {
                switch (dataContext.Mode)
                {
                    case OfflineObjFinderMode.Trapezoidal:
                        // Trapezoidal mode continues with the parallel mode selector.
                        CbxParallelMode.Focus();
                        break;
                    case OfflineObjFinderMode.Directional:
                        // Directional mode goes to the array group only if it is both visible and
                        // enabled, otherwise to add.
                        if (CbxArrayGroup.Visibility == Visibility.Visible && CbxArrayGroup.IsEnabled)
                        {
                            CbxArrayGroup.Focus();
                        }
                        else
                        {
                            add.Focus();
                        }
                        break;
                    default:
                        // The window is focused before the final target. With a count above zero,
                        // the racked options come next. With zero or less, add.
                        finderWindow.Focus();
                        if (nbItems.Value > 0)
                        {
                            rackedOptions.Focus();
                        }
                        else
                        {
                            add.Focus();
                        }
                        break;
                }
                e.Handled = true;
                return;
            }

            char key;
            if (char.TryParse(Convert.ToString(e.Key), out key))
            {
                if (char.IsLetterOrDigit(key) || char.IsNumber(key))
                {
                    m_notListBox = true;
                    return;
                }
            }
            else
            {
                if (e.Key >= Key.D0 && e.Key <= Key.D9)
                {
                    m_notListBox = true;
                    return;
                }
                if (e.Key == Key.Back)
                {
                    m_notListBox = true;
                }
            }
        }

        /// <summary>
        /// Rack-count key handling. Backward goes to the parallel mode in Trapezoidal mode, else to
        /// the racked options.
        /// </summary>
        private void nbRack_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var dataContext = (FinderViewModel)DataContext;
            if (!(dataContext.SelectedItem is IModelDetail)) return;

            if (e.Key == Key.Left || (e.Key == Key.Tab && System.Windows.Input.Keyboard.IsKeyDown(Key.LeftShift)))
            {
                if (dataContext.Mode == OfflineObjFinderMode.Trapezoidal)
                    CbxParallelMode.Focus();
                else
                    rackedOptions.Focus();
                e.Handled = true;
                return;
            }

            if (e.Key == Key.Right || e.Key == Key.Tab)
            {
                // Trapezoidal order forward: HizSwitch, then the array group, then the mirror
                // options, then add, whichever is visible first. Other modes try only the mirror
                // options, then add.
                if (dataContext.Mode == OfflineObjFinderMode.Trapezoidal)
                {
                    if (HizSwitch.Visibility == Visibility.Visible)
                    {
                        HizSwitch.Focus();
                    }
                    else if (CbxArrayGroup.Visibility == Visibility.Visible)
                    {
                        CbxArrayGroup.Focus();
                    }
                    else
                    {
                        if (mirrorOptions.Visibility == Visibility.Visible)
                            mirrorOptions.Focus();
                        else
                            add.Focus();
                    }
                }
                else
                {
                    if (mirrorOptions.Visibility == Visibility.Visible)
                    {
                        mirrorOptions.Focus();
                    }
                    else
                    {
                        add.Focus();
                    }
                }
                e.Handled = true;
                return;
            }

            char key;
            if (char.TryParse(Convert.ToString(e.Key), out key))
            {
                if (char.IsLetterOrDigit(key) || char.IsNumber(key))
                {
                    m_notListBox = true;
                    return;
                }
            }
            else
            {
                if (e.Key >= Key.D0 && e.Key <= Key.D9)
                {
                    m_notListBox = true;
                    return;
                }
                if (e.Key == Key.Back)
                {
                    m_notListBox = true;
                }
            }
        }

        private void OfflineObjectsFinder_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A left click on the window surface moves focus to borderWindow. Marking it handled
            // stops further routing of the click.
            borderWindow.Focus();
            e.Handled = true;
        }

        /// <summary>
        /// Racked-options key handling. Backward always goes to the item count. Forward depends on
        /// the mode.
        /// </summary>
        private void rackedOptions_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var dataContext = (FinderViewModel)DataContext;
            if (!(dataContext.SelectedItem is IModelDetail)) return;

            if (e.Key == Key.Left || (e.Key == Key.Tab && System.Windows.Input.Keyboard.IsKeyDown(Key.LeftShift)))
            {
                nbItems.Focus();
                e.Handled = true;
                return;
            }

            if (e.Key == Key.Tab || e.Key == Key.Right)
            {
                // Trapezoidal mode tries the parallel quantity if enabled, then HizSwitch, the
                // array group and the mirror options if visible, and finally add.
                if (dataContext.Mode == OfflineObjFinderMode.Trapezoidal)
                {
                    if (NbParallelQty.IsEnabled)
                    {
                        NbParallelQty.Focus();
                    }
                    else if (HizSwitch.Visibility == Visibility.Visible)
                    {
                        HizSwitch.Focus();
                    }
                    else if (CbxArrayGroup.Visibility == Visibility.Visible)
                    {
                        CbxArrayGroup.Focus();
                    }
                    else
                    {
                        if (mirrorOptions.Visibility == Visibility.Visible)
                            mirrorOptions.Focus();
                        else
                            add.Focus();
                    }
                }
                else
                {
                    // Other modes go to the rack count when CanBeRacked, else to the mirror
                    // options if visible, else add.
                    if (dataContext.CanBeRacked)
                        nbRack.Focus();
                    else
                    {
                        if (mirrorOptions.Visibility == Visibility.Visible)
                            mirrorOptions.Focus();
                        else
                            add.Focus();
                    }
                }
                e.Handled = true;
                return;
            }

            char key;
            if (char.TryParse(Convert.ToString(e.Key), out key))
            {
                if (char.IsLetterOrDigit(key) || char.IsNumber(key))
                {
                    m_notListBox = true;
                    return;
                }
            }
            else
            {
                if (e.Key >= Key.D0 && e.Key <= Key.D9)
                {
                    m_notListBox = true;
                    return;
                }
                if (e.Key == Key.Back)
                {
                    m_notListBox = true;
                }
            }
        }

        /// <summary>
        /// Whenever the search box gains focus, the lists are cleared from index 0 and every
        /// selection is reset. Focus moves from other handlers therefore reset the same state
        /// again.
        /// </summary>
        private void SearchBoxView_OnGotFocus(object sender, RoutedEventArgs e)
        {
            var dataContext = (FinderViewModel)DataContext;
            dataContext.ClearItemListFromIndex(0);
            dataContext.FocusedList = -1;
            // This runs after the clear, so ItemsList is still expected to hold a first list.
            dataContext.ItemsList[0].SelectedItem = null;
            dataContext.SelectedItem = null;
            e.Handled = true;
        }

        /// <summary>
        /// Search box keys. Up is swallowed. Tab and Down move into the first list when it has
        /// filtered items.
        /// </summary>
        private void SearchBoxView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var dataContext = (FinderViewModel)DataContext;
            switch (e.Key)
            {
                case Key.Up:
                    e.Handled = true;
                    break;
                // The when clause makes Tab over an empty or missing first list fall through
                // unhandled, so normal Tab navigation applies.
                case Key.Tab when dataContext.ItemsList.Count > 0 && dataContext.ItemsList[0].FilteredItems.Any():
                    // With no selection, Tab enters the first list and selects its first item.
                    // With a selection already made, Tab jumps to the item count instead.
                    if (dataContext.SelectedItem == null)
                    {
                        borderWindow.Focus();
                        dataContext.ClearItemListFromIndex(0);
                        dataContext.FocusedList = 0;
                        dataContext.SelectFirstItem();
                    }
                    else
                    {
                        nbItems.Focus();
                    }
                    e.Handled = true;
                    break;
                case Key.Down:
                    {
                        //Arrow Down
                        if (dataContext.ItemsList.Count <= 0)
                            return;

                        // Down does nothing, and is left unhandled, when there is no list or the
                        // first list has no matches.
                        if (!dataContext.ItemsList[0].FilteredItems.Any())
                            return;

                        // Focus the first list
                        borderWindow.Focus();
                        dataContext.ClearItemListFromIndex(0);
                        dataContext.FocusedList = 0;

                        // Check if there are multiple filtered item
                        if (
                            !string.IsNullOrEmpty(dataContext.SearchFilter) &&
                            dataContext.ItemsList[0].FilteredItems.Count() > 1 &&
                            dataContext.SelectedItem != null &&
                            dataContext.SelectedItem.Equals(dataContext.ItemsList[0].FilteredItems.First())
                            )
                        {
                            // Select second item
                            dataContext.ItemsList[0].SelectedItem = dataContext.ItemsList[0].FilteredItems.Skip(1).First();
                            // While a filter is active and the first of several matches is already
                            // selected, Down moves on to the second match. For example, with
                            // matches [A, B, C] and A selected, B becomes selected in both the
                            // list and the view model.
                            dataContext.SelectedItem = dataContext.ItemsList[0].FilteredItems.Skip(1).First();
                            e.Handled = true;
                            return;
                        }

                        // In every other case the first item is selected.
                        dataContext.SelectFirstItem();
                        e.Handled = true;
                    }
                    break;
            }
        }

        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking this element puts focus in the search box and empties the filter text.
            SearchBoxView.Focus();
            if (DataContext is FinderViewModel finder)
            {
                finder.SearchFilter = string.Empty;
            }
        }

        /// <summary>
        /// Key handling for a detail control placed before add. Backward tries HizSwitch if
        /// visible, then the parallel quantity if enabled, then the parallel mode if visible, else
        /// the item count. Forward goes to add.
        /// </summary>
        private void UIElement_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!(((FinderViewModel)DataContext).SelectedItem is IModelDetail)) return;

            if (e.Key == Key.Left || (e.Key == Key.Tab && System.Windows.Input.Keyboard.IsKeyDown(Key.LeftShift)))
            {
                if (HizSwitch.Visibility == Visibility.Visible)
                {
                    HizSwitch.Focus();
                }
                else if (NbParallelQty.IsEnabled)
                {
                    NbParallelQty.Focus();
                }
                else if (CbxParallelMode.Visibility == Visibility.Visible)
                {
                    CbxParallelMode.Focus();
                }
                else
                {
                    nbItems.Focus();
                }
                e.Handled = true;
                return;
            }

            switch (e.Key)
            {
                case Key.Right:
                case Key.Tab:
                    add.Focus();
                    e.Handled = true;
                    break;
            }

            char key;
            if (char.TryParse(Convert.ToString(e.Key), out key))
            {
                if (char.IsLetterOrDigit(key) || char.IsNumber(key))
                {
                    m_notListBox = true;
                    return;
                }
            }
            else
            {
                if (e.Key >= Key.D0 && e.Key <= Key.D9)
                {
                    m_notListBox = true;
                    return;
                }
                if (e.Key == Key.Back)
                {
                    m_notListBox = true;
                }
            }
        }

        private void VirtualObjectsFinder_Loaded(object sender, RoutedEventArgs e)
        {
            var tRequest = new TraversalRequest(FocusNavigationDirection.Next);
            // Asks WPF to move focus to the next element in tab order from this view.
            MoveFocus(tRequest);
        }

        /// <summary>
        /// Returns the position of a list among the items of its enclosing ItemsControl, used as
        /// the key in m_offsetsStore. With three generated lists, the second returns 1.
        /// </summary>
        private int getListboxIndex(ListBox listbox)
        {
            var itemsControl = listbox.FindParent<ItemsControl>();
            // A list with no enclosing ItemsControl gets -1.
            if (itemsControl == null) return -1;
            var item = itemsControl.ContainerFromElement(listbox);
            // If no item container holds the list, its position among the ListBoxes that
            // FindChildren returns is used instead. That position is -1 when the list is not among
            // them.
            return item != null ? itemsControl.ItemContainerGenerator.IndexFromContainer(item) : itemsControl.FindChildren<ListBox>().ToList().IndexOf(listbox);
        }
    }
}
