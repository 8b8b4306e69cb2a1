namespace DalroVio.Audio.Common.DSP4.Commands.Group
{
    /// <summary>
    /// Writes the second gain of a group. The value comes first and the group's slot last, as the group requests take them.
    /// </summary>
    public class SetGain2Group : BaseCommand
    {
        public double Gain2Value { get; private set; }
        public uint GroupId { get; private set; }

        public SetGain2Group(double gain2Value, uint groupId)
        {
            Gain2Value = gain2Value;
            GroupId = groupId;
        }
    }
}
