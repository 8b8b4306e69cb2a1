namespace DalroVio.Controls.Designer
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Container of one item of a <see cref="DesignerBox"/>. It reports clicks and drags to the box as
    /// routed events (whose original source is the item) and carries the per-item designer settings:
    /// lock, allowed resize and rotation, aspect ratio lock.
    /// </summary>
    public class DesignerBoxItem : ListBoxItem
    {
        /// <summary>
        /// Content that knows the size it should start with.
        /// </summary>
        public interface IHaveDefaultSize
        {
            double DefaultWidth { get; }

            double DefaultHeight { get; }
        }

        /// <summary>
        /// Item view model that remembers the size of its designer item.
        /// </summary>
        public interface ISizeAware
        {
            double Width { get; set; }

            bool IsWidthValid { get; set; }

            double Height { get; set; }

            bool IsHeightValid { get; set; }
        }

        /// <summary>
        /// Item view model that remembers the rotation of its designer item, in degrees.
        /// </summary>
        public interface IRotationAware
        {
            double Angle { get; set; }

            bool IsAngleValid { get; set; }
        }

        /// <summary>
        /// Item view model that remembers whether its designer item is locked.
        /// </summary>
        public interface ILockAware
        {
            bool IsLocked { get; set; }
        }

        /// <summary>
        /// Item view model that remembers the Z order of its designer item.
        /// </summary>
        public interface IZIndexAware
        {
            int ZIndex { get; set; }

            bool IsZIndexValid { get; set; }
        }

        public static readonly DependencyProperty IsLockedProperty = DependencyProperty.Register(
            "IsLocked", typeof(bool), typeof(DesignerBoxItem), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsResizingProperty = DependencyProperty.Register(
            "IsResizing", typeof(bool), typeof(DesignerBoxItem), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty AllowedResizeBehaviourProperty = DependencyProperty.RegisterAttached(
            "AllowedResizeBehaviour", typeof(ResizeBehaviour), typeof(DesignerBoxItem), new FrameworkPropertyMetadata(ResizeBehaviour.All));

        public static readonly DependencyProperty AllowRotateBehaviourProperty = DependencyProperty.RegisterAttached(
            "AllowRotateBehaviour", typeof(bool), typeof(DesignerBoxItem), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty LockAspectRatioProperty = DependencyProperty.RegisterAttached(
            "LockAspectRatio", typeof(bool), typeof(DesignerBoxItem), new FrameworkPropertyMetadata(false));

        private Point? m_MouseDownPoint;
        private bool m_IsDragging;

        public DesignerBoxItem()
        {
            Loaded += OnItemLoaded;
        }

        /// <summary>
        /// A locked item can be neither moved nor resized.
        /// </summary>
        public bool IsLocked
        {
            get { return (bool)GetValue(IsLockedProperty); }
            set { SetValue(IsLockedProperty, value); }
        }

        /// <summary>
        /// True while a resize of the selection that holds this item is in progress.
        /// </summary>
        public bool IsResizing
        {
            get { return (bool)GetValue(IsResizingProperty); }
            set { SetValue(IsResizingProperty, value); }
        }

        /// <summary>
        /// The item's own content: the content of a wrapping <see cref="ContentControl"/> when the item
        /// holds one, else the item's content.
        /// </summary>
        public object InnerContent
        {
            get
            {
                var content = Content;
                var wrapper = content as ContentControl;
                return wrapper != null ? wrapper.Content : content;
            }
        }

        public static ResizeBehaviour GetAllowedResizeBehaviour(DependencyObject obj)
        {
            return (ResizeBehaviour)obj.GetValue(AllowedResizeBehaviourProperty);
        }

        public static void SetAllowedResizeBehaviour(DependencyObject obj, ResizeBehaviour value)
        {
            obj.SetValue(AllowedResizeBehaviourProperty, value);
        }

        public static bool GetAllowedRotateBehaviour(DependencyObject obj)
        {
            return (bool)obj.GetValue(AllowRotateBehaviourProperty);
        }

        public static void SetAllowedRotateBehaviour(DependencyObject obj, bool value)
        {
            obj.SetValue(AllowRotateBehaviourProperty, value);
        }

        public static bool GetLockAspectRatio(DependencyObject obj)
        {
            return (bool)obj.GetValue(LockAspectRatioProperty);
        }

        public static void SetLockAspectRatio(DependencyObject obj, bool value)
        {
            obj.SetValue(LockAspectRatioProperty, value);
        }

        private void OnItemLoaded(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(DesignerBox.ItemLoadedEvent, this));
        }

        /// <summary>
        /// The press goes to the box as <see cref="DesignerBox.ItemClickedEvent"/>, where the active tool
        /// selects; the list item's own selection handling is skipped on purpose.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (e.Handled)
            {
                return;
            }

            Focus();

            RaiseEvent(new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, e.ChangedButton)
            {
                RoutedEvent = DesignerBox.ItemClickedEvent,
                Source = this,
            });

            m_MouseDownPoint = e.GetPosition(this);
            m_IsDragging = false;
            CaptureMouse();
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (m_MouseDownPoint != null && !m_IsDragging && e.LeftButton == MouseButtonState.Pressed)
            {
                var offset = e.GetPosition(this) - m_MouseDownPoint.Value;

                if (Math.Abs(offset.X) >= SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(offset.Y) >= SystemParameters.MinimumVerticalDragDistance)
                {
                    var designerBox = ItemsControl.ItemsControlFromItemContainer(this) as DesignerBox;

                    if (designerBox == null || designerBox._CanBeginItemDrag(this))
                    {
                        m_IsDragging = true;
                        RaiseEvent(new RoutedEventArgs(DesignerBox.ItemDragBeginEvent, this));
                    }
                    else
                    {
                        m_MouseDownPoint = null;
                    }
                }
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            var wasDragging = m_IsDragging;

            m_MouseDownPoint = null;
            m_IsDragging = false;

            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
            }

            if (wasDragging)
            {
                RaiseEvent(new RoutedEventArgs(DesignerBox.ItemDragEndEvent, this));
                e.Handled = true;
            }

            base.OnMouseLeftButtonUp(e);
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            // A capture taken away mid-drag (another window, Escape) still ends the drag once.
            if (m_IsDragging)
            {
                m_IsDragging = false;
                m_MouseDownPoint = null;
                RaiseEvent(new RoutedEventArgs(DesignerBox.ItemDragEndEvent, this));
            }

            base.OnLostMouseCapture(e);
        }
    }
}
