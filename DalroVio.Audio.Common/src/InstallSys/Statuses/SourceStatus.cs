/*
 * Describes a source: id, name, optional format, icon and channel kind, a transmitter name, a
 * hidden flag and its channels, each channel carrying a source id and a Dante name. Clone
 * deep-copies the channel list, and IsValid checks the required fields and logs a warning naming
 * the source when a check fails.
 */
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities.Enums;
using DalroVio.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class SourceStatus : ICloneable<SourceStatus>
    {
        #region Public Properties

        public uint Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Nullable; a missing format makes IsValid return false.
        /// </summary>
        public SourceFormat? Type { get; set; }

        public SourceType? Icon { get; set; }

        public SourceChannelsTypeEnum? Kind { get; set; }

        public string Transmitter { get; set; }

        public bool IsHidden { get; set; }

        public List<SourceChannelStatus> Channels { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Channels must be non-null; the other members are copied by assignment.
        /// </summary>
        public SourceStatus Clone()
        {
            return new SourceStatus
            {
                Id = Id,
                Channels = Channels.Select(x => x.Clone()).ToList(),
                Name = Name,
                Type = Type,
                Icon = Icon,
                Kind = Kind,
                Transmitter = Transmitter,
                IsHidden = IsHidden
            };
        }

        /// <summary>
        /// Returns false at the first failed check: Type and Kind must both be set, and Dante or
        /// AES67 sources also need a non-blank Transmitter and a non-blank DanteName on every
        /// channel. Sources of other formats pass without Transmitter or Channels being looked at.
        /// </summary>
        public bool IsValid()
        {
            if (!Type.HasValue)
            {
                LogManager.WriteWarning($@"SourceStatus: Source {Name} is invalid due to null Type");
                return false;
            }

            if (!Type.HasValue || !Kind.HasValue)
            {
                LogManager.WriteWarning($@"SourceStatus: Source {Name} is invalid due to null Type");
                return false;
            }

            // The or pattern matches either format; a null Type never reaches this point.
            if (Type is SourceFormat.Dante or SourceFormat.Aes67)
            {
                if (string.IsNullOrWhiteSpace(Transmitter))
                {
                    LogManager.WriteWarning($@"SourceStatus: Source {Name} is invalid due to null or white space Transmitter");
                    return false;
                }

                // Channels must be non-null for these formats; the warning names the first bad
                // index, for example 2 when channels 0 and 1 have names and channel 2 does not.
                for(int i = 0; i < Channels.Count; ++i)
                {
                    if (string.IsNullOrWhiteSpace(Channels[i].DanteName))
                    {
                        LogManager.WriteWarning($@"SourceStatus: Source {Name} is invalid due to null or white space channel {i} DanteName");
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion Public Methods

        #region Explicit Interfaces Methods

        object System.ICloneable.Clone() => Clone();

        #endregion Explicit Interfaces Methods

        #region Public Classes

        public class SourceChannelStatus : ICloneable<SourceChannelStatus>
        {
            #region Public Properties

            public uint SourceId { get; set; }

            public string DanteName { get; set; }

            #endregion Public Properties

            #region Public Methods

            public SourceChannelStatus Clone()
            {
                return new SourceChannelStatus
                {
                    SourceId = SourceId,
                    DanteName = DanteName
                };
            }

            #endregion Public Methods

            #region Explicit Interfaces Methods

            object System.ICloneable.Clone() => Clone();

            #endregion Explicit Interfaces Methods
        }

        #endregion Public Classes
    }
}
