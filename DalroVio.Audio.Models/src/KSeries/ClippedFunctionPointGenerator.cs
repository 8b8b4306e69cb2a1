/*
 * Generates the points of a cosine wave clipped at plus and minus Threshold. The wave's peak
 * height is either the threshold itself or the fixed maximum output, depending on
 * ScaleToThreshold.
 */
using DalroVio.Graphics.PointGenerators;
using System;

namespace DalroVio.Audio.Models.KSeries
{
	public class ClippedFunctionPointGenerator : BasePointGenerator
	{
		private readonly double m_MaxOutput;

		private double m_Threshold;
		public double Threshold
		{
			get { return m_Threshold; }
			set
			{
				if (m_Threshold != value)
				{
					m_Threshold = value;
					OnPropertyChanged("Threshold");
					// While scaling is on, the amplitude follows the threshold, so the wave just
					// reaches the clip level instead of being flattened.
					if (m_ScaleToThreshold)
						m_Amplitude = value;
					InvalidatePoints();
				}
			}
		}
		private bool m_ScaleToThreshold;
		public bool ScaleToThreshold
		{
			get { return m_ScaleToThreshold; }
			set
			{
				if (m_ScaleToThreshold != value)
				{
					m_ScaleToThreshold = value;
					OnPropertyChanged("ScaleToThreshold");
					if (value)
						m_Amplitude = m_Threshold;
					else
						m_Amplitude = m_MaxOutput;

					InvalidatePoints();
				}
			}
		}

		private double m_Amplitude;

		public ClippedFunctionPointGenerator(double minX, double maxX, double pass, double maxValue, double threshold, bool scaleToThreshold)
			: base(minX, maxX, pass)
		{
			m_MaxOutput = maxValue;
			m_Threshold = threshold;
			m_ScaleToThreshold = scaleToThreshold;
			
			if (scaleToThreshold)
				m_Amplitude = m_Threshold;
			else
				m_Amplitude = m_MaxOutput;

			Update();
		}

		public override double ComputeOutput(double input)
		{
			// Example: amplitude 10 and threshold 4 give 10 at input 0, which is returned as 4;
			// with scaling on, the amplitude is 4 and nothing is clipped.
			double value = m_Amplitude * Math.Cos(input);
			if (value > m_Threshold)
			{
				return m_Threshold;
			}
			if (value < -m_Threshold)
			{
				return -m_Threshold;
			}
			return value;
		}
	}
}
