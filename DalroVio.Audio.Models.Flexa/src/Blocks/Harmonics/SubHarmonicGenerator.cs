/*
 * Adds a high-pass slope setting to the base harmonic generator and limits it to the two
 * SourcePass values _6 and _12. HiPassSlope reports changes as a SetEnumValue command addressed to
 * this block's path plus ".HiPassSlope". Its state details come from a static register that is
 * checked before the base lookup. The dictionary round-trip and cloning both extend the base
 * versions to carry the slope as well.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.Generic;

namespace DalroVio.Audio.Models.Flexa.Blocks.Harmonics
{
    public class SubHarmonicGenerator : BaseHarmonicGenerator, ICloneable
    {
        /// <summary>
        /// Local enum keying the register below; it holds only the HiPassSlope id.
        /// </summary>
        public enum StateDetailsEnum
        {
            HiPassSlope
        }

        #region Definitions
        /// <summary>
        /// Shared by all instances: default SourcePass._6, with a coercer built from the two values
        /// _6 and _12.
        /// </summary>
        static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
        {
            { StateDetailsEnum.HiPassSlope, new EnumerableStateDetails<SourcePass>(SourcePass._6,new EnumerableValueCoercer<SourcePass>(new[] { SourcePass._6, SourcePass._12 })) }
        };
        #endregion

        #region Properties

        #region 	Public Public Public 

        #region RemoteableComponent.WithCommand<SourcePass> HiPassSlope
        /// <summary>
        /// Gets or sets the HiPassSlope. 
        /// </summary>
        /// <value>The HiPassSlope.</value>
        public RemoteableComponent.WithCommand<SourcePass> HiPassSlope { get; set; }
        #endregion
        #endregion

        #endregion
        #region Constructors

        #region SubHarmonicGenerator
        public SubHarmonicGenerator(string blockId, IComponentContainer parent)
          : base(blockId, parent)
        {
            // Built through GetStateDetails, so it picks up the register entry above rather than a
            // base one.
            HiPassSlope = new RemoteableComponent.WithCommand<SourcePass>(this, GetStateDetails<SourcePass>(StateDetailsEnum.HiPassSlope), x => InvokeCommand(new SetEnumValue(x, GetBlockPath() + ".HiPassSlope")), IsNotInitializing, "HiPassSlope");

            AddComponent(HiPassSlope);
        }
        #endregion
        #endregion

        #region Methods

        #region Internal Methods Internal Methods 

        #region Dictionary<string, object> GenerateDictionary()
        /// <summary>
        /// Generates the dictionary.
        /// </summary>
        /// <returns></returns>
        internal override Dictionary<string, object> GenerateDictionary()
        {
            Dictionary<string, object> result = base.GenerateDictionary();
            // Stored as the enum's integer value, not its name, alongside whatever keys the base
            // added.
            result.Add("HiPassSlope", (int)HiPassSlope.EditableState);
            return result;
        }
        #endregion

        #region void ReadDictionary(Dictionary<string, object> info)
        /// <summary>
        /// Reads the dictionary.
        /// </summary>
        /// <param name="info">The info.</param>
        internal override void ReadDictionary(Dictionary<string, object> info)
        {
            // A null info is ignored before the base reader runs; Harmonics.ReadDictionary relies
            // on this when its nested entry is not a dictionary.
            if (info == null)
                return;
            base.ReadDictionary(info);
            // Parsing the value's ToString accepts either an enum name or a digit string, so the
            // int written by GenerateDictionary reads back to the same value. An unknown name
            // throws ArgumentException.
            if (info.ContainsKey("HiPassSlope"))
                HiPassSlope.EditableState = (SourcePass)Enum.Parse(typeof(SourcePass), info["HiPassSlope"].ToString());
        }
        #endregion
        #endregion

        #region Protected Methods Protected Methods 

        #region IStateDetails GetStateDetailsInternal(Enum objectId)
        /// <summary>
        /// Gets the state details internal.
        /// </summary>
        /// <param name="objectId">The object id.</param>
        /// <returns></returns>
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            // As in Harmonics, a type mismatch on a registered id yields null through `as` instead
            // of reaching the base.
            if (m_stateDetailsRegister.ContainsKey(objectId))
                return m_stateDetailsRegister[objectId] as IStateDetails<T>;

            return base.GetStateDetailsInternal<T>(objectId);
        }
        #endregion
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // Copies the inherited slope, frequency, gain and enable components plus HiPassSlope
            // onto a new generator with the same id and parent.
            return new SubHarmonicGenerator(Id, Parent)
            {
                LoPassSlope = LoPassSlope.Copy(),
                FrequencyHighPass = FrequencyHighPass.Copy(),
                FrequencyLoPass = FrequencyLoPass.Copy(),
                Gain = Gain.Copy(),
                Enable = Enable.Copy(),
                HiPassSlope = HiPassSlope.Copy()
            };
        }

        #endregion

        #endregion
    }
}
