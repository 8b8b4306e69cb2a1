/*
 * Adds an Enable switch to a delay block. Toggling it sends SetEnable to "<block path>.Enable",
 * and turning it on also resends the current decoded delay. The constructor then assigns a new
 * command delegate to the inherited Delay component, so the SetDelay command is built here.
 */
namespace DalroVio.Audio.Common
{
    using System.Collections.Generic;

    using DalroVio.Audio.Common.Commands;
    using DalroVio.Audio.Common.Components;
    using DalroVio.Audio.Common.Interfaces;
    using DalroVio.Audio.Components.Details;
    using DalroVio.Entities;
    using DalroVio.Entities.Components;
    using DalroVio.Entities.Components.Base;
    using DalroVio.Entities.Components.Generic;

    public class EnableableDelayProcessingBlock : DelayProcessingBlock, ISupportEnable
    {
        #region Properties
        public Enable Enable { get; private set; }
        #endregion

        #region Constructors

        public EnableableDelayProcessingBlock(string blockId, IComponentContainer parent)
            : this(blockId, null, parent)
        {
        }

        public EnableableDelayProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {
            var stateDetails = GetStateDetails<bool>(DalroVio.Audio.Common.Components.StateDetailsEnum.Enable);
            // Delay comes from the base constructor, so it already exists when this callback is
            // built.
            Enable = new Enable(this, stateDetails, x =>
            {
                InvokeCommand(new SetEnable(x, GetBlockPath() + ".Enable", Enable.EditableState));
                if (x)
                {
                    // When enabled, this sends the current decoded delay so it is applied after
                    // the enable command.
                    Delay.InvokeCommand(Delay.DecodedEditableState);
                }
            }, IsNotInitializing);
            AddComponent(Enable);

            // This replaces Delay's command delegate after construction. Each delay edit sends a
            // SetDelay with the value normalized through the component's StateDetails.
            Delay.InvokeCommand = x => InvokeCommand(new SetDelay(((NumericalChangeableStateDetails)Delay.StateDetails).GetNormalizedValue(x), GetBlockPath() + ".Delay"));
        }
        #endregion
    }
}
