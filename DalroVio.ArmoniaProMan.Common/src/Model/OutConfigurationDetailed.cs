/*
 * Holds one output's detailed settings as bindable properties: model, way configuration, gain,
 * output mode and a list of override values. Each setter raises a change notification only when
 * the value really changes. The modes available to the output live in a collection exposed without
 * a setter; callers fill it, and Reset empties it along with clearing the other selections.
 */
using Caliburn.Micro;

namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// Outputs commands to be set detailed amplifier by amplifier with specific gain and configuration
    /// </summary>
    public class OutConfigurationDetailed : PropertyChangedBase
    {
        private LotosAmpModelsEnum? m_model;
        private WayConfiguration? m_configuration;
        BindableCollection<SerializableKeyValuePair<WayMode, int>> m_availableOutputMode;
        SerializableKeyValuePair<WayMode, int>? m_outputMode;
        private int m_index;
        private double m_gain;

        /// <summary>
        /// The index of the output that has been configured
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

        public double Gain
        {
            get { return m_gain; }
            set
            {
                if (m_gain == value) return;
                m_gain = value;
                NotifyOfPropertyChange(() => Gain);
            }
        }

        public LotosAmpModelsEnum? Model
        {
            get { return m_model; }
            set
            {
                if (value == this.m_model) return;
                m_model = value;
                NotifyOfPropertyChange(() => this.Model);
            }
        }

        public WayConfiguration? Configuration
        {
            get { return m_configuration; }
            set
            {
                if (value == this.m_configuration) return;
                m_configuration = value;
                NotifyOfPropertyChange(() => Configuration);
            }
        }

        /// <summary>
        /// The values of the overridings to be applied to the output
        /// </summary>
        public BindableCollection<SerializableKeyValuePair<ArmoniaOverrideLotoEnum, object>> ArmoniaValues
        {
            get;
            set;
        }

        public BindableCollection<SerializableKeyValuePair<WayMode, int>> AvailableOutputModes
        {
            get { return m_availableOutputMode; }
        }

        public SerializableKeyValuePair<WayMode, int>? OutputMode
        {
            get { return m_outputMode; }
            set
            {
                // The two nullable pairs are compared by Key and Value. A null on either side
                // always counts as a change, so setting null twice raises the notification twice.
                if (m_outputMode.HasValue && value.HasValue && m_outputMode.Value.Key == value.Value.Key &&
                    m_outputMode.Value.Value == value.Value.Value)
                    return;

                m_outputMode = value;
                NotifyOfPropertyChange(() => OutputMode);
            }
        }


        /// <summary>
        /// The parameterless constructor uses -1 as the index until one is set.
        /// </summary>
        public OutConfigurationDetailed() : this(-1)
        {
        }

        /// <summary>
        /// The default OutConfiguration for output #index
        /// </summary>
        /// <param name="index"></param>
        public OutConfigurationDetailed(int index)
        {
            m_index = index;
            // Both collections are created here. AvailableOutputModes has no setter, so bindings
            // to it keep the same instance for the object's life.
            m_availableOutputMode = new BindableCollection<SerializableKeyValuePair<WayMode, int>>();
            ArmoniaValues =
                new BindableCollection<
                    SerializableKeyValuePair<ArmoniaOverrideLotoEnum, object>>();
        }

        public void Reset()
        {
            // Reset goes through the setters so each cleared selection raises its notification;
            // ArmoniaValues and Index are left as they are.
            this.Model = null;
            this.Configuration = null;
            this.OutputMode = null;
            this.Gain = 0;
            // Clearing the collection in place keeps existing bindings on AvailableOutputModes
            // attached.
            this.m_availableOutputMode.Clear();
        }
    }
}
