/*
 * Provides the options-page view model for the diagnosis configuration. ReadOption copies the
 * current Diagnostics.Configuration into editable nested option objects. ApplyOption builds new
 * config objects from them and replaces Diagnostics.Configuration in a single assignment. SPL tone
 * gain is edited in one unit and stored in another, converted through ConversionHelper in both
 * directions.
 */
using DalroVio.Audio.Entities.SpeakerMates;
using Armonia.UI.ViewModels.Options;
using DalroVio.BaseImplementations;
using DalroVio.Audio.Extensions.HealthPlus.Models.Config;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.Mathematics;

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels.Options
{
    public class DiagnosisOptionItem : OptionItem
    {
        // Fields
        private readonly Diagnostics m_diagnostics;
        private bool m_splCheckMicOverVoltage;

        // Properties
        public RangedFactorOptions ImpedanceArea { get; }

        public RangedFactorOptions ImpedanceTube { get; }

        public MeasureWithDeltaOptions Orientation { get; }

        public bool SPLCheckMicOverVoltage
        {
            get => m_splCheckMicOverVoltage;
            set => this.SetPropertyValueWithPropertyEvents(value, ref m_splCheckMicOverVoltage);
        }

        /// <summary>
        /// SPL Tone 1
        /// </summary>
        public SplToneOptions SPLTone1 { get; }

        /// <summary>
        /// SPL Tone 2
        /// </summary>
        public SplToneOptions SPLTone2 { get; }

        public MeasureWithDeltaOptions Temperature { get; }

        // Methods
        public DiagnosisOptionItem(Diagnostics diagnostics) : base(null)
        {
            SPLTone1 = new SplToneOptions();
            SPLTone2 = new SplToneOptions();
            Orientation = new MeasureWithDeltaOptions();
            Temperature = new MeasureWithDeltaOptions();
            ImpedanceTube = new RangedFactorOptions();
            ImpedanceArea = new RangedFactorOptions();
            m_diagnostics = diagnostics;
        }

        public override void ApplyOption()
        {
            // A fresh configuration is built from every option each time, instead of editing the
            // existing object.
            base.ApplyOption();

            var spkMateSpLtone1 = SPLTone1.ToConfig();
            var spkMateSplTone2 = SPLTone2.ToConfig();
            var spkMateOrientation = Orientation.ToConfig();
            var spkMateTemperature = Temperature.ToConfig();

            // The constructor takes its arguments in this order: orientation, mic over-voltage
            // flag, tone 1, tone 2, temperature.
            var spkMate = new SpeakerMateMeasureConfig(spkMateOrientation, SPLCheckMicOverVoltage, spkMateSpLtone1, spkMateSplTone2, spkMateTemperature);

            var impedanceArea = ImpedanceArea.ToConfig();
            var impedanceTube = ImpedanceTube.ToConfig();

            var impedanceMeasureConfig = new ImpedanceMeasureConfig(impedanceArea, impedanceTube);

            m_diagnostics.Configuration = new DiagnosisConfiguration(impedanceMeasureConfig, spkMate);
        }

        /// <summary>
        /// ReadOption reads Configuration, SpeakerMate and Impedance without null checks, so all of
        /// them must already be set.
        /// </summary>
        public override void ReadOption()
        {
            SPLTone1.Read(m_diagnostics.Configuration.SpeakerMate.SPLTone1);
            SPLTone2.Read(m_diagnostics.Configuration.SpeakerMate.SPLTone2);
            Orientation.Read(m_diagnostics.Configuration.SpeakerMate.Orientation);
            Temperature.Read(m_diagnostics.Configuration.SpeakerMate.Temperature);
            SPLCheckMicOverVoltage = m_diagnostics.Configuration.SpeakerMate.SPLCheckMicOverVoltage;
            ImpedanceArea.Read(m_diagnostics.Configuration.Impedance.Area);
            ImpedanceTube.Read(m_diagnostics.Configuration.Impedance.Tube);
        }

        public class MeasureWithDeltaOptions : PropertyChangedBase
        {
            // Fields
            private double m_deltaError;
            private double m_deltaWarning;

            // Properties
            public double DeltaError
            {
                get => m_deltaError;
                set => this.SetPropertyValueWithPropertyEvents(value, ref m_deltaError);
            }


            public double DeltaWarning
            {
                get => m_deltaWarning;
                set => this.SetPropertyValueWithPropertyEvents(value, ref m_deltaWarning);
            }

            // Methods
            public void Read(MeasureWithDelta config)
            {
                DeltaError = config.DeltaError;
                DeltaWarning = config.DeltaWarning;
            }

            /// <summary>
            /// MeasureWithDelta takes warning before error, the reverse of the order Read assigns
            /// them.
            /// </summary>
            public MeasureWithDelta ToConfig() => new MeasureWithDelta(DeltaWarning, DeltaError);
        }

        public class RangedFactorOptions : PropertyChangedBase
        {
            // Fields
            private double m_lowerFactor;
            private double m_upperFactor;

            // Properties
            public double LowerFactor
            {
                get => m_lowerFactor;
                set => this.SetPropertyValueWithPropertyEvents(value, ref m_lowerFactor);
            }

            public double UpperFactor
            {
                get => m_upperFactor;
                set => this.SetPropertyValueWithPropertyEvents(value, ref m_upperFactor);
            }

            // Methods
            public void Read(RangedFactor config)
            {
                // Neither Read nor ToConfig checks that LowerFactor stays at or below UpperFactor.
                UpperFactor = config.UpperFactor;
                LowerFactor = config.LowerFactor;
            }

            public RangedFactor ToConfig() => new RangedFactor(LowerFactor, UpperFactor);
        }

        /// <summary>
        /// Read and ToConfig are hidden with `new`, not overridden. A call through a
        /// MeasureWithDeltaOptions reference uses the base versions, which skip frequency and gain.
        /// The properties here are typed as SplToneOptions, so the tone versions are used.
        /// </summary>
        public class SplToneOptions : MeasureWithDeltaOptions
        {
            // Fields
            private int m_frequency;
            private double m_gain;

            // Properties
            public int Frequency
            {
                get => m_frequency;
                set => this.SetPropertyValueWithPropertyEvents(value, ref m_frequency);
            }

            public double Gain
            {
                get => m_gain;
                set => this.SetPropertyValueWithPropertyEvents(value, ref m_gain);
            }

            // Methods
            public new void Read(SPLToneConfig config)
            {
                // The tone config is passed to the base Read as well, so the warning and error
                // deltas are read there.
                base.Read(config);
                Frequency = config.Frequency;
                // Gain holds the VPeakToVRms result for editing, and ToConfig applies VRmsToVPeak
                // when storing, so the config and the edited property hold different forms of the
                // same value.
                Gain = ConversionHelper.VPeakToVRms(config.Gain);
            }

            public new SPLToneConfig ToConfig()
            {
                // SPLToneConfig takes frequency, converted gain, warning delta and error delta, in
                // that order.
                return new SPLToneConfig(Frequency, ConversionHelper.VRmsToVPeak(Gain), DeltaWarning, DeltaError);
            }
        }
    }
}
