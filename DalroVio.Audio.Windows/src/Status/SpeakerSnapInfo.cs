using System;

namespace DalroVio.Audio.Windows.Status
{
    /// <summary>
    /// The level snap state of one speaker channel.
    /// </summary>
    [Serializable]
    public class SpeakerSnapInfo : IProvideStringConversionForSpeakerV2
    {
        /// <summary>
        /// Zero-based channel; ChannelForUser adds one for display.
        /// </summary>
        public int Channel { get; set; }

        public int ChannelForUser { get { return Channel + 1; } }

        public bool IsSnappable { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsSnappableAndEnabled { get { return IsSnappable && IsEnabled; } }

        public SpeakerSnapInfo(int channel, bool snappable, bool enabled)
        {
            Channel = channel;
            IsSnappable = snappable;
            IsEnabled = enabled;
        }

        public SpeakerSnapInfo Clone() => new SpeakerSnapInfo(Channel, IsSnappable, IsEnabled);

        public override string ToString()
        {
            return "{Ch:" + Channel + "-En:" + IsEnabled + "-Sn:" + IsSnappable + "}";
        }

        #region IProvideStringConversionForSpeakerV2 Members

        /// <summary>
        /// Only the snappable flag is written; channel and enabled state are not part of this format.
        /// </summary>
        public string ToStringForSpeakerV2()
        {
            return IsSnappable ? "1" : "0";
        }

        /// <summary>
        /// Only the exact string "1" sets snappable; anything else clears it.
        /// </summary>
        public void FromStringForSpeakerV2(string str)
        {
            IsSnappable = str == "1";
        }

        #endregion
    }
}
