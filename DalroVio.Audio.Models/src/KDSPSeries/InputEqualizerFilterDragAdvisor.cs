/*
 * Drag-source advisor that lets only elements whose data context is a DualRaisedCosineShelfType be
 * dragged. It packs the dragged element itself under the "FrameworkElement" format, the same key
 * the drop advisor reads, and offers only a move.
 */
using System.Windows;

using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Controls.DragDrop;

namespace DalroVio.Audio.Models.KDSPSeries
{
	public class InputEqualizerFilterDragAdvisor : IDragSourceAdvisor
    {
		#region Private fields

        private readonly UIElement	    m_Container;

		#endregion
		#region Public properties

		public UIElement	            SourceUI { get; set; }

		public DragDropEffects		    SupportedEffects 
		{
            get { return DragDropEffects.Move; }
        }

		#endregion

		public InputEqualizerFilterDragAdvisor( UIElement container )
        {
            m_Container = container;
        }

        public DataObject			    GetDataObject( UIElement element )
        {
            if( element is FrameworkElement lElement && lElement.DataContext != null && lElement.DataContext is DualRaisedCosineShelfType )
                return new DataObject( "FrameworkElement", lElement );
			
            return null;
        }

        /// <summary>
        /// Nothing happens to the source after the drop, so the dragged element stays where it was.
        /// </summary>
        public void				        FinishDrag( UIElement element, DragDropEffects effects )
		{ }

        public bool				        IsDraggable( UIElement element )
        {
            return element is FrameworkElement lElement && 
                        lElement.DataContext != null && 
                        lElement.DataContext is DualRaisedCosineShelfType;
        }

        /// <summary>
        /// Returns the container passed to the constructor unchanged.
        /// </summary>
        public UIElement		        GetTopContainer()
        {
            return m_Container;
        }
    }
}    
