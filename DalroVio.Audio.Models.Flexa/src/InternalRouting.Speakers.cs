using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// The construction of the internal routing: the configuration component (one speaker index
    /// per way, "0 0 1 1" puts the first two ways on speaker 0 and the next two on speaker 1) and
    /// the speakers it distributes the ways among.
    /// </summary>
    public partial class InternalRouting
    {
        public InternalRouting(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {
            Speakers = new ObservableCollection<Speaker>();

            Configuration = new StringComponent(this, GetStateDetails<string>(StateDetailsEnum.Configuration), SendConfiguration, null, "Configuration");
            AddComponent(Configuration);
            Configuration.PropertyChanged += OnConfigurationPropertyChanged;

            ActiveSpeakerPresetName = AddText(nameof(ActiveSpeakerPresetName));
            ActiveSpeakerApplication = AddText(nameof(ActiveSpeakerApplication));
            ActiveSpeakerRevision = AddText(nameof(ActiveSpeakerRevision));
            ActiveSpeakerApplicationNotes = AddText(nameof(ActiveSpeakerApplicationNotes));
        }

        /// <summary>
        /// The name of the active-speaker preset (the whole routing layout) last applied.
        /// </summary>
        public EditableComponent<string> ActiveSpeakerPresetName { get; }

        /// <summary>
        /// The application of the active-speaker preset last applied.
        /// </summary>
        public EditableComponent<string> ActiveSpeakerApplication { get; }

        /// <summary>
        /// The revision of the active-speaker preset last applied.
        /// </summary>
        public EditableComponent<string> ActiveSpeakerRevision { get; }

        /// <summary>
        /// The notes on the application of the active-speaker preset last applied.
        /// </summary>
        public EditableComponent<string> ActiveSpeakerApplicationNotes { get; }

        private EditableComponent<string> AddText(string name)
        {
            var component = new EditableComponent<string>(this, new StateDetails<string>(string.Empty))
            {
                Name = name
            };
            AddComponent(component);
            return component;
        }

        /// <summary>
        /// One speaker per pre-output line (a speaker per way at most); the ways are then placed
        /// on the speakers as the configuration says.
        /// </summary>
        private void generateSpeakers()
        {
            var wrapper = Parent as FlexaWrapper;
            int count = wrapper?.PreOutputProcessing?.ProcessingLines?.Count ?? 0;

            for (int i = Speakers.Count; i < count; i++)
            {
                var speaker = new Speaker("speaker." + i, this, i);
                Speakers.Add(speaker);
                AddBlock(speaker);
            }

            string configuration = clampConfigurationValue(Configuration.RawEditableState);
            var ways = wrapper?.Ways;
            if (ways != null)
            {
                var indexes = configuration.Split(' ');
                for (int i = 0; i < ways.Count; i++)
                {
                    // A way without an entry, or with an entry that names no speaker, goes on the
                    // speaker with its own index.
                    int speakerIndex = i < indexes.Length && int.TryParse(indexes[i], out int parsed) && parsed < Speakers.Count ? parsed : Math.Min(i, Speakers.Count - 1);
                    if (speakerIndex >= 0)
                        Speakers[speakerIndex].AddWay(ways[i]);
                }
            }

            OldConfigurationString = string.Join(" ", Enumerable.Range(0, ways?.Count ?? 0)
                .Select(i => ways[i].Speaker?.GlobalIndex ?? i));
        }

        private void SendConfiguration(string value)
        {
            InvokeCommand(new SetStringValue(value, GetBlockPath() + ".configuration"));
        }
    }
}
