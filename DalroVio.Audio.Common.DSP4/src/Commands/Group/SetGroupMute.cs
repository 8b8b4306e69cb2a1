namespace DalroVio.Audio.Common.DSP4.Commands.Group
{
    /// <summary>
    /// Mutes or unmutes a group. The value comes first and the group's slot last, as the group requests take them.
    /// </summary>
    public class SetGroupMute : BaseCommand
    {
        public bool Mute { get; private set; }
        public uint GroupId { get; private set; }

        public SetGroupMute(bool mute, uint groupId)
        {
            Mute = mute;
            GroupId = groupId;
        }
    }
}
