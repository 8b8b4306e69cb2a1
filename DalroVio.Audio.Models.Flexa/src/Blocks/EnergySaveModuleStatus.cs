/*
 * Holds the reported state of one energy-save module in two remote components, ModuleActive and
 * ModuleEnabled, both starting at false. EnergySave creates one of these per module and sets its
 * GlobalIndex, while this block only carries state and sends no commands of its own.
 */
using DalroVio.Audio.Common;  
using DalroVio.Entities;
using System.Collections.Generic; 
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using DalroVio.Audio.Common.Commands;
using DalroVio.Entities.Components.Base;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Common.Equalizers.Filters.Components;
using DalroVio.Audio.Common.Equalizers.Commands;
using DalroVio.Audio.Common.Equalizers;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    public class EnergySaveModuleStatus : BlockBase
    {
        public RemoteComponent<bool> Active { get; private set; }
        public RemoteComponent<bool> Enabled { get; private set; }

        /// <summary>
        /// Constructor.
        /// Initializes the instance.
        /// </summary>
        public EnergySaveModuleStatus(
            string blockId,
            IComponentContainer parent) : this(
                blockId, null,
                parent)
        { }

        /// <summary>
        /// Constructor.
        /// Initializes the instance.
        /// </summary>
        public EnergySaveModuleStatus(
            string blockId,
            IEnumerable<IComponent>? components,
            IComponentContainer parent
        ) : base(blockId, components, parent)
        {
            // These components are passed to AddComponent here, like the other blocks.
            Active = new RemoteComponent<bool>(
                this,
                new StateDetails<bool>(false),
                "ModuleActive");
            AddComponent(Active);
            // Enabled follows the same pattern as Active and also starts at false, so a module
            // reads as disabled and inactive until the device reports its state.
            Enabled = new RemoteComponent<bool>(
                this,
                new StateDetails<bool>(false),
                "ModuleEnabled"); 
            AddComponent(Enabled);
        }
    }
}
