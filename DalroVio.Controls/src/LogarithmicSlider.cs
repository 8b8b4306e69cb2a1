using System.Windows;
using DalroVio.Mathematics;

namespace DalroVio.Controls
{
    /// <summary>
    /// Slider whose thumb moves on a base-10 logarithmic scale, as a frequency axis does: Value, Minimum and
    /// Maximum are decades (e.g. 1.3 to 4.3) and ConvertedValue, ConvertedMinimum and ConvertedMaximum are
    /// the real values (20 to 20000). Setting ConvertedValue moves the thumb to its logarithm.
    /// </summary>
    public class LogarithmicSlider : AdvancedSlider
    {
        public LogarithmicSlider()
        {
            SetCurrentValue(MathematicalFormulaProperty, new Exponential(10, true));
        }
    }
}
