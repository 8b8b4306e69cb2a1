namespace DalroVio.Graphics.Enums
{
	/// <summary>
	/// The direction in which an element is laid out or a scale runs.
	/// </summary>
	public enum Orientation
	{
		Horizontal = 0,
		Vertical = 1,
		Rear = 2,

		// Names DalroVio.Audio.Models.Adau's Adau models use: landscape and portrait are the horizontal and vertical mountings;
		// Bottom (value not given by the sources) is new.
		Landscape = Horizontal,
		Portrait = Vertical,
		Bottom = 3,
		// DalroVio.Audio.Models.Ipal's IPAL models (value not given by the sources).
		Center
	}
}
