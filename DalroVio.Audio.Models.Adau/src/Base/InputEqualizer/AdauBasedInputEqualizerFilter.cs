using DalroVio.Audio.Models.Equalizers;

namespace DalroVio.Audio.Models.Adau.Base.InputEqualizer
{
    /// <summary>
    /// Base for input equalizer filters; the link-down and realign hooks do nothing unless a
    /// subclass overrides them.
    /// </summary>
    public abstract class AdauBasedInputEqualizerFilter : EditableFilter
    {
        internal void _RealignRemoteStateFromEditableState() => OnRealignRemoteStateFromEditableState();

        protected virtual void OnRealignRemoteStateFromEditableState() { }

        internal void _OnLinkDown() => OnLinkDown();

        protected virtual void OnLinkDown() { }
    }
}
