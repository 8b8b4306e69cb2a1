using DalroVio.Audio.Models.Equalizers;

namespace DalroVio.Audio.Models.Adau.Base.FreqShapeEqualizer
{
    /// <summary>
    /// Base for the frequency shaping filters of the RMS limiter; the link-down and realign hooks do
    /// nothing unless a subclass overrides them.
    /// </summary>
    public abstract class AdauBasedFreqShapeEqualizerFilter : EditableFilter
    {
        internal void _RealignRemoteStateFromEditableState() => OnRealignRemoteStateFromEditableState();

        protected virtual void OnRealignRemoteStateFromEditableState() { }

        internal void _OnLinkDown() => OnLinkDown();

        protected virtual void OnLinkDown() { }
    }
}
