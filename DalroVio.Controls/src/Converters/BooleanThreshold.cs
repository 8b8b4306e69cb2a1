namespace DalroVio.Controls.Converters {
  using System.Windows.Media;

  /// <summary>
  /// Class BooleanThreshold.
  /// </summary>
  public class BooleanThreshold {
    /// <summary>
    /// Gets or sets the threshold.
    /// </summary>
    /// <value>The threshold.</value>
    public bool Threshold {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the brush.
    /// </summary>
    /// <value>The brush.</value>
    public Brush Brush {
      get;
      set;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BooleanThreshold" /> class.
    /// </summary>
    public BooleanThreshold() {
      // With no arguments, the threshold is false and the brush is black.
      this.Threshold = false;
      this.Brush = Brushes.Black;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BooleanThreshold" /> class.
    /// </summary>
    /// <param name="threshold">if set to <c>true</c> [threshold].</param>
    /// <param name="brush">The brush.</param>
    public BooleanThreshold(bool threshold, Brush brush) {
      this.Threshold = threshold;
      this.Brush = brush;
    }
  }
}
