using System.Windows.Media;
using DalroVio.Graphics;

namespace DalroVio.Audio.Windows
{
	/// <summary>
	/// A named curve laid over a filter's response: its magnitude and phase point series, which of
	/// the two are shown, and the colour each is drawn in.
	/// </summary>
	public interface IFilterCurve
	{
		string Name { get; set; }

		IPointGenerator Magnitude { get; }

		IPointGenerator Phase { get; }

		bool IsMagnitudeVisible { get; set; }

		bool IsPhaseVisible { get; set; }

		Color MagnitudeColor { get; set; }

		Color PhaseColor { get; set; }
	}
}
