/*
 * Edits gain as a relative value between -10 and +10 with a tolerance of 0.1 for whatever the
 * parent workspace state has selected, and only works in the TuneGain and ShowGain states. Each
 * time the selection changes, UpdateSelection unhooks the property-change handlers from the items
 * that left. It then hooks the current items and returns one RelativeDoubleComponentWrapper per
 * usable item. Which items are usable depends on InstallationSystemManager.Instance.IsDeployed. In
 * deployed mode, an item must be one of four entity kinds and expose IProvideGain; otherwise it
 * must expose IProvideRbGain. Changes to IsMismatch are reported through a one-shot 100 ms timer,
 * so quick successive changes produce a single late notification.
 */
using Armonia.Workspace.States;
using Armonia.Workspace.States.Show;
using Armonia.Workspace.States.Tune;
using Armonia.Workspace.ViewModels.RubberBand.Common;
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Entities;
using DalroVio.MVVM.Windows;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Armonia.Workspace.ViewModels.RubberBand.Tune
{
    public class Gain : RelativeDoubleViewModel
    {
        /// <summary>
        /// Setting an equal value does nothing. A real change is stored and UpdateOverallMismatch
        /// runs at once, but the IsMismatch notification itself waits for the timer.
        /// </summary>
        public override bool IsMismatch
        {
            get => m_isMissmatch;
            set
            {
                if (value == m_isMissmatch) return;

                m_isMissmatch = value;

                // Stopping before starting restarts the countdown. Changes at 0 ms and 60 ms
                // therefore give one notification at about 160 ms, not two.
                m_mismatchUpdateTimer.Stop();
                m_mismatchUpdateTimer.Start();

                UpdateOverallMismatch();
            }
        }

        private bool m_isMissmatch = false;
        private readonly System.Timers.Timer m_mismatchUpdateTimer;

        public Gain(BaseWorkspaceState parent) : base(parent)
        {
            // With AutoReset off, the timer fires once per Start. No SynchronizingObject is set,
            // so Elapsed is raised on a thread-pool thread.
            m_mismatchUpdateTimer = new(100) { AutoReset = false };
            m_mismatchUpdateTimer.Elapsed += mismatchTimerElapsed;
        }

        private void mismatchTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            NotifyOfPropertyChange(() => IsMismatch);
        }

        /// <summary>
        /// Acts as the deployed-mode filter for both outgoing and incoming items. An object passes
        /// only if it implements one of the four listed interfaces.
        /// </summary>
        private bool isValidWhileDeployed(object item)
        {
            if (item is DalroVio.Audio.Windows.Speakers.ISpeaker ||
                item is DalroVio.Audio.Entities.SourceEntities.ISourceEntity ||
                item is DalroVio.Audio.Common.Windows.Zones.IZone ||
                item is DalroVio.Audio.Common.Windows.Zones.SubZones.ISubZone)
                return true;
            return false;
        }

        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            if (state is TuneGain || state is ShowGain) return true;
            return false;
        }

        /// <summary>
        /// These three overrides give the base class fixed bounds of -10 and 10 and a tolerance of
        /// 0.1.
        /// </summary>
        protected override double GetRelativeMax()
        {
            return 10.0;
        }

        protected override double GetRelativeMin()
        {
            return -10.0;
        }

        protected override double GetTollerance()
        {
            return 0.1;
        }

        /// <summary>
        /// oldItems holds only the items leaving the selection. The returned list is rebuilt from
        /// all of Parent.SelectedItems, so an empty selection returns an empty list.
        /// </summary>
        protected override List<RelativeDoubleComponentWrapper> UpdateSelection(IList oldItems)
        {
            // Deselect previous items
            if (oldItems != null)
            {
                // Detaching uses the same mode-dependent filters as attaching. This removes
                // exactly the handler set the attach code adds under that mode.
                if (InstallationSystemManager.Instance.IsDeployed)
                {
                    foreach (object item in oldItems)
                        if (isValidWhileDeployed(item))
                        {
                            // Items that pass the type filter but do not expose IProvideGain get
                            // no handlers and no wrapper.
                            if (item is IProvideGain gp)
                            {
                                gp.ProvideGain.PropertyChanged -= ProvideValue_PropertyChanged;

                                if (gp is ISupportGainLimits slg)
                                {
                                    slg.GainLimitsEnable.PropertyChanged -= LimitsEnable_PropertyChanged;
                                    slg.MaxGainLimit.PropertyChanged -= MaxLimit_PropertyChanged;
                                    slg.MinGainLimit.PropertyChanged -= MinLimit_PropertyChanged;
                                }
                            }
                        }
                }
                else
                    foreach (var item in oldItems.OfType<IProvideRbGain>())
                    {
                        item.ProvideGain.PropertyChanged -= ProvideValue_PropertyChanged;

                        if (item is ISupportGainLimits slg)
                        {
                            slg.GainLimitsEnable.PropertyChanged -= LimitsEnable_PropertyChanged;
                            slg.MaxGainLimit.PropertyChanged -= MaxLimit_PropertyChanged;
                            slg.MinGainLimit.PropertyChanged -= MinLimit_PropertyChanged;
                        }
                    }
            }

            List<RelativeDoubleComponentWrapper> properties = new();

            // Select new items

            if (InstallationSystemManager.Instance.IsDeployed)
            {
                foreach (object item in Parent.SelectedItems.Where(isValidWhileDeployed))
                    if (item is IProvideGain ig)
                    {
                        // Removing before adding keeps one subscription per handler when an item
                        // is still selected across calls. Removing a handler that was never added
                        // is a no-op.
                        ig.ProvideGain.PropertyChanged -= ProvideValue_PropertyChanged;
                        ig.ProvideGain.PropertyChanged += ProvideValue_PropertyChanged;

                        if (item is ISupportGainLimits ssg)
                        {
                            ssg.GainLimitsEnable.PropertyChanged -= LimitsEnable_PropertyChanged;
                            ssg.GainLimitsEnable.PropertyChanged += LimitsEnable_PropertyChanged;

                            ssg.MaxGainLimit.PropertyChanged -= MaxLimit_PropertyChanged;
                            ssg.MaxGainLimit.PropertyChanged += MaxLimit_PropertyChanged;

                            ssg.MinGainLimit.PropertyChanged -= MinLimit_PropertyChanged;
                            ssg.MinGainLimit.PropertyChanged += MinLimit_PropertyChanged;

                            // An item with limits gets a wrapper that carries its limit-enable
                            // flag, both limits and CanChangeMaxGainLimit. An item without limits
                            // gets a gain-only wrapper.
                            properties.Add(new RelativeDoubleComponentWrapper(ig.ProvideGain, ssg.GainLimitsEnable, ssg.MaxGainLimit, ssg.MinGainLimit, ssg.CanChangeMaxGainLimit));
                        }
                        else
                            properties.Add(new RelativeDoubleComponentWrapper(ig.ProvideGain));
                    }
            }
            else
            {
                // In non-deployed mode, any selected item exposing IProvideRbGain qualifies, with
                // no check on entity kind.
                foreach (var item in Parent.SelectedItems.OfType<IProvideRbGain>())
                {
                    item.ProvideGain.PropertyChanged -= ProvideValue_PropertyChanged;
                    item.ProvideGain.PropertyChanged += ProvideValue_PropertyChanged;

                    if (item is ISupportGainLimits ssg)
                    {
                        ssg.GainLimitsEnable.PropertyChanged -= LimitsEnable_PropertyChanged;
                        ssg.GainLimitsEnable.PropertyChanged += LimitsEnable_PropertyChanged;

                        ssg.MaxGainLimit.PropertyChanged -= MaxLimit_PropertyChanged;
                        ssg.MaxGainLimit.PropertyChanged += MaxLimit_PropertyChanged;

                        ssg.MinGainLimit.PropertyChanged -= MinLimit_PropertyChanged;
                        ssg.MinGainLimit.PropertyChanged += MinLimit_PropertyChanged;

                        properties.Add(new RelativeDoubleComponentWrapper(item.ProvideGain, ssg.GainLimitsEnable, ssg.MaxGainLimit, ssg.MinGainLimit, ssg.CanChangeMaxGainLimit));
                    }
                    else
                        properties.Add(new RelativeDoubleComponentWrapper(item.ProvideGain));
                }
            }

            // Wrappers follow the order of Parent.SelectedItems, with non-matching items skipped.
            return properties;
        }
    }
}
