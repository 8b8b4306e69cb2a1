/*
 * Registers the Nota series with the plugin host: an entity-model plugin whose Models property
 * exposes one shared, read-only list that holds a single Nota142Model.
 */
using DalroVio.Audio.Models.Flexa.Nota.Models;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Nota
{
	[PluginInformation(
		guid: "AC7AA4F2-5D1C-4172-8DB1-9E6B05A26089",
		name: "Nota series models",
		baseType: typeof(EntityModelPlugin),
		Author = "Sample Developer",
		Description = "Plugin used to store Nota series models",
		LoadPriority = 90,
		Signature = @"4F593A6AD29CDDC94EBFAC91F3F8C7287972C5B067C90EBA5AC24EA557A8329F496B017F24A145A46C05279C7DDD0EDB853E0B9B7867D0FCFD11E449CE18B3B09F4C936326F25353B805E364E25E6494C7E4FB31653ABBB625612B84AF560632E675A52CF4AFB6C352A015CDDD3A129D5242F2034BE2C13E9DC177E9DF3D6B13",
		Version = "1.1.3.16")]
	public sealed class NotaSeriesPlugin : EntityModelPlugin
	{
		/// <summary>
		/// Static, so the single Nota142Model instance is created once and shared by every plugin
		/// instance; AsReadOnly stops callers from adding or removing models.
		/// </summary>
		public static IEnumerable<IEntityModel> NotaSeriesModels { get; } = new List<IEntityModel>
		{
			new Nota142Model()
		}.AsReadOnly();

		private NotaSeriesPlugin(IEntityModelPluginHost host) : base(host) { }
		/// <summary>
		/// Returns the same static list on every access, not a copy.
		/// </summary>
		public override IEnumerable<IEntityModel> Models => NotaSeriesModels;
	}
}
