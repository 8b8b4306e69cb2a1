using System;
using System.ComponentModel;
using System.Linq;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Watches the remote state of a component and turns it into an alarm severity through an
    /// evaluator. While the component has no valid remote state the severity is Blank.
    /// </summary>
    public class AlarmSentry : INotifyPropertyChanged, IDisposable
    {
        private readonly IRemoteComponent m_Component;
        private readonly INotifyPropertyChanged[] m_Sources;
        private readonly string[] m_Properties;
        private readonly AlarmEvaluator<object> m_Evaluator;
        private AlarmSeverity m_Severity;

        public event PropertyChangedEventHandler PropertyChanged;

        public AlarmSentry(IRemoteComponent component, AlarmEvaluator<object> evaluator, string description)
        {
            m_Component = component ?? throw new ArgumentNullException(nameof(component));
            m_Evaluator = evaluator ?? throw new ArgumentNullException(nameof(evaluator));
            Description = description;
            m_Component.PropertyChanged += OnComponentPropertyChanged;
            m_Severity = Evaluate();
        }

        /// <summary>
        /// A sentry over several sources: the evaluator gets an object[] holding, by position, the value of
        /// each source's named property, and is asked again whenever one of them changes.
        /// </summary>
        public AlarmSentry(INotifyPropertyChanged[] sources, string[] properties, AlarmEvaluator<object> evaluator, string description)
        {
            m_Sources = sources ?? throw new ArgumentNullException(nameof(sources));
            m_Properties = properties ?? throw new ArgumentNullException(nameof(properties));
            if (sources.Length != properties.Length)
            {
                throw new ArgumentException("One property name is needed for each source", nameof(properties));
            }
            m_Evaluator = evaluator ?? throw new ArgumentNullException(nameof(evaluator));
            m_Component = sources.OfType<IRemoteComponent>().FirstOrDefault();
            Description = description;
            foreach (var source in sources.Distinct())
            {
                source.PropertyChanged += OnSourcePropertyChanged;
            }
            m_Severity = Evaluate();
        }

        public IRemoteComponent Component => m_Component;

        public string Description { get; }

        public AlarmSeverity Severity => m_Severity;

        /// <summary>
        /// True is an alarm.
        /// </summary>
        public static AlarmSeverity BoolEvaluator(object value) => value is bool b && b ? AlarmSeverity.Alarm : AlarmSeverity.None;

        /// <summary>
        /// False is an alarm (for "ok" flags).
        /// </summary>
        public static AlarmSeverity NotBoolEvaluator(object value) => value is bool b && !b ? AlarmSeverity.Alarm : AlarmSeverity.None;

        /// <summary>
        /// True is a warning.
        /// </summary>
        public static AlarmSeverity BoolEvaluatorWarning(object value) => value is bool b && b ? AlarmSeverity.Warning : AlarmSeverity.None;

        private AlarmSeverity Evaluate()
        {
            if (m_Sources != null)
            {
                var values = new object[m_Sources.Length];
                for (int i = 0; i < m_Sources.Length; i++)
                {
                    values[i] = m_Sources[i].GetType().GetProperty(m_Properties[i])?.GetValue(m_Sources[i]);
                }
                return m_Evaluator(values);
            }

            return m_Component.IsRemoteStateValid ? m_Evaluator(m_Component.RemoteState) : AlarmSeverity.Blank;
        }

        private void OnComponentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IRemoteComponent.RemoteState) || e.PropertyName == nameof(IRemoteComponent.IsRemoteStateValid))
            {
                UpdateSeverity();
            }
        }

        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Array.IndexOf(m_Properties, e.PropertyName) >= 0)
            {
                UpdateSeverity();
            }
        }

        private void UpdateSeverity()
        {
            var severity = Evaluate();
            if (severity != m_Severity)
            {
                m_Severity = severity;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Severity)));
            }
        }

        public void Dispose()
        {
            if (m_Sources != null)
            {
                foreach (var source in m_Sources.Distinct())
                {
                    source.PropertyChanged -= OnSourcePropertyChanged;
                }
                return;
            }
            m_Component.PropertyChanged -= OnComponentPropertyChanged;
        }
    }
}
