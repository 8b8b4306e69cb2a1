using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Common
{
    /// <summary>
    /// Represents a group of USB source objects.
    /// </summary>
    public class USBSourceGroup : BaseSourceGroup<USBSignalSource>
    {
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        static USBSourceGroup()
        {
            // Group gain defaults to 0 dB, is limited to -48 to +12 dB, and moves in steps of 0.1.
            // The last numeric argument is 3; its meaning is not shown here.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                { StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0, -48, 12, 0.1, 3, UnitMeasure.DecibelUnspecified) }
            };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="USBSourceGroup" /> class.
        /// </summary>
        /// <param name="blockId">The block unique identifier.</param>
        /// <param name="parent">The parent object.</param>
        /// <param name="numberOfSources">The number of sources.</param>
        /// <param name="sourcesGap">The sources gap.</param>
        /// <param name="absoluteIndex">The absolut index.</param>
        /// <param name="offset">The offset.</param>
        public USBSourceGroup(string blockId, IComponentContainer parent, int numberOfSources, int sourcesGap, int absoluteIndex, int offset = 0) : base(blockId, parent, numberOfSources, sourcesGap, absoluteIndex, offset)
        {
            // Gives the group gain its own localization key instead of the inherited one.
            Gain.Gain.LocalizationId = "gain_input_match";
        }

        /// <summary>
        /// Creates a source at the given index.
        /// </summary>
        /// <param name="index">The source index.</param>
        /// <param name="absoluteIndex">The source absolute index.</param>
        /// <param name="offset">The Gain offset.</param>
        protected override USBSignalSource CreateSource(int index, int absoluteIndex, int offset)
        {
            // Each source's id is "sources.<index>". It carries both the local index (GlobalIndex)
            // and the absolute id, and links back to this group.
            return new USBSignalSource("sources." + index, this, offset) { AbsoluteId = absoluteIndex, GlobalIndex = index, SignalSourceGroup = this };
        }

        /// <inheritdoc />
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> result;

            // Keys found in the static register override the base state details, so the gain
            // limits above replace the inherited ones.
            if (m_stateDetailsRegister.TryGetValue(objectId, out var value))
            {
                result = value as IStateDetails<T>;
            }
            else
            {
                result = base.GetStateDetailsInternal<T>(objectId);
            }

            return result;
        }
    }
}
