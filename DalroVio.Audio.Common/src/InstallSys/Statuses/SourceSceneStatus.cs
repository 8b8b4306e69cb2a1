/*
 * Stores one source's gain, mute flag and filter list within a scene, with a deep copy and a
 * tolerant comparison.
 */
using DalroVio.Extensions;
using DalroVio.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class SourceSceneStatus : ICloneable<SourceSceneStatus>, IValuesEquatable<SourceSceneStatus>
    {
        #region Public Properties

        public uint SourceId { get; set; }

        public double Gain { get; set; }

        public bool Mute { get; set; }

        public List<IirFilterStatus> Filters { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Filters must be non-null; each filter is cloned, so the copy's filters can change
        /// independently.
        /// </summary>
        public SourceSceneStatus Clone()
        {
            return new SourceSceneStatus()
            {
                Gain = Gain,
                SourceId = SourceId,
                Mute = Mute,
                Filters = Filters.Select(x => x.Clone()).ToList()
            };
        }

        /// <summary>
        /// Gains within 0.0001 are equal, so -6.00005 matches -6.0 but -6.0002 does not; the filter
        /// lists are compared by the list extension. other must not be null.
        /// </summary>
        public bool IsEqual(SourceSceneStatus other) =>
            SourceId == other.SourceId && Math.Abs(Gain - other.Gain) < 0.0001 && Mute == other.Mute &&
            Filters.IsEqual(other.Filters);

        #endregion Public Methods

        #region Explicit Interfaces Methods

        object System.ICloneable.Clone() => Clone();

        #endregion Explicit Interfaces Methods
    }
}
