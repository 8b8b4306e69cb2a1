/*
 * A group of DigitalSignalSource children. Each child is named "sources.<index>" and linked back
 * to the group. Its Description ends with the user-facing index range, shifted by the offset. Gain
 * state details come from a static register shared by all groups, and other keys go to the base
 * lookup. On AES67-only models, the group's localization id gets an "_aes67" suffix.
 */
namespace DalroVio.Audio.Common
{
    using System.Collections.Generic;
    using System.Linq;

    using DalroVio.Audio.Common.Components;
    using DalroVio.Audio.Components.Details;
    using DalroVio.Entities;
    using DalroVio.Entities.Components;
    using DalroVio.Entities.Components.Generic;
    using DalroVio.Entities.Interfaces;


    public class DigitalSourceGroup : BaseSourceGroup<DigitalSignalSource>
    {
        #region Fields 

        /// <summary>
        /// This register is filled once in the static constructor and then only read. Every
        /// instance shares it.
        /// </summary>
        private static readonly Dictionary<System.Enum, IStateDetails> m_stateDetailsRegister;

        private readonly string m_descriptionSuffix;

        #endregion

        #region Properties

        public override string Description => base.Description + " " + m_descriptionSuffix;
        #endregion

        #region Constructors

        static DigitalSourceGroup()
        {
            m_stateDetailsRegister = new Dictionary<System.Enum, IStateDetails>();

            // Gain is the only key registered, so every group gets the same numeric details in
            // decibels.
            m_stateDetailsRegister.Add(StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0.0, -48.0, 12.0, 0.1, 3, DalroVio.Globalization.UnitMeasure.DecibelUnspecified));
        }

        public DigitalSourceGroup(string blockId, IComponentContainer parent,
            int numberOfSources, int sourcesGap, int absoluteIndex, int offset = 0)
            : base(blockId, parent, numberOfSources, sourcesGap, absoluteIndex, offset)
        {
            // The suffix is computed once, from the sources that exist after base construction.
            // For example, user indices 1 to 8 with offset 16 give "17-24". With no sources, Min
            // throws.
            m_descriptionSuffix = $"{Sources.Min(x => x.GlobalIndexForUser) + offset}-{Sources.Max(x => x.GlobalIndexForUser) + offset}";

            Gain.Gain.LocalizationId = "gain_input_match";

            // Default
            if ((RootEntity?.Model as ISupportAes67Source) is { } so and not ISupportDanteSource)
            {
                LocalizationId = blockId.ToLowerInvariant() + "_aes67";
            }
        }
        #endregion

        #region Method Overrides

        protected override DigitalSignalSource CreateSource(int index, int absoluteIndex, int offset)
        {
            // The child's offset, absolute id and group reference are set here. The index is used
            // both in the block id and as GlobalIndex.
            var source = new DigitalSignalSource("sources." + index, this, offset)
            {
                AbsoluteId = absoluteIndex,
                GlobalIndex = index,
                SignalSourceGroup = this
            };

            return source;
        }

        protected override IStateDetails<T> GetStateDetailsInternal<T>(System.Enum objectId)
        {
            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                // The "as" cast returns null if the registered details are not IStateDetails<T>
                // for the requested T.
                return m_stateDetailsRegister[objectId] as IStateDetails<T>;
            }

            return base.GetStateDetailsInternal<T>(objectId);
        }
        #endregion

    }
}
