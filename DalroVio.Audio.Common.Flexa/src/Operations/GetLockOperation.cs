/*
 * Holds the locking state of the key, together with its code. The password argument is stored as
 * Code.
 */
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class GetLockOperation : BaseOperation
    {
        public LockingType LockingState { get; private set; }
        public string Code { get; private set; }
        public string Key { get; private set; }

        public GetLockOperation(string key, LockingType lockingType, string password) : base()
        {
            Key = key;
            LockingState = lockingType;
            Code = password;
        }
    }
}
