/*
 * Immutable operation that holds two raw bytes: a lock state and a locked section size. The code
 * here does not interpret either of them.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.KFRONT
{
    public class GetLockStatus : Operation
    {
        private readonly byte m_LockState;
        public byte LockState { get { return m_LockState; } }

        private readonly byte m_LockedSectionSize;
        public byte LockedSectionSize { get { return m_LockedSectionSize; } }

        public GetLockStatus(byte lockState, byte lockedSectionSize)
        {
            m_LockState = lockState;
            m_LockedSectionSize = lockedSectionSize;
        }
    }
}
