/*
 * Builds the list of delay wrappers that the rubber-band tune view edits while the workspace is in
 * the TuneChStrip state, and keeps this controller subscribed to PropertyChanged on each selected
 * delay. UpdateSelection first detaches the handler from items that left the selection, then
 * attaches it to the current selection of Parent. Which interface the items are read through
 * depends on whether the installation system is deployed. In deployed mode, each speaker's
 * editable range is narrowed to the range that all its linked members share.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Armonia.UI;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Tune;
using Armonia.Workspace.ViewModels.RubberBand.Common;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Entities.Components.Generic;

namespace Armonia.Workspace.ViewModels.RubberBand.Tune.Controllers;

public class DelayController : RelativeDoubleViewModel
{
    #region Constructor
    public DelayController(BaseWorkspaceState parent)
        :base(parent)
    {
    }    
    #endregion    

    #region Menager

    /// <summary>
    /// Upper bound of the relative offset handed to the base class; with GetRelativeMin the span is
    /// symmetric, from -0.1 to 0.1.
    /// </summary>
    protected override double GetRelativeMax()
    {
        return 0.1;
    }

    protected override double GetRelativeMin()
    {
        return -0.1;
    }

    /// <summary>
    /// Tolerance handed to the base class for its double comparisons.
    /// </summary>
    protected override double GetTollerance()
    {
        return 0.00001;
    }

    protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
    {

        return state is TuneChStrip;
    }

    /// <summary>
    /// oldItems holds the items that left the selection; null skips the unsubscribe pass.
    /// </summary>
    protected override List<RelativeDoubleComponentWrapper> UpdateSelection(IList oldItems)
    {
        if (oldItems != null)
        {
            
            // Same deployed test as the subscribe pass below, so handlers come off through the
            // same interface they were attached through.
            if (InstallationSystemManager.Instance.IsDeployed)
            {
                foreach (ISpeaker s in oldItems.OfType<ISpeaker>())
                {
                    s.ProvideDelay.PropertyChanged -= ProvideValue_PropertyChanged;
                }
            }
            else
            {
                foreach (IProvideRbDelay p in oldItems.OfType<IProvideRbDelay>())
                {
                    p.ProvideDelay.PropertyChanged -= ProvideValue_PropertyChanged;
                }
            }
        }
            
        var result = new List<RelativeDoubleComponentWrapper>();
        
            
        if (InstallationSystemManager.Instance.IsDeployed)
        {
            foreach (ISpeaker speaker in Parent.SelectedItems.OfType<ISpeaker>())
            {
                // Removing before adding keeps a single subscription when an item stays selected
                // across updates.
                speaker.ProvideDelay.PropertyChanged -= ProvideValue_PropertyChanged;
                speaker.ProvideDelay.PropertyChanged += ProvideValue_PropertyChanged;
                // Gathers the ranged state details of every linked member that provides a delay,
                // so their ranges can be intersected below.
                List<IRangedStateDetails<double>> linked = speaker.LinkedMembers.OfType<IProvideDelay>().Select(d => d.ProvideDelay.StateDetails).Cast<IRangedStateDetails<double>>().ToList();
                // Intersection of the linked ranges: the lowest maximum and the highest minimum
                // win, e.g. linked ranges [0, 10] and [2, 8] give newMax 8 and newMin 2.
                var newMax = linked.Min(x => x.Maximum);
                var newMin = linked.Max(x => x.Minimum);
                var wrapper = new RelativeDoubleComponentWrapper(speaker.ProvideDelay);
                // Limits are only narrowed, never widened; a bound already inside the linked range
                // is kept.
                if(wrapper.Maximum > newMax)
                {
                    wrapper.ForceMaximum(newMax);
                }
                if(wrapper.Minimum < newMin)
                {
                    wrapper.ForceMinimum(newMin);
                }
                result.Add(wrapper);
            }        
        }
        else
        {
            // Not deployed: every IProvideRbDelay item gets a wrapper with its own full range and
            // no linked-member narrowing.
            foreach (IProvideRbDelay p in Parent.SelectedItems.OfType<IProvideRbDelay>())
            {
                p.ProvideDelay.PropertyChanged -= ProvideValue_PropertyChanged;
                p.ProvideDelay.PropertyChanged += ProvideValue_PropertyChanged;                
                result.Add(new RelativeDoubleComponentWrapper(p.ProvideDelay));
            }
        }

        return result;
    }
    #endregion
}
