/*
 * Block that supports locking and reports whether locking-management mode is active.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface ILockableBlock : IBlock, ISupportLocking
    {
        bool IsLockingManagementModeActive { get; }
    }
}
