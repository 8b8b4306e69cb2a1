using System;
using System.Linq;

namespace DalroVio.Windows
{
    /// <summary>
    /// Tells whether the WPF code runs on the cross-platform XPF runtime rather than on the
    /// Windows one.
    /// </summary>
    public static class XpfRuntime
    {
        /// <summary>
        /// True when the XPF runtime's own assembly ("Atlantis", or one of the
        /// CynoNor.Xpf.Atlantis family) is loaded in the process.
        /// </summary>
        public static bool IsRunningUnderXpf =>
            AppDomain.CurrentDomain.GetAssemblies().Any(assembly =>
            {
                var name = assembly.GetName().Name;
                return name == "Atlantis" || (name != null && name.StartsWith("CynoNor.Xpf.Atlantis", StringComparison.Ordinal));
            });
    }
}
