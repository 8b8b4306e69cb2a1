using Armonia.UI.ViewModels.Options;
using DalroVio.Audio.Entities.Interfaces;
using Xunit;

namespace Armonia.Tests.UIViewModels
{
    [Collection("Caliburn IoC")]
    public class SpeakerMateOptionTests
    {
        sealed class Settings : IProvideSpeakerMateSettings
        {
            public event EventHandler SpeakerMateSettingsChanged { add { } remove { } }
            public double SpeakerMateCarrierVoltage { get; set; } = 20;
            public double SpeakerMateMinMeasuredVoltage { get; set; } = 4;
        }

        // SpeakerMate voltages: shown in RMS, stored as peak values.
        [Fact]
        public void SpeakerMateVoltages_ReadAsRmsApplyAsPeak()
        {
            var settings = new Settings();
            var old = Caliburn.Micro.IoC.GetInstance;
            Caliburn.Micro.IoC.GetInstance = (t, k) => settings;
            try
            {
                var item = new SpeakerMateOptionItem();
                item.ReadOption();
                Assert.Equal(20 / Math.Sqrt(2), item.CarrierVoltage, 9);
                Assert.Equal(4 / Math.Sqrt(2), item.MinMeasuredVoltage, 9);
                item.CarrierVoltage = 10;
                item.ApplyOption();
                Assert.Equal(10 * Math.Sqrt(2), settings.SpeakerMateCarrierVoltage, 9);
                Assert.Equal(4, settings.SpeakerMateMinMeasuredVoltage, 9);
            }
            finally { Caliburn.Micro.IoC.GetInstance = old; }
        }
    }
}
