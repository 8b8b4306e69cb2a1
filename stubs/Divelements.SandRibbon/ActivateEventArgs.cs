// Stand-in for Divelements.SandRibbon.ActivateEventArgs: the data of the activation of a ribbon menu entry.
using System;

namespace Divelements.SandRibbon
{
    public class ActivateEventArgs : EventArgs
    {
    }
}
