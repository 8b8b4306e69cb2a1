/*
 * A processing block that adds no members and only passes its constructor arguments to
 * SignalProcessingBlockBase.
 */
namespace DalroVio.Audio.Common
{
    using System.Collections.Generic;

    using DalroVio.Entities;
    using DalroVio.Entities.Components;

    public class GenericProcessingBlock : SignalProcessingBlockBase
    {
        #region Constructors

        /// <summary>
        /// This overload calls the two-argument base constructor, not the five-argument one that
        /// the other overload uses with nulls.
        /// </summary>
        public GenericProcessingBlock(string blockId, IComponentContainer parent)
            : base(blockId, parent)
        {
        }

        public GenericProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent, null, null)
        {

        }

        #endregion
    }
}
