using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;

namespace DalroVio.Audio.Models.Flexa.TSeries
{
    /// <summary>
    /// Plugin used to store the T-series models without Dante. The guid is not given by the sources.
    /// </summary>
    [PluginInformation("0F6180FD-88DF-41EC-93F1-0B0202EFABCC",
        "TSeries models",
        typeof(EntityModelPlugin),
        Description = "Plugin used to store T Series models without Dante",
        Version = "1.0.0.0",
        LoadPriority = 90)]
    public sealed class TSeriesPlugin : EntityModelPlugin
    {
        /// <summary>
        /// Built once and wrapped read-only, so every plugin instance shares the same model objects.
        /// </summary>
        public static IEnumerable<IEntityModel> TSeriesModels { get; } = new List<IEntityModel>
        {
            new T302NoDante(),
            new T304NoDante(),
            new T602NoDante(),
            new T604NoDante(),
            new T902NoDante(),
            new T904NoDante()
        }.AsReadOnly();

        /// <summary>
        /// The constructor is private, so only the plugin host, via reflection, can create this plugin.
        /// </summary>
        private TSeriesPlugin(IEntityModelPluginHost host) : base(host) { }

        public override IEnumerable<IEntityModel> Models => TSeriesModels;
    }
}
