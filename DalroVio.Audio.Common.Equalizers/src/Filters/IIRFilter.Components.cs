using DalroVio.Audio.Common.Equalizers.Filters.Components;
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Common.Equalizers.Filters;

public abstract partial class IIRFilter
{
    // Each component takes its state details from the filter or its parents (StateDetailsEnum),
    // sends edits through its invoke command, and sends nothing while the filter initializes.

    protected virtual ParametricType GetTypeComponent()
    {
        return new ParametricType(this, GetStateDetails<ParametricFilterType>(StateDetailsEnum.Type), TypeInvokeCommand, IsNotInitializing, nameof(Type));
    }

    protected virtual Frequency GetFrequencyComponent()
    {
        return new Frequency(this, GetStateDetails<double>(StateDetailsEnum.Frequency), FrequencyInvokeCommand, IsNotInitializing, nameof(Frequency));
    }

    protected virtual Common.Components.Gain GetGainComponent()
    {
        return new Common.Components.Gain(this, GetStateDetails<double>(StateDetailsEnum.Gain), GainInvokeCommand, IsNotInitializing, nameof(Gain));
    }

    protected virtual Q GetQComponent()
    {
        return new Q(this, GetStateDetails<double>(StateDetailsEnum.Q), QInvokeCommand, IsNotInitializing, nameof(Q));
    }

    protected virtual Slope GetSlopeComponent()
    {
        return new Slope(this, GetStateDetails<double>(StateDetailsEnum.Slope), SlopeInvokeCommand, IsNotInitializing, nameof(Slope));
    }
}
