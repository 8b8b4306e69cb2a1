using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Text;
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Extensions.GreyBoxes;
using DalroVio.Audio.Models.KDSPSeries;
using DalroVio.Collections.Threading;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.GreyBoxes
{
    // The helper writes each used leg into the K-DSP channel of the same position.
    [Collection("Caliburn IoC")]
    public class GreyBoxApplyTests
    {
        // The host's custom-curve library, which every equalizer's response generator asks for.
        [Export(typeof(IProvideCustomCurves))]
        public class Curves : IProvideCustomCurves
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public ReadOnlyCaliburnBindableCollection<ICustomCurve> CustomCurves { get; } = new(new BindableCollection<ICustomCurve>());
            public ReadOnlyCaliburnBindableCollection<ICustomCurve> SelectedCustomCurves => CustomCurves;
            public ICustomCurve SelectedCustomCurve => null;
            public ThreadSafeObservableDictionary<string, IBaseCurve> LastEqCurves { get; } = new();
            public string LastSelectedEqId { get; set; }
            public bool IsEqInteractionEnabled { get; set; }
            public string EqInteractionDisabledReason { get; set; }
            public void AddCustomCurve(ICustomCurve curve) { }
            public void RemoveCustomCurve(ICustomCurve curve) { }
            public void RemoveCustomCurve(IEnumerable<ICustomCurve> curves) { }
            public void SelectCustomCurve(ICustomCurve curve) { }
            public void SelectCustomCurveRange(IEnumerable<ICustomCurve> curves) { }
            public void DeselectCustomCurve(ICustomCurve curve) { }
            public void DeselectCustomCurveRange(IEnumerable<ICustomCurve> curves) { }
            public void DeselectAllCustomCurves() { }
        }

        public GreyBoxApplyTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(Curves)) });

        private static GreyBox LoadBox()
        {
            var raw = new byte[8192];
            int used = new GreyBox().Parse(raw);
            var image = new MemoryStream();
            image.Write(raw, 0, used);
            for (int i = 0; i < 8; i++)
            {
                var slot = new byte[3152];
                System.BitConverter.GetBytes(i == 0 ? 7 : -1).CopyTo(slot, 0);
                image.Write(slot);
            }
            image.Position = 0;
            var box = new GreyBox();
            box.Parse(new BinaryReader(image));
            return box;
        }

        [Fact]
        public void Fill_WritesEachUsedLegIntoItsChannel_AndNothingWhenTheLegCountDiffers()
        {
            var amplifier = (KDSPAmplifier)new K2DSPModel().CreateEntity();
            var box = LoadBox();
            var leg = box.Legs.Single(l => l.Id == 7);
            leg.Fader = -3f;
            leg.Polarity = true;
            var unused = box.Legs.First(l => l.Id == -1);
            var first = (KDSPChannel)amplifier.Modules[0].Channels[0];
            var second = (KDSPChannel)amplifier.Modules[0].Channels[1];
            var secondGain = second.OutputEqualizer.Gain.EditableState;

            PELLARAHelper.FillAmplifierWithGreyBox(box, new[] { leg }, amplifier);
            Assert.NotEqual(-3.0, first.OutputEqualizer.Gain.EditableState);

            PELLARAHelper.FillAmplifierWithGreyBox(box, new[] { leg, unused }, amplifier);
            Assert.Equal(-3.0, first.OutputEqualizer.Gain.EditableState);
            Assert.True(first.OutputEqualizer.PhaseReverse.EditableState);
            Assert.True(first.ChannelLockCode.IsLocked);
            Assert.Equal(secondGain, second.OutputEqualizer.Gain.EditableState);
            Assert.False(second.ChannelLockCode.IsLocked);
        }
    }
}
