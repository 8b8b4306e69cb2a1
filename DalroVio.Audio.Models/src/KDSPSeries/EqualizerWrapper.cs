/*
 * Wraps an equalizer with two display flags, one for magnitude and one for phase, and raises
 * PropertyChanged when either flag changes. Both flags can be changed only if the wrapper was
 * built with modification allowed. Otherwise they keep their constructor values for the life of
 * the object.
 */
using System.ComponentModel;

namespace DalroVio.Audio.Models.KDSPSeries
{
    public class EqualizerWrapper : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region Private members

        /// <summary>
        /// This is fixed at construction. When it is false, both visibility setters silently ignore
        /// every assignment.
        /// </summary>
        private readonly bool m_AllowModify;
        private readonly DalroVio.Audio.Models.Equalizers.Equalizer m_Equalizer;
        private bool m_IsMagnitudeVisible;
        private bool m_IsPhaseVisible;

        #endregion
        #region Public properties

        public DalroVio.Audio.Models.Equalizers.Equalizer Equalizer { get { return m_Equalizer; } }

        public bool IsMagnitudeVisible
        {
            get { return m_IsMagnitudeVisible; }
            set
            {
                // The assignment is dropped without an error when modification is off. When the
                // value is unchanged, no event is raised, so rebinding the same value causes no
                // notification.
                if ((m_AllowModify == true) && (m_IsMagnitudeVisible != value))
                {
                    m_IsMagnitudeVisible = value;
                    OnPropertyChanged("IsMagnitudeVisible");
                }
            }
        }

        public bool IsPhaseVisible
        {
            get { return m_IsPhaseVisible; }
            set
            {
                if ((m_AllowModify == true) && (m_IsPhaseVisible != value))
                {
                    m_IsPhaseVisible = value;
                    OnPropertyChanged("IsPhaseVisible");
                }
            }
        }

        public bool AllowModify { get { return m_AllowModify; } }

        #endregion

        /// <summary>
        /// The initial flag values are stored directly. They bypass the setters, so they are
        /// applied even when allowModify is false, and no change event fires.
        /// </summary>
        public EqualizerWrapper(DalroVio.Audio.Models.Equalizers.Equalizer equalizer, bool isMagnitudeVisible, bool isPhaseVisibile, bool allowModify)
        {
            this.m_Equalizer = equalizer;
            this.m_IsMagnitudeVisible = isMagnitudeVisible;
            this.m_IsPhaseVisible = isPhaseVisibile;
            this.m_AllowModify = allowModify;
        }

        /// <summary>
        /// The handler is null until something subscribes. The check stops a raise with no
        /// listeners from throwing.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
