/*
 * Code-behind for the sources view: it forwards the view's load and unload to its
 * SourcesWrappersViewModel, turns clicks on source buttons and group descriptions into selection
 * changes on that view model, and keeps the current-input list box scrolled to its selected entry.
 * The list box's ItemsSource is watched through a dependency property descriptor, so each new
 * source list triggers the scroll again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Common.ViewModels.Sources;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Audio.Common.Windows.ViewModels.Sources;

// ReSharper disable once CheckNamespace
namespace DalroVio.Audio.Common.Windows.Views.Sources
{
    /// <summary>
    /// Interaction logic for SourcesWrappersView.xaml
    /// </summary>
    public partial class SourcesWrappersView
    {
        #region Members

        private readonly DependencyPropertyDescriptor m_itemSourceDescriptor;

        #endregion //Members

        #region Constructor

        public SourcesWrappersView()
        {
            InitializeComponent();

            // Descriptor for ItemsSource on ListBox, used to be notified whenever a list box is
            // given a new item list.
            m_itemSourceDescriptor = DependencyPropertyDescriptor.FromProperty(ItemsControl.ItemsSourceProperty, typeof(ListBox));

            Loaded += SourcesWrappersView_Loaded;
            Unloaded += SourcesWrappersView_Unloaded;
        }

        #endregion //Constructor

        #region Events Handlers

        /// <summary>
        /// A wrapper with no Source clears CurrentFormat instead of becoming the current input;
        /// either way SelectSource is then called with the wrapper. Any failed step in the chain of
        /// casts ends the handler with no change.
        /// </summary>
        private void BtnSource_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is SourcesWrappersViewModel viewModel))
            {
                return;
            }

            if (!(sender is FrameworkElement frameworkElement))
            {
                return;
            }

            if (!(frameworkElement.DataContext is IBaseSourceWrapperViewModel vm))
            {
                return;
            }

            if (!(vm.Model is SourceWrapper bin))
            {
                return;
            }

            if (bin.Source == null)
            {
                viewModel.CurrentFormat = null;
            }
            else
            {
                viewModel.CurrentInput = vm;
            }

            viewModel.SelectSource(bin);
        }

        private void currentInputHandler(object sender, EventArgs e)
        {
            this.scrollIntoViewCurrentInput(sender);
        }

        private void ListBoxCurrentInput_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is ListBox listBox))
            {
                return;
            }

            // Removing first avoids a second handler if the list box is loaded again; the scroll
            // also runs now because ItemsSource may already be set.
            m_itemSourceDescriptor.RemoveValueChanged(listBox, this.currentInputHandler);
            m_itemSourceDescriptor.AddValueChanged(listBox, this.currentInputHandler);

            this.scrollIntoViewCurrentInput(sender);
        }

        private void ListBoxCurrentInput_OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is ListBox listBox))
            {
                return;
            }

            // AddValueChanged keeps a strong reference to the list box, so the handler is removed
            // on unload to let it be released.
            m_itemSourceDescriptor.RemoveValueChanged(listBox, this.currentInputHandler);
        }

        private void SourcesWrappersView_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is SourcesWrappersViewModel sourcesWrappersViewModel))
            {
                return;
            }

            sourcesWrappersViewModel.OnViewLoaded();
        }

        private void SourcesWrappersView_Unloaded(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is SourcesWrappersViewModel sourcesWrappersViewModel))
            {
                return;
            }

            sourcesWrappersViewModel.OnViewUnLoaded();
        }

        /// <summary>
        /// Uses the clicked element's data context; anything other than a
        /// SourceGroupWrapperViewModel sets CurrentFormat to null.
        /// </summary>
        private void TbDesc_OnPreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!(DataContext is SourcesWrappersViewModel vm))
            {
                return;
            }

            if (!(sender is FrameworkElement fe))
            {
                return;
            }

            vm.CurrentFormat = fe.DataContext as SourceGroupWrapperViewModel;
        }

        #endregion //Events Handlers

        #region Methods

        private void scrollIntoViewCurrentInput(object sender)
        {
            if (!(sender is ListBox currentInputListBox))
            {
                return;
            }

            // Only a list of IBaseSourceWrapperViewModel is handled; any other item source leaves
            // the scroll position unchanged.
            if (!(currentInputListBox.ItemsSource is IList<IBaseSourceWrapperViewModel> curInputViewModels))
            {
                return;
            }

            // Scrolls to the first selected entry and stops, so with several selected only the
            // first is brought into view.
            foreach (var inputViewModel in curInputViewModels.Where(x => x.IsSelected))
            {
                currentInputListBox.ScrollIntoView(inputViewModel);
                return;
            }
        }

        #endregion //Methods
    }
}
