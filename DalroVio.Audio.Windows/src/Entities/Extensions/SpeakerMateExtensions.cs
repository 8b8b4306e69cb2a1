using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Extensions;

namespace DalroVio.Audio.Entities.Extensions
{
    /// <summary>
    /// Log text of a SpeakerMate, in the form of the entities' log text.
    /// </summary>
    public static class SpeakerMateExtensions
    {
        /// <summary>
        /// The amplifier's log text, the channel (one-based) and the mate's id in hex with its
        /// model and serial, e.g. "Amp (X|123) [...] CH2 SpeakerMate 0000001A (SPKM|SN1)".
        /// </summary>
        public static string GetLogInfos(this ISpeakerMate mate)
        {
            string amplifier = mate.Amplifier == null ? "[NO AMPLIFIER]" : DalroVio.Entities.Extensions.Extensions.GetLogInfos(mate.Amplifier);
            string channel = mate.Channel == null ? "CH?" : $"CH{mate.Channel.GlobalIndex + 1}";
            string modelId = mate.Model?.UniqueId ?? "Unknown model";
            return $"{amplifier} {channel} SpeakerMate {mate.Id.ToHexString()} ({modelId}|{mate.SerialNumber})";
        }
    }
}
