/*
 * Registers an audio plugin that loads an image resource dictionary once per process and, on
 * activation, adds a localized pane and a matching ribbon button to the host shell. The static
 * constructor builds the shared resource array that PluginResources returns. OnActivate resolves
 * the shell and the pane's view model from the Caliburn.Micro IoC container and gives both pane
 * and button the same icon. It then adds the pane and puts a button that activates it into the
 * View section's ShowHide group.
 */
namespace DalroVio.Audio.Extensions.XSeriesFwUpdater
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;

	using Caliburn.Micro;

	using Armonia;
	using Armonia.UI;
	using Armonia.UI.Shell;
	using Armonia.Common;
	using Armonia.Common.Plugins;
	using Armonia.Common.Plugins.Localization;
	using Armonia.UI.ViewModels.Ribbon;
	using Armonia.UI.ViewModels.Shell;


    using DalroVio.Audio.Windows;
    using DalroVio.Windows.Extensions;
    using DalroVio.Windows.Globalization;
    using DalroVio.Globalization;
    using DalroVio.MVVM.Windows.Extensions;
	using DalroVio.MVVM;
	using DalroVio.Plugins;
    using DalroVio.Audio.Extensions.XSeriesFwUpdater.ViewModels;
    using DalroVio.Extensions;
    
    [PluginInformation("BF69035B-F994-40D0-9E48-BB6D92D0F878", "XSeries Fw Updater", typeof(AudioSuitePlugin), 
		Author = "Alex Sample", Version = "1.0.0.0", Signature =
			"D25F313F44D859C53F56D67B07E1AEE7E766564E84A890F0108E0EAB3C4D" +
			"FB05BCFC68B6C27C67B6A8E98AAEE0A7DCAE57C8B494B33D6300D2620415CAEF029DF18EF" +
			"57550A715E8E700EDDF7E6673B9721751D538A4E22868A22E6ED2AC7573B5C50B8FF062E" +
			"0ABF52016A43A58234CD05A6BB5CC5EC409D15A9F9FF8C43FE2")]
	public class XSeriesFwUpdaterPlugin : AudioSuitePlugin
	{
		#region Private constants

		private const string m_ImagesDictionaryFileName = @"Images.xaml";

		/// <summary>
		/// Built once in the static constructor and shared by every instance; it holds exactly one
		/// dictionary.
		/// </summary>
		private static readonly ResourceDictionary[] m_Resources;

		#endregion

		#region Static constructor

		static XSeriesFwUpdaterPlugin()
		{
			// Load resources
			var assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

			var imagesResources = new ResourceDictionary();

			// The pack URI resolves Resources/Images.xaml from this plugin's own assembly, named
			// at runtime, rather than from the host application.
			imagesResources.TrySetSource(
				string.Format("pack://application:,,,/{0};component/Resources/{1}",
					assemblyName, m_ImagesDictionaryFileName));

			m_Resources = new[] { imagesResources };
		}
		
		#endregion
		
		#region AudioSuitePlugin
		
		public override IEnumerable<ResourceDictionary> PluginResources
		{
			get
			{
				return m_Resources;
			}
		}
		
		protected XSeriesFwUpdaterPlugin(IAudioPluginHost host)
			: base(host)
		{
		}
		
		protected override void OnActivate()
		{
			// Base activation runs before any pane or ribbon item is added.
			base.OnActivate();
			
			// Load resources
			var assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

			// Built with the same pack URI scheme as the image dictionary.
			var iconUri = new Uri(string.Format("pack://application:,,,/{0};component/Resources/{1}",
				assemblyName, "XSeriesFwUpdater.png"));
			
			// ADD ICON AND PANE
			var shell = IoC.Get<IShell>();

            // The localization table name comes from the plugin type and the source from its
            // assembly name, with DisplayName bound to TextKeys.Name.
            var view = IoC.Get<DalroVio.Audio.Extensions.XSeriesFwUpdater.ViewModels.XSeriesFwUpdater>().SetLocalized(v => v.DisplayName,
                new LocalizationSource(typeof(XSeriesFwUpdaterPlugin).Assembly.GetName().Name, Helper.ExtractTableName(typeof(XSeriesFwUpdaterPlugin))),
                TextKeys.Name, null);
			view.ImageUri = iconUri;

			shell.Panes.Add(view);
			
			// ADD RIBBON BUTTON
			var openConfigurationFileRibbonItem = new ShellPaneActivationRibbonItem(view)
				{
					ImageSizeHint = SizeHint.Large,
					ImageUri = iconUri,
					Priority = 3
				}
				.SetLocalized(v => v.DisplayName,
					new LocalizationSource(typeof(XSeriesFwUpdaterPlugin).Assembly.GetName().Name, Helper.ExtractTableName(typeof(XSeriesFwUpdaterPlugin))),
					TextKeys.Name, null);

			// First throws InvalidOperationException if the View section or its ShowHide group is
			// missing, which aborts activation after the pane is already added.
			var viewGroup = shell.Ribbon.Sections.First(x => x.Guid == UIGuids.Ribbon.Sections.View)
				.Groups.First(x => x.Guid == UIGuids.Ribbon.Groups.ShowHide);

			viewGroup.Items.Add(openConfigurationFileRibbonItem);
		}
		
		#endregion
	}
}
