/*
 * Builds and maintains one output equalizer layer made of an input crossover, a run of parametric
 * filters and an output crossover, all drawing on a shared sorted pool of free parametric ids.
 * Enabling a parametric filter takes its id from the pool, while enabling a crossover or changing
 * its slope makes it claim or release parametric slots through OccupyParametricFilter and
 * FreeParametricFilter. After each such change, the free slots are turned into a maximum crossover
 * slope of 12 per slot, capped at 48, and the matching slope limits are swapped in from a static
 * table. UpdateUiParameters copies channel parameters into the filters, and deserialization
 * restores the pool.
 */
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Equalizers.Filters;
using static DalroVio.Audio.Common.Equalizers.Filters.Helpers.Crossover;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.Generic;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Models.Adau.Base.OutputEqualizer;

/// <summary>
/// Represents Adau-Based Output Equalizer layer.
/// </summary>
public sealed class AdauBasedOutputEqualizerLayer : AdauBasedEqualizerLayer
{
    /// <summary>
    /// Slope limits keyed by HashSlopeAlignmentMaximum(alignment, maximum slope), filled once by
    /// the static constructor and shared read-only by every instance;
    /// CheckCrossoverSlopeAvailability swaps these entries into a crossover's Slope.
    /// </summary>
    private static readonly Dictionary<double, NumericalChangeableStateDetails> m_SlopeStateDetails = new();

    static AdauBasedOutputEqualizerLayer()
    {
        // Slope 
        for (double slope = 12.0; slope <= 48.0; slope += 12.0)
        {
            // The loop runs for maximum slopes of 12, 24, 36 and 48 and registers one Inner entry
            // and one LinkwitzRiley entry per maximum, so lookups only succeed for those two
            // alignments and those four maxima.
            double maxSlope = HashSlopeAlignmentMaximum(CrossoverFilterAlignment.Inner, slope);
            // The Inner coercer is given a step of 6, while the LinkwitzRiley coercer below gets
            // twice that step.
            m_SlopeStateDetails[maxSlope] = new NumericalChangeableStateDetails(CrossoverSlopeStateDescriptor.Instance, slope, new InnerSlopeCoercer(slope, 6), UnitMeasure.DecibelPerOctave);
            maxSlope = HashSlopeAlignmentMaximum(CrossoverFilterAlignment.LinkwitzRiley, slope);
            m_SlopeStateDetails[maxSlope] = new NumericalChangeableStateDetails(CrossoverLinkwitzRileySlopeStateDescriptor.Instance, slope, new InnerLinkwitzRileySlopeCoercer(slope, 2 * 6), UnitMeasure.DecibelPerOctave);
        }
    }

    protected override bool GetIsChildrenStatusHost() => true;

    /// <inheritdoc/>
    protected override void InitializeChildren()
    {
        base.InitializeChildren();
        // Creates 12 parametric filters with ids 0 to 11 between the input and output crossovers,
        // for 14 children in total.
        UpdateNumberOfFilters(12);
    }

