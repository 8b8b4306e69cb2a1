/*
 * Registers the seven DSP K series models as an entity model plugin. The static constructor builds
 * the model array once, and every plugin instance shares it. Models returns KDSPModels, which
 * yields the entries one at a time in array order.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Models.KSeries 
{
	using Entities = DalroVio.Entities;

	[Plugins.PluginInformation("881AA2A0-6E44-4308-8D13-AFCA46BDB6A1", "KDSP models", typeof(Entities.EntityModelPlugin),
		Author = "Alex Writer",
		Description = "Plugin used to store K series models",
		LoadPriority = 90,
		Signature = "4F5D7A2496FBD55BA6D004770CC8F63CAE322019E5DFB7CEBCF1FF42FD91F333B3F9497E27057E19DAF9EC5845DBD5621B9FB3EE82ABFF3AEF8E0A7CBAD80D5E2E2FE2BCDA27DBAC8CB4FFD1FA79FEB4F159EFCE991F58C3C86D6FC1866C58B02131860E80402259FCA4E70822EAC0383D19A4B185F42E89A626F3B19D654E44",
		Version = "2.0.1.16")]
	public class KDSPSeriesPlugin : Entities.EntityModelPlugin
	{
		#region Fields

		private static readonly Entities.IEntityModel[] m_Models;

		#endregion

		#region Constructors

		static KDSPSeriesPlugin()
		{
			m_Models = new Entities.IEntityModel[]
			{
				new KDSPSeries.K10DSPModel(),
				new KDSPSeries.K20DSPModel(),
				new KDSPSeries.K2DSPModel(),
				new KDSPSeries.K3DSPModel(),
				new KDSPSeries.K4DSPModel(),
				new KDSPSeries.K6DSPModel(),
				new KDSPSeries.K8DSPModel(),
			};
		}

		private KDSPSeriesPlugin(Entities.Interfaces.IEntityModelPluginHost host)
			: base(host)
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Iterates by index inside an iterator, so callers get a lazy sequence rather than the
		/// array itself and cannot replace its entries.
		/// </summary>
		public static IEnumerable<Entities.IEntityModel> KDSPModels
		{
			get
			{
				var length = m_Models.Length;
				for (var i = 0; i < length; ++i)
				{
					yield return m_Models[i];
				}
			}
		}

		public override IEnumerable<Entities.IEntityModel> Models
		{
			get
			{
				return KDSPModels;
			}
		}

		#endregion
	}
}
