/*
 * Builds a group of AES3 signal sources and supplies their state details. The base gets the source
 * count, gap and indices, and CreateSource makes each source, names it by index and links it back
 * to this group. State-detail lookups check a static register first, which holds carrier details
 * in Hertz and gain details in decibels. Every other key goes to the base.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;

namespace DalroVio.Audio.Common
{
    public class AES3SourceGroup : BaseSourceGroup<AES3SignalSource>
    {
        /// <summary>
        /// Built once by the static constructor and shared by every group; it is only read
        /// afterwards.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister;

        static AES3SourceGroup()
        {
            m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>
                                         {
                                             { AES3SignalSource.StateDetailsEnum.AesCarrier, new NumericalChangeableStateDetails(192000, 0, 192000, 1, 100, UnitMeasure.Hertz) },
                                             { Components.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0.0, -48, 12, 0.1, 3, UnitMeasure.DecibelUnspecified) }
                                         };
        }

        public AES3SourceGroup(string blockId, IComponentContainer parent, int numberOfSources, int sourcesGap, int absoluteIndex, int offset = 0)
            : base(blockId, parent, numberOfSources, sourcesGap, absoluteIndex, offset)
        {
            // Runs after the base constructor has built the gain component, and only replaces its
            // localization id.
            Gain.Gain.LocalizationId = "gain_input_match";
        }

        protected override AES3SignalSource CreateSource(int index, int absoluteIndex, int offset)
        {
            // The id is "sources." plus the index, so index 3 gives "sources.3".
            return new AES3SignalSource("sources." + index, this, offset)
                       {
                           AbsoluteId = absoluteIndex,
                           GlobalIndex = index,
                           SignalSourceGroup = this
                       };
        }

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            // A registered key whose details don't implement IStateDetails<T> for the requested T
            // yields null, not the base result.
            return m_StateDetailsRegister.ContainsKey(objectId) ? m_StateDetailsRegister[objectId] as IStateDetails<T> : base.GetStateDetailsInternal<T>(objectId);
        }
    }

}
