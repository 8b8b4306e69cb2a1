/*
 * Backs an input equalizer view. When the DataContext becomes an AdauBasedInputEqualizer, it
 * copies that equalizer's filter layer into an observable list exposed through EditableCollection,
 * and wraps every other input equalizer of the same device for display alongside it. Later changes
 * to the layer's Filters collection are replayed onto that list on the dispatcher thread. The
 * visibility flags of the wrappers are saved when the DataContext leaves an equalizer and restored
 * when an equalizer with the same GlobalIndex returns. CanSetLastEqPoints narrows the base check
 * to the equalizer whose tab is currently selected.
 */
#region USING_DIRECTIVES

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.Adau.Base.InputEqualizer;
using DalroVio.Globalization;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Extensions;
using DalroVio.Windows;

#endregion // USING_DIRECTIVES

namespace DalroVio.Audio.Models.Adau.UI.Base
{
    /// <summary>
    /// Interaction logic for InputEqualizerControl.xaml
    /// </summary>
    public partial class InputEqualizerControl
    {
        #region STATIC_FIELDS

        /// <summary> Empty collection single instanced. </summary>
        private static readonly DalroVio.Collections.ObjectModel.SimpleReadOnlyObservableCollection<AdauBasedInputEqualizerFilter> m_EditableEmptyCollection = new Collections.ObjectModel.SimpleObservableCollection<AdauBasedInputEqualizerFilter>().AsReadOnlyObservable();

        /// <summary> Backing key for <see cref="EditableCollection"/>. </summary>
        private static readonly DependencyPropertyKey EditableCollectionKey =
            DependencyProperty.RegisterReadOnly(nameof(EditableCollection), typeof(DalroVio.Collections.ObjectModel.SimpleReadOnlyObservableCollection<AdauBasedInputEqualizerFilter>), typeof(InputEqualizerControl), new UIPropertyMetadata(m_EditableEmptyCollection));

        #endregion STATIC_FIELDS

        #region INSTANCE_FIELDS

        /// <summary> List of filters which represents the editable colection. </summary>
        private readonly DalroVio.Collections.ObjectModel.SimpleObservableCollection<AdauBasedInputEqualizerFilter> m_EditableCollection;

        /// <summary> Backing for <see cref="OtherEqualizersCollection"/></summary>
        private readonly DalroVio.Collections.ObjectModel.SimpleObservableCollection<EqualizerWrapper> m_Equalizers;

        /// <summary>
        /// Maps an equalizer's GlobalIndex to a snapshot of the wrappers of the other equalizers
        /// that were listed while it was shown, so their magnitude and phase visibility can be
        /// restored on return.
        /// </summary>
        private readonly Dictionary<int, List<EqualizerWrapper>> m_WrapperBackup;

        #endregion INSTANCE_FIELDS

        #region DEPENDENCY_PROPERTIES

        /// <summary> Editable colection dynamic property. </summary>
        public static readonly DependencyProperty EditableCollectionProperty = EditableCollectionKey.DependencyProperty;

        #endregion DEPENDENCY_PROPERTIES

        #region PROPERTIES

        /// <summary> Returns filters for editing </summary>
        public DalroVio.Collections.ObjectModel.SimpleReadOnlyObservableCollection<AdauBasedInputEqualizerFilter> EditableCollection
        {
            get => ((DalroVio.Collections.ObjectModel.SimpleReadOnlyObservableCollection<AdauBasedInputEqualizerFilter>)GetValue(EditableCollectionProperty));
            // The setter goes through the read-only key, so bindings can read the property but
            // only this class or a subclass can replace it.
            protected set => SetValue(EditableCollectionKey, value);
        }

        #endregion PROPERTIES

        #region INSTANCE_CONSTRUCTORS

