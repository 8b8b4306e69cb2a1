using System.Windows;
using System.Windows.Media;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;

namespace DalroVio.Controls.Charting
{
	/// <summary>
	/// Plot that joins its <see cref="Points"/> (in plot space) with straight lines, scaled by the
	/// plot's scale providers and drawn through its <see cref="Plot2D.Transform"/>.
	/// </summary>
	public class LinePlot : Plot2D
	{
		public static readonly DependencyProperty PointsProperty = DependencyProperty.Register( "Points",
			typeof( PointCollection ), typeof( LinePlot ),
			new FrameworkPropertyMetadata( null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure,
				onPointsPropertyChanged ) );

		private StreamGeometry m_geometry;

		public PointCollection Points
		{
			get { return (PointCollection)GetValue( PointsProperty ); }
			set { SetValue( PointsProperty, value ); }
		}

		protected override Geometry DefiningGeometry => m_geometry ??= createGeometry();

		private static void onPointsPropertyChanged( DependencyObject obj, DependencyPropertyChangedEventArgs e )
		{
			((LinePlot)obj).invalidateGeometry();
		}

		protected override void OnHorizontalScaleProviderChanged( ScaleProvider oldProvider, ScaleProvider newProvider )
		{
			invalidateGeometry();
		}

		protected override void onVerticalScaleProviderChanged( ScaleProvider oldProvider, ScaleProvider newProvider )
		{
			invalidateGeometry();
		}

		protected override void onTransformChanged( Transform value )
		{
			invalidateGeometry();
		}

		private void invalidateGeometry()
		{
			m_geometry = null;
			InvalidateMeasure();
			InvalidateVisual();
		}

		private StreamGeometry createGeometry()
		{
			var h = HorizontalScaleProvider;
			var v = VerticalScaleProvider;
			var points = Points;
			var geometry = new StreamGeometry();

			if( points != null && points.Count != 0 )
			{
				using( var ctx = geometry.Open() )
				{
					ctx.BeginFigure( ScaleHelper.Transform( points[0], h, v ), false, false );
					for( int index = 1; index < points.Count; index++ )
						ctx.LineTo( ScaleHelper.Transform( points[index], h, v ), true, true );
				}
			}

			// Bounds are in plot space and measured before the plot's Transform is applied.
			var bounds = geometry.Bounds;
			Bounds = bounds.IsEmpty ? Rect.Empty : ScaleHelper.AntiTransform( bounds, h, v );

			geometry.Transform = Transform;
			geometry.Freeze();
			return geometry;
		}
	}
}
