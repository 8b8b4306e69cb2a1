using DalroVio.Entities;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Specify an entity which contains one or more generic signal sources.
    /// </summary>
    public interface ISignalSourceGroup : IBlock
    {
        /// <summary>
        /// Gets the unit absolute progressive index of this generic signal source group.
        /// </summary>
        int AbsoluteId { get; }
        /// <summary>
        /// Gets the collection of sources owned by this group.
        /// </summary>
        IReadOnlyList<GenericSignalSource> Sources { get; }
        /// <summary>
        /// Gets/Sets the genericsignalsource gain processing block.
        /// </summary>
        GainProcessingBlock Gain { get; set; }
        /// <summary>
        /// Gets/Sets the genericsignalsource delay processing block.
        /// </summary>
        DelayProcessingBlock Delay { get; set; }
        /// <summary>
        /// each source has an absolute offset in channel sources group, 1st 0, 2nd (4 ch) 4, 3rd (4 ch) 8 etc.
        /// </summary>
        int Offset { get; }
    }

    /// <summary>
    /// Specify an entity which contains one or more generic signal sources.
    /// </summary>
    public interface ISignalSourceGroup<out T> : ISignalSourceGroup where T : GenericSignalSource
    {
        /// <summary>
        /// Gets the collection of sources owned by this group.
        /// </summary>
        new IReadOnlyList<T> Sources { get; }
    }
}
