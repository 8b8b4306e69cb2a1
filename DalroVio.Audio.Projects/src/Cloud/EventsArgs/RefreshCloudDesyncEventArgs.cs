using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Projects.Cloud.EventsArgs
{
    /// <summary>
    /// The version conflicts found by a cloud synch, handed to the user to resolve each one.
    /// </summary>
    public class RefreshCloudDesyncEventArgs : EventArgs
    {
        public List<CloudProjectDesyncEventArgs> CloudProjects { get; } = new List<CloudProjectDesyncEventArgs>();

        public bool CanCancel { get; }

        public RefreshCloudDesyncEventArgs(bool canCancel)
        {
            CanCancel = canCancel;
        }
    }
}
