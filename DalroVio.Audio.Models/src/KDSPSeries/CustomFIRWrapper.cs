/*
 * Wraps an FIR coefficient array with display settings for a plot and raises PropertyChanged when
 * any of them change. SetTaps is the one path that stores a new sample rate and tap array. It
 * notifies SampleRate, Taps and Points, then forwards the same values to the nested response
 * generator. That generator's magnitude and phase point generators each evaluate
 * CustomFIR.ComputeFrequencyReponseSample at every frequency in Equalizers.Filter.Frequencies. No
 * points are cached: the tap plot and both response curves are computed again on each enumeration
 * from the stored array.
 */
namespace DalroVio.Audio.Models.KDSPSeries
{
	using DalroVio.Audio.Common.Filters;
    using DalroVio.Audio.Models.KDSPSeries.Equalizers.PointGenerators;
    using DalroVio.Audio.Models.KDSPSeries.OutputEqualizer;
    using DalroVio.Generic;
    using DalroVio.Graphics;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Media;

    public class CustomFIRWrapper : IPointGenerator, INotifyPropertyChanged
	{
		#region Fields

		/// <summary>
		/// Created once in the constructor and kept for the object's lifetime; SetTaps pushes every
		/// later tap change into it.
		/// </summary>
		private readonly CustomFIRFrequencyReponseGenerator m_FrequencyResponse;
		private bool m_AreTapsVisible;
		private bool m_IsMagnitudeVisible;
		private bool m_IsPhaseVisible;
		private string m_Name;
		private Color m_PrimaryColor;
		private string m_ReferenceFile;
		private int m_ReferenceFilterIndex;
		private Color m_SecondaryColor;
		private double[] m_Taps;

		#endregion

		#region Construction

		public CustomFIRWrapper(SamplingRate sampleRate, double[] taps)
			: this(string.Empty, sampleRate, taps)
		{
		}

		/// <summary>
		/// A null or empty name becomes "Filter", and null taps throw before any field is set. The
		/// response generator must be created before SetTaps, because SetTaps dereferences it. At
		/// that point SampleRate still has its default value and m_Taps is null, so SetTaps always
		/// takes the change branch. It stores the values and calls UpdateTaps on the generator with
		/// the same array and rate the generator was built with, and SetCoefficients treats that as
		/// no change.
		/// </summary>
		public CustomFIRWrapper(string name, SamplingRate sampleRate, double[] taps)
		{
			// Check input parameters
			if (taps == null)
			{
				throw new ArgumentNullException("taps");
			}

			// Initialize all values
			m_Name = string.IsNullOrEmpty(name) ? "Filter" : name;
			m_IsPhaseVisible = false;
			m_IsMagnitudeVisible = true;
			m_AreTapsVisible = true;

			// Create internal models
			m_FrequencyResponse = new CustomFIRFrequencyReponseGenerator(sampleRate, taps);

			// Create standard colors
			m_PrimaryColor = Colors.CadetBlue;
			m_SecondaryColor = Colors.Crimson;

			// Aldalia and notify all changes, if any
			SetTaps(sampleRate, taps);
		}

		#endregion

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Set only through SetTaps, and it holds its default value until the constructor's SetTaps
		/// call.
		/// </summary>
		public SamplingRate SampleRate
		{
            get; private set;
		}

		public string Name
		{
			get { return m_Name; }
			set
			{
				if (!string.Equals(m_Name, value))
				{
					m_Name = value;
					OnPropertyChanged("Name");
				}
			}
		}

		public Color PrimaryColor
		{
			get { return m_PrimaryColor; }
			set
			{
				if (m_PrimaryColor != value)
				{
					m_PrimaryColor = value;
					OnPropertyChanged("PrimaryColor");
				}
			}
		}

		public Color SecondaryColor
		{
			get { return m_SecondaryColor; }
			set
			{
				if (m_SecondaryColor != value)
				{
					m_SecondaryColor = value;
					OnPropertyChanged("SecondaryColor");
				}
			}
		}

