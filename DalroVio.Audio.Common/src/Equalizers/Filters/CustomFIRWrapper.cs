/*
 * Wraps an array of FIR taps and a sampling rate as an observable, plottable filter. The taps
 * themselves are plotted through CustomFIR.ComputeTapSamples, and FrequencyResponse holds two
 * point generators, one for magnitude and one for phase, each evaluated over
 * FilterCommons.Frequencies. SetTaps is the only path by which the rate and taps change: it stores
 * them, raises change notifications and then pushes the same pair into both nested generators. All
 * points are computed lazily on each enumeration, so notifications only tell listeners to read
 * again. Name, colours, visibility flags and the reference file and index are plain notifying
 * properties that the computations here never read.
 */
using System.Collections.Generic;
using System.ComponentModel;

using System.Windows.Media;
using DalroVio.Graphics;
using DalroVio.Audio.Common.Filters;
using DalroVio.Audio.Common.Filters.Enums;

using System.Windows;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
	public class CustomFIRWrapper : IPointGenerator, INotifyPropertyChanged
    {
        /// <summary>
        /// Created once in the constructor and updated in place by SetTaps rather than replaced, so
        /// listeners attached to its generators stay attached.
        /// </summary>
        private readonly CustomFIRFrequencyReponseGenerator m_frequencyResponse;

        private bool m_areTapsVisible;
        private bool m_isMagnitudeVisible;
        private bool m_isPhaseVisible;
        private string m_name;
        private Color m_primaryColor;
        private string m_referenceFile;
        private int m_referenceFilterIndex;
        private Color m_secondaryColor;
        
        public SamplingRate SampleRate { get; private set; }

        #region Properties

        public string Name
        {
            get { return m_name; }
            set
            {
                // The static string.Equals accepts null on either side, so setting null twice
                // raises no event.
                if (string.Equals(m_name, value)) return;

                m_name = value;
                OnPropertyChanged("Name");
            }
        }

        public Color PrimaryColor
        {
            get { return m_primaryColor; }
            set
            {
                if (m_primaryColor == value) return;

                m_primaryColor = value;
                OnPropertyChanged("PrimaryColor");
            }
        }

        public Color SecondaryColor
        {
            get { return m_secondaryColor; }
            set
            {
                if (m_secondaryColor == value) return;

                m_secondaryColor = value;
                OnPropertyChanged("SecondaryColor");
            }
        }

        public bool IsPhaseVisible
        {
            get { return m_isPhaseVisible; }
            set
            {
                if (m_isPhaseVisible == value) return;

                m_isPhaseVisible = value;
                OnPropertyChanged("IsPhaseVisible");
            }
        }

        public bool IsMagnitudeVisible
        {
            get { return m_isMagnitudeVisible; }
            set
            {
                if (m_isMagnitudeVisible == value) return;

                m_isMagnitudeVisible = value;
                OnPropertyChanged("IsMagnitudeVisible");
            }
        }

        public bool AreTapsVisible
        {
            get { return m_areTapsVisible; }
            set
            {
                if (m_areTapsVisible == value) return;

                m_areTapsVisible = value;
                OnPropertyChanged("AreTapsVisible");
            }
        }

        /// <summary>
        /// Exposed as the base type; the nested UpdateTaps is reachable only through the private
        /// field.
        /// </summary>
        public FrequencyResponseGenerator FrequencyResponse
        {
            get { return m_frequencyResponse; }
        }

        /// <summary>
        /// Holds the caller's array itself; SetTaps compares by reference, so editing elements of
        /// the same array and passing it again raises no notification.
        /// </summary>
        public double[] Taps { get; private set; }

        public string ReferenceFile
        {
            get { return m_referenceFile; }
            set
            {
                if (string.Equals(m_referenceFile, value)) return;

                m_referenceFile = value;
                OnPropertyChanged("ReferenceFile");
            }
        }

        public int ReferenceFilterIndex
        {
            get { return m_referenceFilterIndex; }
            set
            {
                if (m_referenceFilterIndex == value) return;

                m_referenceFilterIndex = value;
                OnPropertyChanged("ReferenceFilterIndex");
            }
        }

        /// <summary>
        /// Recomputed from the current SampleRate and Taps on every read, which is why SetTaps
        /// raises "Points" even though no Points field exists.
        /// </summary>
        IEnumerable<Point> IPointGenerator.Points { get { return CustomFIR.ComputeTapSamples(SampleRate, Taps); } }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Passing an empty name makes the main constructor fall back to "Filter".
        /// </summary>
        public CustomFIRWrapper(SamplingRate sampleRate, double[] taps)
            : this(string.Empty, sampleRate, taps)
        {
        }

        /// <summary>
        /// Order matters: m_frequencyResponse must exist before SetTaps runs, because SetTaps calls
        /// its UpdateTaps. Taps starts as null and taps is non-null here, so SetTaps always
        /// proceeds during construction.
        /// </summary>
        public CustomFIRWrapper(string name, SamplingRate sampleRate, double[] taps)
        {
            if(taps == null)
                throw new System.ArgumentNullException("taps");

            // Null or empty names both become "Filter".
            m_name = string.IsNullOrEmpty(name) ? "Filter" : name;

            m_isPhaseVisible = false;
            m_isMagnitudeVisible = true;
            m_areTapsVisible = true;
            
            // The generator already gets this rate and array, so when SetTaps forwards the same
            // pair, SetCoefficients sees identical references and returns without raising events.
            m_frequencyResponse = new CustomFIRFrequencyReponseGenerator(sampleRate, taps);

            m_primaryColor = Colors.CadetBlue;
            m_secondaryColor = Colors.Crimson;

            SetTaps(sampleRate, taps);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The null check lives here because SetTaps does not make it; SetTaps' boolean result is
        /// discarded.
        /// </summary>
        public void UpdateTaps(SamplingRate sampleRate, double[] taps)
        {
            if(taps == null)
                throw new System.ArgumentNullException("taps");
            
            SetTaps(sampleRate, taps);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns false only when both the rate and the exact array reference are already stored.
        /// For example, calling UpdateTaps(r, a) twice with the same array a raises events the
        /// first time and returns false the second.
        /// </summary>
        bool SetTaps(SamplingRate sampleRate, double[] coefficients)
        {
            if (SampleRate == sampleRate && Taps == coefficients)
                return false;

            SampleRate = sampleRate;
            Taps = coefficients;
            
            // These events fire before the nested generators receive the new coefficients, so a
            // handler that enumerates FrequencyResponse points inside them still gets values from
            // the previous taps.
            OnPropertyChanged("SampleRate");
            OnPropertyChanged("Taps");
            OnPropertyChanged("Points");
            
            m_frequencyResponse.UpdateTaps(sampleRate, coefficients);
            
            return true;
        }

        private void OnPropertyChanged(string propertyName) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }

        #endregion

        /// <summary>
        /// Builds magnitude and phase generators over the same rate and taps; each callback
        /// computes a full sample with ComputeFrequencyReponseSample and keeps only one of its two
        /// outputs.
        /// </summary>
        private sealed class CustomFIRFrequencyReponseGenerator : FrequencyResponseGenerator
        {
            public CustomFIRFrequencyReponseGenerator(SamplingRate sampleRate, double[] taps)
                : base(new CustomPointGenerator(sampleRate, taps, (rate, coefficients, frequency) =>
                    {
                        // Each frequency is evaluated once per generator, so plotting both curves
                        // computes every sample twice.
                        double magnitude, phase;
                        
                        // The SamplingRate value is converted to a numeric sampling frequency
                        // before evaluation.
                        CustomFIR.ComputeFrequencyReponseSample(coefficients, frequency, CustomFIR.GetSamplingFrequency(rate), out magnitude, out phase);
                        
                        return magnitude;
                    }),
                    new CustomPointGenerator(sampleRate, taps, (rate, coefficients, frequency) =>
                    {
                        double magnitude, phase;
                        
                        CustomFIR.ComputeFrequencyReponseSample(coefficients, frequency, CustomFIR.GetSamplingFrequency(rate), out magnitude, out phase);
                        
                        return phase;
                    }))
            {
                if (taps == null) throw new System.ArgumentNullException("taps");
                
                // Raises a Changing/Changed pair on both generators without changing their data.
                InvalidatePoints();
            }

            /// <summary>
            /// The casts rely on Magnitude and Phase returning the generators passed to the base
            /// constructor above.
            /// </summary>
            public void UpdateTaps(SamplingRate sampleRate, double[] taps)
            {
                ((CustomPointGenerator)Magnitude).SetCoefficients(sampleRate, taps);
                ((CustomPointGenerator)Phase).SetCoefficients(sampleRate, taps);
            }

            void InvalidatePoints()
            {
                ((CustomPointGenerator)Magnitude).InvaldatePoints();
                ((CustomPointGenerator)Phase).InvaldatePoints();
            }
        }
        
        /// <summary>
        /// Turns a callback into a curve: x is each frequency from FilterCommons.Frequencies, and y
        /// is the callback's result for the stored rate and coefficients.
        /// </summary>
        private sealed class CustomPointGenerator : IAdvancedPointGenerator
        {
            /// <summary>
            /// Arguments are the rate, the coefficients and the frequency; the result is the y
            /// value.
            /// </summary>
            private readonly System.Func<SamplingRate, double[], double, double> m_Callback;
            private double[] m_Coefficients;
            private SamplingRate m_SampleRate;
            
            #region Properties

            /// <summary>
            /// An iterator, so nothing is cached; every enumeration calls the callback again for
            /// each frequency using the fields as they are at that moment.
            /// </summary>
            public IEnumerable<Point> Points
            {
                get
                {
                    foreach (var frequency in FilterCommons.Frequencies)
                        yield return new Point(frequency, m_Callback(m_SampleRate, m_Coefficients, frequency));
                }
            }

            #endregion

            #region Events

            public event PropertyChangedEventHandler PropertyChanged;

            public event PropertyChangingEventHandler PropertyChanging;

            #endregion

            #region Constructors

            public CustomPointGenerator(SamplingRate sampleRate, double[] coefficients, System.Func<SamplingRate, double[], double, double> callback)
            {
                if (coefficients == null)
                    throw new System.ArgumentNullException("coefficients");

                if (callback == null)
                    throw new System.ArgumentNullException("callback");

                m_SampleRate = sampleRate;
                m_Coefficients = coefficients;
                m_Callback = callback;
            }
            
            #endregion

            #region Public Methods

            /// <summary>
            /// Yields the same y values as Points, without wrapping them in Point.
            /// </summary>
            public IEnumerable<double> GetOutputValues()
            {
                foreach (var frequency in FilterCommons.Frequencies)
                    yield return m_Callback(m_SampleRate, m_Coefficients, frequency);
            }

            public void SetCoefficients(SamplingRate sampleRate, double[] coefficients)
            {
                if (coefficients == null) throw new System.ArgumentNullException("coefficients");
                
                // Reference comparison: passing the same array again raises nothing even if its
                // contents changed.
                if (m_SampleRate == sampleRate && m_Coefficients == coefficients) return;

                // Changing fires before the fields are updated and Changed fires after, so
                // listeners read old values in the first event and new values in the second.
                OnPropertyChanging("Points");

                m_SampleRate = sampleRate;
                m_Coefficients = coefficients;

                OnPropertyChanged("Points");
            }

            /// <summary>
            /// Keeps the data unchanged and only signals listeners to enumerate Points again.
            /// </summary>
            public void InvaldatePoints()
            {
                OnPropertyChanging("Points");

                OnPropertyChanged("Points");
            }

            #endregion

            #region Private Methods

            void OnPropertyChanged(string propertyName) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }

            void OnPropertyChanging(string propertyName) { if (PropertyChanging != null) PropertyChanging(this, new PropertyChangingEventArgs(propertyName)); }

            #endregion
        }
    }
}