        /// <inheritdoc cref="InputEqualizerControl" />
        public InputEqualizerControl()
        {
            // Runs first because the named ruler elements used in the tooltip registrations below
            // are created by InitializeComponent.
            this.InitializeComponent();

            m_EditableCollection = new Collections.ObjectModel.SimpleObservableCollection<AdauBasedInputEqualizerFilter>();
            m_Equalizers = new Collections.ObjectModel.SimpleObservableCollection<EqualizerWrapper>();

            // Every load and unload of an equalizer is driven from this handler, so the
            // collections are created before it is attached.
            DataContextChanged += OnDataContextChanged;

            // Each ruler gets its own tooltip format, with {{X}} or {{Y}} as the placeholder for
            // the axis value under the pointer.
            ChartInfoTooltip.RegisterChartInfoProvider(rulerOctavesScale, "Freq.: {{X}}Hz", 0);
            ChartInfoTooltip.RegisterChartInfoProvider(rulerMagnitudeScale, "Mag.: {{Y}}dB", 1);
            ChartInfoTooltip.RegisterChartInfoProvider(rulerPhaseScale, "Phase: {{Y}}°", 0);
            m_WrapperBackup = new Dictionary<int, List<EqualizerWrapper>>();
        }

        #endregion INSTANCE_CONSTRUCTORS

        #region INSTANCE_METHODS

        /// <summary>
        /// Adds tab visibility to the base rule. If the control sits in a TabControl, that tab must
        /// show this equalizer; if that TabControl sits in an outer TabControl, the outer one must
        /// show the inner one. With no parent TabControl the base result is returned unchanged.
        /// </summary>
        protected override bool CanSetLastEqPoints(IEqualizer equalizer, bool needLoadEvents, bool needUnloadEvents)
        {
            var canSet = base.CanSetLastEqPoints(equalizer, needLoadEvents, needUnloadEvents);
            var tabChannel = this.FindParent<TabControl>();
            if (tabChannel == null) return canSet;
            canSet &= (tabChannel.SelectedContent == equalizer);
            var tabAllControl = tabChannel.FindParent<TabControl>();
            if (tabAllControl == null) return canSet;
            canSet &= (tabAllControl.SelectedContent == tabChannel);
            // When needLoadEvents is false this yields true even for a hidden tab, so only loading
            // is limited to the visible equalizer.
            return canSet || !needLoadEvents;
        }

        /// <summary> Called when data context changed </summary>
        /// <param name="sender"> The object source from this call originates. </param>
        /// <param name="e"> Data Associated with event. </param>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // remove collection changed event from old layer and ucn events 
            if (e.OldValue is AdauBasedInputEqualizer equalizer)
            {
                if (equalizer.Layer != null)
                    equalizer.Layer.Filters.CollectionChanged -= OnFiltersCollectionChanged;
                UnloadEqualizerEvents(equalizer);

                // Save the serializable equalizers status
                UpdateEqualizersWrapper(equalizer.GlobalIndex, true);
            }

            // clear collection that may be large and perform change on main tread so will be faster
            EditableCollection = m_EditableEmptyCollection;
            OtherEqualizersCollection = EqualizersEmptyCollection;
            // Clearing comes after the save above, because the replace call copies m_Equalizers
            // and would otherwise store an empty list.
            m_EditableCollection.Clear();
            m_Equalizers.Clear();

            // copy the lists of filters for aware gui update
            if (e.NewValue is AdauBasedInputEqualizer newEq)
            {
                if (newEq.Module != null && newEq.Module.Device != null)
                {
                    foreach (var module in newEq.Module.Device.Modules)
                    {
                        foreach (var eq in module.InputEqualizers)
                        {
                            // The equalizer now in the DataContext is left out, so the list holds
                            // only the other channels, across all modules of the device.
                            if (eq != newEq)
                                m_Equalizers.Add(new EqualizerWrapper(eq, false, false, true));
                        }
                    }
                }

                if (newEq.Layer != null)
                    foreach (var filter in newEq.Layer.Filters)
                    {
                        // Every filter in the layer must be an AdauBasedInputEqualizerFilter, or
                        // this cast throws InvalidCastException.
                        var eqFilter = (AdauBasedInputEqualizerFilter)filter;
                        m_EditableCollection.Add(eqFilter);
                    }
                EditableCollection = m_EditableCollection.AsReadOnlyObservable();
                // m_Equalizers is complete at this point, which the restore call that follows
                // needs, since it copies flags only onto wrappers already in the list.
                OtherEqualizersCollection = m_Equalizers.AsReadOnlyObservable();

                // Recover the serializable equalizer states
                UpdateEqualizersWrapper(newEq.GlobalIndex);

                if (newEq.Layer != null)
                    newEq.Layer.Filters.CollectionChanged += OnFiltersCollectionChanged;
                SetLastEqPoints(true, false);
            }
        }

