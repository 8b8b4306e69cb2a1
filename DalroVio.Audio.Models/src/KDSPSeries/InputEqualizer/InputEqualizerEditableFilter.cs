/*
 * Abstract editable input-equalizer filter that keeps the numeric Id fixed at construction and
 * uses it in its container name, so Id 33 yields "Input equalizer filter 33".
 */
namespace DalroVio.Audio.Models.KDSPSeries.InputEqualizer
{
    public abstract class InputEqualizerEditableFilter : KDSPSeries.Equalizers.EditableFilter
    {
        public uint Id { get; private set; }

        protected InputEqualizerEditableFilter( uint id )
        {
            Id = id;
        }

        protected override string GetContainerName()
        {
            return "Input equalizer filter " +  Id;
        }

        protected override string GetContainerDescription()
        {
            return "The input equalizer editable filter";
        }
    }
}
