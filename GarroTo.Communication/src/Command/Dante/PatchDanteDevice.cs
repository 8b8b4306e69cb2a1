using DalroVio.Wrapper.Audinate.Models;

namespace GarroTo.Communication.Command.Dante
{
    /// <summary>
    /// Asks the service to patch the receive channels of a Dante device.
    /// </summary>
    public class PatchDanteDevice : BaseServiceCommand<PatchDanteDevice.PatchingInfos>
    {
        public const string CODE = "PD";

        public PatchDanteDevice() : base(CODE)
        {
        }

        public class PatchingInfos
        {
            public string DeviceName { get; }

            public DanteSubscription[] PatchingInfo { get; }

            /// <summary>
            /// How many entries of <see cref="PatchingInfo"/> are applied.
            /// </summary>
            public uint NumberOfPatching { get; }

            public PatchingInfos(string deviceName, DanteSubscription[] patchingInfo, uint numberOfPatching)
            {
                DeviceName = deviceName;
                PatchingInfo = patchingInfo;
                NumberOfPatching = numberOfPatching;
            }

            public override string ToString() => $"{DeviceName} ({NumberOfPatching})";
        }
    }
}
