using System.ComponentModel;

namespace DalroVio.Entities.Components;

/// <summary>
/// Whether a locking operation reads or writes; the descriptions give the text for each.
/// </summary>
public enum LockingOperation
{
    [Description( "Get" )]
    Get,

    [Description( "Set" )]
    Set,

    /// <summary>
    /// Name another version gives to <see cref="Set"/> when it sends a new locking state.
    /// </summary>
    Lock = Set,

    /// <summary>
    /// Name another version gives to <see cref="Set"/> when a lock switch sends the new state.
    /// </summary>
    Toggle = Set,

    /// <summary>
    /// Name another version gives to <see cref="Get"/> when it only reads the locking state.
    /// </summary>
    Check = Get,

    /// <summary>
    /// Name another version gives to <see cref="Get"/> when it reads the locking areas back to
    /// unlock them.
    /// </summary>
    Unlock = Get,

    LockDevices = 2,
    NewGlobal,
    Locking = Set
}
