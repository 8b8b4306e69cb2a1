/*
 * Builds a group of analog signal sources on top of BaseSourceGroup. CreateSource supplies each
 * source, and state-detail lookups check one static register before the base lookup. The static
 * constructor fills that register once for the type, so every group shares the same Gain details.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;

namespace DalroVio.Audio.Common
{
    public class AnalogSourceGroup : BaseSourceGroup<AnalogSignalSource>
    {
        #region Fields

        private static readonly Dictionary<System.Enum, IStateDetails> m_StateDetailsRegister;

        #endregion
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalogSourceGroup"/> class.
        /// </summary>
        /// <param name="blockId">The block identifier.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="numberOfSources">The number of sources.</param>
        /// <param name="sourcesGap">The sources gap.</param>
        /// <param name="absoluteIndex">The absolute Index.</param>
        /// <param name="offset">An offset to make it consistent with real sources.</param>
        public AnalogSourceGroup(string blockId, IComponentContainer parent, int numberOfSources, int sourcesGap, int absoluteIndex, int offset = 0)
            : base(blockId, parent, numberOfSources, sourcesGap, absoluteIndex, offset)
        {
            // This runs after the base constructor, so it depends on that constructor having
            // already created Gain. It changes only that gain's localization id.
            Gain.Gain.LocalizationId = "gain_analog_input_match";
        }

        #endregion

        /// <summary>
        /// The runtime runs this before the first instance is built, so the register is filled
        /// before any constructor, the base one included, can reach GetStateDetailsInternal.
        /// </summary>
        static AnalogSourceGroup()
        {
            m_StateDetailsRegister = new Dictionary<System.Enum, IStateDetails>
            {
    			{ StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0, -15, 15, 0.1, 3, UnitMeasure.Decibel) }
            };
        }

        protected override AnalogSignalSource CreateSource(int index, int absoluteIndex, int offset)
        {
            // Index 2 gives the block id "sources.2" with GlobalIndex 2, while absoluteIndex goes
            // only into AbsoluteId.
            return new AnalogSignalSource($"sources.{index}", this, offset)
            {
                AbsoluteId = absoluteIndex,
                GlobalIndex = index,
                SignalSourceGroup = this
            };
        }

        protected override IStateDetails<T> GetStateDetailsInternal<T>(System.Enum objectId)
        {
            // A key found in the register never falls through to the base. If T is a type the
            // details don't implement, the cast returns null.
            if (m_StateDetailsRegister.ContainsKey(objectId))
                return m_StateDetailsRegister[objectId] as IStateDetails<T>;

            return base.GetStateDetailsInternal<T>(objectId);
        }
    }
}
