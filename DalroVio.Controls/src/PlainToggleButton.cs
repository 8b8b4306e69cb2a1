using System.Windows;
using System.Windows.Controls.Primitives;

namespace DalroVio.Controls
{
    /// <summary>
    /// A toggle button with no chrome of its own (the skin styles it), for tab-like choices.
    /// </summary>
    public class PlainToggleButton : ToggleButton
    {
        static PlainToggleButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PlainToggleButton), new FrameworkPropertyMetadata(typeof(PlainToggleButton)));
        }
    }
}
