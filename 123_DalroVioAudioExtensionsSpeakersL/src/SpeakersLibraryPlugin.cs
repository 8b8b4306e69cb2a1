namespace DalroVio.Audio.Extensions.SpeakersLibrary
{
    using System;

    using Armonia.Common;
    using Armonia.UI.Options;
    using Armonia.UI.ViewModels.Options;

    using Caliburn.Micro;

    using DalroVio.Audio.Extensions.SpeakersLibrary.Localization;
    using DalroVio.Audio.Extensions.SpeakersLibrary.ViewModels.Options;
    using DalroVio.Audio.Windows;
    using DalroVio.Globalization;
    using DalroVio.MVVM.Windows.Extensions;
    using DalroVio.Plugins;

    /// <summary>
    /// Plugin of the speakers library: on activation it adds its options group, holding the library paths
    /// option item on the plugin's configuration, to the options pane. The guid is not given by the sources.
    /// </summary>
    [PluginInformation(PLUGIN_GUID
         , "Speakers library"
         , typeof(AudioSuitePlugin)
         , Description = "Plugin used to set the speakers library paths"
         , Version = "1.0.0.0"
         )]
    public class SpeakersLibraryPlugin : AudioSuitePlugin
    {
        #region Constants and Fields

        /// <summary>
        /// The plugin guid, which also keys its options group.
        /// </summary>
        public const string PLUGIN_GUID = "197F5505-FD9B-4614-B182-A15DCB64B74D";

        #endregion

        #region Constructors and Destructors

        protected SpeakersLibraryPlugin(IAudioPluginHost host)
            : base(host)
        {
        }

        #endregion

        #region Methods

        protected override void OnActivate()
        {
            base.OnActivate();

            var source = new LocalizationSource(typeof(SpeakersLibraryPlugin).Assembly.GetName().Name, "LocalizationTable");
            var group = new OptionItemGroup(new Guid(PLUGIN_GUID)).SetLocalized(x => x.DisplayName, source, TextKeys.OptionTitle);
            group.Items.Add(new GreyBoxOptionItem(this.Configuration).SetLocalized(x => x.DisplayName, source, TextKeys.OptionTitle));
            IoC.Get<IOptionsPane>().Groups.Add(group);
        }

        #endregion
    }
}
