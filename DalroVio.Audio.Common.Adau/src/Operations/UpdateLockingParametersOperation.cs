
/*
 * Wraps a module's raw locking bytes in a LockingData object built at construction and exposed as
 * Locking.
 */
namespace DalroVio.Audio.Common.Adau.Operations
{
    public class UpdateLockingParametersOperation : BaseOperation
    {
        public LockingData Locking { get; private set; }

        public UpdateLockingParametersOperation(uint moduleId, byte[] lockingBytes)
            : base(moduleId)
        {
            Locking = new LockingData(lockingBytes);
        }
    }
}
