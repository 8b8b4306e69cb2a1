using Caliburn.Micro;

namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// Outputs configuration to be set on all available amplifiers
    /// </summary>
    public class OutConfiguration : PropertyChangedBase
    {
        /// <summary>
        /// Null means no amplifier model has been chosen for this output.
        /// </summary>
        private LotosAmpModelsEnum? m_ampModel;

        public LotosAmpModelsEnum? AmpModel
        {
            get { return m_ampModel; }
            set
            {
                if (m_ampModel == value) return;
                m_ampModel = value;
                NotifyOfPropertyChange(() => AmpModel);
            }
        }

        /// <summary>
        /// Null means no configuration has been chosen.
        /// </summary>
        private LotosAmpConfigurationsEnum? m_ampConfiguration;

        public LotosAmpConfigurationsEnum? AmpConfiguration
        {
            get { return m_ampConfiguration; }
            set
            {
                if (m_ampConfiguration == value) return;
                m_ampConfiguration = value;
                NotifyOfPropertyChange(() => AmpConfiguration);
            }
        }

        /// <summary>
        /// Index is the output number; each setter notifies only when the value changes.
        /// </summary>
        private int m_index;


        /// <summary>
        /// Output index that has been configured
        /// </summary>
        public int Index
        {
            get { return m_index; }

            set
            {
                if (m_index == value) return;

                m_index = value;

                NotifyOfPropertyChange(() => Index);
            }
        }

        /// <summary>
        /// The default OutConfiguration for output #index
        /// </summary>
        /// <param name="index"></param>
        public OutConfiguration(int index)
        {
            m_index = index;
        }
    }
}
