/*
 * Handles dropping tool items onto the designer and, on drop, runs the command that adds the
 * matching tool inside the operator view's top container. The dragged data must hold a
 * FrameworkElement under the "FrameworkElement" format whose DataContext is a ToolItem.
 * IsValidDataObject and GetCurrentEffects check this, and GetCurrentEffects also needs a non-null
 * Parameter before it offers Copy. OnDropCompleted repeats these checks, brings the element to
 * front, then passes the Parameter and the container from GetTopContainer to
 * UICommands.AddCustomTool.
 */
using DalroVio.Audio.Extensions.OperatorView.Commands;
using DalroVio.Controls.Designer;
using DalroVio.Controls.DragDrop;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using DalroVio.Audio.Extensions.OperatorView.ViewModels;
using DalroVio.Windows;
using Caliburn.Micro;
using IDataObject = System.Windows.IDataObject;

namespace DalroVio.Audio.Extensions.OperatorView.Views.DragDrop
{
    using ToolItem = DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolItem;

    public class EntitiesDropTargetAdvisor : IDropTargetAdvisor
    {
        #region Public Properties
        /// <summary>
        /// Drag feedback is placed without a mouse offset and may extend past the drop target's
        /// bounds.
        /// </summary>
        public bool ApplyMouseOffset => false;

        public bool ClipVisualFeedbackToBounds => false;

        #endregion Public Properties

        #region Public Methods

        public bool IsValidDataObject(IDataObject obj)
        {
            var dropTarget = obj.GetData("FrameworkElement") as FrameworkElement;

            // Parameter is not checked here, so a ToolItem with a null Parameter still counts as
            // valid data but gets DragDropEffects.None from GetCurrentEffects.
            return dropTarget is not null && dropTarget.DataContext is not null
                                          && dropTarget.DataContext is ToolItem;
        }

        public DragDropEffects GetCurrentEffects(UIElement dropTarget, DragEventArgs e)
        {
            var dropPoint = e.GetPosition(dropTarget);
            var frameworkElement = e.Data.GetData("FrameworkElement") as FrameworkElement;

            if (frameworkElement == null)
                return DragDropEffects.None;
            if (frameworkElement.DataContext == null)
                return DragDropEffects.None;
            if (frameworkElement.DataContext is not ToolItem)
                return DragDropEffects.None;

            var toolItem = (ToolItem)frameworkElement.DataContext;
            if (toolItem.Parameter == null)
                return DragDropEffects.None;
            return DragDropEffects.Copy;
        }

        public void OnDragOver(UIElement dropTarget, DragEventArgs e)
        {
        }

        public void OnDragEnter(UIElement dropTarget, DragEventArgs e)
        {
        }

        public void OnDragLeave(UIElement dropTarget, DragEventArgs e)
        {
        }

        public void OnDropCompleted(IDataObject obj, UIElement dropTarget, Point point)
        {
            // Expects the data to hold a FrameworkElement under this format, as IsValidDataObject
            // checks before a drop.
            var frameworkElement = (FrameworkElement)obj.GetData("FrameworkElement");
            if (frameworkElement.DataContext == null)
                return;

            // BringToFront runs before the ToolItem check, so any dragged element with a
            // DataContext is raised when an Application exists, even if no tool is added.
            if (Application.Current != null) DesignerBox.BringToFront.Execute(frameworkElement, Application.Current.MainWindow);
            if (frameworkElement.DataContext is not ToolItem)
                return;
            var toolItem = (ToolItem)frameworkElement.DataContext;

            var type = toolItem.Parameter;
            if (type == null)
                return;
            // The new tool goes into the child of the operator view's AdornerDecorator, not into
            // the drop target passed in.
            var topContainer = GetTopContainer();
            UICommands.AddCustomTool.Execute(type, topContainer);
        }

        public UIElement GetVisualFeedback(IDataObject obj)
        {
            var element = obj.GetData("FrameworkElement") as UIElement;

            if (element != null)
            {
                var type = element.GetType();
                // DesiredSize is read by reflection from the element's runtime type. The
                // half-opaque copy is not hit-testable, so it does not catch mouse input meant for
                // the target.
                var rect = new Rectangle
                {
                    Width = ((Size)type.GetProperty("DesiredSize").GetValue(element, null)).Width,
                    Height = ((Size)type.GetProperty("DesiredSize").GetValue(element, null)).Height,
                    Fill = new VisualBrush(element),
                    Opacity = 0.5,
                    IsHitTestVisible = false
                };
                return rect;
            }

            return null;
        }

        /// <summary>
        /// Resolves the OperatorView view model from the IoC container, takes its view, finds an
        /// AdornerDecorator inside it and returns that decorator's child. It assumes the view is
        /// attached and contains one.
        /// </summary>
        public UIElement GetTopContainer()
        {
            var adornerDecorator =
                DalroVio.Windows.VisualTreeHelper.FindChild<AdornerDecorator>(
                    (UIElement)((IViewAware)IoC.Get<ViewModels.OperatorView>()).GetView(null));
            return adornerDecorator.Child;
        }

        #endregion Public Methods
    }
}