		public bool IsPhaseVisible
		{
			get { return m_IsPhaseVisible; }
			set
			{
				if (m_IsPhaseVisible != value)
				{
					m_IsPhaseVisible = value;
					OnPropertyChanged("IsPhaseVisible");
				}
			}
		}

		public bool IsMagnitudeVisible
		{
			get { return m_IsMagnitudeVisible; }
			set
			{
				if (m_IsMagnitudeVisible != value)
				{
					m_IsMagnitudeVisible = value;
					OnPropertyChanged("IsMagnitudeVisible");
				}
			}
		}

		public bool AreTapsVisible
		{
			get { return m_AreTapsVisible; }
			set
			{
				if (m_AreTapsVisible != value)
				{
					m_AreTapsVisible = value;
					OnPropertyChanged("AreTapsVisible");
				}
			}
		}

		public FrequencyResponseGenerator FrequencyResponse
		{
			get { return m_FrequencyResponse; }
		}

		public double[] Taps
		{
			get { return m_Taps; }
		}

		public string ReferenceFile
		{
			get { return m_ReferenceFile; }
			set
			{
				if (!string.Equals(m_ReferenceFile, value))
				{
					m_ReferenceFile = value;
					OnPropertyChanged("ReferenceFile");
				}
			}
		}

		public int ReferenceFilterIndex
		{
			get { return m_ReferenceFilterIndex; }
			set
			{
				if (m_ReferenceFilterIndex != value)
				{
					m_ReferenceFilterIndex = value;
					OnPropertyChanged("ReferenceFilterIndex");
				}
			}
		}

		/// <summary>
		/// Explicit implementation that computes the tap samples from the current SampleRate and
		/// m_Taps each time it is read.
		/// </summary>
		IEnumerable<System.Windows.Point> IPointGenerator.Points
		{
			get { return CustomFIRFilter.ComputeTapSamples(SampleRate, m_Taps); }
		}

		/// <summary>
		/// Use this method to update the filter coefficients in realtime, keeping the same settings.
		/// </summary>
		public void UpdateTaps(SamplingRate sampleRate, double[] taps)
		{
			// Check input parameters
			if (taps == null)
			{
				throw new ArgumentNullException("taps");
			}

			// Aldalia changes notifying all the changes
			SetTaps(sampleRate, taps);
		}

