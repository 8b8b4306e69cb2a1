namespace DalroVio.Audio.Common.DSP4.Commands.Group
{
    /// <summary>
    /// Writes the id a group carries. The value comes first and the group's slot last, as the group requests take them.
    /// </summary>
    public class SetGroupId : BaseCommand
    {
        public int Id { get; private set; }
        public uint GroupId { get; private set; }

        public SetGroupId(int id, uint groupId)
        {
            Id = id;
            GroupId = groupId;
        }
    }
}
