using System;
using System.Windows;

namespace DalroVio.Controls.Decorators
{
    /// <summary>
    /// This animator transitions the width of the content between the initial <see cref="UIElement.RenderSize"/> and <see cref="UIElement.DesiredSize"/>.
    /// </summary>
    public class Reveal : Animator
    {
        #region Properties

        /// <summary>
        /// Identifies the <see cref="UseDesiredSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UseDesiredSizeProperty =
            DependencyProperty.Register("UseDesiredSize", typeof(bool), typeof(Reveal),
            new UIPropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="IsExpanded"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(Reveal),
            new UIPropertyMetadata(false, new PropertyChangedCallback(OnIsExpandedPropertyChanged)));

        /// <summary>
        /// Identifies the <see cref="VerticalReveal"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalRevealProperty =
            DependencyProperty.Register("VerticalReveal", typeof(VerticalRevealMode), typeof(Reveal),
            new UIPropertyMetadata(VerticalRevealMode.FromTopToBottom));

        /// <summary>
        /// Identifies the <see cref="HorizontalReveal"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalRevealProperty =
            DependencyProperty.Register("HorizontalReveal", typeof(HorizontalRevealMode), typeof(Reveal),
            new UIPropertyMetadata(HorizontalRevealMode.None));

        /// <summary>
        /// Gets or sets if the <see cref="Reveal"/> animator should use the desired size or the provided constraint when arranging the elements.
        /// </summary>
        /// <value><c>True</c> if the animator should use the desired size when arranging the elements; <c>false</c> if it should use the provided constraint.</value>
        public bool UseDesiredSize
        {
            get { return (bool)GetValue(UseDesiredSizeProperty); }
            set { SetValue(UseDesiredSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets if the <see cref="Reveal"/> animator shows its content; changing it starts the animation.
        /// </summary>
        /// <value><c>True</c> if the content is revealed; <c>false</c> if it is collapsed.</value>
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        /// <summary>
        /// Gets or sets how the <see cref="Reveal"/> animator reveals the content horizontally.
        /// </summary>
        /// <value>The <see cref="HorizontalRevealMode"/> used by the animation.</value>
        public HorizontalRevealMode HorizontalReveal
        {
            get { return (HorizontalRevealMode)GetValue(HorizontalRevealProperty); }
            set { SetValue(HorizontalRevealProperty, value); }
        }

        /// <summary>
        /// Gets or sets how the <see cref="Reveal"/> animator reveals the content vertically.
        /// </summary>
        /// <value>The <see cref="VerticalRevealMode"/> used by the animation.</value>
        public VerticalRevealMode VerticalReveal
        {
            get { return (VerticalRevealMode)GetValue(VerticalRevealProperty); }
            set { SetValue(VerticalRevealProperty, value); }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes the static members of the <see cref="Reveal"/> class.
        /// </summary>
        static Reveal()
        {
            UIElement.ClipToBoundsProperty.OverrideMetadata(typeof(Reveal), new FrameworkPropertyMetadata(true));
        }

        #endregion Constructors

        #region Methods

        private static double CalculateLeft(double width, double percent, HorizontalRevealMode reveal)
        {
            switch (reveal)
            {
                case HorizontalRevealMode.FromRightToLeft:
                    // Shifts the content left so its right edge stays visible; e.g. width 200 at
                    // percent 0.25 gives -150.
                    return (percent - 1) * width;

                case HorizontalRevealMode.FromCenterToEdge:
                    // Half the hidden part goes off each side, so the content stays centred; e.g.
                    // width 200 at percent 0.5 gives -50.
                    return (percent - 1) * width / 2;

                default:
                    return 0;
            }
        }

        private static double CalculateTop(double height, double percent, VerticalRevealMode reveal)
        {
            switch (reveal)
            {
                case VerticalRevealMode.FromBottomToTop:
                    return (percent - 1) * height;

                case VerticalRevealMode.FromCenterToEdge:
                    return (percent - 1) * height / 2;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// With no horizontal mode the width is not animated; otherwise it scales with progress,
        /// e.g. 200 at 0.25 gives 50.
        /// </summary>
        private static double CalculateWidth(double width, double percent, HorizontalRevealMode reveal)
        {
            if (reveal == HorizontalRevealMode.None)
            {
                return width;
            }
            return width * percent;
        }

        private static double CalculateHeight(double height, double percent, VerticalRevealMode reveal)
        {
            if (reveal == VerticalRevealMode.None)
            {
                return height;
            }
            return height * percent;
        }

        #region EventHandler
        private static void OnIsExpandedPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((Reveal)sender).PerformAnimation((bool)e.NewValue);
        }
        #endregion EventHandler

        #endregion Methods

        #region Animator Overrides

        /// <summary>
        /// The reported size is the child's desired size scaled by progress, so the parent makes
        /// room step by step as the animation runs.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            var child = this.Child;
            if (child != null)
            {
                child.Measure(constraint);
                var percent = this.AnimationProgress;
                return new Size(CalculateWidth(child.DesiredSize.Width, percent, HorizontalReveal),
                                CalculateHeight(child.DesiredSize.Height, percent, VerticalReveal));
            }
            return default(Size);
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            var child = this.Child;
            if (child != null)
            {
                var percent = this.AnimationProgress;

                var horzReveal = this.HorizontalReveal;
                var vertReveal = this.VerticalReveal;

                var desiredWidth = child.DesiredSize.Width;
                var desiredHeight = child.DesiredSize.Height;

                // With UseDesiredSize the child keeps its full size and is offset, so it slides
                // into view instead of being squeezed; ClipToBounds, turned on in the static
                // constructor, hides the part that is off bounds.
                if (this.UseDesiredSize)
                {
                    var left = CalculateLeft(desiredWidth, percent, horzReveal);
                    var top = CalculateTop(desiredHeight, percent, vertReveal);
                    child.Arrange(new Rect(left, top, desiredWidth, desiredHeight));
                }
                else
                {
                    child.Arrange(new Rect(0, 0, arrangeSize.Width, arrangeSize.Height));
                }

                // The returned size uses the child's arranged size, so the visible area shrinks
                // with progress while the child keeps its full layout.
                var width = CalculateWidth(child.RenderSize.Width, percent, horzReveal);
                var height = CalculateHeight(child.RenderSize.Height, percent, vertReveal);
                return new Size(width, height);
            }
            return default(Size);
        }

        #endregion Animator Overrides
    }
}
