/*
 * Helpers that let UI automation tests find, select and click parts of a tab-based WPF view from a
 * background thread. Tree searches and element property reads are passed to Execute.OnUIThread,
 * which writes results into a local that is returned after the call. Tab lookups go through
 * findTabItem, which finds the TabControl named "RootTabControl" and applies a single filter. The
 * SelectFlexaTab overloads resolve a TabItem through FindTabItem and then select it. ShowAndHide
 * chains PerformButtonClick, CloseDetailOverlay and SelectFlexaTab with two-second pauses between
 * them.
 */
using Armonia.UI.Shell;
using Caliburn.Micro;
using DalroVio.Audio.Entities.AutoTests;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Controls.Decorators;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using DalroVio.Controls.Extensions;
using DalroVio.Windows;
using DalroVio.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Helpers
{
    public static class FlexaGraphicsUtilities
    {
        /// <summary>
        /// Searches ancestors of sender for "RootTabControl" first, then its descendants, and
        /// returns null if sender is null or neither search finds it. Passing both filters throws
        /// ArgumentException from inside the UI-thread delegate. Passing neither returns the first
        /// TabItem FindChild yields. getTabItem receives every TabItem descendant and picks one.
        /// </summary>
        private static TabItem findTabItem(FrameworkElement sender, Predicate<TabItem> isMyTabItem, Func<IEnumerable<TabItem>, TabItem> getTabItem)
        {
            if (sender == null)
                return null;

            // Assigned inside the delegate and read after it, so this relies on Execute.OnUIThread
            // finishing before it returns.
            TabItem result = null;

            Execute.OnUIThread(() =>
            {
                TabControl tabControl = sender.FindParent<TabControl>((control) => control.Name == "RootTabControl");
                if (tabControl == null)
                {
                    tabControl = sender.FindChild<TabControl>((control) => control.Name == "RootTabControl");
                    if (tabControl == null)
                        return;
                }

                if (isMyTabItem != null)
                {
                    if (getTabItem != null)
                        throw new ArgumentException("use only one filter variable");

                    result = tabControl.FindChild<TabItem>(isMyTabItem);
                }
                else if (getTabItem == null)
                    result = tabControl.FindChild<TabItem>();
                else
                    result = getTabItem(tabControl.FindChildren<TabItem>());
            });

            return result;
        }

        /// <summary>
        /// Returns false for a null element, when there is no Overlay ancestor or no OverlayAdorner
        /// inside it, or when TryHideOverlay reports failure.
        /// </summary>
        public static bool CloseDetailOverlay(DependencyObject currentElement)
        {
            if (currentElement == null)
                return false;

            bool result = true;

            Execute.OnUIThread(() =>
            {
                Overlay overlay = currentElement.FindParent<Overlay>();
                if (overlay == null)
                {
                    result = false;
                    return;
                }

                OverlayAdorner adorner = overlay.FindChild<OverlayAdorner>();
                result = adorner != null && Overlay.TryHideOverlay(adorner);
            });

            return result;
        }

        /// <summary>
        /// Children are copied into a list on the UI thread, but each ExecuteAutoTest runs on the
        /// calling thread. All stops at the first child that returns false, and an empty set yields
        /// true.
        /// </summary>
        public static bool ExecuteChildrenTests<T>(DependencyObject parent, AutoTestType testType, object parameter)
            where T : DependencyObject, ICanDoAutoTests
        {
            IEnumerable<T> childs = null;

            Execute.OnUIThread(() => childs = parent.FindChildren<T>().ToList());

            return childs != null && childs.All((child) => child.ExecuteAutoTest(testType, parameter));
        }

        public static Button FindChildButtonByName(string buttonName, DependencyObject buttonParent)
        {
            Button button = null;
            // The name match uses string.Equals, so it is exact and case-sensitive. The method
            // returns null when no button matches.
            Execute.OnUIThread(() => button = buttonParent.FindChild<Button>((x) => x.Name.Equals(buttonName)));

            return button;
        }

        public static TabItem FindTabItem(FrameworkElement me)
        {
            return FindTabItem(me, me);
        }

        /// <summary>
        /// The context's DataContext is read on the UI thread and then used as the key for the tab
        /// search.
        /// </summary>
        public static TabItem FindTabItem(FrameworkElement sender, FrameworkElement context)
        {
            if (context == null)
                return null;

            object dt = null;
            Execute.OnUIThread(() => dt = context.DataContext);

            return FindTabItem(sender, dt);
        }

        /// <summary>
        /// A tab matches only when its DataContext is a Pair&lt;IFlexaTabViewModel, object&gt;
        /// whose First is the same object reference as dataContext. Tabs holding any other
        /// DataContext never match.
        /// </summary>
        public static TabItem FindTabItem(FrameworkElement sender, object dataContext)
        {
            if (dataContext == null)
                return null;

            return FindTabItem(sender, (x) =>
            {
                if (x.DataContext is Pair<IFlexaTabViewModel, object>)
                    return ((Pair<IFlexaTabViewModel, object>)x.DataContext).First == dataContext;

                return false;
            });
        }

        public static TabItem FindTabItem(FrameworkElement sender, Predicate<TabItem> isMyTabItem)
        {
            return findTabItem(sender, isMyTabItem, null);
        }

        public static TabItem FindTabItem(FrameworkElement sender, Func<IEnumerable<TabItem>, TabItem> getTabItem)
        {
            return findTabItem(sender, null, getTabItem);
        }

        /// <summary>
        /// Returns false for a null button or when the click throws; the exception is logged, not
        /// rethrown.
        /// </summary>
        public static bool PerformButtonClick(Button button)
        {
            if (button == null)
                return false;

            bool result = false;
            Execute.OnUIThread(() =>
            {
                // The shell flag is lowered only for the click and then set back to true, even if
                // it was false before the call.
                IoC.Get<IShell>().IsAutoTestRunning = false;

                try
                {
                    button.Focus();
                    result = button.PerformClick();
                }
                catch (Exception e)
                {
                    IoC.Get<IAutoTestLogger>().AddLog(e.GetLogMessage("Can't click button"), LogMessageType.Error);
                }

                IoC.Get<IShell>().IsAutoTestRunning = true;
            });

            return result;
        }

        public static bool SelectFlexaTab(this FrameworkElement sender, FrameworkElement context)
        {
            return SelectFlexaTab(sender, FindTabItem(sender, context));
        }

        public static bool SelectFlexaTab(this FrameworkElement sender, object dataContext)
        {
            return SelectFlexaTab(sender, FindTabItem(sender, dataContext));
        }

        /// <summary>
        /// ElementAtOrDefault makes an out-of-range index yield null, so the method returns false.
        /// For example, index 5 with three tabs gives null.
        /// </summary>
        public static bool SelectFlexaTab(this FrameworkElement sender, int index)
        {
            return SelectFlexaTab(sender, FindTabItem(sender, (x) => x.ElementAtOrDefault(index)));
        }

        /// <summary>
        /// Returns true once the target is non-null; it does not check whether selection took
        /// effect.
        /// </summary>
        public static bool SelectFlexaTab(this FrameworkElement sender, TabItem targetTab)
        {
            if (targetTab == null)
                return false;

            Execute.OnUIThread(() =>
            {
                // When the sender's DataContext implements IProvideWindowsInteraction<int>,
                // SrcData is copied to DstData before the tab is selected.
                if (sender.DataContext is IProvideWindowsInteraction<int>)
                    ((IProvideWindowsInteraction<int>)sender.DataContext).DstData = ((IProvideWindowsInteraction<int>)sender.DataContext).SrcData;

                targetTab.IsSelected = true;
            });

            return true;
        }

        /// <summary>
        /// Blocks the calling thread for about four seconds in total. If no overlay was closed, it
        /// falls back to selecting the first tab.
        /// </summary>
        public static bool ShowAndHide(Button buttonShow, FrameworkElement currentElement)
        {
            if (buttonShow == null || currentElement == null)
                return false;

            if (!PerformButtonClick(buttonShow))
                return false;

            Thread.Sleep(TimeSpan.FromSeconds(2));

            bool result = CloseDetailOverlay(currentElement);
            if (!result)
                result = SelectFlexaTab(currentElement, 0);

            Thread.Sleep(TimeSpan.FromSeconds(2));

            return result;
        }

        /// <summary>
        /// Reads only the TabItems directly inside the first TabPanel found below the control. It
        /// returns null if the control is null or has no TabPanel, and an empty list if the panel
        /// holds no TabItems.
        /// </summary>
        public static List<TabItem> GetTabItems(this TabControl tabControl)
        {
            if (tabControl == null)
                return null;

            List<TabItem> tabs = null;
            Execute.OnUIThread(() =>
            {
                TabPanel panel = tabControl.FindChild<TabPanel>();
                if (panel == null)
                    return;

                tabs = panel.Children.OfType<TabItem>().ToList();
            });

            return tabs;
        }
    }
}
