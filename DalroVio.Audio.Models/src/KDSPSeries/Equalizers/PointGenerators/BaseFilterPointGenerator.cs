/*
 * Abstract point generator bound to one filter for life. Subclasses supply only the sample values
 * through GetSamples. Points pairs the i-th sample with the i-th frequency of the filter to form a
 * point. GetOutputValues returns the raw samples without frequencies, and composite generators
 * merge those. The subclass raises change notifications through the protected helpers, using the
 * property name "Points", so that listeners can react before and after the samples change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Graphics;
using System.ComponentModel;
using System.Windows;
using DalroVio.Extensions;
using DalroVio.Audio.Models.KDSPSeries.Equalizers;

namespace DalroVio.Audio.Models.KDSPSeries.Equalizers.PointGenerators
{
    public abstract class BaseFilterPointGenerator : IAdvancedPointGenerator
    {
        #region INotifyPropertyChanged Events

        public event PropertyChangedEventHandler PropertyChanged;

        public event PropertyChangingEventHandler PropertyChanging;

        #endregion
        #region Private members

        private readonly Filter m_Filter;

        #endregion

        #region Constructors

        protected BaseFilterPointGenerator(Filter filter)
        {
            // A null filter is rejected, so Filter and Filter.Frequencies can be read later
            // without a null check.
            if (filter == null)
                throw new ArgumentNullException("filter");

            if (m_Filter != null)
                throw new InvalidOperationException("The generator is already initialized");
            m_Filter = filter;
        }

        #endregion
        #region Properties

        public Filter Filter { get { return m_Filter; } }

        /// <summary>
        /// This is a lazy iterator. GetSamples is called only when enumeration starts, so each
        /// enumeration reflects the current samples.
        /// </summary>
        public IEnumerable<Point> Points
        {
            get
            {
                var samples = GetSamples().AsList();
                // The number of points equals the number of samples. Filter.Frequencies must have
                // at least that many entries, or ElementAt throws ArgumentOutOfRangeException.
                for (int i = 0; i < samples.Count; i++)
                    yield return new Point(Filter.Frequencies.ElementAt(i), samples[i]);
            }
        }

        #endregion
        #region Methods

        public IEnumerable<double> GetOutputValues()
        {
            return GetSamples();
        }

        #endregion
        #region Protected methods

        /// <summary>
        /// Subclasses return one value per filter frequency, in the same order as
        /// Filter.Frequencies.
        /// </summary>
        protected abstract IEnumerable<double> GetSamples();

        protected virtual void OnPropertyChanging(string propertyName)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
