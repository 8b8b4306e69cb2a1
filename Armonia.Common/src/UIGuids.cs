using System;

namespace Armonia.Common
{
    /// <summary>
    /// Ids of the shared parts of the shell: the option groups and the ribbon sections/groups that the
    /// application and the plugins look up or add. They only tie the parts together inside one run, so
    /// each id is made once per process.
    /// </summary>
    public static class UIGuids
    {
        public static class Options
        {
            public static class Groups
            {
                public static readonly Guid General = Guid.NewGuid();
                public static readonly Guid Communication = Guid.NewGuid();
                public static readonly Guid AccessManager = Guid.NewGuid();
                public static readonly Guid FFMpegDisclaimer = Guid.NewGuid();
                public static readonly Guid Appearance = Guid.NewGuid();
                public static readonly Guid MeasurementLogging = Guid.NewGuid();
            }
        }

        public static class Ribbon
        {
            public static class Sections
            {
                public static readonly Guid View = Guid.NewGuid();
                public static readonly Guid Plugins = Guid.NewGuid();
            }

            public static class Groups
            {
                public static readonly Guid Plugins = Guid.NewGuid();
                public static readonly Guid ShowHide = Guid.NewGuid();
            }
        }
    }
}
