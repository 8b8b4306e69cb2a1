namespace DalroVio.Audio.Common.DSP4.Commands.Group
{
    /// <summary>
    /// Erases the stored structure of one group slot.
    /// </summary>
    public class EraseGroupStruct : BaseCommand
    {
        public uint GroupId { get; private set; }

        public EraseGroupStruct(uint groupId)
        {
            GroupId = groupId;
        }
    }
}
