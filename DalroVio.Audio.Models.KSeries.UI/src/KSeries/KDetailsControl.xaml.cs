/*
 * Builds the tab pages for a KAmplifier whenever the data context changes. Two fixed tabs come
 * first: a general page and a scheme page, both bound to the amplifier and taking their Foreground
 * from this control. Then each amplifier feature that FeatureDetailsTemplateSelector can render
 * gets its own tab, with header and tooltip localized from the feature's assembly, factory table
 * and key.
 */
using Armonia.Common.Features.Localization;
using Armonia.Common.TemplateSelectors;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Entities.Features;
using DalroVio.Windows.Extensions;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Helper = Armonia.Common.Features.Localization.Helper;

namespace DalroVio.Audio.Models.KSeries
{
	/// <summary>
	/// Logica di interazione per KDetailsControl.xaml
	/// </summary>
	public partial class KDetailsControl : DalroVio.Audio.Controls.RemoteableEntityDetailsControl
	{
		public KDetailsControl()
		{
			InitializeComponent();
			this.DataContextChanged += OnDataContextChanged;
		}

		private void OnDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			// Both values are read with "as", so a data context of any other type counts as null;
			// moving from an amplifier to something else just empties the tabs.
			KAmplifier old = e.OldValue as KAmplifier;

			KAmplifier new_ = e.NewValue as KAmplifier;

			if (old != null)
			{
				tabControlMain.ItemsSource = null;
			}

			if (new_ != null)
			{
				List<object> l = new List<object>();

				// One binding is shared by both fixed pages, so their text colour follows this
				// control's Foreground.
				Binding b = new Binding("Foreground") { Source = this };

				TabItem item = new TabItem();

				item.SetBinding(TabItem.DataContextProperty, new_, null, null, null, BindingMode.Default);

				item.SetLocalized(TabItem.HeaderProperty, AudioCommonTextKeys.General);

				Control control = new KGeneralDetailsControl();

				control.SetBinding(Control.ForegroundProperty, b);

				item.Content = control;

				l.Add(item);

				item = new TabItem();

				item.SetBinding(TabItem.DataContextProperty, new_, null, null, null, BindingMode.Default);

				item.SetLocalized(TabItem.HeaderProperty, AudioCommonTextKeys.Scheme);

				control = new KSchemeControl();

				control.SetBinding(Control.ForegroundProperty, b);

				item.Content = control;

				l.Add(item);

				// Features without a details template are skipped, so the tab count is two plus
				// the number of renderable features.
				foreach (Feature feature in new_.Features)
				{
					if (FeatureDetailsTemplateSelector.HasDataTemplate(feature))
					{
						item = new TabItem();

						item.SetBinding(TabItem.DataContextProperty, feature, null, null, null, BindingMode.Default);

						item.SetLocalized(TabItem.HeaderProperty, feature.GetType().Assembly.GetName().Name, Helper.ExtractTableName(feature.Factory), Helper.ExtractKey(feature, Suffixes.Name));

						item.SetLocalized(TabItem.ToolTipProperty, feature.GetType().Assembly.GetName().Name, Helper.ExtractTableName(feature.Factory), Helper.ExtractKey(feature, Suffixes.Description));

						item.SetBinding(TabItem.ContentProperty, feature, null, null, null, BindingMode.Default);

						item.ContentTemplateSelector = FeatureDetailsTemplateSelector.Default;

						l.Add(item);
					}
				}

				// The list is built in full before it is assigned, so the TabControl receives one
				// new source.
				tabControlMain.ItemsSource = l;
			}
		}
	}
}
