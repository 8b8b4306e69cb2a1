/*
 * Shows one AdauBasedModule by mirroring its Architecture into Configuration, its
 * AreChannelsLinkable flag into AllowLinking, and its Channels and InputEqualizers into two sorted
 * lists, OutChannels and InEqualizers. A data-context change unhooks the old module and resets
 * every property to its default. It then copies the new module's state and subscribes to its
 * PropertyChanged and collection events, which keep the copies current. Every write to these
 * values goes through Caliburn.Micro's Execute.OnUIThread, so events raised on other threads still
 * update bound values on the UI thread. Pressing the link toggle asks for confirmation in a
 * message box before the module's linked state changes.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Comparers;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.Adau.Base.InputEqualizer;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;
using System.ComponentModel;
using Caliburn.Micro;
using DalroVio.Controls;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Adau.UI.Base
{
    public partial class AdauBasedSchemeControl : IComponentConnector
    {
        /// <summary>
        /// Mirrors the module's Architecture and falls back to AdauBasedConfig.Default when the
        /// data context is not a module.
        /// </summary>
        public static readonly DependencyProperty ConfigurationProperty = DependencyProperty.Register(
            nameof(Configuration), typeof(AdauBasedConfig), typeof(AdauBasedSchemeControl));

        public AdauBasedConfig Configuration
        {
            get => (AdauBasedConfig)GetValue(ConfigurationProperty);
            set => SetValue(ConfigurationProperty, value);
        }

        /// <summary>
        /// Defaults to true, the same value restored on every data-context change before the new
        /// module's flag is read.
        /// </summary>
        public static readonly DependencyProperty AllowLinkingProperty = DependencyProperty.Register(
            nameof(AllowLinking), typeof(bool), typeof(AdauBasedSchemeControl), new PropertyMetadata(true));

        public bool AllowLinking
        {
            get => (bool)GetValue(AllowLinkingProperty);
            set => SetValue(AllowLinkingProperty, value);
        }

        public static readonly DependencyProperty OutChannelsProperty = DependencyProperty.Register(
            nameof(OutChannels), typeof(SimpleObservableCollection<AdauBasedChannel>), typeof(AdauBasedSchemeControl));

        public SimpleObservableCollection<AdauBasedChannel> OutChannels
        {
            get => (SimpleObservableCollection<AdauBasedChannel>)GetValue(OutChannelsProperty);
            set => SetValue(OutChannelsProperty, value);
        }

        /// <summary>
        /// Kept apart from OutChannels: AddItem routes items by type, while the change handlers
        /// route them by the collection that raised the event.
        /// </summary>
        public static readonly DependencyProperty InEqualizersProperty = DependencyProperty.Register(
            nameof(InEqualizers), typeof(SimpleObservableCollection<AdauBasedInputEqualizer>), typeof(AdauBasedSchemeControl));

        public SimpleObservableCollection<AdauBasedInputEqualizer> InEqualizers
        {
            get => (SimpleObservableCollection<AdauBasedInputEqualizer>)GetValue(InEqualizersProperty);
            set => SetValue(InEqualizersProperty, value);
        }

        public AdauBasedSchemeControl()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;

            // Created per control, since these two properties are registered without a default
            // value.
            OutChannels = new SimpleObservableCollection<AdauBasedChannel>();
            InEqualizers = new SimpleObservableCollection<AdauBasedInputEqualizer>();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // ReSharper disable once InconsistentNaming
            if (e.OldValue is AdauBasedModule OldModule)
            {
                // All three handlers are detached from the old module so that its later changes
                // cannot alter this control.
                OldModule.PropertyChanged -= OnModulePropertyChanged;
                OldModule.Channels.CollectionChanged -= OnChannelsCollectionChanged;
                OldModule.InputEqualizers.CollectionChanged -= OnInputEqualizersCollectionChanged;
            }
            // Resetting first leaves the control in its default state when the new context is not
            // an AdauBasedModule.
            AllowLinking = true;
            Configuration = AdauBasedConfig.Default;
            OutChannels.Clear();
            InEqualizers.Clear();
            // ReSharper disable once InconsistentNaming
            if (e.NewValue is AdauBasedModule NewModule)
            {
                SetAllowLinking(NewModule.AreChannelsLinkable);
                SetConfig(NewModule.Architecture);
                // Each collection is hooked before its items are copied, so items added afterwards
                // are caught by the handler.
                NewModule.Channels.CollectionChanged += OnChannelsCollectionChanged;
                foreach (var item in NewModule.Channels)
                {
                    AddItem(item);
                }
                NewModule.InputEqualizers.CollectionChanged += OnInputEqualizersCollectionChanged;
                foreach (var item in NewModule.InputEqualizers)
                {
                    AddItem(item);
                }

                // Property changes are hooked last, after the initial Configuration and
                // AllowLinking values have been set.
                NewModule.PropertyChanged += OnModulePropertyChanged;
            }
        }

        /// <summary>
        /// Only Architecture and AreChannelsLinkable are watched; changes to any other property
        /// name are ignored.
        /// </summary>
        private void OnModulePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(AdauBasedModule.Architecture)))
            {
                if (sender is AdauBasedModule module)
                {
                    SetConfig(module.Architecture);
                }
            }
            else if (e.PropertyName.Equals(nameof(AdauBasedModule.AreChannelsLinkable)))
            {
                if (sender is AdauBasedModule module)
                {
                    SetAllowLinking(module.AreChannelsLinkable);
                }
            }
        }

        private void SetAllowLinking(bool allowLinking)
        {
            Action exec = () =>
            {
                AllowLinking = allowLinking;
            };
            DispatchAction(exec);
        }

        private void SetConfig(AdauBasedConfig config)
        {
            Action exec = () =>
            {
                Configuration = config;
            };
            DispatchAction(exec);
        }

        /// <summary>
        /// The single path for every update to bound values, so that all of them run on the UI
        /// thread.
        /// </summary>
        private void DispatchAction(Action action)
        {
            Execute.OnUIThread(action);
        }

        /// <summary>
        /// Attached only to the current module's InputEqualizers, with each change applied through
        /// DispatchAction.
        /// </summary>
        private void OnInputEqualizersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Action exec = () =>
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        foreach (var item in e.NewItems)
                        {
                            InEqualizers.AddSorted(item, ChannelComparer.Default);
                        }
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        foreach (var item in e.OldItems)
                        {
                            InEqualizers.Remove((AdauBasedInputEqualizer)item);
                        }
                        break;
                    // Reset carries no OldItems, so every equalizer whose Module.Index matches the
                    // current module's is removed. The sender check skips the removal when the
                    // event came from a collection other than the current module's.
                    case NotifyCollectionChangedAction.Reset:
                        // ReSharper disable once InconsistentNaming
                        if (DataContext is AdauBasedModule module)
                        {
                            if (module.InputEqualizers == sender)
                            {
                                // Loops over a snapshot so items can be removed from the live
                                // list.
                                foreach (var channel in InEqualizers.ToArray())
                                {
                                    if (channel.Module.Index == module.Index)
                                    {
                                        InEqualizers.Remove(channel);
                                    }
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            };
            DispatchAction(exec);
        }

        /// <summary>
        /// Follows the same scheme as the equalizer handler, applied to the module's Channels and
        /// to OutChannels.
        /// </summary>
        private void OnChannelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Action exec = () =>
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        foreach (var item in e.NewItems)
                        {
                            // AddSorted places each new channel by ChannelComparer, so the list
                            // order does not depend on arrival order.
                            OutChannels.AddSorted(item, ChannelComparer.Default);
                        }
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        foreach (var item in e.OldItems)
                        {
                            OutChannels.Remove((AdauBasedChannel)item);
                        }
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        // ReSharper disable once InconsistentNaming
                        if (DataContext is AdauBasedModule module)
                        {
                            if (module.Channels == sender)
                            {
                                foreach (var channel in OutChannels.ToArray())
                                {
                                    if (channel.Module.Index == module.Index)
                                    {
                                        OutChannels.Remove(channel);
                                    }
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            };
            DispatchAction(exec);
        }

        /// <summary>
        /// Used while loading a module: input equalizers go to InEqualizers, and anything else,
        /// including every item of Channels, goes to OutChannels.
        /// </summary>
        private void AddItem(object item)
        {
            Action exec;
            if (item is AdauBasedInputEqualizer)
            {
                exec = () =>
                {
                    InEqualizers.AddSorted(item, ChannelComparer.Default);
                };
            }
            else
            {
                exec = () =>
                {
                    OutChannels.AddSorted(item, ChannelComparer.Default);
                };
            }
            DispatchAction(exec);
        }

        /// <summary>
        /// Asks the user before linking or unlinking and calls SetChannelsLinkedState only when OK
        /// is chosen; Cancel leaves the module unchanged.
        /// </summary>
        private void changeLinkStatus(AdauBasedModule module, bool state)
        {
            // There is nothing to confirm when the module already has the requested state.
            if (module.AreChannelsLinked == state) return;
            string message;
            TextKey key;
            if (!module.AreChannelsLinked)
            {
                // The link message names the first two channels one-based, so global indexes 4 and
                // 5 display as 5 and 6. The module must hold at least two channels here.
                message = string.Format(LocalizationManager.GetResource<string>(AudioCommonTextKeys.ApplyLinkMessage), module.Channels[0].GlobalIndex + 1, module.Channels[1].GlobalIndex + 1);
                key = AudioCommonTextKeys.ApplyLinkTitle;
            }
            else
            {
                message = LocalizationManager.GetResource<string>(AudioCommonTextKeys.ApplyUnlinkMessage);
                key = AudioCommonTextKeys.ApplyUnlinkTitle;
            }
            if (MessageBox.Show(message, LocalizationManager.GetResource<string>(key), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                module.SetChannelsLinkedState(state);
            }
        }

        /// <summary>
        /// Handled in the preview phase, before the toggle flips its own IsChecked, so the
        /// requested state is the opposite of the current one.
        /// </summary>
        private void LinkToggleButton_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var toggle = sender as ToggleButton;
            if (toggle?.DataContext is AdauBasedModule module)
            {
                // A null IsChecked is read as true, which makes the request false, meaning unlink.
                changeLinkStatus(module, !toggle.IsChecked.GetValueOrDefault(true));
            }
        }
    }
}
