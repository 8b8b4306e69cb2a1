using DalroVio.Entities;

namespace DalroVio.Audio.Common.Adau.Operations
{
    /// <summary>
    /// Class <see cref="GetSlotLockingOperation"/> for getting slot locking
    /// </summary>
    public class GetSlotLockingOperation : BaseOperation
    {
        /// <summary>
        /// These hold values for the device as a whole. The module id is always 0.
        /// </summary>
        public ushort PasswordCode { get; private set; }
        public ushort LockingData { get; private set; }

        /// <summary>
        /// Constructor for GetSlotLockingOperation
        /// </summary>
        /// <param name="passwordCode"></param>
        /// <param name="lockingData"></param>
        public GetSlotLockingOperation(ushort passwordCode, ushort lockingData)
            : base(0)
        {
            PasswordCode = passwordCode;
            LockingData = lockingData;
        }
    }
}
