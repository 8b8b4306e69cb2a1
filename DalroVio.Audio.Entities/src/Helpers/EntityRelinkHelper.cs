using System;
using System.Diagnostics;
using System.Threading;
using DalroVio.Entities;

namespace DalroVio.Audio.Entities.Helpers
{
    /// <summary>
    /// Relinking a device whose network settings changed: commands are held while the device
    /// moves and reboots, then the link resumes and the entity initializes again.
    /// </summary>
    public static class EntityRelinkHelper
    {
        /// <summary>
        /// How long the device is left to drop its old address before the link resumes.
        /// </summary>
        public static int RelinkDelayMs { get; set; } = 7500;

        /// <summary>
        /// How long the resumed link is waited for.
        /// </summary>
        public static int RelinkTimeoutMs { get; set; } = 60000;

        public static bool RelinkEntity(IRemoteableEntity entity, Action rebootWaitBegin = null, Action rebootWaitEnd = null)
        {
            if (!(entity is RemoteableEntity remoteable))
                return false;

            rebootWaitBegin?.Invoke();
            try
            {
                remoteable.PauseCommunicationLink();
                Thread.Sleep(RelinkDelayMs);
                remoteable.ResumeCommunicationLink(true, true);

                var watch = Stopwatch.StartNew();
                while (!remoteable.IsLinkActive && watch.ElapsedMilliseconds < RelinkTimeoutMs)
                    Thread.Sleep(100);

                return remoteable.IsLinkActive;
            }
            finally
            {
                rebootWaitEnd?.Invoke();
            }
        }
    }
}
