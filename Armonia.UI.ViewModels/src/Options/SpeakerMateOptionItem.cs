/*
 * Edits SpeakerMate voltage settings in RMS terms, while the settings service stores peak values.
 * ReadOption loads the stored peak values and converts them to RMS for the view. ApplyOption
 * converts the edited RMS values back to peak, writes them, and then runs the base apply. The
 * settings service is resolved from the IoC container on construction, so it must be registered
 * before this item is created.
 */
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.Mathematics;
using Caliburn.Micro;

namespace Armonia.UI.ViewModels.Options
{
    public class SpeakerMateOptionItem : OptionItem
    {
        
        private readonly IProvideSpeakerMateSettings m_mateSettings;

        private double m_carrierVoltage;
        public double CarrierVoltage
        {
            get => m_carrierVoltage;
            set => this.SetPropertyValueWithPropertyEvents(value, ref m_carrierVoltage);
        }

        public double MaxVoltage { get; }

        private double m_minMeasuredVoltage;
        public double MinMeasuredVoltage
        {
            get => m_minMeasuredVoltage;
            set => this.SetPropertyValueWithPropertyEvents(value, ref m_minMeasuredVoltage);
        }

        public double MinVoltage { get; }

        public SpeakerMateOptionItem() : base(null)
        {
            MinVoltage = 0;
            // The upper bound is a peak value of 40 converted to RMS, so it uses the same units as
            // the edited properties.
            MaxVoltage = ConversionHelper.VPeakToVRms(40);

            m_mateSettings = IoC.Get<IProvideSpeakerMateSettings>();
        }

        public override void ApplyOption()
        {
            m_mateSettings.SpeakerMateCarrierVoltage = ConversionHelper.VRmsToVPeak(CarrierVoltage);
            m_mateSettings.SpeakerMateMinMeasuredVoltage = ConversionHelper.VRmsToVPeak(MinMeasuredVoltage);

            base.ApplyOption();
        }

        public override void ReadOption()
        {
            MinMeasuredVoltage = ConversionHelper.VPeakToVRms(m_mateSettings.SpeakerMateMinMeasuredVoltage);
            CarrierVoltage= ConversionHelper.VPeakToVRms(m_mateSettings.SpeakerMateCarrierVoltage);
        }
    }
}
