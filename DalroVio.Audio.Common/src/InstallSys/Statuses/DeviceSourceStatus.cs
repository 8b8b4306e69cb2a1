/*
 * Pairs a numeric id with a source format for one device source, and can produce an independent
 * copy of itself.
 */
using DalroVio.Entities.Enums;
using DalroVio.Interfaces;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class DeviceSourceStatus : ICloneable<DeviceSourceStatus>
    {
        #region Public Properties

        public uint Id { get; set; }

        public SourceFormat Type { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Both members are value types (SourceFormat is used as a Nullable elsewhere), so this
        /// member-wise copy shares nothing with the original.
        /// </summary>
        public DeviceSourceStatus Clone()
        {
            return new DeviceSourceStatus
            {
                Id = Id,
                Type = Type
            };
        }

        #endregion Public Methods

        #region Explicit Interfaces Methods

        /// <summary>
        /// The untyped clone forwards to the typed one, so callers going through System.ICloneable
        /// get the same copy.
        /// </summary>
        object System.ICloneable.Clone() => Clone();

        #endregion Explicit Interfaces Methods
    }
}
