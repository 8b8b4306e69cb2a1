/*
 * View model for a dynamic EQ parametric filter block. It exposes the model's parameter components
 * as child view models fetched from ViewModelManager, and keeps three derived display values: a
 * graph window, a warning flag and a gain-reduction peak hold. When a model is assigned, it
 * subscribes to the filter's frequency and gain-reduction components and to the parent Way's
 * hide-warning flag, then computes the graph window and warning state once. Frequency changes
 * recompute a log-centred graph rectangle. Gain-reduction readings raise the peak hold, and a
 * two-second one-shot timer brings it back to the live value. DisposeComponents undoes these
 * subscriptions and disposes the timer, so the two methods must stay paired.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.GreyBoxes;
using DalroVio.Entities;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows.Interfaces;
using System;
using System.ComponentModel;
using System.Windows;


namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    public class DynamicEQFilterViewModel : GenericProcessingBlockViewModel<DynamicEqParametricFilter>
    {
        /// <summary>
        /// Half-width of the graph's frequency window in decades: 1.2 decades either side of the
        /// centre frequency, a factor of about 15.85 each way.
        /// </summary>
        public const double GRAPH_FREQUENCY_RANGE_LINEAR = 1.2;

        /// <summary>
        /// Together with MIN_GRAPH_GAIN this gives the graph's gain axis from -12 to 0, a height of
        /// 12 in GraphBounds.
        /// </summary>
        public const double MAX_GRAPH_GAIN = 0;

        public const double MIN_GRAPH_GAIN = -12;


        /// <summary>
        /// Highest gain reduction seen since the timer last synced it; only
        /// GainReduction_PropertyChanged raises it, and PeakHoldResetTimer_Elapsed sets it back to
        /// the live reading.
        /// </summary>
        private double m_gainReductionPeakHold;
        private Rect m_graphBounds;
        private bool m_hasDynamicEqWarning;
        /// <summary>
        /// One-shot timer recreated on each model assignment; its callback runs on a thread-pool
        /// thread.
        /// </summary>
        private System.Threading.Timer m_peakHoldResetTimer;


        /// <summary>
        /// Only stored and notified here; nothing in this class writes it to the model.
        /// </summary>
        private PeakingQType m_peakingQType;


        public DoubleComponentViewModel AttackTime => ViewModelManager.GetViewModel<DoubleComponentViewModel>(Model.AttackTime);

        public string Description => Model.Description;

        public EnableViewModel Enable => ViewModelManager.GetViewModel<EnableViewModel>(Model.Enable);

        /// <summary>
        /// Read straight from the model, so this class raises no change notification for it.
        /// </summary>
        public ParametricFilterType FilterType => Model.Type.EditableState;

        public FrequencyViewModel Frequency => ViewModelManager.GetViewModel<FrequencyViewModel>(Model.Frequency);

        public double GainReductionPeakHold
        {
            get => m_gainReductionPeakHold;
            private set
            {
                // The equality guard avoids raising PropertyChanged when the value is unchanged;
                // the other setters follow the same pattern.
                if (m_gainReductionPeakHold == value)
                {
                    return;
                }

                m_gainReductionPeakHold = value;
                OnPropertyChanged(nameof(GainReductionPeakHold));
            }
        }

        public Rect GraphBounds
        {
            get => m_graphBounds;
            private set
            {
                if (m_graphBounds == value)
                {
                    return;
                }
                m_graphBounds = value;
                OnPropertyChanged(nameof(GraphBounds));
            }
        }

        public bool HasDynamicEqWarning
        {
            get => m_hasDynamicEqWarning;
            private set
            {
                if (m_hasDynamicEqWarning == value)
                {
                    return;
                }
                m_hasDynamicEqWarning = value;
                OnPropertyChanged(nameof(HasDynamicEqWarning));
            }
        }


        /// <summary>
        /// Wraps Model.Gain, exposed to the view under this name.
        /// </summary>
        public GainViewModel MaxAttenuation => ViewModelManager.GetViewModel<GainViewModel>(Model.Gain);

        public PeakingQType PeakingQType
        {
            get => m_peakingQType;
            set
            {
                if (m_peakingQType == value)
                {
                    return;
                }

                m_peakingQType = value;
                OnPropertyChanged(nameof(PeakingQType));
            }
        }

        public QViewModel QFactor => ViewModelManager.GetViewModel<QViewModel>(Model.Q);

        public DoubleComponentViewModel ReleaseTime => ViewModelManager.GetViewModel<DoubleComponentViewModel>(Model.ReleaseTime);

        public SlopeViewModel Slope => ViewModelManager.GetViewModel<SlopeViewModel>(Model.Slope);

        public string SubDescription => Model.SubDescription;

        public ThresholdViewModel Threshold => ViewModelManager.GetViewModel<ThresholdViewModel>(Model.Threshold);

        /// <summary>
        /// Found at model assignment; null when the filter has no Way ancestor, in which case the
        /// warning stays shown and cannot be hidden.
        /// </summary>
        public Way ParentWay { get; private set; }

        private void Frequency_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof here yields just "EditableState", so only changes to the edited frequency
            // move the graph window.
            if (e.PropertyName == nameof(Model.Frequency.EditableState))
            {
                calculateGraphBounds();
            }
        }
        private void GainReduction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only increases take effect. Each new peak restarts the 2-second countdown, so
            // readings 3, 5, 4 leave the hold at 5 until 2 s after the 5 arrived.
            if (e.PropertyName == nameof(Model.GainReduction.RemoteState) && (Model != null) && (Model.GainReduction.RemoteState > GainReductionPeakHold))
            {
                GainReductionPeakHold = Model.GainReduction.RemoteState;
                m_peakHoldResetTimer?.Change(TimeSpan.FromSeconds(2), System.Threading.Timeout.InfiniteTimeSpan);
            }
        }
        private void hideDynamicEqWarning_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DalroVio.Entities.Components.Base.EditableComponent<bool>.EditableState))
            {
                checkDynEqWarning();
            }
        }

        private void calculateGraphBounds()
        {
            if (Model is null)
            {
                return;
            }

            // Example: at 1000 Hz the log is 3, so the window runs from 10^1.8 ≈ 63.1 Hz to 10^4.2
            // ≈ 15849 Hz.
            var logFrequency = Math.Log10(Model.Frequency.EditableState);
            var freqMin = Math.Pow(10, logFrequency - GRAPH_FREQUENCY_RANGE_LINEAR);
            var freqMax = Math.Pow(10, logFrequency + GRAPH_FREQUENCY_RANGE_LINEAR);

            // Ensure that the min and max frequencies are within the audible range.
            if (freqMin < 10)
            {
                // Below a centre of about 158 Hz, the window keeps its full 2.4-decade width by
                // shifting up: 10 Hz to 10^3.4 ≈ 2512 Hz.
                freqMin = 10;
                freqMax = Math.Pow(10, Math.Log10(freqMin) + (2 * GRAPH_FREQUENCY_RANGE_LINEAR));
            }
            if (freqMax > 25000)
            {
                // Above a centre of about 1585 Hz, the window shifts down to about 99.5 Hz to
                // 25000 Hz. The low clamp's maximum of 2512 Hz never trips this branch.
                freqMax = 25000;
                freqMin = Math.Pow(10, Math.Log10(freqMax) - (2 * GRAPH_FREQUENCY_RANGE_LINEAR));
            }

            // x is the lower frequency and the width is a linear span in Hz, even though the
            // window was chosen on a log scale; y starts at -12 with a height of 12.
            GraphBounds = new Rect(freqMin, MIN_GRAPH_GAIN, freqMax - freqMin, MAX_GRAPH_GAIN - MIN_GRAPH_GAIN);
        }

        private void checkDynEqWarning()
        {
            // The warning shows unless a parent Way exists and its flag is exactly true.
            HasDynamicEqWarning = ParentWay?.HideDynamicEqWarning.EditableState != true;
        }
        private void PeakHoldResetTimer_Elapsed(object sender)
        {
            if (Model is null)
            {
                return;
            }

            // Syncs the hold to the live reading unless they already match within 0.0001, then
            // re-arms for another 2 s. This keeps the cycle running for as long as the timer
            // exists.
            var difference = Math.Abs(Model.GainReduction.RemoteState - GainReductionPeakHold);
            if(!(difference < 0.0001))
            {
                GainReductionPeakHold = Model.GainReduction.RemoteState;
            }
            m_peakHoldResetTimer?.Change(TimeSpan.FromSeconds(2), System.Threading.Timeout.InfiniteTimeSpan);
        }

        /// <inheritdoc/>
        protected override void DisposeComponents()
        {
            // Model must still be set here; these removals mirror the additions in
            // OnModelAssigned.
            Model.Frequency.PropertyChanged -= Frequency_PropertyChanged;
            Model.GainReduction.PropertyChanged -= GainReduction_PropertyChanged;
            if(ParentWay is not null)
            {
                ParentWay.HideDynamicEqWarning.PropertyChanged -= hideDynamicEqWarning_PropertyChanged;
                ParentWay = null;
            }

            // Nulling the field makes later ?.Change calls from the handlers do nothing.
            m_peakHoldResetTimer?.Dispose();
            m_peakHoldResetTimer = null;
            base.DisposeComponents();
        }

        /// <inheritdoc/>
        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();
            // Any timer from an earlier assignment is disposed before it is replaced.
            m_peakHoldResetTimer?.Dispose();
            // This constructor leaves the timer unarmed until Change is called.
            m_peakHoldResetTimer = new(PeakHoldResetTimer_Elapsed);
            Model.GainReduction.PropertyChanged += GainReduction_PropertyChanged;
            Model.Frequency.PropertyChanged += Frequency_PropertyChanged;
            ParentWay = Model?.FindParent<Way>();
            if(ParentWay is not null)
            {
                ParentWay.HideDynamicEqWarning.PropertyChanged += hideDynamicEqWarning_PropertyChanged;
            }
            // The initial values are computed here because the handlers only react to later
            // changes.
            calculateGraphBounds();
            checkDynEqWarning();
            // A due time of 0 fires the callback at once, with no periodic signalling. That first
            // callback syncs the hold and starts the 2-second cycle.
            m_peakHoldResetTimer.Change(0, 0);
        }

        public void Delete()
        {
            Model.Enable.EditableState = false;

            // When a filter is "deleted" on Flexa, it is actually turned off. To make its behavior more stable, more predictable,
            // we also make it invisible.
            Model.IsVisible.EditableState = false;
        }

        public void OpenDspWarning()
        {
            var vm = new DynamicEqWarningViewModel();
            // The close callback checks the dialog's HideWarning. Setting the Way's flag triggers
            // hideDynamicEqWarning_PropertyChanged, which clears HasDynamicEqWarning. Cancel
            // clears HideWarning before closing, so it never sets the flag.
            IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this, vm, _ =>
            {
                if (vm.HideWarning && ParentWay is not null)
                {
                    ParentWay.HideDynamicEqWarning.EditableState = true;
                }
            });
        }
        public void SetFilter(ParametricFilterType newFilterType)
        {
            // FilterType reads this same editable state back.
            Model.Type.EditableState = newFilterType;
        }
    }
}
