/*
 * Shows a device's modules, output channels and input equalizers in a control and lets the user
 * lock or unlock each module with a password. When the DataContext becomes an AdauBased device,
 * the control stores every module's current lock code in a list and fills three observable
 * collections from the modules. It also subscribes to each module's channel and equalizer
 * collections, so later additions, removals and resets are mirrored. Changes that arrive off the
 * UI thread are queued onto the dispatcher. Lock and unlock act on the module selected in
 * modulesTab, finding the text box, password box and warning text inside its content template by
 * name. When the control unloads, each listed module whose stored code is not the code of an empty
 * password is locked again with that code.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.Adau.Localization;
using DalroVio.Collections.ObjectModel;
using DalroVio.Controls.Extensions;
using DalroVio.Audio.Models.Adau.Base.InputEqualizer;
using DalroVio.Audio.Common.Adau;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Adau.UI.Base
{
    public partial class AdauPresetLocking : UserControl
    {
        /// <summary>
        /// Identifies the OutChannels dependency property.
        /// </summary>
        public static readonly DependencyProperty OutChannelsProperty = DependencyProperty.Register(nameof(OutChannels), typeof(SimpleObservableCollection<AdauBasedChannel>), typeof(AdauPresetLocking));

        /// <summary>
        /// Identifies the InEqualizers dependency property.
        /// </summary>
        public static readonly DependencyProperty InEqualizersProperty = DependencyProperty.Register(nameof(InEqualizers), typeof(SimpleObservableCollection<AdauBasedInputEqualizer>), typeof(AdauPresetLocking));

        /// <summary>
        /// Identifies the ModulesList dependency property.
        /// </summary>
        public static readonly DependencyProperty ModulesListProperty = DependencyProperty.Register(nameof(ModulesList), typeof(SimpleObservableCollection<AdauBasedModule>), typeof(AdauPresetLocking));

        #region DependencyProperty
        /// <summary>
        /// Holds the output channels of every module of the device, FIR modules included. The
        /// constructor assigns an empty collection because the property is registered without a
        /// default and would otherwise be null.
        /// </summary>
        public SimpleObservableCollection<AdauBasedChannel> OutChannels
        {
            get
            {
                return (SimpleObservableCollection<AdauBasedChannel>)GetValue(OutChannelsProperty);
            }
            set
            {
                SetValue(OutChannelsProperty, value);
            }
        }

        /// <summary>
        /// Input equalizers of all modules, kept in step with each module's InputEqualizers
        /// collection by OnInputEqualizersCollectionChanged.
        /// </summary>
        public SimpleObservableCollection<AdauBasedInputEqualizer> InEqualizers
        {
            get
            {
                return (SimpleObservableCollection<AdauBasedInputEqualizer>)GetValue(InEqualizersProperty);
            }
            set
            {
                SetValue(InEqualizersProperty, value);
            }
        }

        /// <summary>
        /// Modules shown as lock tabs. FIR-architecture modules are left out, so they get no tab
        /// and are not relocked on unload.
        /// </summary>
        public SimpleObservableCollection<AdauBasedModule> ModulesList
        {
            get
            {
                return (SimpleObservableCollection<AdauBasedModule>)GetValue(ModulesListProperty);
            }
            set
            {
                SetValue(ModulesListProperty, value);
            }
        }

        #endregion DependencyProperty

        public AdauPresetLocking()
        {
            InitializeComponent();
            // DataContextChanged drives all filling of the collections, and Unloaded performs the
            // relock.
            DataContextChanged += OnDataContextChanged;
            Unloaded += OnAdauPresetLockingUnloaded;

            OutChannels = new SimpleObservableCollection<AdauBasedChannel>();
            InEqualizers = new SimpleObservableCollection<AdauBasedInputEqualizer>();
            ModulesList = new SimpleObservableCollection<AdauBasedModule>();
            m_Password = new List<ushort>();
        }

        /// <summary>
        /// One lock code per device module, added in the order of the device's Modules and read or
        /// written by module.Index, so that index must match the module's position in that order.
        /// </summary>
        private readonly List<ushort> m_Password;

        /// <summary>
        /// Unhooks the handlers from the old device's collections before clearing, so a replaced
        /// device no longer pushes changes into this control, then rebuilds everything from the new
        /// device. Example: a device with modules A (FIR) and B gives m_Password two codes,
        /// ModulesList only B, and OutChannels the channels of both.
        /// </summary>
        private void OnDataContextChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            AdauBased adau = e.OldValue as AdauBased;
            AdauBased newAdau = e.NewValue as AdauBased;
            if (adau != null)
            {
                foreach (AdauBasedModule module in adau.Modules)
                {
                    module.Channels.CollectionChanged -= OnChannelsCollectionChanged;
                    module.InputEqualizers.CollectionChanged -= OnInputEqualizersCollectionChanged;
                }
            }
            OutChannels.Clear();
            InEqualizers.Clear();
            ModulesList.Clear();
            m_Password.Clear();
            if (newAdau != null)
            {
                foreach (AdauBasedModule module in newAdau.Modules)
                {
                    // The code is captured for every module, FIR included, so the list stays
                    // aligned with module indexes.
                    m_Password.Add(module.Locker.GetCode());
                    if (module.Architecture != AdauBasedConfig.FIR)
                    {
                        AddItem(module);
                    }
                    // Existing channels are copied once by the loop below, and the subscription
                    // carries later changes.
                    module.Channels.CollectionChanged += OnChannelsCollectionChanged;
                    foreach (AdauBasedChannel channel in module.Channels)
                    {
                        AddItem(channel);
                    }
                    module.InputEqualizers.CollectionChanged += OnInputEqualizersCollectionChanged;
                    foreach (AdauBasedInputEqualizer inputEqualizer in module.InputEqualizers)
                    {
                        AddItem(inputEqualizer);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the target collection by runtime type: an equalizer, a channel, or otherwise a
        /// module. The add runs at once on the UI thread. From any other thread it is queued at
        /// Background priority, so it runs after the caller returns and in queue order.
        /// </summary>
        private void AddItem(Object item)
        {
            Action action;
            if (item is AdauBasedInputEqualizer)
            {
                action = () =>
                {
                    InEqualizers.Add((AdauBasedInputEqualizer)item);
                };
            }
            else if (item is AdauBasedChannel)
            {
                action = () =>
                {
                    OutChannels.Add((AdauBasedChannel)item);
                };
            }
            else
            {
                action = () =>
                {
                    ModulesList.Add((AdauBasedModule)item);
                };
            }
            if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                Dispatcher.BeginInvoke(action, DispatcherPriority.Background);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Mirrors one module's InputEqualizers changes into InEqualizers, running on the UI thread
        /// like AddItem. Add and Remove use the items carried in the event. Move and Replace match
        /// no case and leave InEqualizers unchanged.
        /// </summary>
        private void OnInputEqualizersCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            Action action = () =>
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        foreach (AdauBasedInputEqualizer ie in e.NewItems)
                        {
                            InEqualizers.Add(ie);
                        }
                        break;

                    case NotifyCollectionChangedAction.Remove:
                        foreach (AdauBasedInputEqualizer ie in e.OldItems)
                        {
                            InEqualizers.Remove(ie);
                        }
                        break;

                    // A reset carries no old items, so entries are removed by matching their
                    // module index against the module of the device in DataContext that owns the sender.
                    case NotifyCollectionChangedAction.Reset:
                        // The owning module is looked up among the device's modules.
                        AdauBasedModule module = null;
                        AdauBased adau = this.DataContext as AdauBased;
                        if (adau != null)
                        {
                            foreach (AdauBasedModule m in adau.Modules)
                            {
                                if (m.InputEqualizers == sender)
                                {
                                    module = m;
                                }
                            }
                        }
                        if (module != null && module.InputEqualizers == sender)
                        {
                            // The loop walks the array returned by ToArray rather than
                            // InEqualizers itself, so removing entries does not change the
                            // sequence being walked. Example: a reset from module 1's equalizers
                            // removes every listed equalizer whose Module.Index is 1 and keeps
                            // those of modules 0 and 2.
                            foreach (AdauBasedInputEqualizer inputEqualizer in InEqualizers.ToArray())
                            {
                                if (inputEqualizer.Module.Index == module.Index)
                                {
                                    InEqualizers.Remove(inputEqualizer);
                                }
                            }
                        }
                        break;
                }
            };
            if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                Dispatcher.BeginInvoke(action, DispatcherPriority.Background);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Applies the same mirroring as OnInputEqualizersCollectionChanged to a module's Channels
        /// and OutChannels, with the same thread handling.
        /// </summary>
        private void OnChannelsCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            Action action = () =>
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        foreach (AdauBasedChannel ch in e.NewItems)
                        {
                            OutChannels.Add(ch);
                        }
                        break;

                    case NotifyCollectionChangedAction.Remove:
                        foreach (AdauBasedChannel ch in e.OldItems)
                        {
                            OutChannels.Remove(ch);
                        }
                        break;

                    // Reset gives no OldItems, so the channels to drop are found by the index of
                    // the module whose Channels raised the event. If no module of the current
                    // DataContext owns the sender, nothing is removed.
                    case NotifyCollectionChangedAction.Reset:
                        // The owning module is looked up among the device's modules.
                        AdauBasedModule module = null;
                        AdauBased adau = this.DataContext as AdauBased;
                        if (adau != null)
                        {
                            foreach (AdauBasedModule m in adau.Modules)
                            {
                                if (m.Channels == sender)
                                {
                                    module = m;
                                }
                            }
                        }
                        if (module != null && module.Channels == sender)
                        {
                            // Example: with channels from modules 0 and 1 listed, a reset of
                            // module 0's Channels removes only those whose Module.Index is 0.
                            foreach (AdauBasedChannel channel in OutChannels.ToArray())
                            {
                                if (channel.Module.Index == module.Index)
                                {
                                    OutChannels.Remove(channel);
                                }
                            }
                        }
                        break;
                }
            };
            if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                Dispatcher.BeginInvoke(action, DispatcherPriority.Background);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Enter or Execute in the lock text box acts like the lock button.
        /// </summary>
        private void textBoxGlobalLock_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Execute)
            {
                ApplyGlobalLock();
            }
        }

        private void buttonGlobalLock_Click(object sender, RoutedEventArgs e)
        {
            ApplyGlobalLock();
        }

        /// <summary>
        /// Relocks, on leaving the view, every tabbed module whose stored code differs from the
        /// code derived from an empty password. A module unlocked through VerifyGlobalUnlock keeps
        /// its stored code, so it is locked again here.
        /// </summary>
        private void OnAdauPresetLockingUnloaded(Object sender, RoutedEventArgs e)
        {
            foreach (AdauBasedModule module in ModulesList)
            {
                if (m_Password[module.Index] != DalroVio.Audio.Common.Utilities.ExtractCodeFromPassword(String.Empty))
                {
                    module.Locker.Lock(m_Password[module.Index]);
                }
            }
        }

        /// <summary>
        /// Derives the code from the text and stores it for the selected module before the text is
        /// checked. An empty entry therefore overwrites the stored code with the empty-password
        /// code, which locks nothing now and also stops the unload relock for that module.
        /// </summary>
        private void ApplyGlobalLock()
        {
            AdauBasedModule module = (AdauBasedModule)modulesTab.SelectedItem;
            TextBox textBox = modulesTab.FindContentTemplateElement<TextBox>("textBoxGlobalLock");
            if (module != null && textBox != null)
            {
                m_Password[module.Index] = DalroVio.Audio.Common.Utilities.ExtractCodeFromPassword(textBox.Text);
                // Only a non-empty entry locks the module, clears the entry, shows the localized
                // warning and moves focus to the verify box, so the next input goes there.
                if (textBox.Text != String.Empty)
                {
                    module.Locker.Lock(m_Password[module.Index]);
                    textBox.Text = String.Empty;
                    MessageBox.Show(String.Format(LocalizationManager.GetResource<String>(TextKeysAdau.LockingWarning)),
                        LocalizationManager.GetResource<String>(AudioCommonTextKeys.Warning), MessageBoxButton.OK, MessageBoxImage.Warning);
                    PasswordBox passwordBox = modulesTab.FindContentTemplateElement<PasswordBox>("passwordBoxVerify");
                    if (passwordBox != null)
                    {
                        passwordBox.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Enter or Execute in the password box acts like the unlock button.
        /// </summary>
        private void passwordBoxGlobalVerify_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Execute)
            {
                VerifyGlobalUnlock();
            }
        }

        private void buttonGlobalUnlock_Click(object sender, RoutedEventArgs e)
        {
            VerifyGlobalUnlock();
        }

        /// <summary>
        /// Tries to unlock the selected module with the code derived from the typed password.
        /// Success hides the warning text and returns focus to the lock text box, and failure shows
        /// the warning. The password box is cleared either way, and m_Password is left unchanged.
        /// </summary>
        private void VerifyGlobalUnlock()
        {
            AdauBasedModule module = (AdauBasedModule)modulesTab.SelectedItem;
            PasswordBox passwordBox = modulesTab.FindContentTemplateElement<PasswordBox>("passwordBoxVerify");
            TextBlock textBlockWarning = modulesTab.FindContentTemplateElement<TextBlock>("textBlockGlobalWarning");
            TextBox textBox = modulesTab.FindContentTemplateElement<TextBox>("textBoxGlobalLock");
            if (module != null && passwordBox != null && textBox != null)
            {
                var verifyLock = DalroVio.Audio.Common.Utilities.ExtractCodeFromPassword(passwordBox.Password);
                if (module.Locker.Unlock(verifyLock))
                {
                    textBlockWarning.Visibility = Visibility.Collapsed;
                    textBox.Focus();
                }
                else
                {
                    textBlockWarning.Visibility = Visibility.Visible;
                }
                passwordBox.Password = String.Empty;
            }
        }
    }
}
