/*
 * Builds the tabs of an amplifier's details view each time the control's DataContext changes. The
 * first tab hosts a general details control whose foreground follows this control's. Each feature
 * of the amplifier that FeatureDetailsTemplateSelector can display adds one more tab, with a
 * localized header and tooltip and content templated by that selector. The finished list becomes
 * the tab control's items.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Windows;
using DalroVio.Windows.Extensions;
using Armonia.Common;
using Armonia.Common.Features.Localization;
using Armonia.Common.Localization;
using Armonia.Common.TemplateSelectors;
using DalroVio.Audio.Entities.Features;
using Helper = Armonia.Common.Features.Localization.Helper;

namespace DalroVio.Audio.Models.DSeries
{
	public partial class DDetailsControl : RemoteableEntityDetailsControl, IComponentConnector
	{
		public DDetailsControl()
		{
			InitializeComponent();
			DataContextChanged += new DependencyPropertyChangedEventHandler(OnDataContextChanged);
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			DAmplifier DAmplifier = e.OldValue as DAmplifier;
			DAmplifier DAmplifier2 = e.NewValue as DAmplifier;
			if (DAmplifier != null)
			{
				// When the old context was an amplifier its tabs are dropped, so switching to a
				// non-amplifier context leaves the tab control empty.
				tabControlMain.ItemsSource = null;
			}
			if (DAmplifier2 == null)
			{
				return;
			}
			List<object> list = new List<object>();
			// Used by the general tab's content so its Foreground tracks this control's
			// Foreground.
			Binding binding = new Binding("Foreground");
			binding.Source = this;
			TabItem element = new TabItem();
			element.SetBinding(FrameworkElement.DataContextProperty, DAmplifier2, null, null, null, BindingMode.Default);
			element.SetLocalized<string>(HeaderedContentControl.HeaderProperty, AudioCommonTextKeys.General.LocalizationSource, AudioCommonTextKeys.General.Key);
			DGeneralDetailsControl dGeneralDetailsControl = new DGeneralDetailsControl();
			dGeneralDetailsControl.SetBinding(Control.ForegroundProperty, binding);
			element.Content = dGeneralDetailsControl;
			list.Add(element);
			foreach (Feature feature in DAmplifier2.Features)
			{
				// Features without a details template get no tab, so the tab count is one plus the
				// number of displayable features.
				if (FeatureDetailsTemplateSelector.HasDataTemplate(feature))
				{
					element = new TabItem();
					element.SetBinding(FrameworkElement.DataContextProperty, feature, null, null, null, BindingMode.Default);
					// Header and tooltip keys combine the feature's assembly name, a table name
					// taken from its factory, and a feature key with the Name or Description
					// suffix.
					element.SetLocalized<string>(HeaderedContentControl.HeaderProperty, feature.GetType().Assembly.GetName().Name, Helper.ExtractTableName(feature.Factory), Helper.ExtractKey(feature, Suffixes.Name));
					element.SetLocalized<string>(FrameworkElement.ToolTipProperty, feature.GetType().Assembly.GetName().Name, Helper.ExtractTableName(feature.Factory), Helper.ExtractKey(feature, Suffixes.Description));
					element.SetBinding(ContentControl.ContentProperty, feature, null, null, null, BindingMode.Default);
					element.ContentTemplateSelector = FeatureDetailsTemplateSelector.Default;
					list.Add(element);
				}
			}
			// Assigned once, after the list is complete, so the tab control receives all tabs
			// together.
			tabControlMain.ItemsSource = list;
		}
	}
}
