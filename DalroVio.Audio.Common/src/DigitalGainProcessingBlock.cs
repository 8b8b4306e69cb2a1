/*
 * A gain processing block with an on/off switch that works through gain alone. Switching sends a
 * SetGain command on the block's ".Gain" path rather than setting a separate mute state. The
 * switch takes its state from the block's OnOff state details and is registered as one of the
 * block's components.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common
{
    public class DigitalGainProcessingBlock : GenericProcessingBlock
    {
        #region Properties

        public OnOff OnOff { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Delegates with a null component list.
        /// </summary>
        public DigitalGainProcessingBlock(string blockId, IComponentContainer parent) : this(blockId, null, parent)
        {
        }

        public DigitalGainProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) : base(blockId, components, parent)
        {
            // The explicit casts throw InvalidCastException unless the returned details have these
            // concrete types; the lambda below reads sdGain's Maximum and Minimum each time it
            // runs.
            var sdGain = (NumericalChangeableStateDetails)GetStateDetails<double>(Components.StateDetailsEnum.Gain);
            var sdOnOff = (BooleanStateDetails)GetStateDetails<bool>(Components.StateDetailsEnum.OnOff);

            // On sets the gain to its maximum and off to its minimum, each normalized through
            // the gain state details. The command only carries the gain path.
            OnOff = new OnOff(this, sdOnOff, x =>
            {
                if (x) {
                    InvokeCommand(new Commands.SetGain(sdGain.GetNormalizedValue(sdGain.Maximum), GetBlockPath() + ".Gain"));
                }
                else
                {
                    InvokeCommand(new Commands.SetGain(sdGain.GetNormalizedValue(sdGain.Minimum), GetBlockPath() + ".Gain"));
                }
            }, IsNotInitializing, "Gain");
            AddComponent(OnOff);
        }

        #endregion
    }
}
