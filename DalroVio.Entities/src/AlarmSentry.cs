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
        private readonly (IRemoteComponent Component, Converter Convert)[] m_ConvertedComponents;
        private readonly IRemoteComponent[] m_Components;
        private readonly DescriptionEvaluator m_DescriptionEvaluator;
        private readonly string m_Description;
        private AlarmSeverity m_Severity;

        /// <summary>
        /// Turns the remote state of one component of a grouped sentry into the flag the evaluator reads.
        /// </summary>
        public delegate bool Converter(object value);

        /// <summary>
        /// Gives the sentry's description for the severity it has now.
        /// </summary>
        public delegate string DescriptionEvaluator(AlarmSeverity severity);

        /// <summary>
        /// For components that already hold the alarm flag: true is raised, anything else is not.
        /// </summary>
        public static readonly Converter NoConvert = value => value is bool b && b;

        /// <summary>
        /// Any true flag among the values is an alarm.
        /// </summary>
        public static readonly AlarmEvaluator<object> ArrayBoolEvaluator =
            value => value is System.Collections.IEnumerable values && values.OfType<bool>().Any(x => x) ? AlarmSeverity.Alarm : AlarmSeverity.None;

        /// <summary>
        /// Any true flag among the values is a warning.
        /// </summary>
        public static readonly AlarmEvaluator<object> ArrayBoolEvaluatorWarning =
            value => value is System.Collections.IEnumerable values && values.OfType<bool>().Any(x => x) ? AlarmSeverity.Warning : AlarmSeverity.None;

        /// <summary>
        /// The first alarmCount flags raise an alarm, the warningCount flags after them a warning; the alarm wins.
        /// </summary>
        public static AlarmEvaluator<object> GetMultiBoolArrayEvaluator(int alarmCount, int warningCount)
        {
            return value =>
            {
                var flags = value is System.Collections.IEnumerable values ? values.OfType<bool>().ToList() : new System.Collections.Generic.List<bool>();
                if (flags.Take(alarmCount).Any(x => x))
                    return AlarmSeverity.Alarm;
                if (flags.Skip(alarmCount).Take(warningCount).Any(x => x))
                    return AlarmSeverity.Warning;
                return AlarmSeverity.None;
            };
        }

        /// <summary>
        /// A sentry over several components: the evaluator gets an object[] of their remote states, in order.
        /// </summary>
        public AlarmSentry(IRemoteComponent[] components, AlarmEvaluator<object> evaluator, string description)
        {
            m_Components = components ?? throw new ArgumentNullException(nameof(components));
            m_Evaluator = evaluator ?? throw new ArgumentNullException(nameof(evaluator));
            m_Component = components.FirstOrDefault();
            m_Description = description;
            foreach (var component in components.Distinct())
            {
                component.PropertyChanged += OnComponentPropertyChanged;
            }
            m_Severity = Evaluate();
        }

        /// <summary>
        /// A sentry over several components, each turned into a flag by its converter: the evaluator gets a
        /// bool[] of the flags, in order.
        /// </summary>
        public AlarmSentry(System.Collections.Generic.IEnumerable<(IRemoteComponent, Converter)> components, AlarmEvaluator<object> evaluator, string description)
            : this(components, evaluator, (DescriptionEvaluator)null)
        {
            m_Description = description;
        }

        /// <summary>
        /// As the grouped sentry above, with a description that follows the severity.
        /// </summary>
        public AlarmSentry(System.Collections.Generic.IEnumerable<(IRemoteComponent, Converter)> components, AlarmEvaluator<object> evaluator, DescriptionEvaluator descriptionEvaluator)
        {
            if (components == null)
                throw new ArgumentNullException(nameof(components));
            m_ConvertedComponents = components.ToArray();
            m_Evaluator = evaluator ?? throw new ArgumentNullException(nameof(evaluator));
            m_DescriptionEvaluator = descriptionEvaluator;
            m_Component = m_ConvertedComponents.Select(x => x.Component).FirstOrDefault();
            foreach (var component in m_ConvertedComponents.Select(x => x.Component).Distinct())
            {
                component.PropertyChanged += OnComponentPropertyChanged;
            }
            m_Severity = Evaluate();
        }

        /// <summary>
        /// A sentry over one property of one source (for example an entity's LinkState).
        /// </summary>
        public AlarmSentry(INotifyPropertyChanged source, string property, AlarmEvaluator<object> evaluator, string description)
            : this(new[] { source }, new[] { property }, evaluator, description)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public AlarmSentry(IRemoteComponent component, AlarmEvaluator<object> evaluator, string description)
        {
            m_Component = component ?? throw new ArgumentNullException(nameof(component));
            m_Evaluator = evaluator ?? throw new ArgumentNullException(nameof(evaluator));
            m_Description = description;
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
            m_Description = description;
            foreach (var source in sources.Distinct())
            {
                source.PropertyChanged += OnSourcePropertyChanged;
            }
            m_Severity = Evaluate();
        }

        public IRemoteComponent Component => m_Component;

        public string Description => m_DescriptionEvaluator != null ? m_DescriptionEvaluator(m_Severity) : m_Description;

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
            if (m_ConvertedComponents != null)
            {
                // A component whose remote state is not valid yet counts as not raised.
                return m_Evaluator(m_ConvertedComponents
                    .Select(x => x.Component.IsRemoteStateValid && x.Convert(x.Component.RemoteState))
                    .ToArray());
            }

            if (m_Components != null)
            {
                return m_Evaluator(m_Components.Select(x => x.RemoteState).ToArray());
            }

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
                if (m_DescriptionEvaluator != null)
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Description)));
            }
        }

        public void Dispose()
        {
            var components = m_ConvertedComponents?.Select(x => x.Component) ?? m_Components;
            if (components != null)
            {
                foreach (var component in components.Distinct())
                {
                    component.PropertyChanged -= OnComponentPropertyChanged;
                }
                return;
            }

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
