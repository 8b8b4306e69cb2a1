/*
 * A signal output block that adds nothing of its own and passes its id, components and parent
 * straight to BaseSignalOutput.
 */
namespace DalroVio.Audio.Common
{
    using System.Collections.Generic;
    
    using DalroVio.Entities;
    using DalroVio.Entities.Components;

    public class GenericSignalOutput : BaseSignalOutput
    {
        #region Constructors
        public GenericSignalOutput(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {
        }
        #endregion
    }
}
