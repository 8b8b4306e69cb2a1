using DalroVio.Audio.Windows.Speakers;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Speaker
{
    /// <summary>
    /// One way of a <see cref="SpeakerEntity"/> (one per way of its preset): the amplifier output
    /// (speakerable) assigned to it drives that way.
    /// </summary>
    public class SpeakerWay : DynamicComponentContainer, ISpeakerWay
    {
        private ISpeakerable m_member;

        public SpeakerWay(SpeakerEntity parent, string name, int index, int customIndex)
            : base(parent, name, name)
        {
            Parent = parent;
            Name = name;
            Index = index;
            CustomIndex = customIndex;
        }

        public ISpeakerable Member
        {
            get { return m_member; }
            private set
            {
                if (m_member == value)
                    return;
                m_member = value;
                OnPropertyChanged(nameof(Member));
                OnPropertyChanged(nameof(IsAssigned));
            }
        }

        public ISpeaker Parent { get; }

        public bool IsAssigned => Member != null;

        public string Name { get; }

        public int Index { get; }

        public int CustomIndex { get; }

        /// <summary>
        /// Links the speakerable to this way, both ways; false when the speakerable refuses it.
        /// </summary>
        public bool TryAssignSpeakerable(ISpeakerable speaker)
        {
            if (speaker == null || !speaker.CanBeAssignedBy(this))
                return false;

            Member = speaker;
            speaker.LinkedSpeakerWay = this;
            speaker.IsAssigned = true;
            return true;
        }
    }
}
