namespace DalroVio.Audio.Common.DSP4.Commands.Group
{
    /// <summary>
    /// Writes the delay of a group. The value comes first and the group's slot last, as the group requests take them.
    /// </summary>
    public class SetDelayGroup : BaseCommand
    {
        public double Delay { get; private set; }
        public uint GroupId { get; private set; }

        public SetDelayGroup(double delay, uint groupId)
        {
            Delay = delay;
            GroupId = groupId;
        }
    }
}
