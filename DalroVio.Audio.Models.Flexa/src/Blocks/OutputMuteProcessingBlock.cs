/*
 * Exposes the mute of an output mute-processing block through ISupportWsMute, using the block's
 * global index as its numeric id.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    public class OutputMuteProcessingBlock : MuteProcessingBlock, ISupportWsMute
    {
        #region CTor
        /// <summary>
        /// Builds the block with no initial components, passing null on to the base constructor.
        /// </summary>
        public OutputMuteProcessingBlock(string blockId, IComponentContainer parent)
            : this(blockId, null, parent)
        { }

        public OutputMuteProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {
        }
        #endregion

        #region ISupportWsMute Implementation
        public IEditableComponent<bool> ProvideOutMute => Mute;

        /// <summary>
        /// GlobalIndex is cast to uint without any range check.
        /// </summary>
        public uint MyId => (uint)GlobalIndex;
        #endregion
    }
}
