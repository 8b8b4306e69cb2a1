/*
 * Common layout data for a control placed on a page: position, orientation, size, stacking order,
 * rotation, an optional visible title, and a background color.
 */
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.UIControls
{
	public class BaseUIControlJson : ControlJson
	{
		public PointJson Position { get; set; }
		public int Orientation { get; set; }
		public int Size { get; set; }
		public int ZIndex { get; set; }
		public double Rotation { get; set; }
		public VisibleValueJson<string> Title { get; set; }
		public BackgroundColorJson BackgroundColor { get; set; }
	}
}
