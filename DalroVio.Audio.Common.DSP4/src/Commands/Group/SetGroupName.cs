namespace DalroVio.Audio.Common.DSP4.Commands.Group
{
    /// <summary>
    /// Writes the name of a group. The value comes first and the group's slot last, as the group requests take them.
    /// </summary>
    public class SetGroupName : BaseCommand
    {
        public string Name { get; private set; }
        public uint GroupId { get; private set; }

        public SetGroupName(string name, uint groupId)
        {
            Name = name;
            GroupId = groupId;
        }
    }
}
