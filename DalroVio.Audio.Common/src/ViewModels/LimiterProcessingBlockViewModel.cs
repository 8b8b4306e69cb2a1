using System;
using System.ComponentModel.Composition;
using DalroVio.Audio.Common.Components.ViewModels;
using DalroVio.Audio.Common.Equalizers.ViewModels;
using DalroVio.Audio.Common._Amplifier.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.MVVM;

namespace DalroVio.Audio.Common.ViewModels
{
	/// <summary>
	/// Concrete view model used to represent and control the limiter audio processing entity
	/// </summary>
	[Export]
	public class LimiterProcessingBlockViewModel : GenericProcessingBlockViewModel<LimiterProcessingBlock>
	{
        /// <summary>
        /// ViewModel associated to property Model.Gain
        /// </summary>
        public GainViewModel Gain {
            // All child view models here are fetched from ViewModelManager on every read. None are
            // held or disposed by this class.
            get { return ViewModelManager.GetViewModel<GainViewModel>(Model.Gain); }
        }

        /// <summary>
        /// ViewModel associated to property Model.Enable
        /// </summary>
        public EnableViewModel Enable {
            get { return ViewModelManager.GetViewModel<EnableViewModel>(Model.Enable); }
        }

        /// <summary>
        /// ViewModel associated to property Model.Threshold
        /// </summary>
        public ThresholdViewModel Threshold {
            get { return ViewModelManager.GetViewModel<ThresholdViewModel>(Model.Threshold); }
        }

        /// <summary>
        /// ViewModel associated to property Model.AttackTime
        /// </summary>
        public NumericComponentDoubleViewModel AttackTime {
            get { return ViewModelManager.GetViewModel<NumericComponentDoubleViewModel>(Model.AttackTime); }
        }

        /// <summary>
        /// ViewModel associated to property Model.ReleaseTime
        /// </summary>
        public NumericComponentDoubleViewModel ReleaseTime {
            get { return ViewModelManager.GetViewModel<NumericComponentDoubleViewModel>(Model.ReleaseTime); }
        }

        /// <summary>
        /// ViewModel associated to property Model.LinkedMeter
        /// </summary>
        public MeterViewModel LinkedMeter {
            get { return ViewModelManager.GetViewModel<MeterViewModel>(Model.LinkedMeter); }
        }

        /// <summary>
        /// ViewModel associated to property Model.LinkedGainReduction
        /// </summary>
        public GainReductionMeterViewModel LinkedGainReduction {
            get { return ViewModelManager.GetViewModel<GainReductionMeterViewModel>(Model.LinkedGainReduction); }
        }

        /// <summary>
        /// ViewModel associated to property Model.FreqShapingEq
        /// </summary>
        public EqualizerViewModel FreqShapingEq {
            get { 
                // Null when frequency shaping is unused, so a binding on it must tolerate null.
                return this.UseFreqShaping ? ViewModelManager.GetViewModel<EqualizerViewModel>(Model.FreqShapingEq) : null; 
            }
        }

        /// <summary>
        /// Indicates whether gain control is used
        /// </summary>
        public Boolean UseGain {
            // These flags are read from the model on each get. Bindings update only when the model
            // raises a notice with the same property name, which the base forwards.
            get { return Model.UseGain; }
        }

        public double MaxSupportedThreshold {
            get { return Model.MaxSupportedThreshold; }
        }

        /// <summary>
        /// Gets Description
        /// </summary>
        public String Description {
            get {
                return Model.Description;
            }
        }

        /// <summary>
        /// Indicates whether attack time property is used
        /// </summary>
        public Boolean UseAttack {
            get { return Model.UseAttack; }
        }

        /// <summary>
        /// Indicates whether release time property is used
        /// </summary>
        public Boolean UseRelease {
            get { return Model.UseRelease; }
        }

        /// <summary>
        /// Indicates whether frequency shaping is used
        /// </summary>
        public Boolean UseFreqShaping {
            get { return Model.UseFreqShaping; }
        }

        /// <summary>
        /// ViewModel associated to the property Model property, which implements ISupportSoftKnee
        /// </summary>
        public SoftKneeViewModel SoftKnee {
            get {
                ISupportSoftKnee sk = Model as ISupportSoftKnee;
                if (sk == null) {
                    // A model without soft knee support gets one model-less SoftKneeViewModel. It
                    // is created on first read and reused, and it is the only child this class
                    // disposes.
                    return m_softKneeViewModel ?? (m_softKneeViewModel = new SoftKneeViewModel());
                }

                // The managed soft knee view model comes from ViewModelManager and is not disposed
                // here.
                return ViewModelManager.GetViewModel<SoftKneeViewModel>(sk.SoftKnee);
            }
        }

        /// <inheritdoc />
        protected override void DisposeComponents() {
            if (m_softKneeViewModel != null) {
                m_softKneeViewModel.Dispose();
            }
            base.DisposeComponents();
        }

        private SoftKneeViewModel m_softKneeViewModel;
	}
}
