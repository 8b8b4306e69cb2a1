using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;

namespace DalroVio.Controls.DragDrop
{
    /// <summary>
    /// Runs drag and drop between elements through attached advisors: an element with a
    /// <see cref="IDragSourceAdvisor"/> starts drags, an element with a <see cref="IDropTargetAdvisor"/>
    /// accepts them and shows the advisor's visual feedback in a <see cref="DropPreviewAdorner"/>.
    /// </summary>
    public static class DragDropManager
    {
        public static readonly DependencyProperty DragSourceAdvisorProperty = DependencyProperty.RegisterAttached(
            "DragSourceAdvisor", typeof(IDragSourceAdvisor), typeof(DragDropManager),
            new FrameworkPropertyMetadata(null, OnDragSourceAdvisorChanged));

        public static readonly DependencyProperty DropTargetAdvisorProperty = DependencyProperty.RegisterAttached(
            "DropTargetAdvisor", typeof(IDropTargetAdvisor), typeof(DragDropManager),
            new FrameworkPropertyMetadata(null, OnDropTargetAdvisorChanged));

        /// <summary>
        /// Marks the element a drag source advisor takes as the preview of what is dragged, by key.
        /// </summary>
        public static readonly DependencyProperty DragDropPreviewSourceElementForKeyProperty = DependencyProperty.RegisterAttached(
            "DragDropPreviewSourceElementForKey", typeof(string), typeof(DragDropManager), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Raised when an advisor throws during a drag and drop; unless a handler sets Handled the exception is rethrown.
        /// </summary>
        public static event EventHandler<UnhandledDragDropExceptionEventArgs> UnhandledException;

        static UIElement s_EmptyVisualFeedback;

        static UIElement s_DraggedElement;
        static Point s_DragStartPoint;
        static Point s_MouseOffset;
        static bool s_IsMouseDown;

        static DragEventArgs s_LastDragArgs;
        static DropPreviewAdorner s_Adorner;
        static AdornerLayer s_AdornerLayer;
        static UIElement s_AdornerContainer;

        /// <summary>
        /// Visual feedback that shows nothing, for drags without a preview.
        /// </summary>
        public static UIElement EmptyVisualFeedback => s_EmptyVisualFeedback ??= new Rectangle { Width = 0, Height = 0, IsHitTestVisible = false };

        public static IDragSourceAdvisor GetDragSourceAdvisor(DependencyObject element)
        {
            return (IDragSourceAdvisor)element.GetValue(DragSourceAdvisorProperty);
        }

        public static void SetDragSourceAdvisor(DependencyObject element, IDragSourceAdvisor value)
        {
            element.SetValue(DragSourceAdvisorProperty, value);
        }

        public static IDropTargetAdvisor GetDropTargetAdvisor(DependencyObject element)
        {
            return (IDropTargetAdvisor)element.GetValue(DropTargetAdvisorProperty);
        }

        public static void SetDropTargetAdvisor(DependencyObject element, IDropTargetAdvisor value)
        {
            element.SetValue(DropTargetAdvisorProperty, value);
        }

        public static string GetDragDropPreviewSourceElementForKey(DependencyObject element)
        {
            return (string)element.GetValue(DragDropPreviewSourceElementForKeyProperty);
        }

        public static void SetDragDropPreviewSourceElementForKey(DependencyObject element, string value)
        {
            element.SetValue(DragDropPreviewSourceElementForKeyProperty, value);
        }

        /// <summary>
        /// The mouse position of the drag now over a drop target, relative to <paramref name="element"/>;
        /// false when no drag is over a target.
        /// </summary>
        public static bool TryGetLastDragPosition(UIElement element, out Point position)
        {
            var args = s_LastDragArgs;
            if (args == null || element == null)
            {
                position = default(Point);
                return false;
            }
            try
            {
                position = args.GetPosition(element);
                return true;
            }
            catch (InvalidOperationException)
            {
                // The element is not in the visual tree of the drop target.
                position = default(Point);
                return false;
            }
        }

        static void OnDragSourceAdvisorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UIElement element))
                return;
            if (e.OldValue != null)
            {
                element.PreviewMouseLeftButtonDown -= OnSourcePreviewMouseLeftButtonDown;
                element.PreviewMouseMove -= OnSourcePreviewMouseMove;
                element.PreviewMouseLeftButtonUp -= OnSourcePreviewMouseLeftButtonUp;
            }
            if (e.NewValue != null)
            {
                element.PreviewMouseLeftButtonDown += OnSourcePreviewMouseLeftButtonDown;
                element.PreviewMouseMove += OnSourcePreviewMouseMove;
                element.PreviewMouseLeftButtonUp += OnSourcePreviewMouseLeftButtonUp;
            }
        }

        static void OnDropTargetAdvisorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UIElement element))
                return;
            if (e.OldValue != null)
            {
                element.PreviewDragEnter -= OnTargetPreviewDragEnter;
                element.PreviewDragOver -= OnTargetPreviewDragOver;
                element.PreviewDragLeave -= OnTargetPreviewDragLeave;
                element.PreviewDrop -= OnTargetPreviewDrop;
            }
            if (e.NewValue != null)
            {
                element.AllowDrop = true;
                element.PreviewDragEnter += OnTargetPreviewDragEnter;
                element.PreviewDragOver += OnTargetPreviewDragOver;
                element.PreviewDragLeave += OnTargetPreviewDragLeave;
                element.PreviewDrop += OnTargetPreviewDrop;
            }
        }

        static void OnSourcePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Guard(sender, () =>
            {
                var advisor = GetDragSourceAdvisor((DependencyObject)sender);
                var element = e.OriginalSource as UIElement ?? e.Source as UIElement;
                s_IsMouseDown = advisor != null && element != null && advisor.IsDraggable(element);
                if (!s_IsMouseDown)
                    return;
                s_DraggedElement = element;
                s_DragStartPoint = e.GetPosition((IInputElement)sender);
                s_MouseOffset = e.GetPosition(element);
            });
        }

        static void OnSourcePreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (!s_IsMouseDown || e.LeftButton != MouseButtonState.Pressed)
                return;
            var source = (UIElement)sender;
            var current = e.GetPosition(source);
            if (Math.Abs(current.X - s_DragStartPoint.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(current.Y - s_DragStartPoint.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;

            s_IsMouseDown = false;
            Guard(sender, () =>
            {
                var advisor = GetDragSourceAdvisor(source);
                var dragged = s_DraggedElement;
                var data = advisor?.GetDataObject(dragged);
                if (data == null)
                    return;
                DragDropEffects effects;
                try
                {
                    effects = System.Windows.DragDrop.DoDragDrop(source, data, advisor.SupportedEffects);
                }
                finally
                {
                    RemoveAdorner();
                    s_LastDragArgs = null;
                    s_DraggedElement = null;
                }
                advisor.FinishDrag(dragged, effects);
            });
        }

        static void OnSourcePreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            s_IsMouseDown = false;
            s_DraggedElement = null;
        }

        static void OnTargetPreviewDragEnter(object sender, DragEventArgs e)
        {
            Guard(sender, () =>
            {
                var target = (UIElement)sender;
                var advisor = GetDropTargetAdvisor(target);
                if (advisor == null || !advisor.IsValidDataObject(e.Data))
                    return;
                s_LastDragArgs = e;
                advisor.OnDragEnter(target, e);
                ShowAdorner(advisor, target, e);
                e.Effects = advisor.GetCurrentEffects(target, e);
                e.Handled = true;
            });
        }

        static void OnTargetPreviewDragOver(object sender, DragEventArgs e)
        {
            Guard(sender, () =>
            {
                var target = (UIElement)sender;
                var advisor = GetDropTargetAdvisor(target);
                if (advisor == null)
                    return;
                if (!advisor.IsValidDataObject(e.Data))
                {
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                    return;
                }
                s_LastDragArgs = e;
                if (s_Adorner == null)
                    ShowAdorner(advisor, target, e);
                MoveAdorner(advisor, e);
                advisor.OnDragOver(target, e);
                e.Effects = advisor.GetCurrentEffects(target, e);
                e.Handled = true;
            });
        }

        static void OnTargetPreviewDragLeave(object sender, DragEventArgs e)
        {
            Guard(sender, () =>
            {
                var target = (UIElement)sender;
                var advisor = GetDropTargetAdvisor(target);
                if (advisor == null || !advisor.IsValidDataObject(e.Data))
                    return;
                RemoveAdorner();
                s_LastDragArgs = null;
                advisor.OnDragLeave(target, e);
                e.Handled = true;
            });
        }

        static void OnTargetPreviewDrop(object sender, DragEventArgs e)
        {
            Guard(sender, () =>
            {
                var target = (UIElement)sender;
                var advisor = GetDropTargetAdvisor(target);
                if (advisor == null)
                    return;
                RemoveAdorner();
                if (advisor.IsValidDataObject(e.Data))
                {
                    s_LastDragArgs = e;
                    try
                    {
                        advisor.OnDropCompleted(e.Data, target, e.GetPosition(target));
                    }
                    finally
                    {
                        s_LastDragArgs = null;
                    }
                    e.Effects = advisor.GetCurrentEffects(target, e);
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }
                e.Handled = true;
            });
        }

        static void ShowAdorner(IDropTargetAdvisor advisor, UIElement target, DragEventArgs e)
        {
            RemoveAdorner();
            var feedback = advisor.GetVisualFeedback(e.Data);
            if (feedback == null || feedback == s_EmptyVisualFeedback)
                return;
            var container = advisor.GetTopContainer() ?? target;
            var layer = AdornerLayer.GetAdornerLayer(container);
            if (layer == null)
                return;
            s_AdornerContainer = container;
            s_AdornerLayer = layer;
            s_Adorner = new DropPreviewAdorner(feedback, container);
            layer.Add(s_Adorner);
            MoveAdorner(advisor, e);
        }

        static void MoveAdorner(IDropTargetAdvisor advisor, DragEventArgs e)
        {
            if (s_Adorner == null)
                return;
            var position = e.GetPosition(s_AdornerContainer);
            if (advisor.ApplyMouseOffset)
            {
                position.X -= s_MouseOffset.X;
                position.Y -= s_MouseOffset.Y;
            }
            if (advisor.ClipVisualFeedbackToBounds && s_AdornerContainer is FrameworkElement container)
            {
                var size = s_Adorner.DesiredSize;
                position.X = Math.Max(0, Math.Min(position.X, container.ActualWidth - size.Width));
                position.Y = Math.Max(0, Math.Min(position.Y, container.ActualHeight - size.Height));
            }
            s_Adorner.Left = position.X;
            s_Adorner.Top = position.Y;
        }

        static void RemoveAdorner()
        {
            if (s_Adorner != null && s_AdornerLayer != null)
                s_AdornerLayer.Remove(s_Adorner);
            s_Adorner = null;
            s_AdornerLayer = null;
            s_AdornerContainer = null;
        }

        static void Guard(object sender, Action action)
        {
            try
            {
                action();
            }
            catch (Exception exc)
            {
                var args = new UnhandledDragDropExceptionEventArgs(exc);
                UnhandledException?.Invoke(sender, args);
                if (!args.Handled)
                    throw;
            }
        }
    }
}
