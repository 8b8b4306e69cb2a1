namespace DalroVio.Entities.Firmware
{
    public static class FirmwareVersionHelper
    {
        /// <summary>
        /// The version a device reports as <paramref name="firmwareVersionString" />, read the way
        /// its model reads it (<see cref="IProvideFwVersionParse" />) or else in the common form;
        /// <see cref="FirmwareVersion.Empty" /> when it can't be read.
        /// </summary>
        public static FirmwareVersion GetFirmwareVersion(string firmwareVersionString, IFirmwareUpdatableModel model)
        {
            if (model is IProvideFwVersionParse parser)
            {
                return parser.ParseFirmwareVersion(firmwareVersionString);
            }

            return FirmwareVersion.TryParse(firmwareVersionString, out var version) ? version : FirmwareVersion.Empty;
        }
    }
}
