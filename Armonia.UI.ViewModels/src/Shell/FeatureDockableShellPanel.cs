/*
 * Ties a dockable pane to the plugin that defines a feature object. It takes the feature's
 * assembly, finds the first type there assignable to Plugin, and stores that type's
 * PluginInformationAttribute Guid as the PluginGuid string.
 */
using DalroVio.MVVM.Enums;
using Armonia.UI.Shell;
using DalroVio.Extensions;
using DalroVio.MVVM;
using DalroVio.Plugins;
using System;
using System.Linq;
using System.Reflection;

namespace Armonia.UI.ViewModels.Shell
{
	public class FeatureDockableShellPanel : DockableShellPane
	{
		public string PluginGuid { get; private set; }

		public FeatureDockableShellPanel(object pluginFeature, Guid guid, DockingRules rules = DockingRules.All, DockSide side = DockSide.Unspecified, bool isPersistent = false) : base(guid, rules, side, isPersistent)
		{
			if (pluginFeature == null)
			{
				// A null feature falls back to this pane's own runtime type, so the lookup
				// searches the assembly that defines the pane subclass.
				pluginFeature = this;
			}
			Assembly pluginAssembly = Assembly.GetAssembly(pluginFeature.GetType());
			Type pluginType = pluginAssembly.GetTypes().FirstOrDefault(t => typeof(Plugin).IsAssignableFrom(t));
			// When the assembly holds no Plugin type, PluginGuid stays null.
			if (pluginType != null)
			{
				this.PluginGuid = pluginType.GetAttributeValue<PluginInformationAttribute, Guid>(attribute => attribute.Guid).ToString();
			}
		}

		/// <summary>
		/// Passes a null feature to the main constructor, so the plugin lookup uses this pane's own
		/// assembly.
		/// </summary>
		public FeatureDockableShellPanel(Guid guid, DockingRules rules = DockingRules.All, DockSide side = DockSide.Unspecified, bool isPersistent = false)
			: this(null, guid, rules, side, isPersistent)
		{
		}
	}
}
