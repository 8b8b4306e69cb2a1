namespace DalroVio.Audio.Common.Zones
{
    using DalroVio.Entities;
    using DalroVio.Entities.Components.Generic;
    using Interfaces;

    /// <summary>
    /// Interface for a zone equalizer
    /// </summary>
    public interface IZoneEqualizer : IEqualizer
    {
        /// <summary>
        /// Gets the zone owner of this equalizer
        /// </summary>
        IZone Zone { get; }

        #region " Components "

        /// <summary>
        /// Gets the Gain
        /// </summary>
        IEditableComponent<double> Gain { get; }

        #endregion
    }
}
