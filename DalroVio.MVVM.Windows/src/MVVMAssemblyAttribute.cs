using System;

namespace DalroVio.MVVM.Windows
{
    /// <summary>
    /// Marks an assembly that holds views or view models: the bootstrapper puts every loaded
    /// assembly so marked into Caliburn's AssemblySource and into its container's catalog.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class MVVMAssemblyAttribute : Attribute
    {
    }
}
