/*
 * Supplies Flexa-specific WPF resource dictionaries to the host and, while active, turns model
 * events into dialogs for the user. A static constructor builds three dictionaries once per
 * process. They are shared by every instance, and Resources yields them in that order. OnActivate
 * hooks two static configuration-helper events and the audio system's entity added and removed
 * events. The entity events attach or detach a forced-firmware-update warning on each Flexa entity
 * added or removed. OnDeactivate removes every one of these subscriptions again.
 */
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Models.Flexa.ViewModels.Helpers;
using DalroVio.Globalization;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Plugins;
using System;
using System.Collections.Generic;
using DalroVio.Audio.Models.Flexa.Helpers;

namespace DalroVio.Audio.Models.Flexa.Views
{
    [PluginInformation("6ca33467-a4da-46cc-abee-a1141557b2a0", "Flexa Views", typeof(WpfResourcesPlugin),
    Author = "Example Developer",
    Description = "Plugin used to store Flexa series views",
    LoadPriority = 85,
    Signature = "437320AB6845E17403D18D6EF5AAAB7BCB3D5FCE01BC4E4C86DF818A01BAD65D2" +
                "926A76776B157580C7D0C9BE992C37EC8A1C6283EF0A7542EDA3F21A01D5913BE" +
                "22A2AD489C8CD01374405578A11A3C56D7AA2C47109A915E8CB629ABC6E187A4" +
                "7B90CD9443623449E31E15C1CD2B0B65AA5AAF29117AA25848AC5EB1777B40",
    Version = "1.0.3.16")]
    public sealed class FlexaViewsPlugin : WpfResourcesPlugin
    {
        #region Fields

        /// <summary>
        /// Static, so the array is filled once by the static constructor and shared by all plugin
        /// instances. Its index order is the order in which Resources hands the dictionaries out.
        /// </summary>
        private static readonly System.Windows.ResourceDictionary[] m_resources;

        #endregion

        #region Properties

        public override IEnumerable<System.Windows.ResourceDictionary> Resources
        {
            get
            {
                if (m_resources != null)
                {
                    // Iterator over the shared array: each enumeration yields the same dictionary
                    // objects again, in index order, rather than new ones.
                    foreach (System.Windows.ResourceDictionary resource in m_resources)
                        yield return resource;
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The runtime runs this once, before the type is first used, so the sources are set before
        /// any instance can enumerate Resources.
        /// </summary>
        static FlexaViewsPlugin()
        {
            m_resources = new System.Windows.ResourceDictionary[]
                {
                    new System.Windows.ResourceDictionary(),
                    new System.Windows.ResourceDictionary(),
                    new System.Windows.ResourceDictionary()
                };

            // Indexes 0 and 2 load from this assembly, and index 1 loads from the shared controls
            // assembly; the plot templates at index 1 come before this assembly's own plot
            // templates at index 2.
            m_resources[0].TrySetSource("pack://application:,,,/DalroVio.Audio.Models.Flexa.Views;component/Resources/DataTemplates.xaml");
            m_resources[1].TrySetSource("pack://application:,,,/DalroVio.Audio.Controls;component/Resources/PlotDataTemplates.xaml");
            m_resources[2].TrySetSource("pack://application:,,,/DalroVio.Audio.Models.Flexa.Views;component/Resources/PlotDataTemplates.xaml");
        }

        /// <summary>
        /// Private, so only code inside the class or reflection can create an instance, passing in
        /// the host.
        /// </summary>
        private FlexaViewsPlugin(IEntityModelPluginHost host) : base(host) {}
        
        #endregion

        #region Private methods

        /// <summary>
        /// These handlers ignore sender and args and only show the matching error dialog for the
        /// static helper event they are attached to.
        /// </summary>
        private void SpeakersConfigurationHelper_TriedToChangeConfigWhileGrouped(object sender, EventArgs e)
        {
            ErrorMessageHelper.ShowSpeakerLayoutChangeWhenInGroupErrorDialog();
        }

        private void SpeakersConfigurationHelper_TriedToLoadAnInvalidManufacturer(object sender, EventArgs e)
        {
            ErrorMessageHelper.ShowInvalidManufacturerErrorDialog();
        }

        #endregion

        #region BasePlugin implementations

        protected override void OnActivate()
        {
            base.OnActivate();

            // These helper events are static, so each delegate keeps this instance reachable until
            // OnDeactivate removes it.
            SpeakersConfigurationHelper.TriedToChangeConfigWhileGrouped += SpeakersConfigurationHelper_TriedToChangeConfigWhileGrouped;
            SpeakersConfigurationHelper.TriedToLoadAnInvalidManufacturer += SpeakersConfigurationHelper_TriedToLoadAnInvalidManufacturer;
            // The host is resolved again for each subscription and again in OnDeactivate, so
            // removal only matches if every call reaches the same AudioSystem.
            IoC.Get<IAudioPluginHost>().AudioSystem.EntityAdded += AudioSystem_EntityAdded;
            IoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved += AudioSystem_EntityRemoved;
        }

        private void AudioSystem_EntityRemoved(object sender, DalroVio.Entities.EntityRemovedEventArgs e)
        {
            // The pattern match ignores every entity that isn't a Flexa, mirroring the filter in
            // AudioSystem_EntityAdded.
            if (e.Entity is DalroVio.Audio.Models.Flexa.Flexa flexa)
                flexa.DanteFirmwareUpdateForced -= Flexa_DanteFirmwareUpdateForced;
        }

        private void Flexa_DanteFirmwareUpdateForced(object sender, EventArgs e)
        {
            // Casting sender straight to Flexa holds because this handler is only attached to
            // Flexa instances. The owner is null, and the device name fills the localized format
            // string.
            IoC.Get<MVVM.Windows.Interfaces.IWindowManagerEx>().ShowMessageBox(null,
                string.Format(LocalizationManager.GetResource<string>(DalroVio.Audio.Models.Flexa.Localization.TextKeysFlexa.TSeriesForcedChangeDanteMsgFormat), ((DalroVio.Audio.Models.Flexa.Flexa)sender).Name),
                 LocalizationManager.GetResource<string>(AudioCommonTextKeys.Warning),
                 System.Windows.MessageBoxButton.OK,
                 System.Windows.MessageBoxImage.Warning);
        }

        private void AudioSystem_EntityAdded(object sender, DalroVio.Entities.EntityAddedEventArgs e)
        {
            if (e.Entity is DalroVio.Audio.Models.Flexa.Flexa flexa)
                flexa.DanteFirmwareUpdateForced += Flexa_DanteFirmwareUpdateForced;
        }

        protected override void OnDeactivate()
        {
            // Unsubscribes in the same order as OnActivate and calls base last, the reverse of
            // OnActivate, where base runs first.
            SpeakersConfigurationHelper.TriedToChangeConfigWhileGrouped -= SpeakersConfigurationHelper_TriedToChangeConfigWhileGrouped;
            SpeakersConfigurationHelper.TriedToLoadAnInvalidManufacturer -= SpeakersConfigurationHelper_TriedToLoadAnInvalidManufacturer;
            IoC.Get<IAudioPluginHost>().AudioSystem.EntityAdded -= AudioSystem_EntityAdded;
            IoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved -= AudioSystem_EntityRemoved;
            base.OnDeactivate();
        }

        #endregion
    }
}
