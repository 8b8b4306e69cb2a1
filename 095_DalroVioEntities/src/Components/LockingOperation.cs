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
    Set
}
