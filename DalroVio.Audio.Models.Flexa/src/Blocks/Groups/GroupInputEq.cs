/*
 * Exposes InputEQ under the IGroupInputEQ interface, passing the block id, parent, gain, delay,
 * delay enable and polarity components unchanged to the base constructor.
 */
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Blocks.Groups
{
    public class GroupInputEq : InputEQ, IGroupInputEQ
    {
        public GroupInputEq(string blockId, IComponentContainer parent, Gain gain, Delay delay, Enable delayEnable, Polarity polarity)
            : base(blockId, parent, gain, delay, delayEnable, polarity)
        {
        }
    }
}
