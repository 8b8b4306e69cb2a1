using DalroVio.Audio.Models.Flexa.Nova._4XLSeries.Aes67;
using DalroVio.Audio.Models.Flexa.Nova._4XLSeries.Dante;
using DalroVio.Audio.Models.Flexa.Nova._8LSeries.Aes67;
using DalroVio.Audio.Models.Flexa.Nova._8LSeries.Dante;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;

namespace DalroVio.Audio.Models.Flexa.Nova
{
	/// <summary>
	/// Plugin used to store the Nova 4XL and 8L models, with Dante and with AES67. The guid is not given by the sources.
	/// </summary>
	[PluginInformation(
		guid: "CB162705-0FD9-4A6D-8F5C-58CB8C6270A0",
		name: "Nova series models",
		baseType: typeof(EntityModelPlugin),
		Description = "Plugin used to store Nova series models",
		LoadPriority = 90,
		Version = "1.0.0.0")]
	public sealed class NovaSeriesPlugin : EntityModelPlugin
	{
		/// <summary>
		/// Built once and wrapped read-only, so every plugin instance shares the same model list.
		/// </summary>
		public static IEnumerable<IEntityModel> NovaSeriesModels { get; } = new List<IEntityModel>
		{
			new Nova4XL5KModel(),
			new Nova4XL12KModel(),
			new Nova4XL16KModel(),
			new Nova4XL12KAes67Model(),
			new Nova4XL16KAes67Model(),
			new Nova8L1KModel(),
			new Nova8L2KModel(),
			new Nova8L4KModel(),
			new Nova8L8KModel(),
			new Nova8L8KHPModel(),
			new Nova8L2KAes67Model(),
			new Nova8L4KAes67Model(),
			new Nova8L8KAes67Model()
		}.AsReadOnly();

		private NovaSeriesPlugin(IEntityModelPluginHost host) : base(host) { }

		/// <summary>
		/// Returns the shared static list rather than a per-instance copy.
		/// </summary>
		public override IEnumerable<IEntityModel> Models => NovaSeriesModels;
	}
}
