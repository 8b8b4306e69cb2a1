/*
 * After each layout pass, maps fixed points on anchor paths into this control's coordinates,
 * stores them in the Link* point properties, and raises a bubbling LayoutUpdatedDone event so
 * ancestors can read the new positions. The click handlers set an overlay style on the control and
 * then show the overlay. The file also defines AveragingSpeedConverter, which turns a speed index
 * into a label.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using DalroVio.Audio.Models.Adau.UI.Resources;
using DalroVio.Controls.Decorators;

namespace DalroVio.Audio.Models.Adau.UI.OttoCanali {
	public partial class OttocanaliGpioChannelControl : UserControl {
		/// <summary>
		/// Bubbling lets a containing scheme handle this event for every channel control below it.
		/// </summary>
		public static readonly RoutedEvent LayoutUpdatedDoneEvent = EventManager.RegisterRoutedEvent("LayoutUpdatedDone", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(OttocanaliGpioChannelControl));

		public event RoutedEventHandler LayoutUpdatedDone
		{
			add { AddHandler(LayoutUpdatedDoneEvent, value); }
			remove { RemoveHandler(LayoutUpdatedDoneEvent, value); }
		}

		/// <summary>
		/// These are plain properties with no change notification, so consumers read them when
		/// LayoutUpdatedDone arrives.
		/// </summary>
		public Point LinkDownRight { get; set; }
		public Point LinkDownLeft { get; set; }
		public Point LinkUpRight { get; set; }
		public Point LinkUpLeft { get; set; }

		public OttocanaliGpioChannelControl() {
			InitializeComponent();

			LayoutUpdated += OnLayoutUpdated;
		}

		/// <summary>
		/// The points are in each path's own geometry space, for example (0,1) for the down-left
		/// link and (0,0) for the up-right link.
		/// </summary>
		private IEnumerable<Pair<Path, Point>> GetAnchorPoints() {
			yield return new Pair<Path, Point>(pathLinkDownLeft, new Point(0, 1));
			yield return new Pair<Path, Point>(pathLinkUpRight, new Point(0, 0));
		}

		/// <summary>
		/// Each point goes through the path's GeometryTransform and then TransformToAncestor(this).
		/// If that transform throws, the method returns and skips any remaining anchors. The event
		/// is raised once for each anchor that gets mapped, so up to twice per pass.
		/// </summary>
		public void OnLayoutUpdated(object sender, System.EventArgs e) {
			foreach (var a in GetAnchorPoints()) {
				// IsAncestorOf is checked first because TransformToAncestor needs this control to
				// be an ancestor of the path.
				if (IsLoaded && IsAncestorOf(a.First)) {
					var axform = a.First.GeometryTransform;

					if (axform is not null) {
						var aloc = axform.Transform(a.Second);

						GeneralTransform gt;
						try {
							gt = a.First.TransformToAncestor(this);
						}
						catch (System.Exception) {
							return;
						}
						aloc = gt.Transform(aloc);
						// The target property is chosen by a substring of the path element's name,
						// so a name must contain exactly one of these markers.
						if (a.First.Name.Contains("DownLeft")) {
							LinkDownLeft = aloc;
						}
						else if (a.First.Name.Contains("UpLeft")) {
							LinkUpLeft = aloc;
						}
						else if (a.First.Name.Contains("UpRight")) {
							LinkUpRight = aloc;
						}
						else if (a.First.Name.Contains("DownRight")) {
							LinkDownRight = aloc;
						}

						var layoutUpdatedDone = new RoutedEventArgs(LayoutUpdatedDoneEvent);
						RaiseEvent(layoutUpdatedDone);
					}
				}
			}
		}

		private void PtGenerator_Click(object sender, RoutedEventArgs e) {
			// The style is set before ShowOverlay runs, so the overlay opens with this style; the
			// other three handlers follow the same order.
			Overlay.SetAdornerStyle(this, OverlayStyles.STYLE_PtGenerator as Style);
			Overlay.ShowOverlay.Execute(null, this);
		}

		private void PtDetectinput_Click(object sender, RoutedEventArgs e) {
			Overlay.SetAdornerStyle(this, OverlayStyles.STYLE_PtDetectInput as Style);
			Overlay.ShowOverlay.Execute(null, this);
		}

		private void PtDetectOutput_Click(object sender, RoutedEventArgs e) {
			Overlay.SetAdornerStyle(this, OverlayStyles.STYLE_PtDetectOutput as Style);
			Overlay.ShowOverlay.Execute(null, this);
		}

		private void LoadMonitor_Click(object sender, RoutedEventArgs e) {
			Overlay.SetAdornerStyle(this, OverlayStyles.STYLE_LoadMonitor as Style);
			Overlay.ShowOverlay.Execute(null, this);
		}
	}

	public class AveragingSpeedConverter : IValueConverter {
		public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture) {
			// The value's text is matched, so both int 1 and "1" give "Medium"; null gives an
			// empty string, and any other value, such as 3, gives "Low".
			return value is null ? string.Empty : (value.ToString() switch {
				"0" => "Low",
				"1" => "Medium",
				"2" => "Fast",
				_ => "Low",
			});
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture) {
			// Only Convert is supported; a two-way binding through this converter throws here.
			throw new System.Exception("The method or operation is not implemented.");
		}
	}
}
