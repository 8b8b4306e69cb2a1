/*
 * A lockable block with one Delay component. Its state details come from the shared state-details
 * lookup. Each edit is normalized through those details and sent as a SetDelay command to "<block
 * path>.Delay".
 */
namespace DalroVio.Audio.Common
{
    using System;
    using System.Collections.Generic;

    using DalroVio.Audio.Common.Commands;
    using DalroVio.Audio.Common.Components;
    using DalroVio.Audio.Components.Details;
    using DalroVio.Entities;
    using DalroVio.Entities.Components;
    using DalroVio.Entities.Components.Base;
    using DalroVio.Entities.Components.Generic;

    public class DelayProcessingBlock : LockableBlockBase
    {
        #region Commands

        #endregion

        #region Properties

        public Delay Delay { get; private set; }

        #endregion

        #region Constructors
        public DelayProcessingBlock(string blockId, IComponentContainer parent)
            : this(blockId, null, parent)
        {
        }

        public DelayProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent, null, null)
        {
            // The details are cast to NumericalChangeableStateDetails, which provides
            // GetNormalizedValue. The cast throws if the lookup returns another type.
            var sd = (NumericalChangeableStateDetails)GetStateDetails<double>((Enum)DalroVio.Audio.Common.Components.StateDetailsEnum.Delay);

            Delay = new Delay(this, (IStateDetails<double>)sd, x =>
            {
                // The value is normalized through the component's current StateDetails, not the
                // local sd, at the moment the command is sent.
                InvokeCommand(new SetDelay(((NumericalChangeableStateDetails)Delay.StateDetails).GetNormalizedValue(x), GetBlockPath() + ".Delay"));
            }, IsNotInitializing);

            AddComponent(Delay);
        }
        #endregion
    }
}
