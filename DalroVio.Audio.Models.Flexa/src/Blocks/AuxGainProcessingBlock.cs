/*
 * Gives an auxiliary gain block its own gain limits while reusing the rest of the gain processing
 * block. A static register is filled once in the static constructor. State-detail lookups check
 * that register first and fall back to the base class for any id it lacks. As a result, an entry
 * here overrides the base entry for the same id.
 */
using DalroVio.Entities;
using DalroVio.Entities.Components;

using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;

using StateDetailsRegister = System.Collections.Generic.Dictionary<System.Enum, DalroVio.Entities.Components.IStateDetails>;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    public class AuxGainProcessingBlock : GainProcessingBlock
    {
        private static readonly StateDetailsRegister m_StateDetailsRegister;

        static AuxGainProcessingBlock()
        {
            //Declare all the StateDetails of the blockbase here. The declared one will have precedence on the one declared in the blockbase.
            m_StateDetailsRegister = new StateDetailsRegister()
            {
                {StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0, -60f, 0f, 0.1,3.0, UnitMeasure.Decibel)},
            };
        }
        
        public AuxGainProcessingBlock(string blockId, IComponentContainer parent)
            : this(blockId, null, parent)
        {

        }

        public AuxGainProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {
        }

        protected override IStateDetails<T> GetStateDetailsInternal<T>(System.Enum objectId)
        {
            IStateDetails<T> details;
            if (m_StateDetailsRegister.ContainsKey(objectId))
            {
                // The `as` cast yields null when the registered details are not of the requested
                // type T; it does not fall back to the base class in that case.
                details = m_StateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                details = base.GetStateDetailsInternal<T>(objectId);
            }
            return details;
        }
    }
}
