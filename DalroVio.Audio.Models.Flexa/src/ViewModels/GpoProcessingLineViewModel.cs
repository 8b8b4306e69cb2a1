/*
 * Gives a UI view of one signal processing line and keeps the low and high thresholds of three
 * output blocks consistent with each other. When the model is assigned, it looks up child view
 * models for the Way's tone generator, pilot tone, load monitor and load detect blocks. It then
 * subscribes to PropertyChanged on each block's high and low threshold. When one threshold's
 * EditableState changes, a handler rebuilds the other threshold's range: the low threshold's
 * maximum is capped at the high value, and the high threshold's minimum is raised to the low
 * value. DisposeComponents disposes the child view models and removes the same subscriptions.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using DalroVio.Audio;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Components.Details;
using DalroVio.Generic;
using DalroVio.MVVM;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    /// <summary>
    /// Exported through MEF, so a composition container can supply instances of this view model.
    /// </summary>
    [Export]
    public class GpoProcessingLineViewModel : SignalProcessingLineViewModel<Way>
    {
        #region Inner objects

        /// <summary>
        /// Assigned only in OnModelAssigned from the Way's PilotToneGenerator, so it is null before
        /// a model is assigned. DisposeComponents disposes it.
        /// </summary>
        public PilotToneGeneratorBlockViewModel InnerToneGenerator
        {
            get; private set;
        }

        // references to Model's components so we can easily access to with ViewModel
        public PilotToneBlockViewModel OutputPilotTone
        {
            get; private set;
        }

        /// <summary>
        /// Same view model type as OutputPilotTone, but its handlers use 500 and 1 where the
        /// pilot-tone handlers use 40 and 0.1.
        /// </summary>
        public PilotToneBlockViewModel OutputLoadMonitor
        {
            get; private set;
        }

        /// <summary>
        /// Its model block exposes HighThr and LowThr directly, so OnModelAssigned wires it without
        /// the cast used for the other two outputs.
        /// </summary>
        public SimplePilotToneBlockViewModel OutputLoadDetect
        {
            get; private set;
        }

        #endregion Inner objects

        #region NotifyPropertyChanged

        private bool m_isInAlarm;
        /// <summary>
        /// Raises the IsInAlarm notification only on a real change, so assigning the same value
        /// again notifies nothing.
        /// </summary>
        public bool IsInAlarm
        {
            get{
                return m_isInAlarm;
            }
            set{
                if(m_isInAlarm != value)
                {
                    m_isInAlarm = value;
                    OnPropertyChanged("IsInAlarm");
                }
            }
        }

        #endregion NotifyPropertyChanged

        #region Initialization

        /// <summary>
        /// Resolves the four child view models before wiring the six threshold handlers, because
        /// the handlers read those view models as soon as they fire. Every subscription made here
        /// has a matching removal in DisposeComponents.
        /// </summary>
        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            var way = Model;
            InnerToneGenerator = ViewModelManager.GetViewModel<PilotToneGeneratorBlockViewModel>(way.PilotToneGenerator);
            OutputPilotTone = ViewModelManager.GetViewModel<PilotToneBlockViewModel>(way.PilotTone);
            OutputLoadMonitor = ViewModelManager.GetViewModel<PilotToneBlockViewModel>(way.LoadMonitor);
            OutputLoadDetect = ViewModelManager.GetViewModel<SimplePilotToneBlockViewModel>(way.LoadDetect);

            ((SimplePilotToneBlock)way.PilotTone).HighThr.PropertyChanged += OnOutputPilotToneHighThresholdPropertyChanged;
            ((SimplePilotToneBlock)way.PilotTone).LowThr.PropertyChanged += OnOutputPilotToneLowThresholdPropertyChanged;
            ((SimplePilotToneBlock)way.LoadMonitor).HighThr.PropertyChanged += OnOutputLoadMonitorHighThresholdPropertyChanged;
            ((SimplePilotToneBlock)way.LoadMonitor).LowThr.PropertyChanged += OnOutputLoadMonitorLowThresholdPropertyChanged;
            way.LoadDetect.HighThr.PropertyChanged += OnOutputLoadDetectHighThresholdPropertyChanged;
            way.LoadDetect.LowThr.PropertyChanged += OnOutputLoadDetectLowThresholdPropertyChanged;
        }

        /// <summary>
        /// Disposes the child view models, then detaches exactly the six handlers attached in
        /// OnModelAssigned, so the model's threshold objects stop calling into this instance. Base
        /// cleanup runs last.
        /// </summary>
        protected override void DisposeComponents()
        {
            var way = Model;

            InnerToneGenerator.Dispose();
            OutputPilotTone.Dispose();
            OutputLoadMonitor.Dispose();
            OutputLoadDetect.Dispose();

            ((SimplePilotToneBlock)way.PilotTone).HighThr.PropertyChanged -= OnOutputPilotToneHighThresholdPropertyChanged;
            ((SimplePilotToneBlock)way.PilotTone).LowThr.PropertyChanged -= OnOutputPilotToneLowThresholdPropertyChanged;
            ((SimplePilotToneBlock)way.LoadMonitor).HighThr.PropertyChanged -= OnOutputLoadMonitorHighThresholdPropertyChanged;
            ((SimplePilotToneBlock)way.LoadMonitor).LowThr.PropertyChanged -= OnOutputLoadMonitorLowThresholdPropertyChanged;
            way.LoadDetect.HighThr.PropertyChanged -= OnOutputLoadDetectHighThresholdPropertyChanged;
            way.LoadDetect.LowThr.PropertyChanged -= OnOutputLoadDetectLowThresholdPropertyChanged;

            base.DisposeComponents();
        }

        #endregion Initialization

        //when high thr change indirectly low thr too, following code update low thr capabilities
        private void OnOutputPilotToneHighThresholdPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only EditableState changes affect the other threshold's range; any other property
            // notification is ignored.
            if (e.PropertyName != "EditableState")
                return;

            // Reads the low threshold's current range, whose ceiling the high threshold's new
            // value will set.
            var highThrStateDetails = OutputPilotTone.LowThreshold.Model.StateDetails as NumericalChangeableStateDetails;

            // If the low threshold's details are not numeric, its range is left unchanged.
            if (highThrStateDetails == null)
                return;

            // The ceiling is the high value, but never above the larger of the current maximum and
            // 40. Example: current maximum 30 and high value 25 give min(max(30,40),25) = 25,
            // while high value 60 gives 40.
            double newMaximum = Math.Min(Math.Max(highThrStateDetails.Maximum, 40d), OutputPilotTone.HighThreshold.Model.EditableState);
            // Pulls the default down to the new ceiling, e.g. default 35 with ceiling 25 becomes
            // 25. The minimum, both step sizes and the unit carry over unchanged.
            double highValue = Math.Min(highThrStateDetails.Default, newMaximum);
            DoubleChangeableValueCoercer coercer = new DoubleChangeableValueCoercer(highThrStateDetails.Minimum, newMaximum, highThrStateDetails.SmallChange, highThrStateDetails.LargeChange);
            NumericalChangeableStateDetails newStateDetails = new NumericalChangeableStateDetails(highValue, coercer, highThrStateDetails.UnitMeasure);
            OutputPilotTone.LowThreshold.Model.UpdateStateDetails(newStateDetails);
        }

        /// <summary>
        /// Mirror of the handler above: the low threshold's new value becomes the floor of the high
        /// threshold's range.
        /// </summary>
        private void OnOutputPilotToneLowThresholdPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "EditableState")
                return;

            var highThrStateDetails = OutputPilotTone.HighThreshold.Model.StateDetails as NumericalChangeableStateDetails;

            if (highThrStateDetails == null)
                return;

            // The floor is the low value, or the smaller of the current minimum and 0.1 if that is
            // higher. Example: minimum 5 and low value 12 give max(min(5,0.1),12) = 12, while low
            // value 0 gives 0.1.
            double newMinimum = Math.Max(Math.Min(highThrStateDetails.Minimum, 0.1), OutputPilotTone.LowThreshold.Model.EditableState);
            // Raises the default to the floor, e.g. default 10 with floor 12 becomes 12. The
            // maximum is kept.
            double highValue = Math.Max(highThrStateDetails.Default, newMinimum);
            DoubleChangeableValueCoercer coercer = new DoubleChangeableValueCoercer(newMinimum, highThrStateDetails.Maximum, highThrStateDetails.SmallChange, highThrStateDetails.LargeChange);
            NumericalChangeableStateDetails newStateDetails = new NumericalChangeableStateDetails(highValue, coercer, highThrStateDetails.UnitMeasure);
            OutputPilotTone.HighThreshold.Model.UpdateStateDetails(newStateDetails);
        }

        /// <summary>
        /// Keeps the load monitor's low-threshold range at or below its high threshold.
        /// </summary>
        private void OnOutputLoadMonitorHighThresholdPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "EditableState")
                return;

            var lowThrStateDetails = OutputLoadMonitor.LowThreshold.Model.StateDetails as NumericalChangeableStateDetails;

            if (lowThrStateDetails == null)
                return;

            // Same scheme as the pilot tone with 500 in place of 40: maximum 300 and high value
            // 700 give min(max(300,500),700) = 500, while high value 200 gives 200.
            double newMaximum = Math.Min(Math.Max(lowThrStateDetails.Maximum, 500d), OutputLoadMonitor.HighThreshold.Model.EditableState);
            double lowValue = Math.Min(lowThrStateDetails.Default, newMaximum);
            DoubleChangeableValueCoercer coercer = new DoubleChangeableValueCoercer(lowThrStateDetails.Minimum, newMaximum, lowThrStateDetails.SmallChange, lowThrStateDetails.LargeChange);
            NumericalChangeableStateDetails newStateDetails = new NumericalChangeableStateDetails(lowValue, coercer, lowThrStateDetails.UnitMeasure);
            OutputLoadMonitor.LowThreshold.Model.UpdateStateDetails(newStateDetails);
        }

        /// <summary>
        /// Keeps the load monitor's high-threshold range at or above its low threshold.
        /// </summary>
        private void OnOutputLoadMonitorLowThresholdPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "EditableState")
                return;

            var lowThrStateDetails = OutputLoadMonitor.HighThreshold.Model.StateDetails as NumericalChangeableStateDetails;

            if (lowThrStateDetails == null)
                return;

            // Uses 1 in place of 0.1: minimum 2 and low value 0.5 give max(min(2,1),0.5) = 1,
            // while low value 8 gives 8.
            double newMinimum = Math.Max(Math.Min(lowThrStateDetails.Minimum, 1d), OutputLoadMonitor.LowThreshold.Model.EditableState);
            double lowValue = Math.Max(lowThrStateDetails.Default, newMinimum);
            DoubleChangeableValueCoercer coercer = new DoubleChangeableValueCoercer(newMinimum, lowThrStateDetails.Maximum, lowThrStateDetails.SmallChange, lowThrStateDetails.LargeChange);
            NumericalChangeableStateDetails newStateDetails = new NumericalChangeableStateDetails(lowValue, coercer, lowThrStateDetails.UnitMeasure);
            OutputLoadMonitor.HighThreshold.Model.UpdateStateDetails(newStateDetails);
        }

        /// <summary>
        /// Same calculation as the load monitor high handler, applied to the load detect block.
        /// </summary>
        private void OnOutputLoadDetectHighThresholdPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "EditableState")
                return;

            var lowThrStateDetails = OutputLoadDetect.LowThreshold.Model.StateDetails as NumericalChangeableStateDetails;

            if (lowThrStateDetails == null)
                return;

            // Example: maximum 600 and high value 450 give min(max(600,500),450) = 450.
            double newMaximum = Math.Min(Math.Max(lowThrStateDetails.Maximum, 500d), OutputLoadDetect.HighThreshold.Model.EditableState);
            double lowValue = Math.Min(lowThrStateDetails.Default, newMaximum);
            DoubleChangeableValueCoercer coercer = new DoubleChangeableValueCoercer(lowThrStateDetails.Minimum, newMaximum, lowThrStateDetails.SmallChange, lowThrStateDetails.LargeChange);
            NumericalChangeableStateDetails newStateDetails = new NumericalChangeableStateDetails(lowValue, coercer, lowThrStateDetails.UnitMeasure);
            OutputLoadDetect.LowThreshold.Model.UpdateStateDetails(newStateDetails);
        }

        /// <summary>
        /// Same calculation as the load monitor low handler, applied to the load detect block.
        /// </summary>
        private void OnOutputLoadDetectLowThresholdPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "EditableState")
                return;

            var lowThrStateDetails = OutputLoadDetect.HighThreshold.Model.StateDetails as NumericalChangeableStateDetails;

            if (lowThrStateDetails == null)
                return;

            // Example: minimum 3 and low value 0.2 give max(min(3,1),0.2) = 1.
            double newMinimum = Math.Max(Math.Min(lowThrStateDetails.Minimum, 1d), OutputLoadDetect.LowThreshold.Model.EditableState);
            double highValue = Math.Max(lowThrStateDetails.Default, newMinimum);
            DoubleChangeableValueCoercer coercer = new DoubleChangeableValueCoercer(newMinimum, lowThrStateDetails.Maximum, lowThrStateDetails.SmallChange, lowThrStateDetails.LargeChange);
            NumericalChangeableStateDetails newStateDetails = new NumericalChangeableStateDetails(highValue, coercer, lowThrStateDetails.UnitMeasure);
            OutputLoadDetect.HighThreshold.Model.UpdateStateDetails(newStateDetails);
        }
        /// <summary>
        /// Looked up from ViewModelManager on every read, keyed by the same Way model, instead of
        /// being stored. DisposeComponents does not dispose it.
        /// </summary>
        public AlarmOverviewViewModel AlarmOverview
        {
            get
            {
                return ViewModelManager.GetViewModel<AlarmOverviewViewModel>(Model);
            }
        }
    }
}
