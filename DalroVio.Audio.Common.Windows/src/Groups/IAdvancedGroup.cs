/*
 * Group contract that adds delay, polarity and a group equalizer to the basic group's mute and
 * gain.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Windows.Groups
{
    public interface IAdvancedGroup : IBasicGroup, IProvideGain, IProvideDelay, IProvidePolarity
    {
        IGroupEqualizer Equalizer { get; }
    }
}
