using System.Windows;
using System.Windows.Media.Animation;

namespace DalroVio.Controls.Decorators {
  /// <summary>
  /// Slide animation
  /// </summary>
  public class Slide : Animator
  {
    #region Fields

    /// <summary>
    /// Identifies the <see cref="HorizontalSlideRatio"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty HorizontalSlideRatioProperty = DependencyProperty.Register("HorizontalSlideRatio", typeof(double), typeof(Slide), new UIPropertyMetadata(0.5));

    /// <summary>
    /// Identifies the <see cref="VerticalSlideRatio"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty VerticalSlideRatioProperty = DependencyProperty.Register("VerticalSlideRatio", typeof(double), typeof(Slide), new UIPropertyMetadata(0.5));

    /// <summary>
    /// Identifies the <see cref="SlideWidthOverride"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SlideWidthOverrideProperty = DependencyProperty.Register("SlideWidthOverride", typeof(double?), typeof(Slide), new UIPropertyMetadata(null));

    /// <summary>
    /// Identifies the <see cref="SlideHeightOverride"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SlideHeightOverrideProperty = DependencyProperty.Register("SlideHeightOverride", typeof(double?), typeof(Slide), new UIPropertyMetadata(null));

    /// <summary>
    /// Identifies the <see cref="HasSlided"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty HasSlidedProperty = DependencyProperty.Register("HasSlided", typeof(bool), typeof(Slide), new UIPropertyMetadata(false, OnHasSlidedChanged));

    /// <summary>
    /// Identifies the <see cref="VerticalSlide"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty VerticalSlideProperty = DependencyProperty.Register("VerticalSlide", typeof(VerticalSlideMode), typeof(Slide), new UIPropertyMetadata(VerticalSlideMode.Top));

    /// <summary>
    /// Identifies the <see cref="HorizontalSlide"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty HorizontalSlideProperty = DependencyProperty.Register("HorizontalSlide", typeof(HorizontalSlideMode), typeof(Slide), new UIPropertyMetadata(HorizontalSlideMode.None));

    #endregion

    #region Ctors