		/// <summary>
		/// Arrays are compared by reference. Editing the current array in place and passing it
		/// again returns false and notifies nothing; passing a new array triggers the update.
		/// Points is notified before the response generator gets the new taps.
		/// </summary>
		private bool SetTaps(SamplingRate sampleRate, double[] coefficients)
		{
			if (SampleRate != sampleRate || m_Taps != coefficients)
			{
				SampleRate = sampleRate;
				m_Taps = coefficients;
				OnPropertyChanged("SampleRate");
				OnPropertyChanged("Taps");

				// Update real time data
				OnPropertyChanged("Points");
				m_FrequencyResponse.UpdateTaps(sampleRate, coefficients);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Copies the delegate to a local, so the null check and the call use the same handler list
		/// even if a handler unsubscribes in between.
		/// </summary>
		private void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler temp = PropertyChanged;
			if (temp != null)
			{
				temp(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#region Nested Types

		/// <summary>
		/// Builds two CustomPointGenerators over the same taps. One callback keeps the magnitude
		/// output of ComputeFrequencyReponseSample and the other keeps the phase, so the response
		/// is computed once per curve at each frequency.
		/// </summary>
		private sealed class CustomFIRFrequencyReponseGenerator : FrequencyResponseGenerator
		{
			public CustomFIRFrequencyReponseGenerator(SamplingRate sampleRate, double[] taps)
				: base(new CustomPointGenerator(sampleRate, taps, (rate, coefficients, frequency) =>
                {
                    double res;
                    double phase;
                    CustomFIR.ComputeFrequencyReponseSample(coefficients, frequency, CustomFIR.GetSamplingFrequency(rate), out res, out phase); 
                    return res;
                }),
                new CustomPointGenerator(sampleRate, taps, (rate, coefficients, frequency) =>
                {
                    double res;
                    double phase;
                    CustomFIR.ComputeFrequencyReponseSample(coefficients, frequency, CustomFIR.GetSamplingFrequency(rate), out res, out phase);
                    return phase;
                }))
			{
				if (taps == null)
				{
					throw new ArgumentNullException("taps");
				}

				// Raises Changing and then Changed for Points on both generators.
				InvalidatePoints();
			}

			/// <summary>
			/// The casts expect Magnitude and Phase to return the generators passed to the base
			/// constructor.
			/// </summary>
			public void UpdateTaps(SamplingRate sampleRate, double[] taps)
			{
				((CustomPointGenerator)Magnitude).SetCoefficients(sampleRate, taps);
				((CustomPointGenerator)Phase).SetCoefficients(sampleRate, taps);
			}

			public void InvalidatePoints()
			{
				((CustomPointGenerator)Magnitude).InvaldatePoints();
				((CustomPointGenerator)Phase).InvaldatePoints();
			}
		}

		private sealed class CustomPointGenerator : IAdvancedPointGenerator
		{
			#region Fields

			/// <summary>
			/// Receives the sample rate, the coefficients and one frequency, and returns the value
			/// plotted at that frequency.
			/// </summary>
			private readonly Func<SamplingRate, double[], double, double> m_Callback;
			private double[] m_Coefficients;
			private SamplingRate m_SampleRate;

            #endregion

            #region Events

            public event PropertyChangedEventHandler PropertyChanged;

            public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

            #endregion

            #region Construction

            public CustomPointGenerator(SamplingRate sampleRate, double[] coefficients, Func<SamplingRate, double[], double, double> callback)
			{
				// CheckInput
				if (coefficients == null)
				{
					throw new ArgumentNullException("coefficients");
				}

				if (callback == null)
				{
					throw new ArgumentNullException("callback");
				}

				m_SampleRate = sampleRate;
				m_Coefficients = coefficients;
				m_Callback = callback;
            }

            #endregion

            /// <summary>
            /// Pairs each frequency with the callback's value for it. The stored rate and
            /// coefficients are read when enumeration runs, not when the property is read.
            /// </summary>
            public IEnumerable<System.Windows.Point> Points
            {
                get
                {
                    foreach (double frequency in Equalizers.Filter.Frequencies)
                    {
                        yield return new System.Windows.Point(frequency, m_Callback(m_SampleRate,
                            m_Coefficients,
                            frequency));
                    }
                }
            }

            /// <summary>
            /// Gives the same values as Points, without the frequencies.
            /// </summary>
            public IEnumerable<double> GetOutputValues()
            {
                foreach (double frequency in Equalizers.Filter.Frequencies)
                {
                    yield return m_Callback(m_SampleRate,
                            m_Coefficients,
                            frequency);
                }
            }

			public void SetCoefficients(SamplingRate sampleRate, double[] coefficients)
			{
				// Check input parameters
				if (coefficients == null)
				{
					// Throws before any event is raised or any field is changed.
					throw new ArgumentNullException("coefficients");
				}

				// Compared by reference. Changing is raised before the aldalia, so handlers of that
				// event still see the old values.
				if (m_SampleRate != sampleRate || m_Coefficients != coefficients)
				{
					// Notify the changes
					OnPropertyChanging("Points");

					// Aldalia changes
					m_SampleRate = sampleRate;
					m_Coefficients = coefficients;

					// Notify the changes
					OnPropertyChanged("Points");
				}
			}

			/// <summary>
			/// Signals a change without changing any value, so bound views compute the points again
			/// from the current coefficients.
			/// </summary>
			public void InvaldatePoints()
			{
				OnPropertyChanging("Points");
				OnPropertyChanged("Points");
			}

			/// <summary>
			/// Copies the delegate to a local, so the null check and the call use the same handler
			/// list.
			/// </summary>
			private void OnPropertyChanged(string propertyName)
			{
				PropertyChangedEventHandler temp = PropertyChanged;
				if (temp != null)
				{
                    temp(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
				}
			}

			private void OnPropertyChanging(string propertyName)
			{
				System.ComponentModel.PropertyChangingEventHandler temp = PropertyChanging;
				if (temp != null)
				{
					temp(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
				}
			}
		}

		#endregion
	}
}
