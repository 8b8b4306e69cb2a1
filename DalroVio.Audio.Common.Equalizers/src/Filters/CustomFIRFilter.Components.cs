using System.Collections.Generic;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
    public partial class CustomFIRFilter
    {
        /// <summary>
        /// The custom FIR's components: each takes its state details from the filter or its parents
        /// (StateDetailsEnum), sends edits through its invoke command, and sends nothing while the
        /// filter initializes. A new sample rate or new taps discard the cached coefficients.
        /// </summary>
        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            SampleRate = new RemoteableComponent.WithCommand<SamplingRate>(this, GetStateDetails<SamplingRate>(StateDetailsEnum.SampleRate), SampleRateInvokeCommand, IsNotInitializing, "SamplingRate");
            AddComponent(SampleRate);
            Taps = new DoubleArrayWithPrecisionCompare(this, GetStateDetails<IEnumerable<double>>(StateDetailsEnum.Taps), TapsInvokeCommand, IsNotInitializing, nameof(Taps));
            AddComponent(Taps);
            TapsNumber = new IntComponent(this, GetStateDetails<int>(StateDetailsEnum.TapsNumber), TapsNumberInvokeCommand, IsNotInitializing, nameof(TapsNumber));
            AddComponent(TapsNumber);

            SampleRate.PropertyChanged += InvalidateOnParameterChanged;
            Taps.PropertyChanged += InvalidateOnParameterChanged;
        }
    }
}
