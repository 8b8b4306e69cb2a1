using System;

namespace DalroVio.Audio.Common.Equalizers
{
    public partial class ReadOnlyLayer
    {
        /// <summary>
        /// The read-only view of a reference filter, with this layer as parent. A view takes the id
        /// of its reference filter (ReadOnlyFilter's constructor), so <paramref name="id"/> is not
        /// carried by it. Filter kinds without a read-only view (crossover, custom FIR) give null,
        /// and the layer then adds nothing.
        /// </summary>
        protected virtual ReadOnlyFilter CreateAsReadOnly(uint id, Filter filter)
        {
            try
            {
                return filter.AsReadOnly(this);
            }
            catch (NotSupportedException)
            {
                return null;
            }
        }
    }
}
