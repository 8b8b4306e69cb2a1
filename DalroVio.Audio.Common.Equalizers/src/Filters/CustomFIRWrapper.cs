/*
 * Wraps a set of FIR filter taps and their sample rate for display, holding a name, two colours,
 * curve visibility flags and a reference file and index, all announced through PropertyChanged
 * when they change. Taps enter through the constructors, UpdateTaps or SetStatus, and every path
 * ends in SetTaps, which stores them and forwards them to a nested frequency-response generator.
 * That generator owns two CustomPointGenerator curves, one for magnitude and one for phase, which
 * compute their points lazily for each frequency in FilterCommons.Frequencies. GetStatus and
 * SetStatus save and restore the whole state as named registry entries that the status constructor
 * also reads.
 */
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities;
using DalroVio.Graphics;
using DalroVio.Graphics.Media;

using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
    /// <summary>
    /// Exposes the raw tap samples through the explicit IPointGenerator.Points and the magnitude
    /// and phase curves through FrequencyResponse; both read the same SampleRate and Taps.
    /// </summary>
    public class CustomFIRWrapper : IPointGenerator, INotifyPropertyChanged, IStatusAware
    {
        #region Fields
        
        /// <summary>
        /// Created once in the constructor and never replaced; SetTaps keeps its two curves in step
        /// with SampleRate and Taps.
        /// </summary>
        private readonly CustomFIRFrequencyReponseGenerator m_frequencyResponse;
        private bool m_areTapsVisible;
        private bool m_isMagnitudeVisible;
        private bool m_isPhaseVisible;
        private String m_name;
        private Color m_primaryColor;
        private String m_referenceFile;
        private int m_referenceFilterIndex;
        private Color m_secondaryColor;

        #endregion Fields

        #region Constructors

        public CustomFIRWrapper(SamplingRate sampleRate, Double[] taps)
            : this(String.Empty, sampleRate, taps)
        {
        }

        public CustomFIRWrapper(String name, SamplingRate sampleRate, Double[] taps)
        {
            if (taps == null)
            {
                throw new ArgumentNullException("taps");
            }
            // A null or empty name falls back to "Filter", so the two-argument constructor always
            // yields a wrapper named "Filter".
            m_name = String.IsNullOrEmpty(name) ? "Filter" : name;
            m_isPhaseVisible = false;
            m_isMagnitudeVisible = true;
            m_areTapsVisible = true;
            // Must be assigned before SetTaps below, because SetTaps calls
            // m_frequencyResponse.UpdateTaps and would hit a null field otherwise.
            m_frequencyResponse = new CustomFIRFrequencyReponseGenerator(sampleRate, taps);
            m_primaryColor = Color.CadetBlue;
            m_secondaryColor = Color.Crimson;
            // Taps is still null here and taps is not, so SetTaps always stores the values; the
            // generator already holds the same rate and array, so its SetCoefficients returns
            // early.
            SetTaps(sampleRate, taps);
        }
        
        /// <summary>
        /// The registry must hold "Name" as a string, "SampleRate" as a boxed UInt32 and "Taps" as
        /// a Double[]; a boxed value of another type makes the unboxing cast throw
        /// InvalidCastException.
        /// </summary>
        public CustomFIRWrapper(BaseStatus status)
            :this((String)status.Registry["Name"], (SamplingRate)(UInt32)status.Registry["SampleRate"], (Double[])status.Registry["Taps"])
        {
            // The rate and the taps array are the same ones the chained constructor just stored,
            // so SetTaps inside SetStatus changes nothing; the call mainly applies the colours and
            // the reference entries.
            SetStatus(status);
        }

        #endregion Constructors

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets the sample rate.
        /// </summary>
        public SamplingRate SampleRate { get; private set; }

        /// <summary>
        /// Gets or sets a string representing the name of the filter.
        /// </summary>
        public String Name
        {
            get
            {
                return m_name;
            }
            set
            {
                // String.Equals compares ordinally and accepts nulls, so assigning the same text
                // again raises no PropertyChanged.
                if (String.Equals(m_name, value))
                {
                    return;
                }
                m_name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Gets or sets the color used to draw the curve and the handles of this control point.
        /// </summary>
        public Color PrimaryColor
        {
            get
            {
                return m_primaryColor;
            }
            set
            {
                if (m_primaryColor == value)
                {
                    return;
                }
                m_primaryColor = value;
                OnPropertyChanged("PrimaryColor");
            }
        }

        /// <summary>
        /// Gets or sets the color used to draw the border of the handler and the button.
        /// </summary>
        public Color SecondaryColor
        {
            get
            {
                return m_secondaryColor;
            }
            set
            {
                if (m_secondaryColor == value)
                {
                    return;
                }
                m_secondaryColor = value;
                OnPropertyChanged("SecondaryColor");
            }
        }

        /// <summary>
        /// Gets or sets if this ControlPoint is phase visible.
        /// </summary>
        public bool IsPhaseVisible
        {
            get
            {
                return m_isPhaseVisible;
            }
            set
            {
                if (m_isPhaseVisible == value)
                {
                    return;
                }
                m_isPhaseVisible = value;
                OnPropertyChanged("IsPhaseVisible");
            }
        }

        /// <summary>
        /// Gets or sets if this ControlPoint is magnitude visible.
        /// </summary>
        public bool IsMagnitudeVisible
        {
            get
            {
                return m_isMagnitudeVisible;
            }
            set
            {
                if (m_isMagnitudeVisible == value)
                {
                    return;
                }
                m_isMagnitudeVisible = value;
                OnPropertyChanged("IsMagnitudeVisible");
            }
        }

        /// <summary>
        /// Gets or sets if this ControlPoint is taps visible.
        /// </summary>
        public bool AreTapsVisible
        {
            get
            {
                return m_areTapsVisible;
            }
            set
            {
                if (m_areTapsVisible == value)
                {
                    return;
                }
                m_areTapsVisible = value;
                OnPropertyChanged("AreTapsVisible");
            }
        }

        /// <summary>
        /// Gets the frequency response used to display the filter.
        /// </summary>
        public FrequencyResponseGenerator FrequencyResponse
        {
            get
            {
                return m_frequencyResponse;
            }
        }

        /// <summary>
        /// Gets the filter taps.
        /// </summary>
        public Double[] Taps { get; private set; }

        /// <summary>
        /// Gets or set the taps reference file.
        /// </summary>
        public string ReferenceFile
        {
            get
            {
                return m_referenceFile;
            }
            set
            {
                if (String.Equals(m_referenceFile, value))
                {
                    return;
                }
                m_referenceFile = value;
                OnPropertyChanged("ReferenceFile");
            }
        }

        /// <summary>
        /// Gets the taps index reference.
        /// </summary>
        public int ReferenceFilterIndex
        {
            get
            {
                return m_referenceFilterIndex;
            }
            set
            {
                if (m_referenceFilterIndex == value)
                {
                    return;
                }
                m_referenceFilterIndex = value;
                OnPropertyChanged("ReferenceFilterIndex");
            }
        }

        #endregion Properties

        #region Explicit Interface Properties

        /// <summary>
        /// Gets the taps frequency tap samples.
        /// </summary>
        IEnumerable<Point> IPointGenerator.Points
        {
            get
            {
                // Computed anew on every read from the current SampleRate and Taps; nothing is
                // cached, so each enumeration pays the full cost.
                return CustomFIR.ComputeTapSamples(SampleRate, Taps);
            }
        }

        #endregion Explicit Interface Properties

        #region Methods

        #region Public Methods


        /// <summary>
        /// Update the curve taps values and the initial frequencies
        /// </summary>
        /// <param name="sampleRate">The new sample rate.</param>
        /// <param name="taps">The new taps.</param>
        public void UpdateTaps(SamplingRate sampleRate, Double[] taps)
        {
            // The null check lives here because SetTaps itself does not test its coefficients.
            if (taps == null)
            {
                throw new ArgumentNullException("taps");
            }
            SetTaps(sampleRate, taps);
        }

        #endregion Public Methods

        #region Private Methods

        private Boolean SetTaps(SamplingRate sampleRate, Double[] coefficients)
        {
            // Taps == coefficients compares array references, not contents: if the caller edits
            // the current Taps array in place and passes it again with the same rate, this returns
            // false, raises no events and leaves the curves on their old notifications.
            if (SampleRate == sampleRate && Taps == coefficients)
            {
                return false;
            }
            SampleRate = sampleRate;
            Taps = coefficients;
            // All three notifications are raised together even when only the rate or only the
            // array changed; "Points" names the explicit IPointGenerator.Points property.
            OnPropertyChanged("SampleRate");
            OnPropertyChanged("Taps");
            OnPropertyChanged("Points");
            // Runs after the three notifications, so a handler of those events that reads
            // FrequencyResponse still sees the previous rate and taps.
            m_frequencyResponse.UpdateTaps(sampleRate, coefficients);
            return true;
        }

        /// <summary>
        /// With no subscribers PropertyChanged is null and the notification is skipped.
        /// </summary>
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion Private Methods

        public BaseStatus GetStatus(StatusOperation operation = StatusOperation.Full)
        {
            // Stores the same array instance as Taps, not a copy, and the rate as a UInt32 so that
            // SetStatus can unbox it with the matching (UInt32) cast. Each colour is split into
            // four channel entries. A null ReferenceFile is written as String.Empty, so after a
            // round trip the property reads String.Empty rather than null.
            var status = new BaseStatus
            {
                Registry =
                                 {
                                     {"Name", Name},
                                     {"SampleRate", (UInt32) SampleRate},
                                     {"Taps", Taps},
                                     {"PrimaryColor.A", PrimaryColor.A},
                                     {"PrimaryColor.R", PrimaryColor.R},
                                     {"PrimaryColor.G", PrimaryColor.G},
                                     {"PrimaryColor.B", PrimaryColor.B},
                                     {"SecondaryColor.A", SecondaryColor.A},
                                     {"SecondaryColor.R", SecondaryColor.R},
                                     {"SecondaryColor.G", SecondaryColor.G},
                                     {"SecondaryColor.B", SecondaryColor.B},
                                     { "ReferenceFile", String.IsNullOrEmpty(ReferenceFile) ? String.Empty : ReferenceFile },
                                     { "ReferenceFilterIndex", ReferenceFilterIndex }
                                 }
            };
            return status;
        }

        public void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Full)
        {
            // Assigned straight from the registry without the constructor's fallback, so a stored
            // empty name replaces "Filter" when this runs after the status constructor.
            Name = (String)status.Registry["Name"];
            // Taps
            var sampleRate = (SamplingRate)(UInt32)status.Registry["SampleRate"];
            var taps = (Double[])status.Registry["Taps"];
            // Goes through SetTaps, so passing back the array already held with the same rate
            // raises no events and leaves the curves untouched.
            SetTaps(sampleRate, taps);
            // Primary color registry objects
            var colorPrimaryA = (byte)status.Registry["PrimaryColor.A"];
            var colorPrimaryR = (byte)status.Registry["PrimaryColor.R"];
            var colorPrimaryG = (byte)status.Registry["PrimaryColor.G"];
            var colorPrimaryB = (byte)status.Registry["PrimaryColor.B"];
            // Assign primary color
            PrimaryColor = Color.FromArgb(colorPrimaryA, colorPrimaryR, colorPrimaryG, colorPrimaryB);
            // Secondary color registry objects
            var colorSecondaryA = (byte)status.Registry["SecondaryColor.A"];
            var colorSecondaryR = (byte)status.Registry["SecondaryColor.R"];
            var colorSecondaryG = (byte)status.Registry["SecondaryColor.G"];
            var colorSecondaryB = (byte)status.Registry["SecondaryColor.B"];
            // Assign secondary color
            SecondaryColor = Color.FromArgb(colorSecondaryA, colorSecondaryR, colorSecondaryG, colorSecondaryB);
            // Must be a string or null in the registry; GetStatus never writes null here.
            ReferenceFile = (String)status.Registry["ReferenceFile"];
            // Unboxed as int, matching the int that GetStatus stores from ReferenceFilterIndex.
            ReferenceFilterIndex = (int)status.Registry["ReferenceFilterIndex"];
        }

        #endregion Methods Public Methods

        #region Embedded types

        #region CustomFIRFrequencyReponseGenerator

        /// <summary>
        /// Feeds both curves to the base class: the first CustomPointGenerator passed becomes the
        /// magnitude curve and the second the phase curve, and the nested UpdateTaps and
        /// InvalidatePoints reach them again through the base's Magnitude and Phase, cast back to
        /// CustomPointGenerator.
        /// </summary>
        private sealed class CustomFIRFrequencyReponseGenerator : FrequencyResponseGenerator
        {
            #region Constructors

            /// <summary>
            /// Initializes a new instance of the DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper.CustomFIRFrequencyReponseGenerator class.
            /// </summary>
            /// <param name="sampleRate">The new sample rate.</param>
            /// <param name="taps">The new taps.</param>
            /// <exception cref="ArgumentNullException">Argument exceptions has been thrown.</exception>
            public CustomFIRFrequencyReponseGenerator(SamplingRate sampleRate, Double[] taps)
                : base(
                    new CustomPointGenerator(sampleRate, taps, (rate, coefficients, frequency) =>
                    {
                        // ComputeFrequencyReponseSample yields magnitude and phase together, so
                        // this lambda computes both for every frequency and keeps only the
                        // magnitude; the phase curve below does the same work and keeps only the
                        // phase.
                        CustomFIR.ComputeFrequencyReponseSample(coefficients, frequency, CustomFIR.GetSamplingFrequency(rate), out double magnitude, out double phase);
                        return magnitude;
                    }),
                    new CustomPointGenerator(sampleRate, taps, (rate, coefficients, frequency) =>
                    {
                        CustomFIR.ComputeFrequencyReponseSample(coefficients, frequency, CustomFIR.GetSamplingFrequency(rate), out double magnitude, out double phase);
                        return phase;
                    }))
            {
                if (taps == null)
                {
                    throw new ArgumentNullException("taps");
                }
                // Raises a Points changing/changed pair on both curves, so anything already
                // attached to them during base construction redraws from the initial taps.
                InvalidatePoints();
            }

            #endregion Constructors

            #region Methods

            #region Public Methods

            /// <summary>
            /// Update the curve taps values and the initial frequencies
            /// </summary>
            /// <param name="sampleRate">The new sample rate.</param>
            /// <param name="taps">The new taps.</param>
            public void UpdateTaps(SamplingRate sampleRate, Double[] taps)
            {
                ((CustomPointGenerator) Magnitude).SetCoefficients(sampleRate, taps);
                ((CustomPointGenerator)Phase).SetCoefficients(sampleRate, taps);
            }

            #endregion Public Methods

            #region Private Methods

            /// <summary>
            /// Invalidates the curve.
            /// </summary>
            private void InvalidatePoints()
            {
                ((CustomPointGenerator)Magnitude).InvaldatePoints();
                ((CustomPointGenerator)Phase).InvaldatePoints();
            }

            #endregion Private Methods

            #endregion Methods
        }

        #endregion CustomFIRFrequencyReponseGenerator

        #region CustomPointGenerator

        /// <summary>
        /// Turns a callback of (rate, coefficients, frequency) into a curve of (frequency, value)
        /// points, with the rate and coefficients replaceable through SetCoefficients and change
        /// events around each replacement.
        /// </summary>
        private sealed class CustomPointGenerator : IAdvancedPointGenerator
        {
            #region Events
            
            /// <summary>
            /// Occurs when a properties changed.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Occurs when a properties is changing.
            /// </summary>
            public event PropertyChangingEventHandler PropertyChanging;

            #endregion Events

            #region Fields

            /// <summary>
            /// Fixed for the generator's lifetime; only the rate and coefficients it is called with
            /// change.
            /// </summary>
            private readonly Func<SamplingRate, Double[], Double, Double> m_Callback;
            private Double[] m_Coefficients;
            private SamplingRate m_SampleRate;

            #endregion Fields

            #region Constructors

            /// <summary>
            /// Initializes a new instance of the DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper.CustomPointGenerator class.
            /// </summary>
            /// <param name="sampleRate">The new sample rate.</param>
            /// <param name="coefficients">The new coefficients.</param>
            /// <exception cref="ArgumentNullException">Argument exceptions has been thrown.</exception>
            public CustomPointGenerator(SamplingRate sampleRate, Double[] coefficients, Func<SamplingRate, Double[], Double, Double> callback)
            {
                if (coefficients == null)
                {
                    throw new ArgumentNullException("coefficients");
                }
                if (callback == null)
                {
                    throw new ArgumentNullException("callback");
                }
                // The coefficients array is kept by reference, the same instance the wrapper holds
                // as Taps.
                m_SampleRate = sampleRate;
                m_Coefficients = coefficients;
                m_Callback = callback;
            }

            #endregion Constructors

            #region Properties

            /// <summary>
            /// The point from the signal.
            /// </summary>
            /// <remarks>
            /// ClassName: Custom Coefficients, FIR, Filters <br />
            /// Description: Describes generic FIR filter behaviour.
            /// </remarks>
            public IEnumerable<Point> Points
            {
                get
                {
                    // Evaluated lazily: each enumeration walks FilterCommons.Frequencies again and
                    // reads m_SampleRate and m_Coefficients at every step, so a SetCoefficients
                    // call during an enumeration makes the later points use the new values.
                    foreach (var f in DalroVio.Audio.Common.Equalizers.Filters.Helpers.FilterCommons.Frequencies)
                    {
                        // X is the frequency and Y the callback result, magnitude or phase
                        // depending on which lambda this instance holds.
                        yield return new Point(f, m_Callback(m_SampleRate, m_Coefficients, f));
                    }
                }
            }

            #endregion Properties

            #region Methods

            #region Public Methods

            /// <summary>
            /// Returns the 'y' values for each logarithmic frequency.
            /// </summary>
            public IEnumerable<Double> GetOutputValues()
            {
                // Yields the same values in the same frequency order as Points, only without the x
                // coordinate.
                foreach (var f in DalroVio.Audio.Common.Equalizers.Filters.Helpers.FilterCommons.Frequencies)
                {
                    yield return m_Callback(m_SampleRate, m_Coefficients, f);
                }
            }

            public void SetCoefficients(SamplingRate sampleRate, Double[] coefficients)
            {
                if (coefficients == null)
                {
                    throw new ArgumentNullException("coefficients");
                }
                // Reference comparison, as in the wrapper's SetTaps: the same array with the same
                // rate is ignored even if its contents were edited.
                if (m_SampleRate == sampleRate && m_Coefficients == coefficients)
                {
                    return;
                }
                // Changing is raised before the fields are replaced and Changed after, so a
                // PropertyChanging handler can still enumerate the old curve and a PropertyChanged
                // handler sees the new one.
                OnPropertyChanging("Points");
                m_SampleRate = sampleRate;
                m_Coefficients = coefficients;
                OnPropertyChanged("Points");
            }

            /// <summary>
            /// Invalidates the curve.
            /// </summary>
            public void InvaldatePoints()
            {
                // No state changes here; the pair of events only makes listeners re-enumerate
                // Points.
                OnPropertyChanging("Points");
                OnPropertyChanged("Points");
            }

            #endregion Public Methods

            #region Private Methods

            /// <summary>
            /// Occurs when a property value is changed.
            /// </summary>
            /// <param name="propertyName">The name of the property that changed.</param>
            private void OnPropertyChanged(String propertyName)
            {
                // Without subscribers the event field is null and nothing is raised.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// Occurs when a property value is changing.
            /// </summary>
            /// <param name="propertyName">The name of the property that is changing.</param>
            private void OnPropertyChanging(String propertyName)
            {
                // Mirrors OnPropertyChanged for the PropertyChanging event, skipping the call when
                // nobody is subscribed.
                if (PropertyChanging != null)
                {
                    PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
                }
            }

            #endregion Private Methods

            #endregion Methods
        }

        #endregion CustomPointGenerator

        #endregion Embedded types
    }
}
