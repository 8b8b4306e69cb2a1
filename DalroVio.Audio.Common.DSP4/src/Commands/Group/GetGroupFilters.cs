namespace DalroVio.Audio.Common.DSP4.Commands.Group
{
    /// <summary>
    /// Reads one portion of the group filter area.
    /// </summary>
    public class GetGroupFilters : BaseCommand
    {
        public uint Portion { get; private set; }

        public GetGroupFilters(uint portion)
        {
            Portion = portion;
        }
    }
}
