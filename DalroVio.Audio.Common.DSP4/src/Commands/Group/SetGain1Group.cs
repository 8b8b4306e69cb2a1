namespace DalroVio.Audio.Common.DSP4.Commands.Group
{
    /// <summary>
    /// Writes the first gain of a group. The value comes first and the group's slot last, as the group requests take them.
    /// </summary>
    public class SetGain1Group : BaseCommand
    {
        public double Gain1Value { get; private set; }
        public uint GroupId { get; private set; }

        public SetGain1Group(double gain1Value, uint groupId)
        {
            Gain1Value = gain1Value;
            GroupId = groupId;
        }
    }
}
