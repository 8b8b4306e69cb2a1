/*
 * Drop-target advisor that accepts the "FrameworkElement" data made by the drag advisor when its
 * data context is a DualRaisedCosineShelfType. On drop it walks up from the container to the
 * enclosing InputEqualizerLayerControl, finds its Plot2DPanel, converts the cursor into plot
 * coordinates and asks the layer control to add a filter of that shelf type there. During the drag
 * it shows a half-transparent copy of the dragged element.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

using DalroVio.Windows;
using DalroVio.Windows.Input;
using DalroVio.Audio.Controls.Types;
using DalroVio.Controls.Charting;
using DalroVio.Controls.DragDrop;
using DalroVio.Audio.Common.Filters.Enums;

using VisualTreeHelper = DalroVio.Windows.VisualTreeHelper;

namespace DalroVio.Audio.Models.KDSPSeries
{
	public class InputEqualizerFilterDropAdvisor : IDropTargetAdvisor
    {
		#region Private fields

        private readonly UIElement m_Container;

		#endregion
		#region Public properties

        public Boolean ApplyMouseOffset
        {
            get { return true; }
        }
        public Boolean ClipVisualFeedbackToBounds
        {
            get { return false; }
        }

		#endregion

		#region .CTOR

        public InputEqualizerFilterDropAdvisor( UIElement container )
        {
            m_Container = container;
        }
		#endregion

        public bool IsValidDataObject( IDataObject obj )
        {
            // The as casts turn missing or foreign data into null, so such drags are rejected
            // instead of throwing.
            UIElement lElement = obj.GetData( "FrameworkElement" ) as UIElement;

            FrameworkElement lFrameworkElement = lElement as FrameworkElement;

            return lFrameworkElement != null && lFrameworkElement.DataContext != null && lFrameworkElement.DataContext is DualRaisedCosineShelfType;
        }

        public void OnDragOver( UIElement dropTarget, DragEventArgs e )
        { }

        public void OnDragEnter( UIElement dropTarget , DragEventArgs e )
		{ }

        public void OnDragLeave( UIElement dropTarget , DragEventArgs e )
        { }

        /// <summary>
        /// Repeats the IsValidDataObject test for each drag event and answers Move, the only effect
        /// the drag source supports.
        /// </summary>
        public DragDropEffects GetCurrentEffects( UIElement dropTarget, DragEventArgs e )
        {
            FrameworkElement lElement = e.Data.GetData("FrameworkElement") as FrameworkElement;

            if (lElement == null || lElement.DataContext == null || !(lElement.DataContext is DualRaisedCosineShelfType))
                return DragDropEffects.None;

            {
                return DragDropEffects.Move;
            }
        }

        public void OnDropCompleted( IDataObject obj, UIElement dropTarget, Point point )
        {
            FrameworkElement lElement = ( FrameworkElement )obj.GetData( "FrameworkElement" );

            // If the container is not a FrameworkElement, or the data context is not a shelf type,
            // the drop is ignored.
            if( lElement.DataContext != null && lElement.DataContext is DualRaisedCosineShelfType && m_Container is FrameworkElement lContainer )
            {
                // find parent control of type InputEqualizerLayerControl
                InputEqualizerLayerControl lLayerContainer = VisualTreeHelper.FindParent<InputEqualizerLayerControl>( m_Container );

                // Without an InputEqualizerLayerControl above the container, nothing is added.
                if( lLayerContainer != null )
                {
					Plot2DPanel  lPanel = VisualTreeHelper.FindChild< Plot2DPanel >( lLayerContainer );

					// The cursor is read relative to the panel and then mapped into plot space;
					// without a panel the fixed point (1000, 0) is used instead.
					Point cursorPosition = lPanel != null ? lPanel.TransformToPlotSpace( Mouse.GetCursorPosition( lPanel ) ) : new Point( 1000, 0 );

					lLayerContainer.AddFilter( ( DualRaisedCosineShelfType )lElement.DataContext, cursorPosition );
				}
            }
        }

        public UIElement GetVisualFeedback( IDataObject obj )
        {
            UIElement lElement = obj.GetData( "FrameworkElement" ) as UIElement;
            if ( lElement != null )
            {
                Type type = lElement.GetType();

                Rectangle rect = new Rectangle();

                // Reflection reads the element's rendered size; the unboxing cast needs both
                // properties to hold double values.
                rect.Width = ( double )type.GetProperty( "ActualWidth" ).GetValue( lElement, null );
                rect.Height = ( double )type.GetProperty( "ActualHeight" ).GetValue( lElement, null );

                // The VisualBrush paints a live image of the element; half opacity marks it as
                // feedback, and turning off hit testing keeps it from catching mouse input under
                // the cursor.
                rect.Fill = new VisualBrush( lElement );
                rect.Opacity = 0.5;
                rect.IsHitTestVisible = false;

                return rect;
            }

            return null;
        }

        public UIElement GetTopContainer()
        {
            return m_Container;
        }
    }
}
