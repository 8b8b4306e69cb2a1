using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using DalroVio.Controls.Charting.PieChart.Util;

namespace DalroVio.Controls.Charting.PieChart.Shapes
{
	/// <summary>
	/// One wedge of a pie (or doughnut, with an <see cref="InnerRadius"/>) chart: it starts at
	/// <see cref="RotationAngle"/> degrees, clockwise from 12 o'clock, and spans <see cref="WedgeAngle"/>
	/// degrees around (<see cref="CentreX"/>, <see cref="CentreY"/>).
	/// </summary>
	public class PiePiece : Shape
	{
		public static readonly DependencyProperty RadiusProperty = DependencyProperty.Register("Radius", typeof(double), typeof(PiePiece),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

		public static readonly DependencyProperty InnerRadiusProperty = DependencyProperty.Register("InnerRadius", typeof(double), typeof(PiePiece),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

		public static readonly DependencyProperty CentreXProperty = DependencyProperty.Register("CentreX", typeof(double), typeof(PiePiece),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

		public static readonly DependencyProperty CentreYProperty = DependencyProperty.Register("CentreY", typeof(double), typeof(PiePiece),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

		public static readonly DependencyProperty WedgeAngleProperty = DependencyProperty.Register("WedgeAngle", typeof(double), typeof(PiePiece),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

		public static readonly DependencyProperty RotationAngleProperty = DependencyProperty.Register("RotationAngle", typeof(double), typeof(PiePiece),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

		public static readonly DependencyProperty PieceValueProperty = DependencyProperty.Register("PieceValue", typeof(double), typeof(PiePiece),
			new FrameworkPropertyMetadata(0.0));

		public double Radius
		{
			get { return (double)GetValue(RadiusProperty); }
			set { SetValue(RadiusProperty, value); }
		}

		public double InnerRadius
		{
			get { return (double)GetValue(InnerRadiusProperty); }
			set { SetValue(InnerRadiusProperty, value); }
		}

		public double CentreX
		{
			get { return (double)GetValue(CentreXProperty); }
			set { SetValue(CentreXProperty, value); }
		}

		public double CentreY
		{
			get { return (double)GetValue(CentreYProperty); }
			set { SetValue(CentreYProperty, value); }
		}

		public double WedgeAngle
		{
			get { return (double)GetValue(WedgeAngleProperty); }
			set { SetValue(WedgeAngleProperty, value); }
		}

		public double RotationAngle
		{
			get { return (double)GetValue(RotationAngleProperty); }
			set { SetValue(RotationAngleProperty, value); }
		}

		/// <summary>
		/// The data value the wedge stands for.
		/// </summary>
		public double PieceValue
		{
			get { return (double)GetValue(PieceValueProperty); }
			set { SetValue(PieceValueProperty, value); }
		}

		/// <summary>
		/// Share of the whole pie the wedge covers, from 0 to 1.
		/// </summary>
		public double Percentage
		{
			get { return WedgeAngle / 360.0; }
		}

		protected override Geometry DefiningGeometry
		{
			get
			{
				var geometry = new StreamGeometry { FillRule = FillRule.EvenOdd };

				using (var context = geometry.Open())
				{
					var centre = new Point(CentreX, CentreY);
					var innerStart = Util.Utils.ComputeCartesianCoordinate(RotationAngle, InnerRadius) + (Vector)centre;
					var innerEnd = Util.Utils.ComputeCartesianCoordinate(RotationAngle + WedgeAngle, InnerRadius) + (Vector)centre;
					var outerStart = Util.Utils.ComputeCartesianCoordinate(RotationAngle, Radius) + (Vector)centre;
					var outerEnd = Util.Utils.ComputeCartesianCoordinate(RotationAngle + WedgeAngle, Radius) + (Vector)centre;
					var largeArc = WedgeAngle > 180.0;

					context.BeginFigure(innerStart, true, true);
					context.LineTo(outerStart, true, true);
					context.ArcTo(outerEnd, new Size(Radius, Radius), 0, largeArc, SweepDirection.Clockwise, true, true);
					context.LineTo(innerEnd, true, true);
					context.ArcTo(innerStart, new Size(InnerRadius, InnerRadius), 0, largeArc, SweepDirection.Counterclockwise, true, true);
				}

				geometry.Freeze();
				return geometry;
			}
		}
	}
}
