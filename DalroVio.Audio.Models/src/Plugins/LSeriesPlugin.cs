/*
 * Plugin that gives the host the L-series entity models and their data templates. A static
 * constructor sets up one resource dictionary and one model array, and all plugin instances share
 * them. Resources and Models just enumerate those objects. The attribute supplies the plugin's id,
 * display name and base plugin type.
 */
#region #description

#endregion

#region #using Directives

using System.Collections.Generic;
using System.Reflection;
using System.Windows;

using DalroVio.Audio.Models;
using DalroVio.Audio.Models.LSeries;
using DalroVio.Entities;
using DalroVio.Entities.Windows;
using DalroVio.Plugins;
using DalroVio.Windows.Extensions;

#endregion

namespace DalroVio.Audio.Models.Plugins
{
    [PluginInformation("01AE40DA-E351-4f06-96A6-B9CC8B8AD4CC",
        "L models",
        typeof(EntityModelPlugin),
        Author = "Alex Example", Description = "Plugin used to store L series models", Version = "1.0.0.0",
        Signature = "0228B784176D0CDE421A28DDDAB49BC25249B6CECD0DB66075613B46CA01E97C77A0AB9E75E5E041B6FE1DBBAEAB68A697C827F33CFD00964589076A823F8C9F2A0348CE49F773FBE2F566DC7FDA48DEE6BA21959587442AEE91F2325D7D8E3F32F32696FC9B6551A8509468742318CD7496575DE44A336A77B09C48574D1C40"
        )]
    public class LSeriesPlugin : EntityModelPlugin
    {
        /// <summary>
        /// Four models: three LD models and one LQ model, which is the one whose entities are LQ
        /// amplifiers. The same instances are returned on every enumeration.
        /// </summary>
        private static readonly IEntityModel[] m_Models;
        private static readonly ResourceDictionary m_Resources;

        #region Static Constructors

        static LSeriesPlugin()
        {
            m_Resources = new ResourceDictionary();
            // The pack URI selects LSeries/DataTemplates.xaml in the assembly whose name
            // _Utilities.AssemblyName gives.
            m_Resources.TrySetSource("pack://application:,,,/" + _Utilities.AssemblyName + ";component/LSeries/DataTemplates.xaml");

            m_Models = new IEntityModel[]
                                {
                                    new LD1404Model(),
                                    new LD2004Model(),
                                    new LD3004Model(),
                                    new LQ2804Model()
                                };
        }

        #endregion
        public override IEnumerable<ResourceDictionary> Resources
        {
            get
            {
                // A null dictionary gives an empty sequence, so callers never receive a null
                // entry.
                if (m_Resources != null)
                    yield return m_Resources;
            }
        }
        public override IEnumerable<IEntityModel> Models
        {
            get
            {
                // Yields the shared instances one by one instead of exposing the array.
                foreach (IEntityModel model in m_Models)
                    yield return model;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:LSeriesPlugin"/> class.
        /// </summary>
        /// <param name="host">The host.</param>
        protected LSeriesPlugin(IEntityModelPluginHost host)
            : base(host)
        { }
    }
}
