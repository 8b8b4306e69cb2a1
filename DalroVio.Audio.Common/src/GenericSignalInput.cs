/*
 * A signal input block that adds nothing of its own and passes its id, components and parent
 * straight to BaseSignalInput.
 */
namespace DalroVio.Audio.Common
{
    using System.Collections.Generic;

    using DalroVio.Entities;
    using DalroVio.Entities.Components;

    public class GenericSignalInput : BaseSignalInput
    {
        #region Constructors

        public GenericSignalInput(string blockId, IList<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        { 
        }
        
        #endregion
    }
}
