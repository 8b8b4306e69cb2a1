using System.Windows.Media;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Pairs a numeric threshold with a brush; the parameterless form holds a threshold of
    /// double.MinValue and a black brush.
    /// </summary>
    public class BrushedThreshold
    {
        public double Threshold { get; set; }
        public Brush Brush { get; set; }

        public BrushedThreshold()
        {
            Threshold = double.MinValue;
            Brush = Brushes.Black;
        }

        public BrushedThreshold(double threshold, Brush brush)
        {
            Threshold = threshold;
            Brush = brush;
        }
    }
}
