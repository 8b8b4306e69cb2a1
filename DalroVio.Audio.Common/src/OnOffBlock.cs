/*
 * Block with one OnOff component, created during InnerInitialize after base initialization and
 * wired to send SetOnOff commands to the block path plus ".OnOff".
 */
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using System.Collections.Generic;

namespace DalroVio.Audio.Common
{
    public class OnOffBlock : BlockBase
    {
        public OnOff OnOff { get; set; }

        public OnOffBlock(string blockId, IList<IComponent> components, IComponentContainer parent) : base(blockId, components, parent)
        {
        }

        protected override void InnerInitialize()
        {
            base.InnerInitialize();

            // OnOff stays null until initialization runs.
            OnOff = new OnOff(this, 
                this.GetStateDetails<bool>(Components.StateDetailsEnum.OnOff), 
                x => { InvokeCommand(new SetOnOff(x, this.GetBlockPath() + "." + nameof(OnOff))); }, 
                IsNotInitializing,
                nameof(OnOff));

            AddComponent(OnOff);
        }
    }
}
