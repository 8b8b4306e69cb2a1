using System.Windows;

namespace DalroVio.Controls
{
    /// <summary>
    /// Mixer-style fader on <see cref="AdvancedSlider"/>, so it moves over the converted (non-linear) value range.
    /// </summary>
    public class AdvancedFader : AdvancedSlider
    {
        static AdvancedFader()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AdvancedFader), new FrameworkPropertyMetadata(typeof(AdvancedFader)));
        }
    }
}
