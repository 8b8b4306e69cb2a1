/*
 * Mirrors a remote signal generator's type, play state and level as bindable properties. Setting
 * IsPlay or Level sends the change through the analyzer given to SetAnalyzer and keeps it locally
 * only if that call succeeds. UpdateFromAnalyzer pulls the remote status and applies it without
 * sending it back. With no analyzer set, those setters leave the values unchanged and
 * UpdateFromAnalyzer returns false.
 */
#region Using Directives

using System.ComponentModel;
using DalroVio.CurvesAnalyzer.Interfaces;

#endregion

namespace DalroVio.Audio.Extensions.EQCurves.SmaartLive
{
    public class SmaartSignalGenerator : INotifyPropertyChanged, IAnalyzerUpdatable
    {
        #region Private Members

        private ICurvesAnalyzer m_communicationManager;
        private string m_generatorType;
        private bool m_isPlay;
        private double m_level;

        #endregion

        #region Constructor(s)

        public SmaartSignalGenerator()
        {
            // Starting level, kept until a setter or UpdateFromAnalyzer changes it.
            m_level = -10;
        }

        #endregion

        #region Public Properties

        public string GeneratorType
        {
            get { return m_generatorType; }

            set
            {
                if (m_generatorType == value) return;

                m_generatorType = value;
                OnPropertyChanged("GeneratorType");
            }
        }

        public bool IsPlay
        {
            get { return m_isPlay; }
            set { updateIsPlay(value, true); }
        }

        public double Level
        {
            get { return m_level; }
            set { updateLevel(value, true); }
        }

        #endregion

        #region Private Methods

        private bool setRemoteGeneratorLevel(double level)
        {
            return m_communicationManager != null && m_communicationManager.SetGeneratorLevel(level);
        }

        private bool setRemoteGeneratorState(bool state)
        {
            return m_communicationManager != null && m_communicationManager.SetGeneratorPlayStatus(state);
        }

        private void updateIsPlay(bool value, bool updateRemoteState)
        {
            if (m_isPlay == value) return;

            // When updateRemoteState is false the remote call is skipped, so values just read from
            // the analyzer are not written back to it. When the remote call fails or no analyzer
            // is set, m_isPlay keeps its old value and no change notification is raised.
            if (updateRemoteState && !setRemoteGeneratorState(value)) return;

            m_isPlay = value;
            OnPropertyChanged("IsPlay");
        }

        private void updateLevel(double value, bool updateRemoteState)
        {
            // Exact double comparison, so only an identical value counts as no change and skips
            // the remote call.
            if (m_level == value) return;

            if (updateRemoteState && !setRemoteGeneratorLevel(value)) return;

            m_level = value;
            OnPropertyChanged("Level");
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region IAnalyzerUpdatable members

        public void SetAnalyzer(ICurvesAnalyzer analyzer)
        {
            m_communicationManager = analyzer;
        }

        public bool UpdateFromAnalyzer()
        {
            if (m_communicationManager == null) return false;

            var status = m_communicationManager.GetGeneratorStatus();

            if (status == null) return false;

            // GeneratorType uses its public setter because setting it makes no remote call. IsPlay
            // and Level go through the private updaters with false so nothing is sent back.
            GeneratorType = status.NoiseName;
            updateIsPlay(status.IsPlay, false);
            updateLevel(status.Gain, false);

            return true;
        }
        #endregion

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
