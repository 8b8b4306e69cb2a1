/*
 * Adds each non-dynamic assembly loaded in the current application domain to the provider's
 * catalog, skipping ones it already holds, so repeat calls add only new ones.
 */
using System.Linq;
using DalroVio.Utilities;

namespace DalroVio.Extensions
{
    public static class PIoCServiceProviderExtensions
    {
        public static void RegisterAllAppDomainAssemblies(this PIoCServiceProvider serviceProvider)
        {
            // The list is built in full before any add, so every containment check sees the
            // catalog as it stood on entry.
            var assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(x => !x.IsDynamic && !serviceProvider.ContainsAssemblyCatalog(x)).ToList();

            foreach (var assembly in assemblies)
                serviceProvider.AddAssemblyToCatalog(assembly);
        }
    }
}
