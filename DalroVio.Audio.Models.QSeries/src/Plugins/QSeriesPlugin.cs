/*
 * Registers the Q-series amplifier models with the entity model plugin host. A static constructor
 * runs once per process: it loads a WPF resource dictionary from this assembly and builds a fixed
 * set of ten model instances. Every plugin instance shares both, and exposes them through the
 * Resources and Models enumerables.
 */
using System.Collections.Generic;
using System.Windows;
using DalroVio.Audio.Common.Windows;
using DalroVio.Audio.Models.QSeries;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.Plugins
{
	[PluginInformation("5346D362-0916-49cf-B26F-3D3DC411F7AA", "Q models", typeof(EntityModelPlugin),
        Author = "Alex Carter",
        Description = "Plugin used to store Q series models",
        Version = "1.1.0.0",
        Signature = "C63C4D0226CD120614186E41E47FC49114E02A73DE1BD4E51EB07FAFE05A3ED43F61F959C19C8357884B6E05EC3F942A0FA3D134FD096BC0AB6F5DBCD3DE8C74E3835480AAC21774897886033C2AA0600EF844A5FB2FC1DE94BCD58F0428C0EF81558238E57400F22398AAFD641A9DF3E3556802FA1C438887ECCD76DBA42989")]
	public class QSeriesPlugin : WpfEntityModelPlugin
	{
		/// <summary>
		/// Static and readonly, so all plugin instances hand out the same model objects, created in
		/// the static constructor.
		/// </summary>
		private static readonly IEntityModel[] m_Models;
		private static readonly ResourceDictionary m_Resources;

		/// <summary>
		/// The data templates are loaded from this assembly's root as a pack URI;
		/// TrySetSource is used so a missing dictionary does not stop model registration.
		/// </summary>
		static QSeriesPlugin()
        {
			m_Resources = new ResourceDictionary();
			m_Resources.TrySetSource("pack://application:,,,/" + typeof(QSeriesPlugin).Assembly.GetName().Name + ";component/DataTemplates.xaml");

			// Each model appears once; this order is the order in which Models yields them.
			m_Models = new IEntityModel[]
			{
				new Q3002Model()
				, new Q3002RModel()
				, new Q3204Model()
				, new Q3204RModel()
				, new Q4002Model()
				, new Q4002RModel()
				, new Q4004Model()
				, new Q4004RModel()
                , new QTU1400Model()
                , new QTU1400RModel()
			};
		}

		public override IEnumerable<ResourceDictionary> Resources
		{
			get
			{
				if (m_Resources != null)
				{
					yield return m_Resources;
				}
			}
		}

		public override IEnumerable<IEntityModel> Models
		{
			get
			{
                // Elements are yielded one at a time instead of returning the array, so callers
                // cannot cast the result back and replace entries in the shared array.
                foreach (var model in m_Models)
                {
                    yield return model;
                }   
			}
		}

		/// <summary>
		/// Protected, so the host creates the plugin; the host is passed unchanged to the base
		/// plugin.
		/// </summary>
		protected QSeriesPlugin(IEntityModelPluginHost host)
			: base(host)
		{

		}
	}
}
