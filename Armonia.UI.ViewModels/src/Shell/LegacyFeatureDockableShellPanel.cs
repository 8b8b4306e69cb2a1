/*
 * A feature panel that keeps the feature object it was built for and passes it to the base
 * constructor, which takes PluginGuid from that feature's assembly.
 */
using DalroVio.MVVM.Enums;
using DalroVio.MVVM;
using DalroVio.Plugins;
using System;
using System.Linq;

namespace Armonia.UI.ViewModels.Shell
{
	public class LegacyFeatureDockableShellPanel : FeatureDockableShellPanel
	{
		public Object RelatedFeature { get; private set; }

		public LegacyFeatureDockableShellPanel(Object feature, Guid guid, DockingRules rules = DockingRules.All, DockSide side = DockSide.Unspecified, bool isPersistent = false)
			: base(feature, guid, rules, side, isPersistent)
		{
			// The argument is stored as given, even null, although the base constructor
			// substitutes this pane for a null feature.
			this.RelatedFeature = feature;
		}
	}
}
