/*
 * Models a signal generator block with an enable switch and a gain. Edits are sent as SetEnable
 * and SetGain commands addressed by the block path. The limits for both components come from a
 * static register that every instance shares. Ids missing from the register fall back to the base
 * block's lookup.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    public class SignalGenerator : BlockBase
    {
        #region Constants
        public enum StateDetails
        {
            SignalEnable, SignalGain
        }

        /// <summary>
        /// Built once in the static constructor, so all generators share the same detail objects.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister;
        #endregion

        #region Properties
        public Enable SignalEnable { get; private set; }

        public Gain SignalGain { get; private set; }
        #endregion
        static SignalGenerator()
        {
            m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                { StateDetails.SignalEnable, new BooleanStateDetails(false) }, 
                { StateDetails.SignalGain, new NumericalChangeableStateDetails( -60.1, -60.1, 12, 0.1, 5, UnitMeasure.Decibel) },               
            };
        }
        #region Constructors
        public SignalGenerator(string blockId, IComponentContainer parent)
            : this(blockId, null, parent)
        { }

        public SignalGenerator(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {
            #region SignalEnable
            // Components are built in the constructor; the lambda reads SignalEnable only when an
            // edit is sent, by which time the property is set. The component is named "Enable",
            // from nameof of the component type.
            SignalEnable = new Enable(this, GetStateDetails<bool>(StateDetails.SignalEnable), (value) =>
            {
                InvokeCommand(new SetEnable(value, GetBlockPath() + ".Enable", SignalEnable.EditableState));
            }, IsNotInitializing, nameof(Enable));

            AddComponent(SignalEnable);
            #endregion

            #region SignalGain
            SignalGain = new Gain(this, GetStateDetails<double>(StateDetails.SignalGain), (value) =>
            {
                // The command carries both the new value and the component's current
                // EditableState.
                InvokeCommand(new SetGain(value, GetBlockPath() + ".Gain", SignalGain.EditableState));
            }, IsNotInitializing, nameof(Gain));


            AddComponent(SignalGain);
            #endregion
        }
        #endregion

        #region Overrides

        protected override string GetContainerDescription()
        {
            return "SignalGenerator settings";
        }

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> toReturn = null;

            if (m_StateDetailsRegister.ContainsKey(objectId))
            {
                // The cast with as gives null when T doesn't match the registered type, e.g.
                // asking for SignalGain as bool; in that case there is no fallback to the base
                // lookup.
                toReturn = m_StateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                toReturn = base.GetStateDetailsInternal<T>(objectId);
            }
            return toReturn;
        }
        #endregion
    }
}
