/*
 * Base class for point generators that compute one curve for one filter. Subclasses supply the raw
 * samples through GetSamples. Points pairs each sample with the shared frequency grid, and
 * GetOutputValues returns the samples unchanged. The two On methods raise the change events.
 */
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Extensions;
using DalroVio.Graphics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace DalroVio.Audio.Common.Equalizers.PointGenerators
{
    public abstract class BaseFilterPointGenerator : IAdvancedPointGenerator
    {
        #region Members
        /// <summary>
        /// Set once in the constructor and never changed.
        /// </summary>
        private readonly IFilter m_Filter;
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        #endregion

        #region Properties
        public IFilter Filter => m_Filter;
        /// <summary>
        /// Evaluated lazily, so samples are computed again on each enumeration. Sample i is plotted
        /// at FilterCommons.Frequencies[i], so GetSamples must not return more values than that
        /// table holds.
        /// </summary>
        public IEnumerable<Point> Points
        {
            get
            {
                var samples = GetSamples().AsList();

                for(var i = 0; i < samples.Count; i++)
                {
                    yield return new Point(FilterCommons.Frequencies[i], samples[i]);
                }
            }
        }
        #endregion

        #region Constructors
        protected BaseFilterPointGenerator(IFilter filter)
        {
            if(filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }

            if(m_Filter != null)
            {
                throw new InvalidOperationException("The generator is already initialized");
            }

            m_Filter = filter;
        }
        #endregion

        #region Methods
        public IEnumerable<double> GetOutputValues()
        {
            return GetSamples();
        }

        protected abstract IEnumerable<double> GetSamples();

        protected virtual void OnPropertyChanging(string propertyName)
        {
            // The handler is copied to a local first so a subscriber leaving between the null
            // check and the call cannot cause a null reference.
            var handler = PropertyChanging;

            handler?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;

            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
