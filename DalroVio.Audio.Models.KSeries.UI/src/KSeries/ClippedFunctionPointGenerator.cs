using System;
using System.Windows;

using DalroVio.Graphics.PointGenerators;

namespace DalroVio.Audio.Models.KSeries
{
	/// <summary>
	/// Параметрический генератор точек, вычисляющий точки на основе 
	/// значения <see cref="Math.Cos(Double)"/>, ограниченного порогом.
	/// </summary>
	public class ClippedFunctionPointGenerator : BasePointGenerator
	{
		#region Fields

		private readonly Double m_MaxOutput;
		
		/// <summary>
		/// The cosine amplitude is tied to the threshold when ScaleToThreshold is set, and to the
		/// maximum output otherwise.
		/// </summary>
		private Double m_Amplitude;

		private Boolean m_ScaleToThreshold;

		private Double m_Threshold;

		#endregion


		#region Properties

		public Double Threshold
		{
			get => m_Threshold;
			set
			{
				if (m_Threshold != value)
				{
					m_Threshold = value;
					this.OnPropertyChanged(nameof(Threshold));

					// The amplitude follows the threshold only in scale mode; otherwise it stays
					// at the maximum output.
					if (m_ScaleToThreshold)
						m_Amplitude = value;

                    InvalidatePoints();
				}
			}
		}

		public Boolean ScaleToThreshold
		{
			get => m_ScaleToThreshold;
			set
			{
				if (m_ScaleToThreshold != value)
				{
					m_ScaleToThreshold = value;
					this.OnPropertyChanged(nameof(ScaleToThreshold));

					// Switching modes swaps the amplitude between the threshold and the maximum
					// output, keeping it consistent with the constructor.
					if (value)
						m_Amplitude = m_Threshold;
					else
						m_Amplitude = m_MaxOutput;

                    InvalidatePoints();
                }
			}
		}

		#endregion


		/// <summary>
		/// Инициализирует экземпляр генератора для указанного диапазона и частоты дискретизации.
		/// </summary>
		/// <param name="minX">Минимальное входное значение.</param>
		/// <param name="maxX">Максимальное входное значение.</param>
		/// <param name="pass">Частота дискретизации.</param>
		public ClippedFunctionPointGenerator(Double minX, Double maxX, Double pass, Double maxValue, Double threshold, Boolean scaleToThreshold)
			: base(minX, maxX, pass)
		{
			m_MaxOutput = maxValue;
			m_Threshold = threshold;
			m_ScaleToThreshold = scaleToThreshold;

			if(scaleToThreshold)
				m_Amplitude = m_Threshold;
			else
				m_Amplitude = m_MaxOutput;

			// Computes the initial points after all fields are set, because ComputeOutput reads
			// the amplitude and the threshold.
			this.Update();
		}


		/// <summary>
		/// Метод, вычисляющий выходную величину по заданному значению входной.
		/// </summary>
		/// <param name="input">Входное значение.</param>
		/// <returns>Выходное значение.</returns>
		public override Double ComputeOutput(Double input)
		{
			// The output is cosine-shaped and clipped symmetrically to ±threshold. Example:
			// amplitude 10, threshold 6, input 0 gives 10, clipped to 6. In scale mode the
			// amplitude equals the threshold, so the curve is never clipped.
			var result = m_Amplitude * Math.Cos(input);

            // The threshold is assumed non-negative. A negative value makes the two bounds invert,
            // and every result then returns the threshold itself.
            if (result > m_Threshold)
				return m_Threshold;
			
			else if (result < -m_Threshold)
				return -m_Threshold;
			
			return result;
		}
	}
}
