using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Helpers
{
    /// <summary>
    /// Reads and writes powered speaker preset files (.pspk): a routing configuration saved as a
    /// status tree, its settings in the root status and one child status per speaker.
    /// </summary>
    public static class AspkHelper
    {
        private const string CONFIGURATION_KEY = "Configuration";
        private const string PRESET_NAME_KEY = "PresetName";
        private const string APPLICATION_KEY = "Application";
        private const string REVISION_KEY = "Revision";
        private const string APPLICATION_NOTES_KEY = "ApplicationNotes";

        public static bool Export(string path, object data)
        {
            if (!(data is RoutingConfiguration configuration) || string.IsNullOrEmpty(path))
                return false;

            var entity = new AudioSystemStatusEntity { Name = configuration.PresetName };
            entity.Status.Registry[CONFIGURATION_KEY] = configuration.Configuration;
            entity.Status.Registry[PRESET_NAME_KEY] = configuration.PresetName;
            entity.Status.Registry[APPLICATION_KEY] = configuration.Application;
            entity.Status.Registry[REVISION_KEY] = configuration.Revision;
            entity.Status.Registry[APPLICATION_NOTES_KEY] = configuration.ApplicationNotes;
            foreach (var speaker in configuration.Speakers)
                entity.ChildrenStatus.Add(speaker.GetStatus(StatusOperation.Set));

            try
            {
                AudioSystemStatusEntity.Export(entity, path);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is SerializationException)
            {
                return false;
            }
        }

        public static bool Import(string path, Type dataType, out object data)
        {
            data = null;
            if (dataType != null && !dataType.IsAssignableFrom(typeof(RoutingConfiguration)))
                return false;

            if (!AudioSystemStatusEntity.Import(path, null, out AudioSystemStatusEntity entity) || entity.Status?.Registry == null)
                return false;

            var registry = entity.Status.Registry;
            var configuration = new RoutingConfiguration
            {
                Configuration = registry.TryGetValue(CONFIGURATION_KEY, out var value) ? value as string : null,
                PresetName = registry.TryGetValue(PRESET_NAME_KEY, out value) ? value as string : entity.Name,
                Application = registry.TryGetValue(APPLICATION_KEY, out value) ? value as string : null,
                Revision = registry.TryGetValue(REVISION_KEY, out value) ? value as string : null,
                ApplicationNotes = registry.TryGetValue(APPLICATION_NOTES_KEY, out value) ? value as string : null,
            };

            int index = 0;
            foreach (var status in entity.ChildrenStatus.Where(x => x != null))
            {
                var speaker = new SpeakerConfiguration(index++);
                speaker.SetStatus(status, StatusOperation.Set);
                configuration.AddSpeaker(speaker);
            }

            data = configuration;
            return true;
        }
    }
}
