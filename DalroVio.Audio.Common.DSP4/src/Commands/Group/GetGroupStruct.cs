namespace DalroVio.Audio.Common.DSP4.Commands.Group
{
    /// <summary>
    /// Reads the stored structure of one group slot.
    /// </summary>
    public class GetGroupStruct : BaseCommand
    {
        public uint GroupId { get; private set; }

        public GetGroupStruct(uint groupId)
        {
            GroupId = groupId;
        }
    }
}
