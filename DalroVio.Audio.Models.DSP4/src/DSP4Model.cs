using System.Collections.Generic;
using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.Audio.Entities;
using DalroVio.CurvesOperations;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Grouping;
using DalroVio.FirmwareUpdate;
using DalroVio.Network;

using DalroVio.Windows.Grouping;
namespace DalroVio.Audio.Models.DSP4
{
    /// <summary>
    /// DSP4 model implementation.
    /// </summary>
    public class DSP4Model : BaseDSP4Model, ISupportDampingControl, IFirmwareUpdatableModel, IProvideFirmwareModelId
    {
        /// <summary>
        /// The register is static, so it is shared by every instance, and it is empty unless
        /// entries are added elsewhere.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister = new();

        /// <summary>
        /// Initialize the model.
        /// </summary>
        public DSP4Model() : base("")
        {
        }

        /// <summary>
        /// Attempt to retrieve a state description
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails? details)
        {
            // Entries in this register take precedence over the base model's details for the same
            // descriptor.
            if (m_StateDetailsRegister.TryGetValue(descriptor, out details))
            {
                return true;
            }
            // On a miss, the base model is consulted, and its result and out value are returned as
            // they are.
            return base.TryExtractStateDetails(descriptor, out details);
        }
        /// <summary>
        /// Retrieves whether this model can be a member of this type of group
        /// </summary>
        public bool SupportGroupType(GroupModelType type)
        {
            // Only ungrouped, processing and metering memberships are accepted; any other group
            // type falls through to false.
            switch (type)
            {
                case GroupModelType.None:
                    return true;
                case GroupModelType.Processing:
                    return true;
                case GroupModelType.Metering:
                    return true;
            }
            return false;
        }

    }
}
