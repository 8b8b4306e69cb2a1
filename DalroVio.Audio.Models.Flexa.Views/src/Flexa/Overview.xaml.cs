/*
 * Code-behind for the Flexa overview. It keeps an equalizer monitor registered for each input
 * processing line while the view is loaded, and it applies picks from the line-out mode and
 * amplifier gain drop-downs. Loaded registers the current lines and subscribes to the lines
 * collection, and CollectionChanged keeps registrations in step with adds, removes, replaces and
 * resets. Unloaded and a DataContext change unregister the stored entries. m_eqByLine records
 * which equalizer view model each line was registered on, so the same object can be unregistered
 * later under the root-derived key.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Models.Flexa.Views.Converters;
using System.Windows;
using Caliburn.Micro;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Localization;
using System.Collections.Specialized;
using System.Windows.Input;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Controls;
using DalroVio.Globalization;
using DalroVio.MVVM.Windows.Interfaces;
using System;
using FlexaEntity = DalroVio.Audio.Models.Flexa.Flexa;

namespace DalroVio.Audio.Models.Flexa.Views.Flexa;

public partial class Overview
{
    /// <summary>
    /// Maps each line to the equalizer view model whose MonitorManager holds this view's key. Only
    /// lines whose equalizer has a MonitorManager are stored.
    /// </summary>
    private readonly Dictionary<InputProcessingLineViewModel, EqualizerViewModel> m_eqByLine = [];

    public Overview()
    {
        InitializeComponent();
        Loaded += Overview_Loaded;
        Unloaded += Overview_Unloaded;
        DataContextChanged += Overview_DataContextChanged;
    }

    private void Overview_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Unregistering uses the old root, because the key is built from the root and the new
        // context may have a different root.
        FlexaViewModel? oldVm = e.OldValue as FlexaViewModel;
        FlexaEntity? oldRoot = oldVm?.RootEntity;
        if (oldRoot is not null)
        {
            foreach (KeyValuePair<InputProcessingLineViewModel, EqualizerViewModel> metric in m_eqByLine.ToList())
            {
                metric.Value?.Model?.MonitorManager?.UnregisterMonitor(getMonitorKey(oldRoot));
            }

            m_eqByLine.Clear();
        }

        var oldLines = oldVm?.InputProcessing?.InputProcessingLines;
        if (oldLines is not null)
        {
            oldLines.CollectionChanged -= InputProcessingLines_CollectionChanged;
        }

        // On a view that is already loaded, this reruns the Loaded logic to register the new
        // context's lines and subscribe to its collection. Before load, the Loaded event does this
        // instead.
        if (IsLoaded)
        {
            Overview_Loaded(this, new RoutedEventArgs());
        }
    }

    /// <summary>
    /// Builds the equalizer view model through ModelToAdvOrUserEqMultiConverter from the root model
    /// and the line's Equalizer and UserEQ. Returns null when the converter yields anything other
    /// than an EqualizerViewModel.
    /// </summary>
    private EqualizerViewModel? generateEqualizerVm(FlexaEntity root, InputProcessingLineViewModel line)
    {
        object? value = ModelToAdvOrUserEqMultiConverter.Default.Convert(new object[]
            { root.Model, line.Equalizer, line.UserEQ }, null, null, null);
        return value as EqualizerViewModel;
    }

    private static string getMonitorKey(FlexaEntity root)
        => $"{root.Id}flexa.overview";

    private void register(FlexaEntity root, InputProcessingLineViewModel line)
    {
        if (root is null || line is null)
        {
            return;
        }

        string key = getMonitorKey(root);
        // Drops any earlier registration for the line first, so registering the same line twice
        // does not leave the key on a previous equalizer.
        if (m_eqByLine.TryGetValue(line, out EqualizerViewModel? oldVm))
        {
            oldVm?.Model?.MonitorManager?.UnregisterMonitor(key);
            m_eqByLine.Remove(line);
        }

        EqualizerViewModel? vm = generateEqualizerVm(root, line);
        // Lines without a monitor manager are not stored, so a later unregister for them takes the
        // fallback path.
        if (vm?.Model?.MonitorManager is null)
        {
            return;
        }

        vm.Model.MonitorManager.RegisterMonitor(key);
        m_eqByLine[line] = vm;
    }

    private void unregister(FlexaEntity? root, InputProcessingLineViewModel line)
    {
        if (root is null || line is null)
        {
            return;
        }

        if (m_eqByLine.TryGetValue(line, out EqualizerViewModel? vm))
        {
            vm?.Model?.MonitorManager?.UnregisterMonitor(getMonitorKey(root));
            m_eqByLine.Remove(line);
            return;
        }

        // For a line that is not in the map, the key is unregistered on a freshly built equalizer
        // view model instead.
        generateEqualizerVm(root, line)?.Model?.MonitorManager?.UnregisterMonitor(getMonitorKey(root));
    }

    private void Overview_Unloaded(object sender, RoutedEventArgs e)
    {
        FlexaViewModel? vm = DataContext as FlexaViewModel;
        FlexaEntity? root = vm?.RootEntity;
        if (root is not null)
        {
            foreach (KeyValuePair<InputProcessingLineViewModel, EqualizerViewModel> metric in m_eqByLine.ToList())
            {
                metric.Value?.Model?.MonitorManager?.UnregisterMonitor(getMonitorKey(root));
            }

            m_eqByLine.Clear();

            // vm cannot be null here, because root was read from it.
            var lines = vm!.InputProcessing?.InputProcessingLines;
            if (lines is not null)
            {
                lines.CollectionChanged -= InputProcessingLines_CollectionChanged;
            }
        }
    }

    private void Overview_Loaded(object sender, RoutedEventArgs e)
    {
        FlexaViewModel? vm = DataContext as FlexaViewModel;
        FlexaEntity? root = vm?.RootEntity;
        if (root is null)
        {
            return;
        }
        
        var lines = vm!.InputProcessing?.InputProcessingLines;
        if (lines is not null)
        {
            foreach (InputProcessingLineViewModel line in lines)
            {
                register(root, line);
            }

            // Removing the handler before adding it keeps a single subscription when Loaded runs
            // more than once, as it does after a DataContext change.
            lines.CollectionChanged -= InputProcessingLines_CollectionChanged;
            lines.CollectionChanged += InputProcessingLines_CollectionChanged;
        }
    }

    private void InputProcessingLines_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        var vm = DataContext as FlexaViewModel;
        FlexaEntity? root = vm?.RootEntity;
        if (root is null)
        {
            return;
        }

        // Move and any other action leave the switch without touching registrations.
        switch (e.Action)
        {
            case NotifyCollectionChangedAction.Add:
                if (e.NewItems is not null)
                {
                    foreach (var line in e.NewItems.Cast<InputProcessingLineViewModel>())
                    {
                        register(root, line);
                    }
                }
                break;
            case NotifyCollectionChangedAction.Remove:
                if (e.OldItems is not null)
                {
                    foreach (var line in e.OldItems.Cast<InputProcessingLineViewModel>())
                    {
                        unregister(root, line);
                    }
                }
                break;
            case NotifyCollectionChangedAction.Replace:
                if (e.OldItems is not null)
                {
                    foreach (var line in e.OldItems.Cast<InputProcessingLineViewModel>())
                    {
                        unregister(root, line);
                    }
                }
                if (e.NewItems is not null)
                {
                    foreach (var line in e.NewItems.Cast<InputProcessingLineViewModel>())
                    {
                        register(root, line);
                    }
                }
                break;
            case NotifyCollectionChangedAction.Reset:
                // A reset supplies no old items, so every stored registration is dropped and the
                // lines now in the collection are registered again.
                foreach (KeyValuePair<InputProcessingLineViewModel, EqualizerViewModel> metric in m_eqByLine.ToList())
                {
                    metric.Value?.Model?.MonitorManager?.UnregisterMonitor(getMonitorKey(root));
                }

                m_eqByLine.Clear();

                var lines = vm?.InputProcessing?.InputProcessingLines;
                if (lines is null) break;
                foreach (var line in lines)
                {
                    register(root, line);
                }
                break;
        }
    }

    private void SetLineOutputsSettings_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (DataContext is not FlexaViewModel vm)
        {
            return;
        }

        if (sender is not FrameworkElement element)
        {
            return;
        }

        // The clicked item's DataContext decides the setting: a LineOutMode sets the line-out
        // mode, and an int sets the connected amplifier gain.
        switch (element.DataContext)
        {
            case LineOutMode mode:
                if (mode == LineOutMode.PreOutput)
                {
                    string question = LocalizationManager.GetResource<string>(TextKeysFlexa.LineOutActiveSpkWarning);
                    string title = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Warning);
                    // Any answer other than OK closes the drop-down and leaves the mode unchanged.
                    if (IoC.Get<IWindowManagerEx>()
                            .ShowMessageBox(null, question, title, MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.OK) !=
                        MessageBoxResult.OK)
                    {
                        LineoutsDropDown.IsDropDownOpen = false;
                        return;
                    }

                    // Collects the speakers that have at least one line-out way.
                    var speakersLinesOut = vm.Model.Speakers
                        .Where(s => s.Ways.Any(w => w.ImLineOut)).ToList();

                    // set unassign to speakerWay to any
                    speakersLinesOut
                        .Select(x => x.Ways).SelectMany(x => x)
                        .Select(x => x.LinkedSpeakerWays).SelectMany(x => x)
                        .ToList()
                        .Unassign();

                    // The speakers are queried again after unassigning. If some still have
                    // line-out ways, the range from the lowest to the highest GlobalIndex is
                    // split; for example, remaining indexes 2 and 5 give Split(model, 2, 5).
                    speakersLinesOut = vm.Model.Speakers.Where(s => s.Ways.Any(w => w.ImLineOut)).ToList();
                    if (speakersLinesOut.Count > 0)
                    {
                        SpeakersConfigurationHelper.Split(
                            vm.Model,
                            speakersLinesOut.Min(x => x.GlobalIndex), 
                            speakersLinesOut.Max(x => x.GlobalIndex));
                    }
                }

                // Every mode reaches this point, so modes other than PreOutput are set without a
                // prompt.
                vm.Model.General.LineOutMode.EditableState = mode;
                LineoutsDropDown.IsDropDownOpen = false;
                break;
            case int amplifierGain:
                vm.Model.General.ConnectedAmplifierGain.EditableState = (int)element.DataContext;
                ExternalAmpDropDown.IsDropDownOpen = false;
                break;
        }
    }
}
