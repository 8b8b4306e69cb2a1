/*
 * Damping control made of an editable damping factor, an editable enable flag and a lockable
 * locking state.
 */
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IDampingControl
    {
        IEditableComponent<double> DampingFactor { get; }
        IEditableComponent<bool> Enable { get; }

        ILockableEditableComponent LockingState { get; }
    }
}