        /// <summary>
        /// With replace set, stores a copy of the current wrappers under channelIndex. Otherwise,
        /// if a backup exists, it copies each saved wrapper's magnitude and phase visibility onto
        /// the current wrapper for the same equalizer. With no backup, the current list becomes the
        /// first backup.
        /// </summary>
        private void UpdateEqualizersWrapper(int channelIndex, bool replace = false)
        {
            if (replace)
            {
                // The wrapper objects are kept while m_Equalizers itself is later cleared, so
                // their flags survive until this channel is shown again.
                m_WrapperBackup[channelIndex] = new List<EqualizerWrapper>(m_Equalizers.ToArray());
                return;
            }

            if (m_WrapperBackup.TryGetValue(channelIndex, out var backup))
            {
                foreach (var eq in backup)
                {
                    foreach (var item in m_Equalizers)
                    {
                        // Only the first wrapper for a given equalizer receives the flags; saved
                        // equalizers no longer in the list are skipped.
                        if (eq.Equalizer == item.Equalizer)
                        {
                            item.IsMagnitudeVisible = eq.IsMagnitudeVisible;
                            item.IsPhaseVisible = eq.IsPhaseVisible;
                            break;
                        }
                    }
                }
            }
            else
                m_WrapperBackup.Add(channelIndex, new List<EqualizerWrapper>(m_Equalizers.ToArray()));
        }

        /// <summary> Called when filters collection changed </summary>
        /// <param name="sender"> The object source from this call originates. </param>
        /// <param name="e"> Data Associated with event. </param>
        private void OnFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Mirrors the change onto m_Equalizers' sibling m_EditableCollection. Add and Remove
            // apply the listed items, Reset rebuilds from the filters of the current DataContext,
            // and the property is reassigned afterwards in each case.
            Action onCollectionChangedInvoker = () =>
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        {
                            foreach (AdauBasedInputEqualizerFilter f in e.NewItems)
                                m_EditableCollection.Add(f);
                            break;
                        }
                    case NotifyCollectionChangedAction.Remove:
                        {
                            foreach (AdauBasedInputEqualizerFilter f in e.OldItems)
                                m_EditableCollection.Remove(f);
                            break;
                        }
                    case NotifyCollectionChangedAction.Reset:
                        {
                            // DataContext is read when the action runs, which may be after a
                            // queued dispatch, so the rebuild uses whatever equalizer is current
                            // at that moment.
                            var eq = DataContext as AdauBasedInputEqualizer;

                            m_EditableCollection.Clear();
                            
                            if (eq != null)
                            {
                                foreach (var f in eq.Layer.Filters)
                                {
                                    var eqFilter = (AdauBasedInputEqualizerFilter)f;
                                    m_EditableCollection.Add(eqFilter);
                                }
                            }
                            break;
                        }
                }
                EditableCollection = m_EditableCollection.AsReadOnlyObservable();
            };

            // On the UI thread the update runs at once; from any other thread it is queued at
            // Background priority, so the list is only changed on the dispatcher thread.
            if (Dispatcher.Thread == Thread.CurrentThread)
                onCollectionChangedInvoker.Invoke();
            else
                Dispatcher.BeginInvoke(onCollectionChangedInvoker, DispatcherPriority.Background);
        }

        /// <summary> Called when ruler bar clicked. </summary>
        /// <param name="sender"> The object source from this call originates. </param>
        /// <param name="e"> Data associated with event. </param>
        private void OnRulerBarClicked(object sender, MouseButtonEventArgs e)
        {
            // Opens the range settings view through the window manager from the IoC container,
            // seeded with the current MagnitudeBounds and PhaseBounds.
            IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this, new DalroVio.Audio.Controls.RangeSettingsViewModel(MagnitudeBounds, PhaseBounds, 8, 6, 9, true));
        }
        #endregion INSTANCE_METHODS
    }

}
