/*
 * Extracts a serial from product strings and keeps the preset load protection value for one
 * module.
 */
namespace DalroVio.Audio.Common.Adau.Operations
{
    public class UpdateDeviceInfoOperation : BaseOperation
    {
        public readonly string Serial;
        public readonly string PresetLoadProtection;

        public UpdateDeviceInfoOperation(uint id, string discoveryString, string vendorString, string presetLoadProtection)
            : base(id)
        {
            // The vendor string is tried first, then the discovery string. If both decode to null,
            // an empty four-element array leaves Serial as "<NONE>".
            string[] productString = AdauHelper.DecodeProductString(vendorString);
            if (productString == null)
            {
                productString = AdauHelper.DecodeProductString(discoveryString);
                if (productString == null)
                {
                    productString = new string[4];
                }
            }

            Serial = productString[3] ?? "<NONE>";
            PresetLoadProtection = presetLoadProtection;

        }
    }
}
