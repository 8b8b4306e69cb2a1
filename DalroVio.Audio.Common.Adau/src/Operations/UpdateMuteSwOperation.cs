/*
 * Carries the mute switch state reported for one module, set once at construction.
 */
namespace DalroVio.Audio.Common.Adau.Operations
{
    public class UpdateMuteSwOperation : BaseOperation
    {
        public bool IsMuteOn { get; private set; }
        public UpdateMuteSwOperation(uint id, bool isMuteOn)
            : base(id)
        {
            IsMuteOn = isMuteOn;
        }
    }
}
