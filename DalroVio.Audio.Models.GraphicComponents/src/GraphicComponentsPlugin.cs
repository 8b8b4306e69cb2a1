/*
 * Supplies three graphic component models (image, note and connection path) and one WPF resource
 * dictionary of data templates to the entity-model plugin host. The static constructor builds both
 * once, and every instance shares them. Resources and Models only enumerate those static fields.
 * The attribute carries the plugin's identifier, parent plugin type, load priority and signature.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using DalroVio.Audio.Common.Windows;
using DalroVio.Audio.Models.GraphicComponents.Models;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Windows.Extensions;
using DalroVio.Plugins;

namespace DalroVio.Audio.Models.GraphicComponents
{
	/// <summary>
	/// Plugin used to store graphic components models.
	/// </summary>
	[PluginInformation("BEE85D56-B324-4EA0-A8AF-858D1B1B32FB", "Graphic Components Models", typeof(EntityModelPlugin),
	Author = "Alex Sample",
	Description = "Plugin used to store graphic components models",
	LoadPriority = 90,
	Signature = "37447B71C5477693AC8019CE21E25697A1A832E4A3CB59265BA380F850B3B50" +
	            "F95F1EF63100F3FE06C9EB21F8757A290351FAB0271625424B26BAA159325EAC" +
	            "DD075FC3071243E2A99572C8256278B142C9E0486DD57B9CE0003CDB4A3792E8" +
	            "9BD296FEB2712A295C0CE0772F1CEAB34C8265A6AA2FAA3B77175B278523CF0FA",
	Version = "2.2.3.16")]
	public class GraphicComponentsPlugin : WpfEntityModelPlugin
	{
		#region Fields

		/// <summary>
		/// Array order is the order in which Models yields the models.
		/// </summary>
		private static readonly IEntityModel[] m_models;
		private static readonly ResourceDictionary m_resources;

		#endregion

		#region Overridable members

		/// <inheritdoc />
		public override IEnumerable<ResourceDictionary> Resources
		{
			get
			{
				// Yields at most one dictionary; the static constructor assigns this field before
				// any instance exists.
				if (m_resources != null)
					yield return m_resources;
			}
		}

		/// <inheritdoc />
		public override IEnumerable<IEntityModel> Models
		{
			get
			{
				foreach (IEntityModel model in m_models)
					yield return model;
			}
		}

		#endregion

		#region LifeCycle

		/// <inheritdoc />
		static GraphicComponentsPlugin()
		{
			m_resources = new ResourceDictionary();
			m_resources.TrySetSource("pack://application:,,,/"
									+ Assembly.GetExecutingAssembly().GetName().Name
									+ ";component/Resources/DataTemplates.xaml");

			m_models = new IEntityModel[]
			{
				new ImageModel(),
				new NoteModel(),
				new ConnectionPathModel()
			};
		}

		/// <inheritdoc />
		protected GraphicComponentsPlugin(IEntityModelPluginHost host)
			: base(host)
		{
		}

		#endregion
	}
}
