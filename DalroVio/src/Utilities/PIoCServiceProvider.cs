using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Reflection;

namespace DalroVio.Utilities
{
    /// <summary>
    /// Service locator over a MEF container: services are the exports of the catalogs given at
    /// construction and of the assemblies added later (plugins). The newest provider becomes the
    /// one <see cref="PIoC" /> resolves through.
    /// </summary>
    public class PIoCServiceProvider : IServiceProvider
    {
        private readonly AggregateCatalog m_catalog;

        /// <summary>
        /// Gets the container, e.g. to compose a batch of exported values into it.
        /// </summary>
        public CompositionContainer Container { get; }

        public PIoCServiceProvider(IEnumerable<ComposablePartCatalog> catalogs)
        {
            m_catalog = new AggregateCatalog(catalogs ?? Enumerable.Empty<ComposablePartCatalog>());
            Container = new CompositionContainer(m_catalog, CompositionOptions.IsThreadSafe);

            PIoC._SetProvider(this);
        }

        public bool ContainsAssemblyCatalog(Assembly assembly)
        {
            return m_catalog.Catalogs.OfType<AssemblyCatalog>().Any(c => c.Assembly == assembly);
        }

        /// <summary>
        /// Adds the exports of <paramref name="assembly" />; an assembly already added is skipped.
        /// </summary>
        public void AddAssemblyToCatalog(Assembly assembly)
        {
            if (assembly == null) throw new ArgumentNullException(nameof(assembly));

            lock (m_catalog)
            {
                if (!ContainsAssemblyCatalog(assembly))
                {
                    m_catalog.Catalogs.Add(new AssemblyCatalog(assembly));
                }
            }
        }

        /// <summary>
        /// Satisfies the imports of an object the container did not create.
        /// </summary>
        public void BuildUp(object instance) => Container.SatisfyImportsOnce(instance);

        /// <summary>
        /// Returns every export of the service's contract.
        /// </summary>
        public IEnumerable<object> GetAllInstances(Type service)
        {
            return Container.GetExportedValues<object>(AttributedModelServices.GetContractName(service));
        }

        /// <summary>
        /// Returns the export of the contract named <paramref name="key" />, or of the service type
        /// when no key is given.
        /// </summary>
        /// <exception cref="InvalidOperationException">Nothing is exported under the contract.</exception>
        public object GetInstance(Type service, string key)
        {
            var contract = string.IsNullOrEmpty(key) ? AttributedModelServices.GetContractName(service) : key;
            var exports = Container.GetExportedValues<object>(contract).ToList();

            if (exports.Count == 0)
            {
                throw new InvalidOperationException($"Could not locate any instances of contract {contract}.");
            }

            return exports[0];
        }

        public object GetService(Type serviceType)
        {
            return Container.GetExportedValues<object>(AttributedModelServices.GetContractName(serviceType)).FirstOrDefault();
        }
    }
}
