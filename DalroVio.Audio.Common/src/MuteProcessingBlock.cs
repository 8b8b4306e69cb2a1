/*
 * Lockable block carrying a single Mute component whose edits are sent as SetMute commands to the
 * block path plus ".Mute".
 */
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using System.Collections.Generic;

namespace DalroVio.Audio.Common
{
    public class MuteProcessingBlock : LockableBlockBase
    {
        #region C'tors
        public MuteProcessingBlock(string blockId, IComponentContainer parent) : this(blockId, null, parent)
        {
        }

        public MuteProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) : base(blockId, components, parent)
        {
            // Unlike Locking, Mute is built in the constructor, so it already exists before
            // InnerInitialize; the IsNotInitializing predicate is handed to the component.
            var stateDetails = this.GetStateDetails<bool>(Components.StateDetailsEnum.Mute);
            Mute = new Components.Mute(this, stateDetails, x => { InvokeCommand(new SetMute(x, this.GetBlockPath() + "." + nameof(Mute))); }, IsNotInitializing, nameof(Mute));
            AddComponent(Mute);
        }
        #endregion

        #region Public Member Functions
        public RemoteableComponent.WithCommand<bool> Mute { get; private set; }
        #endregion
    }
}
