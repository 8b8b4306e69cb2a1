
/*
 * Carries the raw UI parameter bytes of one module. The array reference is stored as given, not
 * copied.
 */
namespace DalroVio.Audio.Common.Adau.Operations
{
    public class UpdateAllUiParameters : BaseOperation
    {
        public byte[] Parameters { get; private set; }

        public UpdateAllUiParameters(uint id, byte[] uiParameters)
            : base(id)
        {
            Parameters = uiParameters;
        }
    }
}
