/*
 * Shows one equalizer layer and keeps m_filters, a copy of the layer's filters sorted by
 * frequency, which the XAML reads through the read-only Filters property. The copy is filled only
 * while the control is loaded and has a Layer: attachLayerEvents subscribes to the layer's
 * collection and to each filter's frequency component, and detachLayerEvents undoes this and
 * clears the copy. Collection changes and frequency edits can arrive on any thread; both are moved
 * to the dispatcher thread before m_filters is touched. Routed command handlers and three ICommand
 * properties edit the layer itself. They enable, disable, remove, add and merge filters, switch
 * the layer mode, reset the layer and copy one A/B status to the other, some after a confirmation
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Windows.Converters;
using DalroVio.Collections.ObjectModel;
using DalroVio.Controls.DragDrop;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Input;

namespace DalroVio.Audio.Controls
{
    /// <summary>
    /// Interaction logic for EqualizerLayerControl.xaml
    /// </summary>
    public partial class EqualizerLayerControl
    {
        /// <summary>
        /// Identifies the <see cref="FiltersProperty"/> dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey m_filtersPropertyKey = DependencyProperty.RegisterReadOnly( "Filters", typeof( IReadOnlyObservableList<IFilter> ), typeof( EqualizerLayerControl ), new FrameworkPropertyMetadata( SimpleReadOnlyObservableCollection<IFilter>.Empty, FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender ) );

        /// <summary>
        /// Identifies the <see cref="FiltersProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FiltersProperty = m_filtersPropertyKey.DependencyProperty;

        /// <summary>
        /// Layer changes go through OnLayerChanged, which moves event subscriptions from the old
        /// layer to the new one.
        /// </summary>
        public static readonly DependencyProperty LayerProperty = DependencyProperty.Register( "Layer", typeof( ILayer ), typeof( EqualizerLayerControl ), new PropertyMetadata( null, OnLayerChanged ) );
        /// <summary>
        /// The sorted copy of Layer.Filters, changed only on the dispatcher thread; exposed to
        /// bindings through the read-only wrapper stored in Filters.
        /// </summary>
        private readonly SimpleObservableCollection<IFilter> m_filters;

        /// <summary>
        /// Gets the original filters.
        /// </summary>
        public IReadOnlyObservableList<IFilter> Filters
        {
            // Returns the read-only view of m_filters set in the constructor, or an empty
            // collection if none has been set.
            get => (IReadOnlyObservableList<IFilter>)GetValue( FiltersProperty );
            // Uses the private key because the property is registered read-only.
            private set => SetValue( m_filtersPropertyKey, value );
        }

        /// <summary>
        /// Gets or sets the equalizer layer to show.
        /// </summary>
        public ILayer Layer
        {
            get => (ILayer)GetValue( LayerProperty );
            set => SetValue( LayerProperty, value );
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> to merge groups into layer.
        /// </summary>
        public ICommand MergeGroupsIntoLayerCommand { get; }
        /// <summary>
        /// Gets the <see cref="ICommand"/> to reset the layer.
        /// </summary>
        public ICommand ResetLayerCommand { get; }

        /// <summary>
        /// Gets the <see cref="ICommand"/> to copy current equalizer settings to the second layer.
        /// </summary>
        public ICommand CopyCurrentToSecondStatusCommand { get; }

        /// <summary>
        /// Filters and the commands are set before InitializeComponent, so they already exist when
        /// the XAML content is built.
        /// </summary>
        public EqualizerLayerControl()
        {
            m_filters = new SimpleObservableCollection<IFilter>();
            Filters = m_filters.AsReadOnlyObservable();

            // Reset and copy share CanResetLayer, so both are offered only when the layer's
            // equalizer is writeable.
            ResetLayerCommand = new DelegateCommand( innerResetLayer, CanResetLayer );
            
            CopyCurrentToSecondStatusCommand = new DelegateCommand( innerCopyToSecondStatus, CanResetLayer );

            MergeGroupsIntoLayerCommand = new DelegateCommand( mergeGroupsIntoLayer, canMergeGroupsIntoLayer );

            InitializeComponent();

            // GridContainer is the drag source, and one drop advisor instance is shared by every
            // drop surface of FiltersControl below.
            IDragSourceAdvisor dragAdvisor = new EqualizerFilterDragAdvisor( GridContainer );
            IDropTargetAdvisor dropAdvisor = new EqualizerFilterDropAdvisor( GridContainer );
            DragDropManager.SetDragSourceAdvisor( GridContainer, dragAdvisor );

            DragDropManager.SetDropTargetAdvisor( FiltersControl.GridBackground, dropAdvisor );
            DragDropManager.SetDropTargetAdvisor( FiltersControl.PlotBoxEditableMagnitude, dropAdvisor );
            DragDropManager.SetDropTargetAdvisor( FiltersControl.PlotBoxChannelsMagnitude, dropAdvisor );
            DragDropManager.SetDropTargetAdvisor( FiltersControl.PresenterChannelMagnitude, dropAdvisor );
            DragDropManager.SetDropTargetAdvisor( FiltersControl.ChartInfoTooltip, dropAdvisor );

            // Subscriptions are made on Loaded and dropped on Unloaded, so an unloaded control
            // holds no handlers on the layer.
            Loaded += OnControlLoaded;
            Unloaded += OnControlUnloaded;
        }

        private void DisableAllFilters_CanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            ILayer layer = Layer;
            // Read-only layers and layers without filters cannot be changed, so the command is
            // turned off for them.
            e.CanExecute = layer != null && layer.Filters.Count > 0 && !(layer is IReadOnlyLayer);
            e.Handled = true;
        }

        private void DisableAllFilters_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            ILayer layer = Layer;
            if ( ( layer != null ) && !( layer is IReadOnlyLayer ) && ( layer.Filters.Count > 0 ) )
            {
                // Works on a snapshot, so handlers that change the collection while a filter is
                // being toggled cannot break the loop.
                foreach ( IFilter filter in layer.Filters.ToArray() )
                {
                    filter.IsEnabled = false;
                }
            }

            e.Handled = true;
        }

        private void EnableAllFilters_CanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            ILayer layer = Layer;
            // Unlike disabling, enabling also needs every concrete Filter to report its Enable
            // component as usable. If any one is not, the command is off for the whole layer.
            e.CanExecute = layer != null && layer.Filters.Count > 0 && !(layer is IReadOnlyLayer) && layer.Filters.OfType<Filter>().All(x => x.Enable.IsUsable);
            e.Handled = true;
        }

        private void EnableAllFilters_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            ILayer layer = Layer;
            if ( ( layer != null ) && ( layer.Filters.Count > 0 ) && !( layer is IReadOnlyLayer ) )
            {
                foreach ( IFilter filter in layer.Filters.ToArray() )
                {
                    filter.IsEnabled = true;
                }
            }

            e.Handled = true;
        }

        private void filterFrequency_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            // The sender is a frequency component from getFrequencyComponent. Only changes of its
            // EditableState value move the owning filter, which is found through Container. If
            // Container is not an IFilter, sortFilters gets null and does nothing.
            if ( e.PropertyName == nameof(IEditableComponent<object>.EditableState) )
            {
                sortFilters( ((IComponent)sender).Container as IFilter );
            }
        }

        private void filters_CollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
        {
            // Holds the real work, so the same code can run at once or be queued to the dispatcher
            // below.
            void OnCollectionChanged()
            {
                switch( e.Action )
                {
                    case NotifyCollectionChangedAction.Add:
                    {
                        if( e.NewItems != null )
                        {
                            foreach( IFilter filter in e.NewItems.OfType<IFilter>() )
                            {
                                attachFilterEvents( filter );
                                // Inserts each new filter at its frequency position instead of at
                                // the index it has in the layer.
                                m_filters.AddSorted( filter, genericFilterFrequencyComparer.Default );
                            }
                        }
                        break;
                    }

                    case NotifyCollectionChangedAction.Remove:
                    {
                        if( e.OldItems != null )
                        {
                            foreach( IFilter filter in e.OldItems.OfType<IFilter>() )
                            {
                                detachFilterEvents( filter );
                                m_filters.Remove( filter );
                            }
                        }
                        break;
                    }

                    case NotifyCollectionChangedAction.Replace:
                    {
                        if( e.OldItems != null )
                        {
                            foreach( IFilter filter in e.OldItems.OfType<IFilter>() )
                            {
                                detachFilterEvents( filter );
                                m_filters.Remove( filter );
                            }
                        }

                        if( e.NewItems != null )
                        {
                            foreach( IFilter filter in e.NewItems.OfType<IFilter>() )
                            {
                                attachFilterEvents( filter );
                                m_filters.AddSorted( filter, genericFilterFrequencyComparer.Default );
                            }
                        }
                        break;
                    }

                    // The copy is ordered by frequency, so the order of the layer's own list does
                    // not matter.
                    case NotifyCollectionChangedAction.Move:
                        break;

                    case NotifyCollectionChangedAction.Reset:
                    {
                        // attachLayerEvents first detaches and clears, then rebuilds the whole
                        // copy from the layer's current list, which is the only way to follow a
                        // reset.
                        if( Layer != null )
                            attachLayerEvents( Layer );
                        break;
                    }
                }
            }

            // m_filters is bound to the UI, so changes from other threads are queued to the
            // dispatcher instead of run here.
            if( Thread.CurrentThread != Dispatcher.Thread )
            {
                Dispatcher.BeginInvoke( new Action( OnCollectionChanged ) );
            }
            else
            {
                OnCollectionChanged();
            }
        }

        protected virtual void OnControlLoaded( object sender, RoutedEventArgs e )
        {
            // If Layer was set while the control was unloaded, OnLayerChanged skipped attaching,
            // so it happens here.
            if( Layer != null )
                attachLayerEvents( Layer );
        }

        protected virtual void OnControlUnloaded( object sender, RoutedEventArgs e )
        {
            if (Layer != null)
                detachLayerEvents( Layer );
        }

        private void RemoveAllFilters_CanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            // Needs a writeable dual raised-cosine layer with at least one filter. An advanced
            // layer whose mode value is GraphicalEqualizer is excluded.
            if (Layer is IDualRaisedCosineLayer raisedCosineLayer && !(raisedCosineLayer is IReadOnlyLayer) && !( raisedCosineLayer is IAdvancedLayer { Mode: { EditableState: LayerMode.GraphicalEqualizer } } ) && raisedCosineLayer.Filters.Count > 0)
            {
                e.CanExecute = true;
                e.Handled = true;
                return;
            }

            e.CanExecute = false;
            e.Handled = true;
        }

        private void RemoveAllFilters_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            if (Layer is IDualRaisedCosineLayer raisedCosineLayer && !(raisedCosineLayer is IReadOnlyLayer) && raisedCosineLayer.Filters.Count > 0)
            {
                // Only shelf filters are removed, from a snapshot, so removing them does not
                // change the list being looped over.
                foreach (IDualRaisedCosineShelfFilter filter in raisedCosineLayer.Filters.OfType<IDualRaisedCosineShelfFilter>().ToArray())
                {
                    raisedCosineLayer.Remove(filter);
                }
            }

            e.Handled = true;
        }

        private void RemoveAllFiltersButThis_CanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            if (Layer is IDualRaisedCosineLayer raisedCosineLayer && !(raisedCosineLayer is IReadOnlyLayer) && !(raisedCosineLayer is IAdvancedLayer { Mode: { EditableState: LayerMode.GraphicalEqualizer } }) )
            {
                // The filter the command targets is the DataContext of the element that raised it,
                // such as an item in a context menu.
                if (((RoutedEventArgs)e).OriginalSource is FrameworkElement obj)
                {
                    e.CanExecute = obj.DataContext is IDualRaisedCosineShelfFilter;
                    e.Handled = true;
                    return;
                }
            }

            e.CanExecute = false;
            e.Handled = true;
        }

        private void RemoveAllFiltersButThis_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // The kept filter comes from the DataContext of the element that raised the command.
            // If it is not a shelf filter, currentFilter is null and every shelf filter is
            // removed.
            var currentFilter = ( (FrameworkElement)e.OriginalSource ).DataContext as IDualRaisedCosineShelfFilter;
            if (Layer is IDualRaisedCosineLayer raisedCosineLayer && !(raisedCosineLayer is IReadOnlyLayer) && raisedCosineLayer.Filters.Count > 0)
            {
                // Removal works on a snapshot; every shelf filter except the one under the pointer
                // is removed by reference comparison.
                foreach (IDualRaisedCosineShelfFilter filter in raisedCosineLayer.Filters.OfType<IDualRaisedCosineShelfFilter>().ToArray())
                {
                    if (filter != currentFilter)
                    {
                        raisedCosineLayer.Remove(filter);
                    }
                }
            }

            e.Handled = true;
        }

        private void RemoveFilter_CanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            if (Layer is IDualRaisedCosineLayer raisedCosineLayer && !(raisedCosineLayer is IReadOnlyLayer) && !(raisedCosineLayer is IAdvancedLayer { Mode: { EditableState: LayerMode.GraphicalEqualizer } }) )
            {
                if (((RoutedEventArgs)e).OriginalSource is FrameworkElement obj)
                {
                    e.CanExecute = obj.DataContext is IDualRaisedCosineShelfFilter;
                    return;
                }
            }

            e.CanExecute = false;
            e.Handled = true;
        }

        private void RemoveFilter_Execute( object sender, ExecutedRoutedEventArgs e )
        {
            if (Layer is IDualRaisedCosineLayer raisedCosineLayer && !(raisedCosineLayer is IReadOnlyLayer))
            {
                // Without a shelf filter as DataContext nothing is removed, but the event is still
                // marked handled.
                var filter = ( (FrameworkElement)e.OriginalSource ).DataContext as IDualRaisedCosineShelfFilter;

                if (filter != null)
                {
                    raisedCosineLayer.Remove(filter);
                }
            }

            e.Handled = true;
        }

        private void SwitchInputEQLayerMode_CanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            // Switching is offered from any mode other than standard; from standard mode only
            // when CanBeGraphical() returns true.
            e.CanExecute = Layer is IAdvancedLayer advanced &&
                           ( advanced.Mode.EditableState != LayerMode.Standard || advanced.CanBeGraphical() );
            e.Handled = true;
        }


        private void SwitchInputEQLayerMode_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // The cast relies on the CanExecute check above, which allows the command only for
            // IAdvancedLayer.
            var layer = (IAdvancedLayer)Layer;
            // Standard switches to GraphicalEqualizer, and any other mode switches back to
            // Standard.
            LayerMode newLayerMode = layer.Mode.EditableState == LayerMode.Standard ? LayerMode.GraphicalEqualizer : LayerMode.Standard;

            // The user is asked first when leaving graphical mode or when the layer has filters.
            // Answering No leaves the mode unchanged.
            if (layer.Mode.EditableState == LayerMode.GraphicalEqualizer || layer.Filters.Count > 0)
            {
                if (MessageBox.Show( LocalizationManager.GetResource<string>( AudioCommonTextKeys.ConfirmSwitchLayerMode ), LocalizationManager.GetResource<string>( AudioCommonTextKeys.SwitchLayerModeQuestion ), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None ) == MessageBoxResult.No)
                {
                    return;
                }
            }

            layer.SetMode(newLayerMode);
        }


        private void attachFilterEvents( IFilter filter )
        {
            #pragma warning disable CS0618
            // Only shelf and parametric filters have a frequency component, so other filters are
            // never re-sorted after they are inserted.
            IEditableComponent<double> frequencyComponent = getFrequencyComponent( filter );
            if( frequencyComponent != null )
            {
                // Removing before adding keeps exactly one subscription even when a filter is
                // attached twice, for example by a Reset followed by a rebuild.
                frequencyComponent.PropertyChanged -= filterFrequency_PropertyChanged;
                frequencyComponent.PropertyChanged += filterFrequency_PropertyChanged;
            }
            #pragma warning restore CS0618
        }

        private void attachLayerEvents( ILayer layer )
        {
            // Detaching first clears m_filters and old subscriptions, so the loop below never adds
            // the same filter twice.
            detachLayerEvents( layer );
            layer.Filters.CollectionChanged += filters_CollectionChanged;

            foreach( IFilter filter in layer.Filters )
            {
                attachFilterEvents( filter );
                m_filters.AddSorted( filter, genericFilterFrequencyComparer.Default );
            }
        }

        private bool canMergeGroupsIntoLayer()
        {
            // Merging needs a writeable, non-read-only layer that is both a dual raised-cosine
            // layer and a source of linked group layers; with no Layer the result is false.
            return Layer is { } and not IReadOnlyLayer && Layer is IProvideLinkedGroupLayers and IDualRaisedCosineLayer && (Layer?.Equalizer.IsWriteable ?? false);
        }

        private void detachFilterEvents( IFilter filter )
        {
            #pragma warning disable CS0618
            IEditableComponent<double> frequencyComponent = getFrequencyComponent( filter );
            if( frequencyComponent != null )
            {
                frequencyComponent.PropertyChanged -= filterFrequency_PropertyChanged;
            }
            #pragma warning restore CS0618
        }

        private void detachLayerEvents( ILayer layer )
        {
            // Filters are detached using the copy, not layer.Filters, so filters the layer has
            // already dropped also lose their handler.
            layer.Filters.CollectionChanged -= filters_CollectionChanged;

            foreach( IFilter filter in m_filters )
            {
                detachFilterEvents( filter );
            }

            m_filters.Clear();
        }

        /// <summary>
        /// Returns the component whose value is the sort key: FrequencyA for shelf filters,
        /// Frequency for parametric ones, and null otherwise.
        /// </summary>
        private static IEditableComponent<double> getFrequencyComponent( IFilter filter )
        {
            switch( filter )
            {
                case IDualRaisedCosineShelfFilter raisedCosineFilter:
                    return raisedCosineFilter.FrequencyA;
                case IParametricFilter parametricEQFilter:
                    return parametricEQFilter.Frequency;
                default:
                    return null;
            }
        }

        private void innerResetLayer()
        {
            string question = LocalizationManager.GetResource<string>(AudioCommonTextKeys.ConfirmResetLayer);
            // The dialog defaults to No, and the layer is reset only on an explicit Yes.
            if (IoC.Get<ShowMessageBox>().Invoke(question, "Reset", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                ResetLayer();
        }

        private void innerCopyToSecondStatus()
        {
            var result = MessageBoxResult.Yes;
            // With no conflict the copy runs at once without a dialog.
            if (this.AreStatusesConflicting())
            {
                var title = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Copy_AB_Title);
                var message = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Copy_AB_Message);
                var subMessage = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Copy_AB_SubMessage);
                var yesText = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Proceed);
                var noText = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Cancel);
                // The selected status is the source and the other one is the target. When B is
                // selected, the title gets "B" then "A" and the message names "A" as the target.
                var isSelectedB = this.Layer.IsSelectedSecondStatus.EditableState;
                var originalStatus = isSelectedB ? "B" : "A";
                var targetStatus = isSelectedB ? "A" : "B";
                var titleFormatted = string.Format( title, originalStatus, targetStatus );
                var messageFormatted = string.Format( message, targetStatus );
                var viewModel = new Audio.Controls.ViewModels.CopyEqStatusMessageBox(titleFormatted, messageFormatted, subMessage, yesText, noText, isSelectedB );
                // The dialog is shown, then GetResult is read from the view model; the copy runs
                // only on Yes.
                IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(null, viewModel);
                result = viewModel.GetResult();
            }

            if (result == MessageBoxResult.Yes)
                this.CopyCurrentToSecondStatus();
        }

        private void mergeGroupsIntoLayer()
        {
            ILayer layer = Layer;
            // Merge needs a writeable layer that is not read-only and is a dual raised-cosine
            // layer, the same checks as canMergeGroupsIntoLayer.
            if(layer is IReadOnlyLayer || !(layer is IDualRaisedCosineLayer raisedCosineLayer)|| !(layer.Equalizer.IsWriteable))
                return;

            if (!(layer is IProvideLinkedGroupLayers groupLayers))
                return;

            foreach (IDualRaisedCosineLayer groupLayer in groupLayers.GetLinkedGroupLayers())
            {
                foreach (IDualRaisedCosineShelfFilter groupFilter in groupLayer.Filters.OfType<IDualRaisedCosineShelfFilter>())
                {
                    // Only enabled filters of the group layers are copied.
                    if (!groupFilter.Enable.EditableState)
                        continue;

                    // The first filter that cannot be added stops the whole merge. Filters already
                    // copied stay in the layer.
                    if (!raisedCosineLayer.CanAddFilter( groupFilter.Type.EditableState ))
                        return;

                    IDualRaisedCosineShelfFilter filter = raisedCosineLayer.Add( groupFilter.Type.EditableState );

                    if (filter == null)
                        return;

                    // The new filter is enabled and gets the source's slopes, frequencies and
                    // gains for both A and B.
                    filter.Enable.EditableState = true;
                    filter.SlopeA.EditableState = groupFilter.SlopeA.EditableState;
                    filter.SlopeB.EditableState = groupFilter.SlopeB.EditableState;
                    filter.FrequencyA.EditableState = groupFilter.FrequencyA.EditableState;
                    filter.FrequencyB.EditableState = groupFilter.FrequencyB.EditableState;
                    filter.GainA.EditableState = groupFilter.GainA.EditableState;
                    filter.GainB.EditableState = groupFilter.GainB.EditableState;
                }
                
            }
        }

        /// <summary>
        /// Passes the change to the instance method; values that are not ILayer arrive as null.
        /// </summary>
        private static void OnLayerChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            ((EqualizerLayerControl)d).OnLayerChanged( e.OldValue as ILayer, e.NewValue as ILayer );
        }

        private void sortFilters( IFilter currentFilter )
        {
            // A frequency component whose Container is not a filter gives null, and nothing is
            // sorted.
            if (currentFilter == null)
                return;

            // The target order is a snapshot taken on the dispatcher thread, where m_filters is
            // changed.
            if (Dispatcher.Thread != Thread.CurrentThread)
            {
                // Posted at Background priority, so pending higher-priority work such as queued
                // collection changes runs before the sort.
                Dispatcher.BeginInvoke( DispatcherPriority.Background, (Action)( () => sortFilters( currentFilter ) ) );
                return;
            }

            // Example of the pass below: the copy is A(100), C(1000, just edited), B(500), so the
            // target is A, B, C. At i=1, B sits at index 2 and is moved to 1, giving A, B, C. C is
            // then at index 2, no flag is set, and the loop ends.
            IList<IFilter> sortedList = m_filters.ToSortedList(genericFilterFrequencyComparer.Default);

            sortFilters(currentFilter, sortedList);
        }

        private void sortFilters( IFilter currentFilter, IList<IFilter> sortedList )
        {
            // This overload can also be queued directly, so it checks the thread again before
            // changing m_filters.
            if (Dispatcher.Thread != Thread.CurrentThread)
            {
                Dispatcher.BeginInvoke( DispatcherPriority.Background, (Action)( () => sortFilters( currentFilter, sortedList ) ) );
                return;
            }

            bool hasChanged;
            do
            {
                hasChanged = false;

                for (int i = 0; i < sortedList.Count; ++i)
                {
                    var filter = sortedList[i];
                    int currentIndex = m_filters.IndexOf(filter);

                    if (currentIndex == -1)
                        return; // The list changed, we'll soon receive a sort event

                    if (currentIndex != i)
                    {
                        // The edited filter is never moved itself. It is left to fall into place
                        // as the others are moved around it, and its being out of place causes
                        // another pass.
                        if ( currentFilter == filter )
                        {
                            hasChanged = true;
                        }
                        else
                        {
                            m_filters.Move(currentIndex, i);
                        }
                    }
                }

            } while (hasChanged);
        }

        protected virtual bool CanResetLayer()
        {
            // False with no layer, so the commands that use it are off.
            return Layer?.Equalizer.IsWriteable ?? false;
        }

        protected void OnLayerChanged( ILayer oldLayer, ILayer newLayer )
        {
            if( oldLayer != null )
                detachLayerEvents( oldLayer );

            // When not loaded, attaching waits for OnControlLoaded.
            if( newLayer != null && IsLoaded )
                attachLayerEvents( newLayer );

            // The three commands depend on the layer, so their enabled state is refreshed on every
            // change.
            ResetLayerCommand.TryRaiseCanExecuteChanged();
            CopyCurrentToSecondStatusCommand.TryRaiseCanExecuteChanged();
            MergeGroupsIntoLayerCommand.TryRaiseCanExecuteChanged();
        }

        protected virtual void ResetLayer()
        {
            Layer?.Reset();
        }


        protected virtual void CopyCurrentToSecondStatus()
        {
            Layer?.CopyCurrentToSecondStatus();
        }

        protected virtual bool AreStatusesConflicting()
        {
            // With no layer there is nothing to conflict, so the copy runs without asking.
            return Layer != null ? Layer.AreStatusesInConflict() : false;
        }


        /// <summary>
        /// Adds a shelf filter of the given type at a point where point.X is a frequency, then
        /// selects it in FiltersControl. Nothing happens for read-only or non raised-cosine layers,
        /// or when CanAddFilter refuses the type.
        /// </summary>
        public void AddFilter( DualRaisedCosineShelfType type, Point point )
        {
            if (Layer is IDualRaisedCosineLayer raisedCosineLayer &&
                !(raisedCosineLayer is IReadOnlyLayer) && raisedCosineLayer.CanAddFilter( type ))
            {
                IDualRaisedCosineShelfFilter filter = raisedCosineLayer.Add( type );

                if (filter != null)
                {
                    // Filters that are not shelves, or that are parametric, get one frequency from
                    // the converter. Pure shelves get two frequencies placed around point.X.
                    if ((filter.Type.EditableState & DualRaisedCosineShelfType.Shelf) != DualRaisedCosineShelfType.Shelf || ( filter.Type.EditableState & DualRaisedCosineShelfType.Parametric ) == DualRaisedCosineShelfType.Parametric)
                    {
                        // 1 Slope
                        filter.FrequencyA.EditableState = CutFreqToShelfFreqConverter.ConvertBack( filter, point.X );
                    }
                    else
                    {
                        // 2 Slope
                        int freqMultPos = (filter.Type.EditableState & DualRaisedCosineShelfType.High) == DualRaisedCosineShelfType.High ? 1 : -1;
                        // With High set, A goes up by a factor of 10^(SlopeA/2) and B goes up too;
                        // with Low set, both go down. With neither flag, A goes down and B goes
                        // up. Example: Low shelf, SlopeA 1, X 1000 gives FrequencyA = 1000 ×
                        // 10^-0.5, about 316.
                        int freqMultNeg = (filter.Type.EditableState & DualRaisedCosineShelfType.Low) == DualRaisedCosineShelfType.Low ? -1 : 1;

                        filter.FrequencyA.EditableState = point.X * Math.Pow( 10, ( filter.SlopeA.EditableState * 0.5 ) * freqMultPos );
                        filter.FrequencyB.EditableState = point.X * Math.Pow( 10, ( filter.SlopeB.EditableState * 0.5 ) * freqMultNeg );
                    }
                    
                    // Selection is queued at Background priority, so it runs after pending
                    // higher-priority dispatcher work such as a queued collection change.
                    Dispatcher.BeginInvoke((ThreadStart) ( () => { FiltersControl.SelectedFilter = filter;} ), DispatcherPriority.Background);
                }
            }
        }

        private void ABSwitch_OnPreviewMouseLeftButtonDown( object sender, MouseButtonEventArgs e )
        {
            // Marking the event handled stops further handling of the press, so the toggle below
            // is the only action it causes.
            e.Handled = true;
            Layer.ToggleSwitchAB();
        }

        /// <summary>
        /// Orders filters by a sort frequency. Nulls come first, then filters of other kinds
        /// (-100), then crossovers that are neither highpass nor lowpass (-2), then highpass (-1),
        /// then shelf and parametric filters by frequency, and lowpass last (double.MaxValue).
        /// </summary>
        private class genericFilterFrequencyComparer : IComparer<IFilter>
        {
            private genericFilterFrequencyComparer()
            {
            }

            /// <summary>
            /// Shelf filters are keyed by FrequencyA only. Crossovers get fixed keys, so editing
            /// them never changes their place.
            /// </summary>
            private static double getFrequency( IFilter filter )
            {
                switch (filter)
                {
                    case IDualRaisedCosineShelfFilter raisedCosineFilter:
                        return raisedCosineFilter.FrequencyA.EditableState;
                    case IParametricFilter parametricEqualizerFilter:
                        return parametricEqualizerFilter.Frequency.EditableState;
                    case ICrossoverFilter crossoverFilter:
                    {
                        switch( crossoverFilter.Kind )
                        {
                            case CrossoverFilterKind.Highpass:
                                return -1;
                            case CrossoverFilterKind.Lowpass:
                                return double.MaxValue;
                            default:
                                return -2;
                        }
                    }
                    default:
                        return -100;
                }
            }

            public int Compare( IFilter x, IFilter y )
            {
                if( x == null )
                {
                    return y == null ? 0 : -1;
                }

                if( y == null )
                {
                    return 1;
                }

                double xFreq = getFrequency( x );
                double yFreq = getFrequency( y );

                // Frequencies closer than 0.00001 count as equal, so such filters keep their
                // relative order when inserted with AddSorted.
                if( Math.Abs( xFreq - yFreq ) < 0.00001 )
                {
                    return 0;
                }

                return xFreq > yFreq ? 1 : -1;
            }

            /// <summary>
            /// The constructor is private, so this instance is the only one; all sorting in the
            /// control uses it.
            /// </summary>
            public static readonly genericFilterFrequencyComparer Default = new genericFilterFrequencyComparer();
        }
    }
}
