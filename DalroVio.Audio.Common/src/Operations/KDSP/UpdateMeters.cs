/*
 * Operation that carries meter readings for one DSP channel: gain reduction, headroom and power.
 */
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.KDSP
{
    public class UpdateMeters : Operation
    {
        public DSPChannelIdentifier Channel { get; private set; }
        public double GainReduction { get; private set; }
        public double Headroom { get; private set; }
        public double Power { get; private set; }
        /// <summary>
        /// The arguments come in the order gainReduction, headroom, power. They are all doubles, so
        /// a swapped order compiles silently.
        /// </summary>
        public UpdateMeters(DSPChannelIdentifier channel, double gainReduction, double headroom, double power)
        {
            Channel = channel;
            Power = power;
            GainReduction = gainReduction;
            Headroom = headroom;
        }
    }
}
