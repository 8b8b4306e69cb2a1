using DalroVio.Audio.Common.Wrappers;

namespace DalroVio.Audio.Entities.Wrappers;

/// <summary>
/// One channel-strip row that shows a way's gain and its line mutes together: the gain sets the
/// row's place, visibility and size, and the mutes of the same way ride along (null when the
/// entity has fewer mutes than gains).
/// </summary>
public class GainMuteComponentWrapper : BaseSelectableComponentWrapper
{
    public GainComponentWrapper Gain { get; private set; }

    public LineMutesComponentsWrapper Mute { get; private set; }

    public GainMuteComponentWrapper(GainComponentWrapper gain, LineMutesComponentsWrapper mute, int globalIndex, bool isVisible, int size)
        : base(globalIndex, isVisible, size)
    {
        Gain = gain;
        Mute = mute;
    }

    protected override void DisposeManagedResources()
    {
        Gain = null;
        Mute = null;
        base.DisposeManagedResources();
    }
}
