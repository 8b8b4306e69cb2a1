/*
 * A lockable block with one Gain component. Edits are normalized through the gain state details
 * from the shared lookup and sent as SetGain to "<block path>.Gain".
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

    public class GainProcessingBlock : LockableBlockBase
    {
        #region Commands

        #endregion

        #region Properties

        public Gain Gain { get; private set; }

        #endregion

        #region Constructors
        public GainProcessingBlock(string blockId, IComponentContainer parent)
            : this(blockId, null, parent)
        {
        }

        public GainProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent, null, null)
        {
            // The cast throws if the lookup does not return NumericalChangeableStateDetails, which
            // GetNormalizedValue needs.
            var sd = (NumericalChangeableStateDetails)GetStateDetails<double>((Enum)DalroVio.Audio.Common.Components.StateDetailsEnum.Gain);

            Gain = new Gain(this, (IStateDetails<double>)sd, x =>
            {
                // The value is normalized through the component's StateDetails as they are when
                // the command is sent.
                InvokeCommand(new SetGain(((NumericalChangeableStateDetails)Gain.StateDetails).GetNormalizedValue(x), GetBlockPath() + ".Gain"));
            }, IsNotInitializing);

            AddComponent(Gain);
        }
        #endregion
    }
}
