/*
 * Builds a two-level tree of composite magnitude and phase generators for one monitored equalizer
 * and keeps it current, so its response can be charted. Each layer gets a composite generator,
 * keyed by LayerIndex, that combines the generators of that layer's filters. EqGenerator combines
 * all the layer generators, and each level applies modifier functions taken from its layer or from
 * the equalizer. Monitor builds the tree and subscribes to the equalizer. Single filter adds,
 * removes and replaces patch one layer generator, while a filter reset or any change to the layer
 * collection tears the tree down and rebuilds it through StopMonitor and Monitor.
 */
#region Using Directives

using DalroVio.Audio.Common.Equalizers.Interfaces;
using ILayer = DalroVio.Audio.Common.Equalizers.Interfaces.ILayer;
using IFilter = DalroVio.Audio.Common.Equalizers.Interfaces.IFilter;
using IEqualizer = DalroVio.Audio.Common.Equalizers.Interfaces.IEqualizer;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Graphics;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

#endregion

namespace DalroVio.Audio.Common.Equalizers.PointGenerators;

public class EqualizerChartPointGenerator : DisposableBase
{
    /// <summary>
    /// The equalizer being monitored. It is null whenever monitoring is stopped, and most private
    /// helpers return early in that case.
    /// </summary>
    private IEqualizer? m_eq;

    public CompositeFrequencyResponseGenerator? EqGenerator { get; private set; }
    /// <summary>
    /// Layer composite generators keyed by ILayer.LayerIndex. Monitor fills it and StopMonitor
    /// empties it.
    /// </summary>
    public IDictionary<int, CompositeFrequencyResponseGenerator> LayerGenerators { get; private set; }
    public Boolean IsMonitoring { get; private set; }

    public EqualizerChartPointGenerator()
    {
        m_eq = null;

        EqGenerator = null;

        LayerGenerators = new Dictionary<int, CompositeFrequencyResponseGenerator>();
    }

    #region Event handlers 

