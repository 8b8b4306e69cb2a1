/*
 * Abstract read-only input-equalizer filter that wraps the reference editable filter passed to its
 * base. It keeps its own numeric Id for its container name and returns its layer cast to
 * InputEqualizerReadOnlyLayer, so the cast throws when it sits on another layer type.
 */
namespace DalroVio.Audio.Models.KDSPSeries.InputEqualizer
{
    public abstract class InputEqualizerReadOnlyFilter : KDSPSeries.Equalizers.ReadOnlyFilter
    {
        public uint Id { get; private set; }

        public new InputEqualizerReadOnlyLayer Layer => ( InputEqualizerReadOnlyLayer )base.Layer;

        protected InputEqualizerReadOnlyFilter( uint id, Common.Equalizers.Interfaces.IEditableFilter referenceFilter ) : base( referenceFilter )
        {
            Id = id;
        }

        protected override string GetContainerName()
        {
            return "Input equalizer filter " + Id;
        }

        protected override string GetContainerDescription()
        {
            return "The input equalizer read-only filter";
        }
    }
}
