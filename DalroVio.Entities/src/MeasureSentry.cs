using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace DalroVio.Entities
{
    /// <summary>
    /// Watches properties of several objects (the i-th property name belongs to the i-th object) and
    /// turns their values into a measure state through an evaluator. The evaluator gets the values
    /// as an object[] in the same order and returns the state with whether the indicator is lit.
    /// When the evaluation throws more times in a row than the failure tolerance, the state becomes
    /// Failed until Reset.
    /// </summary>
    public class MeasureSentry : INotifyPropertyChanged, IDisposable
    {
        public delegate Pair<MeasureState, bool> MeasureEvaluator<in T>(T value);

        private readonly object m_SyncRoot = new object();
        private readonly INotifyPropertyChanged[] m_Components;
        private readonly string[] m_Properties;
        private readonly MeasureEvaluator<object> m_Evaluator;
        private readonly int m_FailureTolerance;
        private int m_Failures;
        private MeasureState m_MeasureState;
        private bool m_IsActive;

        public event PropertyChangedEventHandler PropertyChanged;

        public MeasureSentry(INotifyPropertyChanged[] components, string[] properties, MeasureEvaluator<object> evaluator, int failureTolerance)
        {
            m_Components = components ?? throw new ArgumentNullException(nameof(components));
            m_Properties = properties ?? throw new ArgumentNullException(nameof(properties));
            m_Evaluator = evaluator ?? throw new ArgumentNullException(nameof(evaluator));
            if (components.Length != properties.Length)
            {
                throw new ArgumentException("One property name is needed for each component", nameof(properties));
            }
            m_FailureTolerance = failureTolerance;

            foreach (var component in m_Components.Distinct())
            {
                component.PropertyChanged += OnComponentPropertyChanged;
            }
            Evaluate();
        }

        public MeasureState MeasureState => m_MeasureState;

        /// <summary>
        /// Whether the indicator is lit, as the evaluator last said.
        /// </summary>
        public bool IsActive => m_IsActive;

        /// <summary>
        /// Clears the failures and starts again from NoSignal; the next change of a watched
        /// property evaluates the measure again.
        /// </summary>
        public void Reset()
        {
            lock (m_SyncRoot)
            {
                m_Failures = 0;
            }
            SetState(MeasureState.NoSignal, false);
        }

        private void Evaluate()
        {
            MeasureState state;
            bool active;
            lock (m_SyncRoot)
            {
                try
                {
                    var values = new object[m_Components.Length];
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = FindProperty(m_Components[i].GetType(), m_Properties[i]).GetValue(m_Components[i]);
                    }

                    var result = m_Evaluator(values);
                    state = result.First;
                    active = result.Second;
                    m_Failures = 0;
                }
                catch (Exception)
                {
                    if (++m_Failures <= m_FailureTolerance)
                    {
                        return;
                    }
                    state = MeasureState.Failed;
                    active = false;
                }
            }
            SetState(state, active);
        }

        private void SetState(MeasureState state, bool active)
        {
            bool stateChanged, activeChanged;
            lock (m_SyncRoot)
            {
                stateChanged = m_MeasureState != state;
                activeChanged = m_IsActive != active;
                m_MeasureState = state;
                m_IsActive = active;
            }

            if (stateChanged)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MeasureState)));
            }
            if (activeChanged)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsActive)));
            }
        }

        /// <summary>
        /// The most derived public property of that name (generic components hide the untyped one).
        /// </summary>
        private static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var property = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null)
                {
                    return property;
                }
            }
            throw new MissingMemberException(type.FullName, name);
        }

        private void OnComponentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            for (int i = 0; i < m_Components.Length; i++)
            {
                if (ReferenceEquals(m_Components[i], sender) && (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == m_Properties[i]))
                {
                    Evaluate();
                    return;
                }
            }
        }

        public void Dispose()
        {
            foreach (var component in m_Components.Distinct())
            {
                component.PropertyChanged -= OnComponentPropertyChanged;
            }
        }
    }
}