    /// <summary>
    /// Any of the three contribute flags can change the equalizer's modifier functions, so they are
    /// reassigned to EqGenerator.
    /// </summary>
    private void Eq_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName!.Equals(nameof(IEqualizer.IsGainContributeApplied)) ||
            e.PropertyName.Equals(nameof(IEqualizer.IsDelayContributeApplied)) ||
            e.PropertyName.Equals(nameof(IEqualizer.IsPhaseReverseContributeApplied)))
        {
            UpdateEqResponse();
        }
    }

    private void ProvideShading_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName!.Equals(nameof(IEditableComponent<double>.EditableState)))
            UpdateEqResponse();
    }

    private void EqGain_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName!.Equals(nameof(IEditableComponent<double>.EditableState)))
            UpdateEqResponse();
    }

    private void EqDelay_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName!.Equals(nameof(IEditableComponent<double>.EditableState)))
            UpdateEqResponse();
    }

    private void EqPolarity_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName!.Equals(nameof(IEditableComponent<bool>.EditableState)))
            UpdateEqResponse();
    }

    private void Filters_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        switch (e.Action)
        {
            case NotifyCollectionChangedAction.Add:
                // Each filter is routed to its own Layer's generator, so one event can touch
                // several layers.
                foreach (IFilter filter in e.NewItems!.Cast<IFilter>())
                {
                    MergeFilter(filter.Layer, filter);
                }
                break;
            case NotifyCollectionChangedAction.Remove:
                foreach (IFilter filter in e.OldItems!.Cast<IFilter>())
                {
                    UnmergeFilter(filter.Layer, filter);
                }
                break;
            // Old items are unmerged before new ones are merged, so a filter that is replaced by
            // itself ends up merged.
            case NotifyCollectionChangedAction.Replace:
                foreach (IFilter filter in e.OldItems!.Cast<IFilter>())
                {
                    UnmergeFilter(filter.Layer, filter);
                }
                foreach (IFilter filter in e.NewItems!.Cast<IFilter>())
                {
                    MergeFilter(filter.Layer, filter);
                }
                break;
            // The reset path carries no old items, so the whole curve is rebuilt.
            case NotifyCollectionChangedAction.Reset:
                {
                    // m_eq is copied first because StopMonitor sets it to null.
                    IEqualizer? eq = m_eq;
                    StopMonitor();
                    Monitor(eq!);
                }
                break;
        }
    }

    private void Layers_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        IEqualizer? eq = m_eq;
        StopMonitor();
        Monitor(eq!);
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Removing each handler before adding it leaves a single subscription even if this runs twice
    /// for the same equalizer.
    /// </summary>
    private void AttachHandlers()
    {
        IEqualizer? eq = m_eq;
        if (eq == null)
            return;

        eq.PropertyChanged -= Eq_PropertyChanged;
        eq.PropertyChanged += Eq_PropertyChanged;

        // Gain, delay, polarity and shading are optional interfaces. An equalizer that implements
        // none of them only triggers updates through its own PropertyChanged and its collections.
        IProvideGain? eqProvideGain = eq as IProvideGain;
        if (eqProvideGain != null)
        {
            IEditableComponent<double> gain = eqProvideGain.ProvideGain;
            if (gain != null)
            {
                gain.PropertyChanged -= EqGain_PropertyChanged;
                gain.PropertyChanged += EqGain_PropertyChanged;
            }
        }

        IProvideDelay? eqProvideDelay = eq as IProvideDelay;
        if (eqProvideDelay != null)
        {
            IEditableComponent<double> delay = eqProvideDelay.ProvideDelay;
            if (delay != null)
            {
                delay.PropertyChanged -= EqDelay_PropertyChanged;
                delay.PropertyChanged += EqDelay_PropertyChanged;
            }
        }

        IProvidePolarity? eqProvidePolarity = eq as IProvidePolarity;
        if (eqProvidePolarity != null)
        {
            IEditableComponent<bool> polarity = eqProvidePolarity.Polarity;
            if (polarity != null)
            {
                polarity.PropertyChanged -= EqPolarity_PropertyChanged;
                polarity.PropertyChanged += EqPolarity_PropertyChanged;
            }
        }

        IProvideShading? shadings = eq as IProvideShading;
        if (shadings != null)
        {
            IEditableComponent<double> shadingPercentual = shadings.ProvideShading;
            if (shadingPercentual != null)
            {
                shadingPercentual.PropertyChanged -= ProvideShading_PropertyChanged;
                shadingPercentual.PropertyChanged += ProvideShading_PropertyChanged;
            }
        }

        // Only layers present now get a filter subscription. A layer added later is covered
        // because Layers_CollectionChanged rebuilds everything and subscribes again.
        foreach (ILayer layer in eq.Layers)
        {
            layer.Filters.CollectionChanged -= Filters_CollectionChanged;
            layer.Filters.CollectionChanged += Filters_CollectionChanged;
        }

        eq.Layers.CollectionChanged -= Layers_CollectionChanged;
        eq.Layers.CollectionChanged += Layers_CollectionChanged;
    }

    /// <summary>
    /// Must run while m_eq still refers to the equalizer, since the components to unsubscribe are
    /// read from it.
    /// </summary>
    private void DetachHandlers()
    {
        IEqualizer? eq = m_eq;
        if (eq == null)
            return;

        eq.PropertyChanged -= Eq_PropertyChanged;

        // gain
        IProvideGain? eqProvideGain = eq as IProvideGain;
        if (eqProvideGain != null)
        {
            IEditableComponent<double> gain = eqProvideGain.ProvideGain;
            if (gain != null)
                gain.PropertyChanged -= EqGain_PropertyChanged;
        }

        // delay
        IProvideDelay? eqProvideDelay = eq as IProvideDelay;
        if (eqProvideDelay != null)
        {
            IEditableComponent<double> delay = eqProvideDelay.ProvideDelay;
            if (delay != null)
                delay.PropertyChanged -= EqDelay_PropertyChanged;
        }

        // polarity
        IProvidePolarity? eqProvidePolarity = eq as IProvidePolarity;
        if (eqProvidePolarity != null)
        {
            IEditableComponent<bool> polarity = eqProvidePolarity.Polarity;
            if (polarity != null)
                polarity.PropertyChanged -= EqPolarity_PropertyChanged;
        }

        // shading
        IProvideShading? shadings = eq as IProvideShading;
        if (shadings != null)
        {
            IEditableComponent<double> shadingPercentual = shadings.ProvideShading;
            if (shadingPercentual != null)
                shadingPercentual.PropertyChanged -= ProvideShading_PropertyChanged;
        }

        foreach (ILayer layer in eq.Layers)
        {
            layer.Filters.CollectionChanged -= Filters_CollectionChanged;
        }

        eq.Layers.CollectionChanged -= Layers_CollectionChanged;
    }

    private void MergeFilter(ILayer layer, IFilter filter)
    {
        // A missing layer generator is created here. Only MergeLayer links a layer generator into
        // EqGenerator.
        if (!LayerGenerators.TryGetValue(layer.LayerIndex, out CompositeFrequencyResponseGenerator? generator))
        {
            generator = registerNewLayerGenerator(layer);
            if (generator == null)
                return;
        }

        ((CompositePointGenerator)generator.Magnitude)._Add(filter.FrequencyResponseGenerator.Magnitude);
        ((CompositePointGenerator)generator.Phase)._Add(filter.FrequencyResponseGenerator.Phase);
    }

    private void MergeFilters(ILayer layer)
    {
        if (m_eq == null)
            return;

        foreach (IFilter filter in layer.Filters)
        {
            MergeFilter(layer, filter);
        }
    }

    private void MergeLayer(ILayer layer)
    {
        // A freshly registered layer gets its filters merged here. A layer already in the
        // dictionary received its filters in the MergeFilters pass of Monitor and is only linked
        // into EqGenerator.
        if (!LayerGenerators.TryGetValue(layer.LayerIndex, out CompositeFrequencyResponseGenerator? generator))
        {
            generator = registerNewLayerGenerator(layer);
            if (generator == null)
                return;

            MergeFilters(layer);
        }

        ((CompositePointGenerator)EqGenerator!.Magnitude)._Add(generator.Magnitude);
        ((CompositePointGenerator)EqGenerator.Phase)._Add(generator.Phase);
    }

    private void MergeLayers()
    {
        if (m_eq == null)
            return;

        foreach (ILayer layer in m_eq.Layers)
        {
            MergeLayer(layer);
        }
    }

    /// <summary>
    /// Returns null when nothing is monitored or the layer is null, and the callers then skip the
    /// merge. Callers first check that LayerIndex is not yet a key, because Dictionary.Add throws
    /// on a duplicate.
    /// </summary>
    private CompositeFrequencyResponseGenerator? registerNewLayerGenerator(ILayer layer)
    {
        if (m_eq == null)
            return null;
        if (layer == null)
        {
            Console.WriteLine("ERROR on EqualizerChartPointGenerator: cannot register a leyer that is null!");
            return null;
        }

        CompositeFrequencyResponseGenerator newGenerator = layer.CreateCompositeResponseGenerator();
        ((CompositePointGenerator)newGenerator.Magnitude).ModifierFunction = layer.MagnitudeModifierFunction;
        ((CompositePointGenerator)newGenerator.Phase).ModifierFunction = layer.PhaseModifierFunction;
        LayerGenerators.Add(layer.LayerIndex, newGenerator);

        return newGenerator;
    }

    private void UnmergeFilter(ILayer layer, IFilter filter)
    {
        if (!LayerGenerators.TryGetValue(layer.LayerIndex, out CompositeFrequencyResponseGenerator? generator))
            return;

        ((CompositePointGenerator)generator.Magnitude)._Remove(filter.FrequencyResponseGenerator.Magnitude);
        ((CompositePointGenerator)generator.Phase)._Remove(filter.FrequencyResponseGenerator.Phase);
    }

    private void UnmergeFilters(ILayer layer)
    {
        if (m_eq == null)
            return;

        foreach (IFilter filter in layer.Filters)
        {
            UnmergeFilter(layer, filter);
        }
    }

    private void UnmergeLayer(ILayer layer)
    {
        // A layer with no generator was never merged or was already removed, so nothing is done.
        if (!LayerGenerators.TryGetValue(layer.LayerIndex, out CompositeFrequencyResponseGenerator? generator))
            return;

        // Filters are unmerged before the dictionary entry is removed. UnmergeFilter finds the
        // layer generator by LayerIndex and would do nothing once the entry is gone.
        UnmergeFilters(layer);

        ((CompositePointGenerator)EqGenerator!.Magnitude)._Remove(generator.Magnitude);
        ((CompositePointGenerator)EqGenerator.Phase)._Remove(generator.Phase);

        LayerGenerators.Remove(layer.LayerIndex);
    }

    private void UnmergeLayers()
    {
        if (m_eq == null)
            return;

        foreach (ILayer layer in m_eq.Layers)
        {
            UnmergeLayer(layer);
        }
    }

    /// <summary>
    /// Sets the equalizer's current modifier functions on EqGenerator. Layer generators keep the
    /// functions they got at registration.
    /// </summary>
    private void UpdateEqResponse()
    {
        IEqualizer? eq = m_eq;
        if (eq == null)
            return;

        ((CompositePointGenerator)EqGenerator!.Magnitude).ModifierFunction = eq.MagnitudeModifierFunction;
        ((CompositePointGenerator)EqGenerator.Phase).ModifierFunction = eq.PhaseModifierFunction;
    }

    #endregion

    protected override void DisposeManagedResources()
    {
        StopMonitor();

        base.DisposeManagedResources();
    }

    /// <summary>
    /// Any equalizer monitored before is released first. Filters are merged per layer before
    /// MergeLayers runs. A layer with 2 filters gets its generator from MergeFilter on its first
    /// filter, and MergeLayer then only links it into EqGenerator. An empty layer gets its
    /// generator inside MergeLayer.
    /// </summary>
    public void Monitor(IEqualizer eq)
    {
        if (m_eq != null)
            StopMonitor();

        // With a null argument, any earlier equalizer has already been stopped, so the object ends
        // up monitoring nothing.
        if (eq == null)
        {
            Console.WriteLine("ERROR on EqualizerChartPointGenerator: cannot monitor a null equalizer!");
            return;
        }

        IsMonitoring = true;
        m_eq = eq;

        EqGenerator = m_eq.CreateCompositeResponseGenerator();

        foreach (ILayer layer in m_eq.Layers)
        {
            MergeFilters(layer);
        }
        MergeLayers();

        UpdateEqResponse();

        // Handlers are attached only after the tree is complete, so change events raised while it
        // is being built are not handled.
        AttachHandlers();

        // An equalizer that implements IMonitoringAware is told once everything is wired up.
        if (eq is IMonitoringAware eMonitoringAware)
        {
            eMonitoringAware.OnMonitoringStarted();
        }
    }

    public void StopMonitor()
    {
        IsMonitoring = false;

        // Order matters here. Handlers are detached while m_eq is still set, and m_eq is cleared
        // only at the end because UnmergeFilters and UnmergeLayers return early when it is null.
        IEqualizer? eq = m_eq;
        if (eq != null)
        {
            DetachHandlers();

            // EqGenerator is disposed first. The property keeps referring to it until the next
            // Monitor replaces it.
            EqGenerator!.Dispose();
            foreach (ILayer layer in eq.Layers)
            {
                UnmergeFilters(layer);
            }
            UnmergeLayers();
            // UnmergeLayers already removed the key of each current layer. Clear also drops any
            // entry whose layer is no longer in eq.Layers.
            LayerGenerators.Clear();

            if (eq is IMonitoringAware eMonitoringAware)
            {
                eMonitoringAware.OnMonitoringStopped();
            }
        }
        m_eq = null;
    }
}
