/*
 * Describes a speaker by id, index, name and number of ways, along with how it handles mono,
 * stereo and multichannel sources; Clone copies every member.
 */
using DalroVio.Entities.Enums;
using DalroVio.Interfaces;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class SpeakerStatus : ICloneable<SpeakerStatus>
    {
        #region Public Properties

        public uint Id { get; set; }

        public uint Index { get; set; }

        public SpeakerMonoSourceEnum SourcesBehaviorMono { get; set; }

        public SpeakerStereoSourceEnum SourcesBehaviorStereo { get; set; }

        public uint SourcesBehaviorMultichannels { get; set; }

        public string Name { get; set; }

        public uint WaysCount { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Copies all seven properties by assignment; no member holds a list, so there is nothing
        /// to clone more deeply.
        /// </summary>
        public SpeakerStatus Clone()
        {
            return new SpeakerStatus
            {
                Id = Id,
                Index = Index,
                SourcesBehaviorMultichannels = SourcesBehaviorMultichannels,
                SourcesBehaviorMono = SourcesBehaviorMono,
                SourcesBehaviorStereo = SourcesBehaviorStereo,
                Name = Name,
                WaysCount = WaysCount
            };
        }

        #endregion Public Methods

        #region Explicit Interfaces Methods

        object System.ICloneable.Clone() => Clone();

        #endregion Explicit Interfaces Methods
    }
}
