using DalroVio.Entities;

namespace DalroVio.Audio.Common.Verso.Operations
{
    /// <summary>
    /// The fast meters a Verso pushes: the state of its power inputs.
    /// </summary>
    public class FastMeterOperation : Operation
    {
        public HwGpioMeters HwGpio { get; } = new HwGpioMeters();

        public class HwGpioMeters
        {
            public bool PoEStatus { get; set; }

            public bool UsbCStatus { get; set; }
        }
    }
}
