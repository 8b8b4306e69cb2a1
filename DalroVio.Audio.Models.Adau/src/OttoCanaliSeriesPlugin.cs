/*
 * Publishes the single Ottocanali entity model and, while the plugin is active, registers a probe
 * predicate for each AdauBased entity the audio system adds. The model is built once, in the
 * static constructor, from the presets PresetHelper loads, and every plugin instance shares it.
 * OnActivate subscribes to EntityAdded and OnDeactivate unsubscribes, so OnEntityAdded runs only
 * between those two calls.
 */
using System.Collections.Generic;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.Adau.OttoCanali;
using DalroVio.Audio.Windows;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.Plugins;
using DalroVio.Utilities;

namespace DalroVio.Audio.Models.Adau
{
    [PluginInformationAttribute("F0491A5B-3563-42F3-8BD6-D7EEBC352F6D", "Ottocanali models", typeof(EntityModelPlugin),
        Version = "3.0.2.1",
        Signature = "C05EAAB7628A3A28E0F1F52C1CA519C22FB2A719AB2C707B17BCB46BC4AD32E167F6195329F17BA08BC100404D1CFF340EFF1D7A59243464FA861C6AFDBB2C9B20D46194D6610BFF0C8E4C2FF9B5B5B5BF44A49E76898893197EEAD06F03D51F43D335AE71A071E89A99E3E6A4DA478DB90EC2B01DEA42A822B931B70670AAB0",
        Author = "Jane Roe",
        LoadPriority = 90,
        Description = @"Plugin used to store Ottocanali series models")]
    public class OttoCanaliSeriesPlugin : EntityModelPlugin
    {
        #region Private fields
        /// <summary>
        /// Shared by all instances; filled once by the static constructor and read only through
        /// Models.
        /// </summary>
        private static readonly IEntityModel[] m_Models;
        #endregion

        #region Constructor

        static OttoCanaliSeriesPlugin()
        {
            // LoadDefaultPresets throws when no .preset file exists under any presets directory.
            // Thrown from here, that surfaces as a TypeInitializationException on the first use of
            // this type.
            var defaultPresets = PresetHelper.LoadDefaultPresets("Ottocanali");
            m_Models = new IEntityModel[]
            {
                new OttoCanaliModel(defaultPresets)
            };
        }

        #endregion
        #region Plugin Section

        public override IEnumerable<IEntityModel> Models
        {
            // Yielding each item hands callers a sequence rather than the array itself, so they
            // cannot overwrite its slots.
            get { foreach (var model in m_Models) yield return model; }
        }

        protected OttoCanaliSeriesPlugin(IEntityModelPluginHost host) : base(host)
        {
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // Only entities added after activation reach OnEntityAdded. With a host that is not an
            // IAudioPluginHost, nothing is subscribed and only a warning is logged.
            if (Host is IAudioPluginHost audioHost)
                audioHost.AudioSystem.EntityAdded += OnEntityAdded;
            else
                LogManager.Write(DalroVio.Diagnostics.Logging.LogMessageType.Warning, $"Could not add periodic invocations to the audio system since the plugin Host does not implement {nameof(IAudioPluginHost)}");
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            // Mirrors the subscription in OnActivate; with a host that is not an IAudioPluginHost
            // there was none to remove.
            if (Host is IAudioPluginHost audioHost)
                audioHost.AudioSystem.EntityAdded -= OnEntityAdded;
        }

        private void OnEntityAdded(object sender, EntityAddedEventArgs e)
        {
            var entity = e.Entity;
            var plugin = Host as IAudioPluginHost;

            if (entity is AdauBased && plugin != null)
                plugin.AudioSystem.RegisterProbePredicate(entity, AdauBased.AvoidProbeDuringPresetMgmt);
        }

        #endregion
    }
}
