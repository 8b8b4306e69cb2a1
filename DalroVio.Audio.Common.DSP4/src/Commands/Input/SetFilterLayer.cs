namespace DalroVio.Audio.Common.DSP4.Commands.Input
{
    /// <summary>
    /// Moves one input equalizer filter to a layer.
    /// </summary>
    public class SetFilterLayer : BaseCommand
    {
        public uint Id { get; private set; }
        public int Layer { get; private set; }

        public SetFilterLayer(uint id, int layer)
        {
            Id = id;
            Layer = layer;
        }
    }
}
