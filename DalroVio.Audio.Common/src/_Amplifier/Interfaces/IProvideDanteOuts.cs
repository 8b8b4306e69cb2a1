using System.Collections.Generic;

namespace DalroVio.Audio.Common._Amplifier.Interfaces
{
    /// <summary>
    /// Specify an amplifier entity that supports a Dante sources group.
    /// </summary>
    public interface IProvideDanteOuts
    {
        /// <summary>
        /// Gets all <see cref="IDanteRoute"/> available.
        /// NOTE:
        /// A more dedicated <see cref="DalroVio.Entities.IBlock"/> could be created in case several methods should be attached to the interface.
        /// </summary>
        IReadOnlyList<IDanteRoute> DanteOuts { get; }

        /// <summary>
        /// Id of the device (entity) that owns the outputs.
        /// </summary>
        System.Guid Id { get; }
    }
}
