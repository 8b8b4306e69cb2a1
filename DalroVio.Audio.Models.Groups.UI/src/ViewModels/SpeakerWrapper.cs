using DalroVio.Audio.Windows.Speakers;
using DalroVio.BaseImplementations;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Entities.Grouping;
using DalroVio.Windows.Grouping;

namespace DalroVio.Audio.Models.Groups.UI.ViewModels
{
    /// <summary>
    /// Wraps a passive or active speaker for the members tab; a speaker in no array group reports
    /// the shared null array group rather than null.
    /// </summary>
    public class SpeakerWrapper : DisposablePropertyChangedBase
    {
        #region Private Readonly Fields

        private readonly object m_speaker;

        #endregion Private Readonly Fields

        #region Public Properties

        public IGroup LinkedArrayGroup => (m_speaker as IArrayGroupableEntity)?.LinkedArrayGroup ?? NullArrayGroup.Instance;

        #endregion Public Properties

        #region Public Constructors

        public SpeakerWrapper(ISpeaker speaker)
        {
            m_speaker = speaker;
        }

        public SpeakerWrapper(IActiveSpeaker activeSpeaker)
        {
            m_speaker = activeSpeaker;
        }

        #endregion Public Constructors
    }
}
