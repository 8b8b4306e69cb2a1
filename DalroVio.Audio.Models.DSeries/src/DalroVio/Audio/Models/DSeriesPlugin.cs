/*
 * Exposes a fixed catalogue of D series model instances, plus a XAML resource dictionary, to the
 * host as a WPF entity-model plugin. The static constructor builds both once per process. Because
 * they are static, every plugin instance returns the same objects. Resources and Models are
 * iterators over that shared state, so nothing is enumerated until the host walks them.
 */
using DalroVio.Audio.Common.Windows;
using DalroVio.Audio.Models.DSeries;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;
using DalroVio.Windows.Extensions;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace DalroVio.Audio.Models
{
    namespace Plugins
    {
        /// <summary>
        /// Registers the class under its identifier and display name as an entity-model plugin,
        /// with load priority 90.
        /// </summary>
        [PluginInformation("72C56275-EFB5-4417-B0AC-D6CF85D7095E", "D models", typeof(EntityModelPlugin), Signature = "C345702C962212D286569CD1A77CAF5B583C4FD2BDD9E82B2E2C15EBBB1BDE41567259F8E05CB36ABE772CB3818F31D1BBAA042A069F8FD56E14DC95D72644720E9A4266E2E4F6F18E0CCB8563552AB1E315B924BF08DB26B09F63BA393D11624A46E42B7B995BCC18F59C8B8ACE4063EED9E5EB83BF388AC90901C9B57F25F6", Version = "2.2.3.16", Author = "Jordan Example", Description = "Plugin used to store D series models", LoadPriority = 90)]
        public class DSeriesPlugin : WpfEntityModelPlugin
        {
            /// <summary>
            /// Filled once in the static constructor; its element order is the order Models yields.
            /// </summary>
            private static readonly IEntityModel[] m_Models;
            private static readonly ResourceDictionary? m_Resources;

            static DSeriesPlugin()
            {
                m_Resources = new ResourceDictionary();
                // The pack URI uses the executing assembly's simple name, so DataTemplates.xaml is
                // looked up inside this plugin's own assembly.
                m_Resources.TrySetSource($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};component/DataTemplates.xaml");
                // Each base model is listed next to its R counterpart.
                m_Models = new IEntityModel[]
                {
                    new D1502Model(),
                    new D1502RModel(),
                    new D1604Model(),
                    new D1604RModel(),
                    new D2002Model(),
                    new D2002RModel(),
                    new D2004Model(),
                    new D2004RModel(),
                    new D3002Model(),
                    new D3002RModel(),
                    new D4002Model(),
                    new D4002RModel(),
                };
            }

            /// <summary>
            /// Gets the resources defined in xaml code (where available).
            /// </summary>
            public override IEnumerable<ResourceDictionary?> Resources
            {
                get {
                    if (m_Resources is not null) {
                        yield return m_Resources;
                    }
                }
            }

            /// <summary>
            /// Gets the supported models.
            /// </summary>
            public override IEnumerable<IEntityModel> Models
            {
                get {
                    // Yielding element by element hands callers an iterator rather than the array
                    // itself, so they cannot cast back and modify the shared array.
                    foreach (var m in m_Models) {
                        yield return m;
                    }
                }
            }

            /// <summary>
            /// Only passes the host through to the base class.
            /// </summary>
            protected DSeriesPlugin(IEntityModelPluginHost host) : base(host)
            {
            }
        }
    }
}