    /// <summary>
    /// ClipToBounds defaults to false here, so content pushed past the panel's edges while sliding
    /// stays visible unless an instance sets it to true.
    /// </summary>
    static Slide() {
      ClipToBoundsProperty.OverrideMetadata(typeof(Slide), new FrameworkPropertyMetadata(false));
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the slide width override.
    /// </summary>
    /// <value>The slide width override.</value>
    public double? SlideWidthOverride {
      get { return (double?)GetValue(SlideWidthOverrideProperty); }
      set { SetValue(SlideWidthOverrideProperty, value); }
    }

    /// <summary>
    /// Gets or sets the slide height override.
    /// </summary>
    /// <value>The slide height override.</value>
    public double? SlideHeightOverride {
      get { return (double?)GetValue(SlideHeightOverrideProperty); }
      set { SetValue(SlideHeightOverrideProperty, value); }
    }


    /// <summary>
    /// Gets or sets the horizontal slide ratio.
    /// </summary>
    public double HorizontalSlideRatio {
      get { return (double)GetValue(HorizontalSlideRatioProperty); }
      set { SetValue(HorizontalSlideRatioProperty, value); }
    }

    /// <summary>
    /// Gets or sets the vertical slide ratio.
    /// </summary>
    public double VerticalSlideRatio {
      get { return (double)GetValue(VerticalSlideRatioProperty); }
      set { SetValue(VerticalSlideRatioProperty, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance has slided.
    /// </summary>
    /// <value><c>true</c> if this instance has slided; otherwise, <c>false</c>.</value>
    public bool HasSlided {
      get { return (bool)GetValue(HasSlidedProperty); }
      set { SetValue(HasSlidedProperty, value); }
    }

    /// <summary>
    /// Gets or sets the horizontal slide.
    /// </summary>
    /// <value>The horizontal slide.</value>
    public HorizontalSlideMode HorizontalSlide {
      get { return (HorizontalSlideMode)GetValue(HorizontalSlideProperty); }
      set { SetValue(HorizontalSlideProperty, value); }
    }

    /// <summary>
    /// Gets or sets the vertical slide.
    /// </summary>
    /// <value>The vertical slide.</value>
    public VerticalSlideMode VerticalSlide {
      get { return (VerticalSlideMode)GetValue(VerticalSlideProperty); }
      set { SetValue(VerticalSlideProperty, value); }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// When overridden in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement"/>-derived class.
    /// </summary>
    /// <param name="constraint">An upper limit <see cref="T:System.Windows.Size"/> that should not be exceeded.</param>
    /// <returns>
    /// The <see cref="T:System.Windows.Size"/> that represents the desired size of the element.
    /// </returns>
    protected override Size MeasureOverride(Size constraint) {
      UIElement child = this.Child;

      if (child != null) {
        // The child is measured with the full constraint, and the slide offset never reduces the
        // size the panel asks for.
        child.Measure(constraint);

        // The desired size is the child's own, so the panel keeps the same layout footprint
        // whether or not it has slid.
        return this.GetCurrentSize(child.DesiredSize);
      }

      return new Size();
    }

    /// <summary>
    /// Gets the current size of the child component.
    /// </summary>
    /// <param name="childDesiredSize">Size of the child desired.</param>
    /// <returns>The current size.</returns>
    private Size GetCurrentSize(Size childDesiredSize) {
      // A NaN desired dimension falls back to the panel's current actual size, so NaN is never
      // reported to the parent.
      var width = double.IsNaN(childDesiredSize.Width) ? this.ActualWidth : childDesiredSize.Width;
      var height = double.IsNaN(childDesiredSize.Height) ? this.ActualHeight : childDesiredSize.Height;

      return new Size(width, height);
    }

    /// <summary>
    /// Calculates the left position.
    /// </summary>
    /// <param name="slideWidth">The slide width.</param>
    /// <param name="percent">The animation progress.</param>
    /// <param name="slide">The horizontal slide mode.</param>
    /// <returns>The left position.</returns>
    private static double CalculateLeft(double slideWidth, double percent, HorizontalSlideMode slide) {
      // Right gives a positive x offset and Left a negative one. For example, slide width 100 at
      // progress 0.4 gives +40 or -40.
      switch (slide) {
        case HorizontalSlideMode.Right:
          return percent * slideWidth;
        case HorizontalSlideMode.Left:
          return -percent * slideWidth;
      }

      // HorizontalSlideMode.None, or any other value, leaves the child unshifted horizontally.
      return 0d;
    }

    /// <summary>
    /// Calculates the top position.
    /// </summary>
    /// <param name="slideHeight">The slide height.</param>
    /// <param name="percent">The animation progress.</param>
    /// <param name="slide">The vertical slide mode.</param>
    /// <returns>The top position.</returns>
    private static double CalculateTop(double slideHeight, double percent, VerticalSlideMode slide) {
      // Bottom moves the child down and Top moves it up; Top is the registered default for
      // VerticalSlide.
      switch (slide) {
        case VerticalSlideMode.Bottom:
          return percent * slideHeight;
        case VerticalSlideMode.Top:
          return -percent * slideHeight;
      }

      // Any other vertical mode leaves the child unshifted vertically.
      return 0d;
    }

    /// <summary>
    /// Called when [has slided changed].
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
    private static void OnHasSlidedChanged(object sender, DependencyPropertyChangedEventArgs e) {
      ((Slide)sender).PerformAnimation((bool)e.NewValue);
    }

    /// <summary>
    /// When overridden in a derived class, positions child elements and determines a size for a <see cref="T:System.Windows.FrameworkElement"/> derived class.
    /// </summary>
    /// <param name="arrangeSize">The final area within the parent that this object should use to arrange itself and its children.</param>
    /// <returns>
    /// The actual size that is used after the element is arranged in layout.
    /// </returns>
    protected override Size ArrangeOverride(Size arrangeSize) {
      UIElement child = Child;
      if (child != null) {
        // The progress scales both offsets, so 0 leaves the child in place and 1 applies the full
        // slide distance.
        double animationProgress = AnimationProgress;

        var slideWidthOverride = SlideWidthOverride;
        var slideHeightOverride = SlideHeightOverride;

        // RenderSize is the size from the child's previous arrange, so it is zero before the child
        // has first been arranged, and then only an override gives a non-zero slide.
        var currentSize = child.RenderSize;

        // An override wins over the ratio. For example, child width 300 at the default ratio 0.5
        // slides 150; SlideWidthOverride = 80 slides 80 whatever the width.
        var currentSlideWidth = slideWidthOverride.HasValue ? slideWidthOverride.Value : currentSize.Width * this.HorizontalSlideRatio;
        var currentSlideHeight = slideHeightOverride.HasValue ? slideHeightOverride.Value : currentSize.Height * this.VerticalSlideRatio;

        var leftMargin = CalculateLeft(currentSlideWidth, animationProgress, HorizontalSlide);
        var topMargin = CalculateTop(currentSlideHeight, animationProgress, VerticalSlide);

        // Only the origin moves; the child always gets the panel's whole arrange size, and the
        // panel reports that size unchanged.
        child.Arrange(new Rect(leftMargin, topMargin, arrangeSize.Width, arrangeSize.Height));
      }

      return arrangeSize;
    }

    #endregion Methods
  }
}
