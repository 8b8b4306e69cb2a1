namespace DalroVio.Audio.Common.DSP4.Commands.Group
{
    /// <summary>
    /// Reads one group filter by its id.
    /// </summary>
    public class GetDSP4GroupFilter : BaseCommand
    {
        public uint FilterId { get; private set; }

        public GetDSP4GroupFilter(uint filterId)
        {
            FilterId = filterId;
        }
    }
}
