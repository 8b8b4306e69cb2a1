/*
 * Makes InputItem elements draggable for reordering. An element qualifies only when its
 * DataContext is an InputItem that is not blocked. GetDataObject stores the item under
 * "InputItem", the key ConfigInputRbDropTargetAdvisor reads, and a half-transparent snapshot
 * rectangle under "VisualFeedback". The snapshot comes from an ancestor whose DragDropManager
 * preview key equals PREVIEW_ELEMENT_KEY, or from the element itself. One shared instance is
 * reached through Instance.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand.Config.InputSub;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Controls.DragDrop;
using DalroVio.Controls.Extensions;
using DalroVio.Entities;
using DalroVio.Windows;
using Rectangle = System.Windows.Shapes.Rectangle;
using VisualTreeHelper = DalroVio.Windows.VisualTreeHelper;

namespace Armonia.Workspace.Views.DragDrop
{
    public class InputItemDragSourceAdvisor : IDragSourceAdvisor
    {
        /// <summary>
        /// The value an ancestor must carry as its preview source key for its look to be used as
        /// the drag snapshot.
        /// </summary>
        public const string PREVIEW_ELEMENT_KEY = "InputItemDragSourceAdvisor";
        private static InputItemDragSourceAdvisor m_instance;

        private InputItemDragSourceAdvisor()
        {
        }

        public DragDropEffects SupportedEffects
        {
            get { return DragDropEffects.Move; }
        }

        public static InputItemDragSourceAdvisor Instance
        {
            get { return m_instance ?? (m_instance = new InputItemDragSourceAdvisor()); }
        }

        public DataObject GetDataObject(UIElement dragSource)
        {
            var source = dragSource as FrameworkElement;
            if (source == null)
                return null;

            var item = source.DataContext as InputItem;
            if (item == null)
                return null;

            var data = new DataObject("InputItem", item);
            var previewSource = VisualTreeHelper.FindParent<FrameworkElement>(
                source, x => DragDropManager.GetDragDropPreviewSourceElementForKey(x) ==
                             PREVIEW_ELEMENT_KEY);
            // When no ancestor matches the key, the dragged element itself is snapshotted.
            previewSource = previewSource ?? source;

            var brush = previewSource.ToImageBrush();
            // Fill stretches the image to the rectangle's size in both directions.
            brush.Stretch = Stretch.Fill;
            // Copies the preview source's actual size and its min and max limits so the feedback
            // matches the element on screen.
            var rectangle = new Rectangle
            {
                MinWidth = previewSource.MinWidth, MinHeight = previewSource.MinHeight,
                Width = previewSource.ActualWidth, Height = previewSource.ActualHeight,
                MaxHeight = previewSource.MaxHeight, MaxWidth = previewSource.MaxWidth,
                Fill = brush, Opacity = 0.5, IsHitTestVisible = false
            };

            data.SetData("VisualFeedback", rectangle);

            return data;
        }

        public void FinishDrag(UIElement dragSource, DragDropEffects effects)
        {
            // Clears any cursor override whatever the drag's outcome, so normal cursor handling
            // resumes.
            Mouse.OverrideCursor = null;
        }

        public bool IsDraggable(UIElement dragSource)
        {
            var source = dragSource as FrameworkElement;
            if (source == null)
                return false;

            var item = source.DataContext as InputItem;
            // Blocked items cannot start a drag, and elements whose context is not an InputItem
            // cannot either.
            return item != null && ! item.IsBlocked;
        }

        public UIElement GetTopContainer()
        {
            var view = WorkspaceHelper.WorkspaceViewModel.GetView() as UIElement;
            return VisualTreeHelper.FindChild<System.Windows.Documents.AdornerDecorator>(view);
        }
    }
}
