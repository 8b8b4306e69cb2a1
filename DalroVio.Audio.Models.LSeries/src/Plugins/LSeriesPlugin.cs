/*
 * Registers the L series models and their data templates with the entity model plugin host. The
 * static constructor runs once per process. It loads a resource dictionary from a pack URI built
 * from this assembly's name, and it creates one shared instance of each of the four models.
 * Resources and Models hand these out through iterators, so callers never get the backing array.
 * The instance constructor only forwards the host to WpfEntityModelPlugin.
 */
using DalroVio.Audio.Common.Windows;
using DalroVio.Audio.Models.LSeries;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;
using DalroVio.Windows.Extensions;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace DalroVio.Audio.Models.Plugins
{
    [PluginInformation("01AE40DA-E351-4f06-96A6-B9CC8B8AD4CC",
                       "L models",
                       typeof(EntityModelPlugin),
                       Author = "Sample Author",
                       Description = "Plugin used to store L series models",
                       LoadPriority = 90,
                       Version = "2.2.3.16",
                       Signature = "0228B784176D0CDE421A28DDDAB49BC25249B6CECD0DB66075613B46CA01E97C77A0AB9E75E5E041B6FE1DBBAEAB68A697C827F33CFD00964589076A823F8C9F2A0348CE49F773FBE2F566DC7FDA48DEE6BA21959587442AEE91F2325D7D8E3F32F32696FC9B6551A8509468742318CD7496575DE44A336A77B09C48574D1C40")]
    public class LSeriesPlugin : WpfEntityModelPlugin
    {
        #region Fields

        private static readonly IEntityModel[] m_Models;
        private static readonly ResourceDictionary m_Resources;

        #endregion

        #region Constructors

        static LSeriesPlugin()
        {
            m_Resources = new ResourceDictionary();
            // The assembly name is read at run time, so the URI still points to DataTemplates.xaml
            // inside this assembly after the assembly is renamed.
            m_Resources.TrySetSource($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};component/DataTemplates.xaml");

            // These instances are shared by every plugin instance and every enumeration of Models.
            // Models yields them in the order listed here.
            m_Models = new IEntityModel[] { new LD1404Model(),
                                            new LD2004Model(),
                                            new LD3004Model(),
                                            new LQ2804Model() };
        }
        protected LSeriesPlugin(IEntityModelPluginHost host) : base(host)
        {
        }

        #endregion

        #region Properties

        public override IEnumerable<ResourceDictionary> Resources
        {
            get
            {
                // Yields at most one dictionary.
                if (m_Resources != null)
                    yield return m_Resources;
            }
        }
        public override IEnumerable<IEntityModel> Models
        {
            get
            {
                // Yielding the items one by one keeps callers from casting the result back to the
                // array and replacing its entries.
                foreach (IEntityModel m in m_Models)
                    yield return m;
            }
        }

        #endregion
    }
}
