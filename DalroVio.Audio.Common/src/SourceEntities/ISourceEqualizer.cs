namespace DalroVio.Audio.Common.SourceEntities
{
    using DalroVio.Entities;
    using DalroVio.Entities.Components.Generic;
    using Interfaces;

    /// <summary>
    /// Definition of a source equalizer
    /// </summary>
    public interface ISourceEqualizer : IEqualizer
    {
        /// <summary>
        /// Gets the source owner of this equalizer
        /// </summary>
        ISourceEntity Source { get; }

        #region " Components "

        /// <summary>
        /// Gets the Gain
        /// </summary>
        IEditableComponent<double> Gain { get; }

        #endregion
    }
}
