using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Wrappers;

namespace DalroVio.Audio.Entities.Wrappers;

/// <summary>
/// One channel-strip row that shows a way's delay and its polarity together: the delay sets the
/// row's place, visibility and size, and the polarity of the same way rides along (null when the
/// entity has fewer polarities than delays).
/// </summary>
public class DelayPolarityComponentWrapper : BaseSelectableComponentWrapper
{
    public DelayComponentWrapper Delay { get; private set; }

    public PolarityComponentWrapper Polarity { get; private set; }

    public DelayPolarityComponentWrapper(DelayComponentWrapper delay, PolarityComponentWrapper polarity, int globalIndex, bool isVisible, int size)
        : base(globalIndex, isVisible, size)
    {
        Delay = delay;
        Polarity = polarity;
    }

    protected override void DisposeManagedResources()
    {
        Delay = null;
        Polarity = null;
        base.DisposeManagedResources();
    }
}
