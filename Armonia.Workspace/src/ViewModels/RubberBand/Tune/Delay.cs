/*
 * Supplies the relative delay adjustment for the tune-delay workspace state. Offsets run from -0.1
 * to 0.1 with a tolerance of 0.00001. Whenever the selection changes, it rebuilds one wrapper per
 * selected delay provider. Handlers move off the previously selected items and onto the current
 * ones. Which interface counts as a delay provider depends on whether the installation system is
 * deployed.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Models;
using DalroVio.Audio.Windows.InstallSys;
using Armonia.Workspace.ViewModels.RubberBand.Common;
using Armonia.Workspace.States.Tune;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Armonia.Workspace.States;
using DalroVio.Entities.Components.Generic;
using DalroVio.Events;
using DalroVio.Audio.Windows.Speakers;

namespace Armonia.Workspace.ViewModels.RubberBand.Tune
{
    public class Delay : RelativeDoubleViewModel
    {
        protected override double GetRelativeMax()
        {
            return 0.1;
        }

        protected override double GetRelativeMin()
        {
            return -0.1;
        }

        protected override double GetTollerance()
        {
            return 0.00001;
        }

        protected override List<RelativeDoubleComponentWrapper> UpdateSelection(IList oldItems)
        {
            if (oldItems != null)
            {
                // The deployed flag picks the interface used for unsubscribing, so it must match
                // the branch that was taken when those items were subscribed.
                if (InstallationSystemManager.Instance.IsDeployed)
                {
                    foreach (ISpeaker s in oldItems.OfType<ISpeaker>())
                        s.ProvideDelay.PropertyChanged -= ProvideValue_PropertyChanged;
                }
                else
                {
                    foreach (var s in oldItems.OfType<IProvideRbDelay>())
                        s.ProvideDelay.PropertyChanged -= ProvideValue_PropertyChanged;
                }
            }

            var lst = new List<RelativeDoubleComponentWrapper>();

            if (InstallationSystemManager.Instance.IsDeployed)
            {
                foreach (ISpeaker s in Parent.SelectedItems.OfType<ISpeaker>())
                {
                    // Removing before adding keeps a single handler per item even if it was
                    // already subscribed, so each change raises the handler once.
                    s.ProvideDelay.PropertyChanged -= ProvideValue_PropertyChanged;
                    s.ProvideDelay.PropertyChanged += ProvideValue_PropertyChanged;

                    // Expects at least one linked member exposing ranged double state details:
                    // Cast throws on any other type, and Min/Max throw on an empty list.
                    var memberParams = s.LinkedMembers.OfType<IProvideDelay>().Select(d => d.ProvideDelay.StateDetails).Cast<IRangedStateDetails<double>>().ToList();
                    // The tightest common range wins: members with maxima 5 and 3 and minima 0 and
                    // 1 give a selection range of 1 to 3, which every linked member can take.
                    var selectionMax = memberParams.Min(x => x.Maximum);
                    var selectionMin = memberParams.Max(x => x.Minimum);

                    var newProvideValue = new RelativeDoubleComponentWrapper(s.ProvideDelay);
                    // The wrapper's own limits are only narrowed here, never widened.
                    if (newProvideValue.Maximum > selectionMax)
                        newProvideValue.ForceMaximum(selectionMax);

                    if (newProvideValue.Minimum < selectionMin)
                        newProvideValue.ForceMinimum(selectionMin);

                    lst.Add(newProvideValue);
                }

            }
            else
            {
                foreach (var s in Parent.SelectedItems.OfType<IProvideRbDelay>())
                {
                    s.ProvideDelay.PropertyChanged -= ProvideValue_PropertyChanged;
                    s.ProvideDelay.PropertyChanged += ProvideValue_PropertyChanged;
                    var newProvideValue = new RelativeDoubleComponentWrapper(s.ProvideDelay);
                    lst.Add(newProvideValue);
                }
            }

            return lst;
        }

        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            return state is TuneDelay;
        }

        public Delay(BaseWorkspaceState parent)
            : base(parent)
        {


        }
    }
}
