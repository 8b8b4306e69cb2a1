namespace DalroVio.Graphics.Enums
{
	/// <summary>
	/// The direction in which an element is laid out or a scale runs.
	/// </summary>
	public enum Orientation
	{
		Horizontal = 0,
		Vertical = 1,
		Rear = 2
	}
}
