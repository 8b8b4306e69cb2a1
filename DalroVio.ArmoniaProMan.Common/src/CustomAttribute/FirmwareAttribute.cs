/*
 * Plain class, not derived from Attribute, wrapping one firmware string that stays publicly
 * settable after construction.
 */
namespace DalroVio.ArmoniaProMan.Common.CustomAttribute
{
    public class FirmwareAttribute
    {
        public string FirmwareValue { get; set; }

        public FirmwareAttribute(string firmwareValue)
        {
            FirmwareValue = firmwareValue;
        }

    }
}
