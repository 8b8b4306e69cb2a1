/*
 * Declares two constant strings in braced GUID form, each naming one event.
 */
using System;

namespace DalroVio.Audio.Extensions.Events
{
    public static class EventIdentifiers
    {
        public const String ApplicationRunning      = "{8ED0EB72-5235-44fa-8408-F7D0CF774605}";
        public const String LinkLost                = "{3C0442F2-4B4C-4da3-B2D9-60BF06FEDF85}";
    }
}
