/*
 * Groups a signal source with its physical index text, channel user index and remote components
 * for current sample rate and level.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Wrappers
{
    public class SignalSourceWrapper
    {
        /// <summary>
        /// Private setters: all five values are set once in the constructor and not changed by this
        /// class.
        /// </summary>
        public ISignalSource SignalSource { get; private set; }
        public string PhysicalIndexDescription { get; private set; }
        public int ChannelUserIndex { get; private set; }
        public IRemoteComponent<double> CurrentSampleRate { get; private set; }
        public IRemoteComponent<double> CurrentLevel { get; private set; }

        public SignalSourceWrapper(string physicalIndexDescription, int channelUserIndex, ISignalSource signalSource, IRemoteComponent<double> currentSampleRate, IRemoteComponent<double> currentLevel)
        {
            SignalSource = signalSource;
            PhysicalIndexDescription = physicalIndexDescription;
            CurrentSampleRate = currentSampleRate;
            CurrentLevel = currentLevel;
            ChannelUserIndex = channelUserIndex;
        }
    }
}
