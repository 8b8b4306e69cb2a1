
/*
 * Carries whether one module's power supply is reported on, fixed when the operation is
 * constructed.
 */
namespace DalroVio.Audio.Common.Adau.Operations
{
    public class UpdatePowerSupplyStatusOperation : BaseOperation
    {
        public bool IsPowerOn { get; private set; }
        public UpdatePowerSupplyStatusOperation(uint id, bool isPowerOn)
            : base(id)
        {
            IsPowerOn = isPowerOn;
        }
    }
}
