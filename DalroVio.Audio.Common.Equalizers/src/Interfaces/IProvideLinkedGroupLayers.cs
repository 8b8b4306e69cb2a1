using System.Collections.Generic;

namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    /// <summary>
    /// A dual raised-cosine layer that knows the layers of the groups its owner belongs to, so their
    /// filters can be merged into it.
    /// </summary>
    public interface IProvideLinkedGroupLayers
    {
        /// <summary>
        /// The dual raised-cosine layers of the groups linked to this layer's owner; none when the
        /// owner is in no group.
        /// </summary>
        IEnumerable<IDualRaisedCosineLayer> GetLinkedGroupLayers();
    }
}
