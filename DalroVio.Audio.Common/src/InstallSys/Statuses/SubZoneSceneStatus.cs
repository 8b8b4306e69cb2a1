/*
 * Stores a subzone's gain within a scene, with copying and an equality check that allows a small
 * tolerance.
 */
using DalroVio.Interfaces;
using System;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class SubZoneSceneStatus : ICloneable<SubZoneSceneStatus>, IValuesEquatable<SubZoneSceneStatus>
    {
        #region Public Properties

        public uint SubZoneId { get; set; }

        public double Gain { get; set; }

        #endregion Public Properties

        #region Public Methods

        public SubZoneSceneStatus Clone()
        {
            // The target-typed new() builds a SubZoneSceneStatus from the method's return type.
            return new()
            {
                Gain = Gain,
                SubZoneId = SubZoneId
            };
        }

        /// <summary>
        /// Gains within 0.0001 match: -3.00009 equals -3.0, while -3.0002 does not. other must not
        /// be null.
        /// </summary>
        public bool IsEqual(SubZoneSceneStatus other) =>
            SubZoneId == other.SubZoneId && Math.Abs(Gain - other.Gain) < 0.0001;

        #endregion Public Methods

        #region Explicit Interfaces Methods

        object System.ICloneable.Clone() => Clone();

        #endregion Explicit Interfaces Methods
    }
}
