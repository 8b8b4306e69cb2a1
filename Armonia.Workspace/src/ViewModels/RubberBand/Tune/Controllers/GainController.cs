/*
 * Adjusts gain by relative steps across the selected workspace items, and which items count
 * depends on whether the installation system is deployed. UpdateSelection first unhooks the gain
 * and limit handlers of the previously selected items. It then hooks the current items and wraps
 * each gain component, adding the limit components when the item supports gain limits. The
 * IsMismatch setter updates the overall mismatch at once but delays its own change notification
 * through a restartable timer.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Armonia.UI;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Tune;
using Armonia.Workspace.ViewModels.RubberBand.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Entities.Components.Generic;

namespace Armonia.Workspace.ViewModels.RubberBand.Tune.Controllers;

/// <summary>
/// Relative gain control for the selected items, limited to a step range of plus or minus 10 with a
/// tolerance of 0.1. Items that support gain limits also pass their limit components on to the
/// wrapper.
/// </summary>
public class GainController : RelativeDoubleViewModel
{
    #region Constructor
    public GainController(BaseWorkspaceState parent)
        : base(parent)
    {
        // One-shot 100 ms timer that debounces IsMismatch notifications. Each change restarts it,
        // so a burst of toggles raises one notification after it settles. Elapsed fires on a
        // thread-pool thread.
        m_mismatchUpdateTimer = new Timer(100)
        {
            AutoReset = false
        };
        m_mismatchUpdateTimer.Elapsed += mismatchTimerElapsed;
    }
    #endregion

    #region Propeties

    /// <summary>
    /// Backing value for the overridden IsMismatch; it is written only through the setter below.
    /// </summary>
    private bool m_isMismatch;

    public override bool IsMismatch
    {
        get { return m_isMismatch; }
        set
        {
            // An unchanged value returns early, so repeated writes neither restart the timer nor
            // recompute the overall mismatch.
            if (value == m_isMismatch)
                return;
            m_isMismatch = value;
            m_mismatchUpdateTimer.Stop();
            m_mismatchUpdateTimer.Start();
            // The overall mismatch is updated at once; only this property's own notification is
            // delayed.
            UpdateOverallMismatch();
        }
    }
    #endregion

    private readonly Timer m_mismatchUpdateTimer;

    private void mismatchTimerElapsed(object sender, ElapsedEventArgs e)
    {
        // The current field value is reported when the timer fires. Example: setting true and then
        // false within 100 ms still raises one notification, and it carries false, the value from
        // before the burst.
        NotifyOfPropertyChange(() => IsMismatch);
    }

    /// <summary>
    /// After deployment, only speakers, sources, zones and subzones are tuned; other selected
    /// objects are ignored even if they provide gain.
    /// </summary>
    private bool isValidWhileDeployed(object item)
    {
        return item is ISpeaker || item is ISourceEntity || item is IZone || item is ISubZone;
    }

    protected override double GetRelativeMax()
    {
        return 10;
    }

    protected override double GetRelativeMin()
    {
        return -10;
    }

    protected override double GetTollerance()
    {
        return 0.1;
    }

    protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
    {
        return state is TuneChStrip;
    }

    protected override List<RelativeDoubleComponentWrapper> UpdateSelection(IList oldItems)
    {
        if (oldItems != null)
        {
            if (InstallationSystemManager.Instance.IsDeployed)
            {
                // Old items are unhooked with the same isValidWhileDeployed test the selection
                // pass uses, so the set being unhooked matches the set that was hooked while the
                // deployed flag keeps its value.
                foreach (object o in oldItems)
                {
                    if (isValidWhileDeployed(o))
                    {
                        // An item that passes the type test but provides no gain was never
                        // subscribed, so it is skipped here too.
                        var p = o as IProvideGain;
                        if (p != null)
                        {
                            p.ProvideGain.PropertyChanged -= ProvideValue_PropertyChanged;
                            // The limits interface is tested on the original object rather than on
                            // the gain cast, matching how the selection pass finds it.
                            var withLimits = o as ISupportGainLimits;
                            if (withLimits != null)
                            {
                                withLimits.GainLimitsEnable.PropertyChanged -= LimitsEnable_PropertyChanged;
                                withLimits.MaxGainLimit.PropertyChanged -= MaxLimit_PropertyChanged;
                                withLimits.MinGainLimit.PropertyChanged -= MinLimit_PropertyChanged;
                            }
                        }
                    }
                }
            }
            else
            {
                // Before deployment, only IProvideRbGain items are unhooked, the same filter used
                // at the second non-deployed loop.
                foreach (IProvideRbGain p in oldItems.OfType<IProvideRbGain>())
                {
                    p.ProvideGain.PropertyChanged -= ProvideValue_PropertyChanged;
                    var withLimits = p as ISupportGainLimits;
                    if (withLimits != null)
                    {
                        withLimits.GainLimitsEnable.PropertyChanged -= LimitsEnable_PropertyChanged;
                        withLimits.MaxGainLimit.PropertyChanged -= MaxLimit_PropertyChanged;
                        withLimits.MinGainLimit.PropertyChanged -= MinLimit_PropertyChanged;
                    }
                }
            }
        }

        // Holds one wrapper per qualifying item, in selection order, and stays empty when nothing
        // qualifies.
        var result = new List<RelativeDoubleComponentWrapper>();
        if (InstallationSystemManager.Instance.IsDeployed)
        {
            // The filter is applied before the IProvideGain cast, so a valid type without gain is
            // skipped quietly.
            foreach (object o in Parent.SelectedItems.Where(isValidWhileDeployed))
            {
                // A selected item without IProvideGain adds no wrapper and no handlers, so the
                // result can be shorter than the filtered selection.
                var p = o as IProvideGain;
                if (p != null)
                {
                    p.ProvideGain.PropertyChanged -= ProvideValue_PropertyChanged;
                    p.ProvideGain.PropertyChanged += ProvideValue_PropertyChanged;
                    var withLimits = o as ISupportGainLimits;
                    if (withLimits != null)
                    {
                        // Each handler is removed before it is added, so an item that stays
                        // selected is never subscribed twice.
                        withLimits.GainLimitsEnable.PropertyChanged -= LimitsEnable_PropertyChanged;
                        withLimits.GainLimitsEnable.PropertyChanged += LimitsEnable_PropertyChanged;
                        withLimits.MaxGainLimit.PropertyChanged -= MaxLimit_PropertyChanged;
                        withLimits.MaxGainLimit.PropertyChanged += MaxLimit_PropertyChanged;
                        withLimits.MinGainLimit.PropertyChanged -= MinLimit_PropertyChanged;
                        withLimits.MinGainLimit.PropertyChanged += MinLimit_PropertyChanged;
                        // The wrapper receives the same enable, maximum and minimum components
                        // whose changes reach the handlers attached just above, plus
                        // CanChangeMaxGainLimit.
                        result.Add(new RelativeDoubleComponentWrapper(p.ProvideGain, withLimits.GainLimitsEnable, withLimits.MaxGainLimit, withLimits.MinGainLimit, withLimits.CanChangeMaxGainLimit));
                    }
                    else
                    {
                        result.Add(new RelativeDoubleComponentWrapper(p.ProvideGain));
                    }
                }
            }
        }
        else
        {
            // Before deployment no type filter beyond IProvideRbGain applies, so any object
            // providing that interface is tuned, whatever its kind.
            foreach (IProvideRbGain p in Parent.SelectedItems.OfType<IProvideRbGain>())
            {
                p.ProvideGain.PropertyChanged -= ProvideValue_PropertyChanged;
                p.ProvideGain.PropertyChanged += ProvideValue_PropertyChanged;
                // Limits are optional here as well: an item without ISupportGainLimits gets a
                // wrapper around its gain alone, and no limit handlers.
                var withLimits = p as ISupportGainLimits;
                if (withLimits != null)
                {
                    withLimits.GainLimitsEnable.PropertyChanged -= LimitsEnable_PropertyChanged;
                    withLimits.GainLimitsEnable.PropertyChanged += LimitsEnable_PropertyChanged;
                    withLimits.MaxGainLimit.PropertyChanged -= MaxLimit_PropertyChanged;
                    withLimits.MaxGainLimit.PropertyChanged += MaxLimit_PropertyChanged;
                    withLimits.MinGainLimit.PropertyChanged -= MinLimit_PropertyChanged;
                    withLimits.MinGainLimit.PropertyChanged += MinLimit_PropertyChanged;
                    result.Add(new RelativeDoubleComponentWrapper(p.ProvideGain, withLimits.GainLimitsEnable, withLimits.MaxGainLimit, withLimits.MinGainLimit, withLimits.CanChangeMaxGainLimit));
                }
                else
                {
                    result.Add(new RelativeDoubleComponentWrapper(p.ProvideGain));
                }
            }
        }
        // The base class receives this list; handlers stay attached to these items until the next
        // call unhooks them as old items.
        return result;
    }
}
