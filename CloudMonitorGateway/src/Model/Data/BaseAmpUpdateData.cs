/*
 * Base for amplifier-style update payloads. It adds a fault snapshot and two DMD flags to the
 * inherited device info and network data.
 */
using Newtonsoft.Json;
using DalroVio;
using DalroVio.Network;

namespace CloudMonitorGateway.Model.Data
{
    public abstract class BaseAmpUpdateData : BaseDeviceUpdateData
    {
        /// <summary>
        /// Sealed, so every subclass serializes with this same type tag.
        /// </summary>
        public sealed override string DataType => "$ampupdate";

        public DeviceFaultsData Faults { get; }

        public bool DMDActive { get; init; }

        public bool DMDServing { get; init; }

        protected BaseAmpUpdateData(DeviceInfoData info, DeviceFaultsData faults) : base(info) =>
            Faults = faults;
    }
}