    /// <inheritdoc/>
    public override void SetStatus(BaseStatus status, StatusOperation operation)
    {
        // Base Status
        base.SetStatus(status, operation);
        // Specific Status
        if (operation == StatusOperation.Deserialization)
        {
            // Only a registry tagged as family "Adau", version 1, with an int array under
            // "AvailableIndexes" replaces the pool; otherwise the pool built by
            // UpdateNumberOfFilters is kept as it is.
            if (status.Registry.TryGetValue("Family", out var value) && (value is string familyValue) && familyValue.Equals("Adau"))
            {
                if (status.Registry.TryGetValue("Version", out value) && (value is int version) && version == 1)
                {
                    if (status.Registry.TryGetValue("AvailableIndexes", out value) && (value is int[] filters))
                    {
                        // The pool is rebuilt with AddSorted so that OccupyParametricFilter, which
                        // takes First(), still hands out the lowest free id.
                        m_AvailableIndexes.Clear();
                        foreach (var filter in filters)
                        {
                            m_AvailableIndexes.AddSorted(filter);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Attempts to update the UI state of this equalizer to the provided channel parameters.
    /// </summary>
    /// <param name="chanParam">The channel parameters to update the UI state to.</param>
    /// <returns><see langword="true"/> if this update operation was successful; otherwise, <see langword="false"/>.</returns>
    internal bool UpdateUiParameters(OutputChannelParameters chanParam)
    {
        // Update the parametric filter's UI states.
        foreach (var parFilter in Filters.OfType<ParametricFilter>())
        {
            // Channel filter parameters are matched by position against the filter Id, so a
            // missing entry just leaves that filter untouched.
            var parParam = chanParam.Filters.ElementAtOrDefault(parFilter.Id);
            if (parParam is not null)
            {
                // Implements the notification for the design packet 
                if (Equalizer.Parent!.Module.Device.IsLinked && !Equalizer.Parent.Module.ModuleIsReconfiguring)
                {
                    // While the device is linked and the module is not reconfiguring, values go in
                    // as remote states; otherwise they overwrite the editable states directly.
                    parFilter.Frequency.UpdateRemoteState(parParam.Frequency);
                    parFilter.Gain.UpdateRemoteState(parParam.Gain);
                    parFilter.Q.UpdateRemoteState(parParam.Q);
                    parFilter.Slope.UpdateRemoteState(parParam.Slope);
                    parFilter.Type.UpdateRemoteState(parParam.Type);
                    parFilter.Enable.UpdateRemoteState(parParam.IsEnabled);
                }
                else
                {
                    parFilter.Frequency.EditableState = parParam.Frequency;
                    parFilter.Gain.EditableState = parParam.Gain;
                    parFilter.Q.EditableState = parParam.Q;
                    parFilter.Slope.EditableState = parParam.Slope;
                    parFilter.Type.EditableState = parParam.Type;
                    parFilter.Enable.EditableState = parParam.IsEnabled;
                }
            }
        }
        // Update the crossover filter's UI states.
        foreach (var xoverFilter in Filters.OfType<CrossoverFilter>())
        {
            // Crossover parameters are picked by the numeric value of the crossover Kind, so the
            // list must be ordered by that value.
            var xoverParam = chanParam.Crossovers.ElementAtOrDefault((int)xoverFilter.Kind);
            if (xoverParam is not null)
            {
                // Implements the notification for the design packet 
                if (Equalizer.Parent!.Module.Device.IsLinked && !Equalizer.Parent.Module.ModuleIsReconfiguring)
                {
                    xoverFilter.Frequency.UpdateRemoteState(xoverParam.Frequency);
                    xoverFilter.Slope.UpdateRemoteState(xoverParam.Slope);
                    xoverFilter.Alignment.UpdateRemoteState(xoverParam.Alignment);
                    // The loop assumes Indexes holds at least as many entries as FiltersIndexes; a
                    // shorter array throws IndexOutOfRangeException.
                    for (int i = 0; i < xoverFilter.FiltersIndexes.Count; i++)
                    {
                        xoverFilter.FiltersIndexes[i].UpdateRemoteState(xoverParam.Indexes[i]);
                    }
                    xoverFilter.Enable.UpdateRemoteState(xoverParam.IsEnabled);
                }
                else
                {
                    xoverFilter.Frequency.EditableState = xoverParam.Frequency;
                    xoverFilter.Slope.EditableState = xoverParam.Slope;
                    xoverFilter.Alignment.EditableState = xoverParam.Alignment;
                    for (int i = 0; i < xoverFilter.FiltersIndexes.Count; i++)
                    {
                        xoverFilter.FiltersIndexes[i].EditableState = xoverParam.Indexes[i];
                    }
                    xoverFilter.Enable.EditableState = xoverParam.IsEnabled;
                }
                // Update filters idexes.
                xoverFilter.SetFiltersIndexesStatus();
            }
        }
        // Every path reaches this point, so the shown code always returns true.
        return true;
    }

    /// <summary>
    /// Forwards the link-down notice to every child, each of which must be an
    /// AdauBasedOutputEqualizerFilter, or the cast throws.
    /// </summary>
    internal void _OnLinkDown()
    {
        foreach (var item in Filters)
        {
            ((AdauBasedOutputEqualizerFilter)item)._OnLinkdDown();
        }
    }

    /// <summary>
    /// Forwards the request to every child, with the same cast requirement as _OnLinkDown.
    /// </summary>
    internal void _RealignRemoteStateFromEditableState()
    {
        foreach (var item in Filters)
        {
            ((AdauBasedOutputEqualizerFilter)item)._RealignRemoteStateFromEditableState();
        }
    }

    /// <summary>
    /// Runs before a crossover slope commits, so slots are claimed or freed for the incoming slope
    /// rather than the current one.
    /// </summary>
    private void OnCrossoverSlopePropertyChanging(object sender, PropertyChangingEventArgs e)
    {
        if (e.PropertyName.Equals("State"))
        {
            if (sender is IComponent component)
            {
                if (component.Container is CrossoverFilter crossover)
                {
                    // The event args are assumed to be the generic double form carrying the
                    // pending value.
                    var newValue = ((PropertyChangingEventArgs<double>)e).NewValue;
                    UpdateParametricsAvailability(crossover, slope: newValue);
                }
            }
        }
    }

    /// <summary>
    /// Updates the availability of parametric and crossover filters.
    /// </summary>
    private void UpdateParametricsAvailability(CrossoverFilter xover, double? slope = null, bool? enabled = null)
    {
        // When no enable value is passed, the crossover's current editable enable state is used.
        enabled = enabled.GetValueOrDefault(xover.Enable.EditableState);
        var parametrics = Filters.OfType<ParametricFilter>();
        /* Pass the settind as param because settings editable state is in another state (filters of the crossover at this point is 0!). */
        int[] indexesOnAdau = xover.FiltersIndexes.GetEditableStatesArray();
        xover.SetFiltersIndexesStatus(slope, enabled);
        for (int i = 0; i < xover.FiltersIndexes.Count; i++)
        {
            // A slot equal to -1 is left empty; an explicit id, or a -2 that asks for the lowest
            // free id, is resolved by OccupyParametricFilter, which returns -1 when nothing is
            // free.
            if (enabled.Value && (xover.FiltersIndexes[i].EditableState != -1))
            {
                xover.FiltersIndexes[i].EditableState = OccupyParametricFilter(xover.FiltersIndexes[i].EditableState, parametrics);
            }
            else
            {
                // Freeing a slot whose old id was -1 does nothing, because ElementAtOrDefault
                // returns null for a negative index.
                FreeParametricFilter(indexesOnAdau[i], parametrics);
            }
        }
        // Check crossovers that can be removed due to other crossover instanciations
        CheckCrossoversAvailabilitySlope(Filters.OfType<CrossoverFilter>(), parametrics);
    }

    private void OnCrossoverSlopePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// Runs before an Enable state commits: crossovers re-plan their slots, and parametric filters
    /// move their own id out of or back into the pool.
    /// </summary>
    private void OnFilterEnablePropertyChanging(object sender, PropertyChangingEventArgs e)
    {
        if (e.PropertyName.Equals("State"))
        {
            if (sender is IComponent component)
            {
                var container = component.Container;
                var newValue = ((PropertyChangingEventArgs<bool>)e).NewValue;
                if (container is CrossoverFilter)
                {
                    var xoverFilter = container as CrossoverFilter;
                    UpdateParametricsAvailability(xoverFilter, enabled: newValue);
                }
                else
                {
                    if (newValue)
                    {
                        // Enabling a parametric filter takes its id out of the pool; Remove is a
                        // no-op if a crossover already claimed it.
                        m_AvailableIndexes.Remove(((ParametricFilter)container).Id);
                    }
                    else
                    {
                        if (m_AvailableIndexes.Contains(((ParametricFilter)container).Id))
                        {
                            // Disabling a filter whose id is already in the pool would create a
                            // duplicate, so it throws instead.
                            throw new SystemException(string.Format("Filter id {0} already in collection.", ((ParametricFilter)container).Id));
                        }
                        m_AvailableIndexes.AddSorted(((ParametricFilter)container).Id);
                    }
                }
            }
        }
    }

    private void OnFilterEnablePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Reacts only to the committed EditableState, after the Changing handler has already
        // adjusted the pool.
        if (e.PropertyName.Equals("EditableState"))
        {
            if (sender is IComponent component)
            {
                if (component.Container is CrossoverFilter crossover)
                {
                    crossover.SetFiltersIndexesStatus();
                }
            }
            // Free slots may have changed for any Enable change, so the availability and slope
            // limits of every crossover are recomputed.
            CheckCrossoversAvailabilitySlope(Filters.OfType<CrossoverFilter>(), Filters.OfType<ParametricFilter>());
        }
    }

    /// <summary>
    /// For example, with a pool of [3, 5] and an id of -2, the lowest entry 3 is chosen, filter 3
    /// is marked unavailable, the pool becomes [5] and 3 is returned.
    /// </summary>
    private int OccupyParametricFilter(int id, IEnumerable<ParametricFilter> parametricsFilters)
    {
        int parametricsFilterAdau = -1;
        // Search available filter
        var searchAvailableFilterId = ((id == -1) || (id == -2)) ? ((m_AvailableIndexes.Count > 0) ? m_AvailableIndexes.First() : -1) : id;
        if (parametricsFilters is not null && (searchAvailableFilterId != -1))
        {
            var astConfFilter = (parametricsFilters.Where(x => x.Id == searchAvailableFilterId));
            // If no parametric filter carries the id, nothing is claimed and -1 is returned.
            if (astConfFilter.Count() > 0)
            {
                var aux = astConfFilter.First();
                aux.IsAvailable = false;
                m_AvailableIndexes.Remove(aux.Id);
                parametricsFilterAdau = aux.Id;
            }
        }
        return parametricsFilterAdau;
    }

    /// <summary>
    /// The filter is looked up by position, which matches its Id because UpdateNumberOfFilters
    /// numbers the parametric filters 0 to N-1 in order.
    /// </summary>
    private void FreeParametricFilter(int id, IEnumerable<ParametricFilter> parametricsFilters)
    {
        if (parametricsFilters is not null)
        {
            var auxFilter = parametricsFilters.ElementAtOrDefault(id);
            if (auxFilter is not null)
            {
                auxFilter.IsAvailable = true;
                // The Contains check stops an id from being added twice when it was already free.
                if (!m_AvailableIndexes.Contains(id))
                {
                    m_AvailableIndexes.AddSorted(id);
                }
            }
        }
    }

    /// <summary>
    /// A crossover is available if at least one slot could serve it, counting free, disabled
    /// parametric filters plus its own claimed slots when it is enabled in either raw or editable
    /// state.
    /// </summary>
    private static void CheckCrossoversAvailabilitySlope(IEnumerable<CrossoverFilter> crossovers, IEnumerable<ParametricFilter> parametrics)
    {
        foreach (var itemX in crossovers)
        {
            // Calculate maximum free filters due to Crossovers and preconfigured parametrics
            int maxFiltersCount = parametrics.Where(x => x.IsAvailable && !x.Enable.EditableState).Count();
            if (itemX.Enable.RawEditableState || itemX.Enable.EditableState)
            {
                maxFiltersCount += itemX.FiltersIndexes.Where(x => x.EditableState >= 0).Count();
            }
            itemX.IsAvailable = maxFiltersCount > 0;
            // Check slopes
            CheckCrossoverSlopeAvailability(itemX, parametrics);
        }
    }

    private static void CheckCrossoverSlopeAvailability(CrossoverFilter crossover, IEnumerable<ParametricFilter> parametrics)
    {
        // Each usable slot adds 12 to the reachable slope; for example, 2 free parametric filters
        // plus 1 claimed slot give 36.
        double sp = parametrics.Where(x => x.IsAvailable && !x.Enable.EditableState).Count() * 12.0;
        if (crossover.Enable.EditableState || crossover.Enable.RawEditableState)
        {
            sp += crossover.FiltersIndexes.Where(x => x.EditableState >= 0).Count() * 12.0;
        }
        var maximum = ((IRangedStateDetails<double>)crossover.Slope.StateDetails).Maximum;
        // The total is capped at 48, the largest maximum in the table.
        sp = sp >= 48.0 ? 48.0 : sp;
        // Nothing is swapped when the maximum is unchanged or when no slot is usable, in which
        // case the old limits stay in place.
        if (maximum != sp && sp != 0.0)
        {
            var alignment = crossover.Alignment.EditableState;
            // Butterworth has no table entry of its own and shares the Inner limits.
            alignment = alignment is CrossoverFilterAlignment.Butterworth ? CrossoverFilterAlignment.Inner : alignment;
            var innerMaximumSlopeAndAlignment = HashSlopeAlignmentMaximum(alignment, sp);
            if (m_SlopeStateDetails.TryGetValue(innerMaximumSlopeAndAlignment, out var slopeStateDetails))
            {
                crossover.Slope.UpdateStateDetails(slopeStateDetails);
                // After new limits are installed, the raw state is realigned from the editable
                // state.
                crossover.Slope.ForceRealignRawFromEditable();
                return;
            }
            // Reached for any alignment other than Inner, LinkwitzRiley or Butterworth, because
            // only those resolve to registered keys.
            throw new InvalidOperationException("Slope StateDetails not found!");
        }
    }

    /// <summary>
    /// Performs a required parameters calculation on a maximum slope key value.
    /// </summary>
    private static double HashSlopeAlignmentMaximum(CrossoverFilterAlignment alignment, double maximum) => maximum - (int)alignment;

    /// <summary>
    ///   Updates the amount of filters.
    /// </summary>
    public void UpdateNumberOfFilters(int numberOfFilters)
    {
        // clear the existing
        ClearFilters();
        // The pool is rebuilt from scratch so that it holds exactly the new ids 0 to
        // numberOfFilters - 1.
        m_AvailableIndexes.Clear();
        var inputCrossover = new CrossoverFilter(CrossoverFilterKind.Input);
        // The order of insertion, input crossover, parametric filters, output crossover, keeps
        // each parametric filter's position among the parametric filters equal to its Id.
        Add(inputCrossover);
        for (int j = 0; j < numberOfFilters; j++)
        {
            var filter = new ParametricFilter(j);
            Add(filter);
            m_AvailableIndexes.Add(j);
            // Every Enable gets both handlers, so each enable change updates the pool before it
            // commits and rechecks crossovers after.
            filter.Enable.PropertyChanging += OnFilterEnablePropertyChanging;
            filter.Enable.PropertyChanged += OnFilterEnablePropertyChanged;
        }
        var outputCrossover = new CrossoverFilter(CrossoverFilterKind.Output);
        Add(outputCrossover);
        inputCrossover.Enable.PropertyChanging += OnFilterEnablePropertyChanging;
        inputCrossover.Enable.PropertyChanged += OnFilterEnablePropertyChanged;
        outputCrossover.Enable.PropertyChanging += OnFilterEnablePropertyChanging;
        outputCrossover.Enable.PropertyChanged += OnFilterEnablePropertyChanged;
        // Slope notification
        inputCrossover.Slope.PropertyChanging += OnCrossoverSlopePropertyChanging;
        outputCrossover.Slope.PropertyChanging += OnCrossoverSlopePropertyChanging;
    }

    /// <summary>
    ///   Clears and destroys all filters.
    /// </summary>
    private void ClearFilters()
    {
        // The loop runs over a snapshot array because Remove changes Filters while it is being
        // enumerated.
        foreach (Filter item in Filters.ToArray())
        {
            ((IEqualizerFilter)item).Enable.PropertyChanging -= OnFilterEnablePropertyChanging;
            ((IEqualizerFilter)item).Enable.PropertyChanged -= OnFilterEnablePropertyChanged;
            // Handlers are detached before removal so that removed filters cannot call back into
            // this layer.
            if (item is CrossoverFilter)
            {
                ((CrossoverFilter)item).Slope.PropertyChanging -= OnCrossoverSlopePropertyChanging;
            }
            Remove(item);
        }
    }
}
