/*
 * Base pair of point generators, one for magnitude and one for phase, that describe a frequency
 * response. Both are required and fixed for the life of the object. Subclasses raise
 * PropertyChanged through the generic helper, which puts the old and new values into the event
 * arguments.
 */
using System;
using System.ComponentModel;
using DalroVio.ComponentModel;

namespace DalroVio.Audio.Models.KDSPSeries.Equalizers.PointGenerators
{
    public abstract class FrequencyResponseGenerator : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region Private members

        private readonly IAdvancedPointGenerator m_Magnitude;
        private readonly IAdvancedPointGenerator m_Phase;

        #endregion
        #region Public properties

        public IAdvancedPointGenerator Magnitude { get { return m_Magnitude; } }

        public IAdvancedPointGenerator Phase { get { return m_Phase; } }

        #endregion

        #region Constructors

        public FrequencyResponseGenerator(IAdvancedPointGenerator magnitude, IAdvancedPointGenerator phase)
        {
            // Both generators are checked before any field is set, so an instance never exists
            // with only one side present.
            if (magnitude == null)
                throw new ArgumentNullException("magnitude");

            if (phase == null)
                throw new ArgumentNullException("phase");

            m_Magnitude = magnitude;
            m_Phase = phase;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Listeners receive a PropertyChangedEventArgs&lt;T&gt; that carries oldValue and
        /// newValue. Handlers can then react to the change without keeping their own copy of the
        /// previous value.
        /// </summary>
        protected virtual void OnPropertyChanged<T>(string propertyName, T oldValue, T newValue)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs<T>(propertyName, oldValue, newValue));
        }

        #endregion
    }
}
