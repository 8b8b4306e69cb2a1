using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.BaseImplementations;
using DalroVio.Extensions;

namespace DalroVio.Audio.Windows.RoutingLayout
{
    /// <summary>
    /// A whole routing layout (active speaker preset): its speakers, each with its ways, and the
    /// preset's name, application, revision and notes.
    /// </summary>
    [Serializable]
    public class RoutingConfiguration : PropertyChangedBase
    {
        private readonly List<SpeakerConfiguration> m_speakers;

        public string Configuration { get; set; }
        public string PresetName { get; set; }
        public string Application { get; set; }
        public string Revision { get; set; }
        public string ApplicationNotes { get; set; }

        public IReadOnlyList<SpeakerConfiguration> Speakers
        {
            get { return m_speakers; }
        }

        /// <summary>
        /// Every way of every speaker, in speaker order.
        /// </summary>
        public IEnumerable<WayConfiguration> Ways
        {
            get { return m_speakers.SelectMany(x => x.Ways); }
        }

        public RoutingConfiguration()
        {
            m_speakers = new List<SpeakerConfiguration>();
        }

        public void AddSpeaker(SpeakerConfiguration speaker) => AddSpeakers(new[] { speaker });

        /// <summary>
        /// Speakers already held are skipped; each added speaker gets this configuration as parent,
        /// then every index is rebuilt.
        /// </summary>
        public void AddSpeakers(IEnumerable<SpeakerConfiguration> speakers)
        {
            foreach (var speaker in speakers.ToList())
            {
                if (m_speakers.Contains(speaker))
                    continue;

                m_speakers.Add(speaker);
                speaker.Parent = this;
            }

            RebuildIndexes();
        }

        public bool RemoveSpeaker(SpeakerConfiguration speaker)
        {
            if (!m_speakers.Remove(speaker))
                return false;

            if (speaker.Parent == this)
                speaker.Parent = null;

            RebuildIndexes();
            return true;
        }

        public void RebuildIndexes()
        {
            foreach (var speaker in m_speakers)
                speaker.RebuildIndexes();
        }

        public RoutingConfiguration Clone()
        {
            var cloned = new RoutingConfiguration { Configuration = Configuration };
            cloned.GetSettingsFrom(this);
            cloned.AddSpeakers(Speakers.Select(x => x.Clone()));
            return cloned;
        }
    }
}
