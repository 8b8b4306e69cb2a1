/*
 * A details panel that keeps two flat lists, OutChannels and InEqualizers, filled from the output
 * channels and input equalizers of every module of an OttoCanaliAmp data context. It also adds one
 * tab for each model feature that has a details template. When the data context changes, the old
 * modules' collections are unhooked, the lists and feature tabs are cleared, and the new modules
 * are hooked and copied in. Later Add, Remove and Reset notifications from any module are replayed
 * onto the lists on the dispatcher thread. Routed commands bring the input or output EQ tab
 * forward, optionally picking an inner tab by index, or open a network or presets overlay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.Adau.Base.InputEqualizer;
using DalroVio.Audio.Models.Adau.Equalizers;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Adau.OttoCanali;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Graphics;
using DalroVio.Windows.Extensions;
using Armonia.Common.Features.Localization;
using Armonia.Common.TemplateSelectors;



namespace DalroVio.Audio.Models.Adau.UI.OttoCanali {
	/// <summary>
	/// Interaction logic for OttocanaliDetailsControl.xaml
	/// </summary>
	public partial class OttocanaliDetailsControl : RemoteableEntityDetailsControl {

		/// <summary>
		/// The constructor assigns an empty list here, and the handlers below fill it with the
		/// channels of all modules together.
		/// </summary>
		public static readonly DependencyProperty OutChannelsProperty =
			DependencyProperty.Register("OutChannels", typeof(SimpleObservableCollection<AdauBasedChannel>), typeof(OttocanaliDetailsControl));

		public static readonly DependencyProperty InEqualizersProperty =
			DependencyProperty.Register("InEqualizers", typeof(SimpleObservableCollection<AdauBasedInputEqualizer>), typeof(OttocanaliDetailsControl));

		public static readonly BooleanToVisibilityConverter VisibilityConverter = new BooleanToVisibilityConverter();

		/// <summary>
		/// Tabs created for the current model's features, kept so that the next data-context change
		/// can remove exactly these from tabControlMain and leave the tabs declared in markup
		/// alone.
		/// </summary>
		private readonly List<TabItem> featureTabs = new List<TabItem>();

		/// <summary>
		/// If the command parameter parses as an integer, it also selects that inner EQ tab.
		/// </summary>
		public static readonly RoutedUICommand ShowOutputEq = new RoutedUICommand(
				"Show output EQ", "ShowOutputEQ", typeof(OttocanaliDetailsControl)
			);
		public static readonly RoutedUICommand ShowInputEq = new RoutedUICommand(
				"Show input EQ", "ShowInputEQ", typeof(OttocanaliDetailsControl)
			);

		/// <summary>
		/// The command stays disabled until the named input-EQ tab exists, so it cannot run before
		/// InitializeComponent has built the tree.
		/// </summary>
		/// <summary>
		/// The "network" and "presets" buttons open their settings as an overlay over this panel, as the
		/// GPIO links do.
		/// </summary>
		private static Style GetSubPageOverlayStyle(object page) {
			// A non-string parameter or any other text gives null, which keeps NavigateToSubPage
			// disabled in OnCanNavigateToSubPage.
			switch (page as string) {
				case "network": return DalroVio.Audio.Models.Adau.UI.Resources.OverlayStyles.STYLE_NetworkOverlay as Style;
				case "presets": return DalroVio.Audio.Models.Adau.UI.Resources.OverlayStyles.STYLE_PresetsOverlay as Style;
				default: return null;
			}
		}

		private static void OnCanNavigateToSubPage(object obj, CanExecuteRoutedEventArgs e) {
			e.CanExecute = obj is OttocanaliDetailsControl && GetSubPageOverlayStyle(e.Parameter) != null;
		}

		private static void OnNavigateToSubPageExecuted(object obj, ExecutedRoutedEventArgs e) {
			var di = (OttocanaliDetailsControl)obj;
			// The adorner style is assigned on this control before ShowOverlay is executed with
			// the same control as target.
			DalroVio.Controls.Decorators.Overlay.SetAdornerStyle(di, GetSubPageOverlayStyle(e.Parameter));
			DalroVio.Controls.Decorators.Overlay.ShowOverlay.Execute(null, di);
		}

		private static void OnCanShowInputEq(object obj, CanExecuteRoutedEventArgs e) {
			var di = obj as OttocanaliDetailsControl;
			e.CanExecute = di != null && di.inputEqualizerTab != null;
		}

		private static void OnShowInputEqExecuted(object obj, ExecutedRoutedEventArgs e) {
			var di = obj as OttocanaliDetailsControl;
			if (di != null) {
				// The inner EQ tabs are the content of the main EQ tab; if that content is not a
				// TabControl, only the main tab switches.
				var eqsTabs = di.inputEqualizerTab.Content as TabControl;
				if ((eqsTabs != null)) {
					Int32 outIndex;
					// Example: parameter "2" with four inner tabs selects the third. "7", null or
					// non-numeric text leaves the inner selection as it was, and the main tab
					// still switches below.
					if (Int32.TryParse(e.Parameter?.ToString(), out outIndex)) {
						if (eqsTabs.Items.Count > outIndex) {
							eqsTabs.SelectedItem = eqsTabs.Items[outIndex];
						}
					}
				}
				// This runs whether or not an inner tab was chosen, so executing the command on
				// this control always brings the input EQ tab forward and marks the event handled.
				di.tabControlMain.SelectedItem = di.inputEqualizerTab;
				e.Handled = true;
			}
		}

		private static void OnCanShowOutputEq(object obj, CanExecuteRoutedEventArgs e) {
			var di = obj as OttocanaliDetailsControl;
			e.CanExecute = di != null && di.outputEqualizerTab != null;
		}

		/// <summary>
		/// Same flow as the input EQ handler, applied to outputEqualizerTab and its inner tabs.
		/// </summary>
		private static void OnShowOutputEqExecuted(object obj, ExecutedRoutedEventArgs e) {
			var di = obj as OttocanaliDetailsControl;
			if (di != null) {
				var eqsTabs = di.outputEqualizerTab.Content as TabControl;
				if ((eqsTabs != null)) {
					Int32 outIndex;
					if (Int32.TryParse(e.Parameter?.ToString(), out outIndex)) {
						if (eqsTabs.Items.Count > outIndex) {
							eqsTabs.SelectedItem = eqsTabs.Items[outIndex];
						}
					}
				}
				di.tabControlMain.SelectedItem = di.outputEqualizerTab;
				e.Handled = true;
			}
		}

		public SimpleObservableCollection<AdauBasedChannel> OutChannels {
			get { return (SimpleObservableCollection<AdauBasedChannel>)GetValue(OutChannelsProperty); }
			set { SetValue(OutChannelsProperty, value); }
		}

		public SimpleObservableCollection<AdauBasedInputEqualizer> InEqualizers {
			get { return (SimpleObservableCollection<AdauBasedInputEqualizer>)GetValue(InEqualizersProperty); }
			set { SetValue(InEqualizersProperty, value); }
		}

		/// <summary>
		/// Command bindings are added per instance, so these commands are handled only when routed
		/// through this control. The two lists are created before DataContextChanged is hooked,
		/// because that handler clears them.
		/// </summary>
		public OttocanaliDetailsControl() {
			InitializeComponent();
			
			CommandBindings.Add(new CommandBinding(ShowInputEq, OnShowInputEqExecuted, OnCanShowInputEq));
			CommandBindings.Add(new CommandBinding(ShowOutputEq, OnShowOutputEqExecuted, OnCanShowOutputEq));
			CommandBindings.Add(new CommandBinding(DalroVio.Audio.Controls.Commands.NavigateToSubPage, OnNavigateToSubPageExecuted, OnCanNavigateToSubPage));

			OutChannels = new SimpleObservableCollection<AdauBasedChannel>();
			InEqualizers = new SimpleObservableCollection<AdauBasedInputEqualizer>();
			DataContextChanged += OnDataContextChanged;
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
			var oldModel = e.OldValue as OttoCanaliAmp;
			var newModel = e.NewValue as OttoCanaliAmp;
			// Detaching from every old module first stops a previous model's notifications from
			// reaching the lists.
			if (oldModel != null) {
				foreach (var module in oldModel.Modules) {
					module.Channels.CollectionChanged -= OnChannelsCollectionChanged;
					module.InputEqualizers.CollectionChanged -= OnInputEqualizersCollectionChanged;
				}
			}
			OutChannels.Clear();
			InEqualizers.Clear();
			foreach (var tab in featureTabs) {
				tabControlMain.Items.Remove(tab);
			}
			featureTabs.Clear();
			if (newModel != null) {
				foreach (var module in newModel.Modules) {
					// Both lists fill in module order. For example, all of module 0's channels
					// come before module 1's in OutChannels.
					module.Channels.CollectionChanged += OnChannelsCollectionChanged;
					foreach (var channel in module.Channels) {
						AddItem(channel);
					}

					module.InputEqualizers.CollectionChanged += OnInputEqualizersCollectionChanged;
					foreach (var ieq in module.InputEqualizers) {
						AddItem(ieq);
					}
				}

				// One tab is added for each feature that has a details template. Tabs added for an
				// earlier model are removed above, before the new ones are appended.
				foreach (var feature in newModel.Features) {
					if (FeatureDetailsTemplateSelector.HasDataTemplate(feature)) {

						var newTabItem = new TabItem();
						// The header and tooltip are localized from the feature's assembly name, a
						// table name taken from its factory, and keys built with the Name and
						// Description suffixes.
						newTabItem.SetLocalized<String>(TabItem.HeaderProperty, feature.GetType().Assembly.GetName().Name, Helper.ExtractTableName(feature.Factory), Helper.ExtractKey(feature, Suffixes.Name));
						newTabItem.SetLocalized<String>(ToolTipProperty, feature.GetType().Assembly.GetName().Name, Helper.ExtractTableName(feature.Factory), Helper.ExtractKey(feature, Suffixes.Description));
						// The content is bound to the feature itself with no path. The selector
						// set next is the same one whose HasDataTemplate test admitted the
						// feature.
						newTabItem.SetBinding(ContentProperty, feature, null, null, null, BindingMode.Default);
						newTabItem.ContentTemplateSelector = FeatureDetailsTemplateSelector.Default;
						tabControlMain.Items.Add(newTabItem);
						featureTabs.Add(newTabItem);
					}
				}
			}
		}

		/// <summary>
		/// Anything that is not an AdauBasedInputEqualizer goes to OutChannels. On the dispatcher
		/// thread the item is added at once. From another thread it is queued at Background
		/// priority, so the caller does not wait and the item appears later.
		/// </summary>
		private void AddItem(object item) {
			Action itemAdder;
			if (item is AdauBasedInputEqualizer) {
				itemAdder = () => InEqualizers.Add(item as AdauBasedInputEqualizer);
			} else {
				itemAdder = () => OutChannels.Add(item as AdauBasedChannel);
			}

			if (Dispatcher.Thread == System.Threading.Thread.CurrentThread) {
				itemAdder();
				return;
			}
			Dispatcher.BeginInvoke(itemAdder, DispatcherPriority.Background);
		}

		/// <summary>
		/// The lambda captures sender and e. When it is queued, it reads DataContext only at the
		/// time it runs.
		/// </summary>
		private void OnInputEqualizersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			var notifier = new Action(() => {

				switch(e.Action) {

					case NotifyCollectionChangedAction.Add:
						foreach(var newItem in e.NewItems) {
							InEqualizers.Add(newItem as AdauBasedInputEqualizer);
						}
						break;
					case NotifyCollectionChangedAction.Remove:
						foreach(var newItem in e.OldItems) {
							InEqualizers.Remove(newItem as AdauBasedInputEqualizer);
						}
						break;
					// A reset carries no item lists. So the sender module is found by reference
					// among the data context's modules, its equalizers are removed by matching
					// Module.Index, and everything now in the sender is appended. Example: if
					// module 1 resets, the equalizers of modules 0 and 2 stay where they are and
					// module 1's move to the end.
					case NotifyCollectionChangedAction.Reset:
						foreach(var model in (DataContext as AdauBased).Modules) {
							if(model.InputEqualizers == sender) {
								// ToArray takes a snapshot so items can be removed during the
								// loop.
								foreach(var eq in InEqualizers.ToArray()) {
									if(eq.Module.Index == model.Index) {
										InEqualizers.Remove(eq);
									}
								}
								break;
							}
						}
						foreach(var inEq in (sender as IEnumerable)) {
							InEqualizers.Add(inEq as AdauBasedInputEqualizer);
						}
						break;

				}
				// Every notification, including actions the switch does not handle such as Move,
				// sets the inner input EQ tabs back to the first one.
				inputEqualizersTabs.SelectedIndex = 0;
			});

			if (Dispatcher.Thread == System.Threading.Thread.CurrentThread) {
				notifier();
				return;
			}
			Dispatcher.BeginInvoke(notifier, DispatcherPriority.Background);
		}

		/// <summary>
		/// Uses the same Add, Remove and Reset handling as the input equalizer handler, applied to
		/// OutChannels, and ends by selecting the first output EQ tab.
		/// </summary>
		private void OnChannelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			var notifier = new Action(() => {

				switch(e.Action) {

					case NotifyCollectionChangedAction.Add:
						foreach(var newItem in e.NewItems) {
							OutChannels.Add(newItem as AdauBasedChannel);
						}
						break;
					case NotifyCollectionChangedAction.Remove:
						foreach(var newItem in e.OldItems) {
							OutChannels.Remove(newItem as AdauBasedChannel);
						}
						break;
					case NotifyCollectionChangedAction.Reset:
						foreach(var model in (DataContext as AdauBased).Modules) {
							if(model.Channels == sender) {
								foreach(var channel in OutChannels.ToArray()) {
									if(channel.Module.Index == model.Index) {
										OutChannels.Remove(channel);
									}
								}
								break;
							}
						}
						foreach(var outItem in (sender as IEnumerable)) {
							OutChannels.Add(outItem as AdauBasedChannel);
						}
						break;

				}
				outputEqualizersTabs.SelectedIndex = 0;
			});

			if(Dispatcher.Thread == System.Threading.Thread.CurrentThread) {
				notifier();
				return;
			}
			Dispatcher.BeginInvoke(notifier, DispatcherPriority.Background);
		}

		/// <summary>
		/// Double-clicking the image calls IdentifyMySelf(true) on the model. With any other data
		/// context, the click does nothing.
		/// </summary>
		private void OnImageMouseDoubleClick(object sender, MouseButtonEventArgs e) {
			var model = this.DataContext as OttoCanaliAmp;
			if(model != null) {
				model.IdentifyMySelf(true);
			}
		}

		private void Grid_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e) {
		}
	}
}
