/*
 * WPF code-behind whose DataContext is expected to be a SourcesWrappersViewModel: it forwards the
 * control's load and unload to that view model, and it turns clicks on sources, source groups,
 * devices and channels into selections on it. Two list boxes, one of source wrappers and one of
 * device items, are kept scrolled to their selected item. On each list's Loaded the view scrolls
 * once and subscribes to later ItemsSource changes through a shared property descriptor, and on
 * Unloaded it removes that subscription. Every handler does nothing when the DataContext, sender
 * or item is not of the expected type.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Audio.Common.ViewModels.Sources;
using DalroVio.Audio.Common.Wrappers;

namespace DalroVio.Audio.Common.Views.Sources {
    public partial class SourcesWrappersView : UserControl {
        /// <summary>
        /// Change notifier for ListBox.ItemsSource, which has no plain changed event;
        /// AddValueChanged and RemoveValueChanged attach handlers per list box instance.
        /// </summary>
        private readonly System.ComponentModel.DependencyPropertyDescriptor m_itemSourceDescriptor;

        public SourcesWrappersView() {
            InitializeComponent();
            // Created once for ItemsSource as owned by ListBox, so the same descriptor serves both
            // list boxes.
            m_itemSourceDescriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(ItemsControl.ItemsSourceProperty, typeof(ListBox));
            // In WPF, Loaded and Unloaded can fire more than once as the control enters and leaves
            // the visual tree, so OnViewLoaded and OnViewUnLoaded may each be called repeatedly.
            Loaded += SourcesWrappersView_Loaded;
            Unloaded += SourcesWrappersView_Unloaded;
        }

        private void SourcesWrappersView_Unloaded(object sender, RoutedEventArgs e) {
            var dataContext = DataContext as SourcesWrappersViewModel;
            if (dataContext == null)
                return;

            dataContext.OnViewUnLoaded();
        }

        private void SourcesWrappersView_Loaded(object sender, RoutedEventArgs e) {
            var dataContext = DataContext as SourcesWrappersViewModel;
            if (dataContext == null)
                return;

            dataContext.OnViewLoaded();
        }
        /// <summary>
        /// The clicked element's DataContext decides the path: an IBaseSourceWrapperViewModel takes
        /// the source path, a DanteTxChannelViewModel takes the channel path, and any other
        /// DataContext ends the click.
        /// </summary>
        private void BtnSource_OnClick(object sender, RoutedEventArgs e) {
            var model = DataContext as SourcesWrappersViewModel;
            if (model == null)
                return;

            var button = sender as FrameworkElement;

            if (button == null)
                return;

            IBaseSourceWrapperViewModel source = button.DataContext as IBaseSourceWrapperViewModel;

            if (source == null)
            {
                DanteTxChannelViewModel channel = button.DataContext as DanteTxChannelViewModel;

                if (channel == null)
                    return;
                // Patch runs before the label check, so it happens whether the channel is then
                // kept as current or cleared.
                channel.Patch();

                // A null or empty label clears both CurrentTransmitter and CurrentChannel; a
                // labelled channel becomes CurrentChannel and leaves CurrentTransmitter as it was.
                if (string.IsNullOrEmpty(channel.Model.Label))
                {
                    model.CurrentTransmitter = null;
                    model.CurrentChannel = null;
                }
                else
                {
                    model.CurrentChannel = channel;
                }
                return;
            }


            // Only source items whose Model is a SourceWrapper are handled; any other model leaves
            // the view model unchanged.
            var sourceWrapper = source.Model as SourceWrapper;

            if (sourceWrapper == null)
                return;

            // A wrapper without a Source clears CurrentFormat and keeps CurrentInput; a wrapper
            // with one becomes CurrentInput and keeps CurrentFormat. SelectSource is called in
            // both cases.
            if (sourceWrapper.Source == null)
            {
                model.CurrentFormat = null;
            }
            else
            {
               model.CurrentInput = source;
            }

            model.SelectSource(sourceWrapper);
        }

        /// <summary>
        /// Preview events tunnel down from the root, so this runs before child elements handle the
        /// press.
        /// </summary>
        private void TbDesc_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var model = DataContext as SourcesWrappersViewModel;
            if (model == null)
                return;

            var button = sender as FrameworkElement;

            if (button == null)
                return;

            // A DataContext that is not a SourceGroupWrapperViewModel sets CurrentFormat to null
            // rather than leaving it.
            model.CurrentFormat = button.DataContext as SourceGroupWrapperViewModel;
            
        }

        private void DanteDevice_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var model = DataContext as SourcesWrappersViewModel;
            if (model == null)
                return;

            var button = sender as FrameworkElement;

            if (button == null)
                return;

            var device = button.DataContext as DanteDeviceViewModel;

            if (device == null)
            {
                return;
            }

            // Unlike the description handler, a non-device DataContext returns above and leaves
            // CurrentTransmitter unchanged.
            model.CurrentTransmitter = device;
        }

        private void ListBoxCurrentInput_OnLoaded(object sender, RoutedEventArgs e)
        {
            var listBox = sender as ListBox;

            if (listBox == null)
                return;

            // Removing before adding keeps a single subscription per list box when Loaded fires
            // again, so one ItemsSource change scrolls once and not once per load.
            m_itemSourceDescriptor.RemoveValueChanged(listBox, currentInputHandler);
            m_itemSourceDescriptor.AddValueChanged(listBox, currentInputHandler);

            scrollIntoViewCurrentInput(sender);
        }

        private void currentInputHandler(object sender, EventArgs e)
        {
            scrollIntoViewCurrentInput(sender);
        }

        /// <summary>
        /// Same pattern as the source list, but with the device-item handler and scroll routine.
        /// </summary>
        private void ListBoxDante_OnLoaded(object sender, RoutedEventArgs e)
        {
            var listBox = sender as ListBox;

            if (listBox == null)
                return;

            m_itemSourceDescriptor.RemoveValueChanged(listBox, currentDanteHandler);
            m_itemSourceDescriptor.AddValueChanged(listBox, currentDanteHandler);

            scrollIntoViewCurrentDante(sender);
        }

        private void currentDanteHandler(object sender, EventArgs e)
        {
            scrollIntoViewCurrentDante(sender);
        }

        /// <summary>
        /// Each list uses its own handler method, so this removal drops only the device list's
        /// subscription.
        /// </summary>
        private void ListBoxDante_OnUnloaded(object sender, RoutedEventArgs e)
        {
            ListBox listBox = sender as ListBox;

            if (listBox == null)
                return;

            m_itemSourceDescriptor.RemoveValueChanged(listBox, currentDanteHandler);
        }

        private void ListBoxCurrentInput_OnUnloaded(object sender, RoutedEventArgs e)
        {
            ListBox listBox = sender as ListBox;

            if (listBox == null)
                return;

            m_itemSourceDescriptor.RemoveValueChanged(listBox, currentInputHandler);
        }

        private void scrollIntoViewCurrentDante(object sender)
        {
            var listBox = sender as ListBox;

            if (listBox == null)
                return;

            // IEnumerable<T> is covariant, so a collection typed on a class that implements
            // IBaseDanteItemViewModel also passes this cast.
            var danteItemSource = listBox.ItemsSource as System.Collections.Generic.IEnumerable<IBaseDanteItemViewModel>;

            if (danteItemSource == null)
                return;

            // Only the first item flagged IsSelected is scrolled to; if none is selected, the
            // scroll position stays as it is.
            var current = danteItemSource.FirstOrDefault(x => x.IsSelected);
            if (current != null)
                listBox.ScrollIntoView(current);
        }

        private void scrollIntoViewCurrentInput(object sender)
        {
            ListBox listBox = sender as ListBox;

            if (listBox == null)
                return;

            // IList<T> is not covariant: a list typed on a concrete class that implements
            // IBaseSourceWrapperViewModel fails this cast, and then no scrolling happens.
            var sourceItemSource = listBox.ItemsSource as System.Collections.Generic.IList<IBaseSourceWrapperViewModel>;

            if (sourceItemSource == null)
                return;

            var current = sourceItemSource.FirstOrDefault(x => x.IsSelected);

            if (current != null)
                listBox.ScrollIntoView(current);
        }
    }
}
