namespace DalroVio.Audio.Common.DSP4.Commands.Group
{
    /// <summary>
    /// Writes whether a group is an advanced group. The value comes first and the group's slot last, as the group requests take them.
    /// </summary>
    public class SetGroupType : BaseCommand
    {
        public bool IsAdvancedGroup { get; private set; }
        public uint GroupId { get; private set; }

        public SetGroupType(bool isAdvancedGroup, uint groupId)
        {
            IsAdvancedGroup = isAdvancedGroup;
            GroupId = groupId;
        }
    }
}
