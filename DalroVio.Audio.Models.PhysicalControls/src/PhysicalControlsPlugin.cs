/*
 * Supplies the plugin host with the physical control entity models. The model list is built once,
 * the first time the type is used, and every plugin instance shares it. The same list is exposed
 * as the plugin's Models and as a static read-only list. A debug-only model is added when the
 * version handler reports a debug build.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Models.PhysicalControls.Models;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;
using DalroVio.Versioning;
namespace DalroVio.Audio.Models.PhysicalControls
{
    [PluginInformation("8CB095FB-034A-4F2D-9956-14E3CFB6270F", "Physical Controls", typeof(EntityModelPlugin), LoadPriority = 90,
        Author = "John Smith",
        Description = "Plugin used to store physical controls models",
        Signature = "PLUGIN_SIGNATURE_PLACEHOLDER",
        Version = "3.0.1.16")]
    public class PhysicalControlsPlugin : EntityModelPlugin
    {
        /// <summary>
        /// Filled only by the static constructor. Both properties below return this same array.
        /// </summary>
        private static readonly IEntityModel[] m_models;
        public override IEnumerable<IEntityModel> Models
        {
            get { return m_models; }
        }
        public static IReadOnlyList<IEntityModel> PhysicalModels
        {
            get { return m_models; }
        }
        static PhysicalControlsPlugin()
        {
            var models = new List<IEntityModel>
            {
                new ViewHostStandaloneModel(),
                new LevelModel(),
                new SourceSelectorModel(),
                new SceneSelectorModel(),
                new TouchPanelModel(),
                new SysStandbyGpiModel(),
                new VersoModel()
            };
            // The list therefore holds seven models in a normal build and eight in a debug build.
            if (VersionHandler.IsDebug)
                models.Add(new DebugSourceSelectorByPriorityModel());
            m_models = models.ToArray();
        }
        protected PhysicalControlsPlugin(IEntityModelPluginHost host) : base(host)
        {
        }
    }
}
