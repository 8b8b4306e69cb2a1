namespace DalroVio.Audio.Extensions.GreyBoxes
{
	#region [ Usings ]

	using System.Collections.Generic;
	using System.Windows;
	using Armonia.Common;
	using DalroVio.Audio.Windows;
	using DalroVio.Plugins;
	using DalroVio.Windows.Extensions;

	#endregion


	/// <summary>
	/// Plugin of the grey-box tool: its tool view (<see cref="GreyBoxesControl"/>) takes the plugin as its
	/// data context and applies the loaded grey box to the K-DSP amplifiers of <see cref="AudioSystem"/>.
	/// The guid is not given by the sources.
	/// </summary>
	[PluginInformation("B6E08F2D-E98D-4874-A42A-C7D146C6FB83"
		 , "Grey boxes"
		 , typeof(AudioSuitePlugin)
		 , Description = "Plugin used to apply PELLARA grey box presets to K-DSP amplifiers"
		 , Version = "1.0.0.0"
		 )]
	public class GreyBoxesExtensionPlugin : AudioSuitePlugin
	{
		#region [ Fields ]

		/// <summary>
		/// Built once and shared by every plugin instance; it maps the plugin to its tool view.
		/// </summary>
		private static readonly ResourceDictionary m_Resources;

		#endregion


		#region [ Properties ]

		/// <summary>
		/// The audio system of the host, whose amplifiers the tool lists.
		/// </summary>
		public new AudioSystem AudioSystem
		{
			get { return base.AudioSystem; }
		}

		public override IEnumerable<ResourceDictionary> PluginResources
		{
			get { yield return m_Resources; }
		}

		#endregion


		#region [ Constructors ]

		static GreyBoxesExtensionPlugin()
		{
			m_Resources = new ResourceDictionary();
			m_Resources.TrySetSource("pack://application:,,,/DalroVio.Audio.Extensions.GreyBoxes;component/DataTemplates.xaml");
		}

		protected GreyBoxesExtensionPlugin(IAudioPluginHost host)
			: base(host)
		{
		}

		#endregion
	}
}
