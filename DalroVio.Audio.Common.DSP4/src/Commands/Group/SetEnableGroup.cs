namespace DalroVio.Audio.Common.DSP4.Commands.Group
{
    /// <summary>
    /// Enables or disables a group. The value comes first and the group's slot last, as the group requests take them.
    /// </summary>
    public class SetEnableGroup : BaseCommand
    {
        public bool Enable { get; private set; }
        public uint GroupId { get; private set; }

        public SetEnableGroup(bool enable, uint groupId)
        {
            Enable = enable;
            GroupId = groupId;
        }
    }
}
