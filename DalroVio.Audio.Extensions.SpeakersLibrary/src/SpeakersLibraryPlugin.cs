namespace DalroVio.Audio.Extensions.SpeakersLibrary
{
    using System;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.IO;

    using Armonia.Common;
    using Armonia.UI.Options;
    using Armonia.UI.ViewModels.Options;

    using Caliburn.Micro;

    using DalroVio.Audio.Extensions.SpeakersLibrary.Localization;
    using DalroVio.Audio.Extensions.SpeakersLibrary.ViewModels.Options;
    using DalroVio.Audio.Windows;
    using DalroVio.Audio.Windows.Interfaces;
    using DalroVio.Globalization;
    using DalroVio.MVVM.Interfaces;
    using DalroVio.MVVM.Windows.Extensions;
    using DalroVio.Plugins;
    using DalroVio.Utilities;

    /// <summary>
    /// Plugin of the speakers library: on activation it adds its options group, holding the library paths
    /// option item on the plugin's configuration, to the options pane, hands those paths to the speaker
    /// preset library, starts it and gives it to the composition container. The guid is not given by the
    /// sources.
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
            var option = new GreyBoxOptionItem(this.Configuration);
            group.Items.Add(option.SetLocalized(x => x.DisplayName, source, TextKeys.OptionTitle));
            IoC.Get<IOptionsPane>().Groups.Add(group);

            // the speaker presets library reads the folders of the option
            option.ReadOption();
            var library = SpeakerPresetLibraryService.Instance;
            library.LibraryFolder = option.DefaultUserPresetPath;
            library.RecursiveLibraryFolder = option.RecursiveDefaultPath;
            addLibrary(library, option.AdditionalPath1, option.RecursiveAdditionalPath1);
            addLibrary(library, option.AdditionalPath2, option.RecursiveAdditionalPath2);
            library.Init();

            //update composition container with the speaker presets library
            var batch = new CompositionBatch();
            batch.AddExportedValue<IProvideSpeakerPresetLibrary>(library);
            batch.AddExportedValue<IProvideStatusLibrary>(library);
            PIoC.Get<CompositionContainer>().Compose(batch);
        }

        /// <summary>
        /// An additional folder of the option joins the library when it is set and exists.
        /// </summary>
        private static void addLibrary(SpeakerPresetLibraryService library, string path, bool recursive)
        {
            if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
                library.AddLibrary(path, recursive);
        }

        #endregion
    }
}
