using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Controls
{
    /// <summary>
    /// Value, Minimum and Maximum come from ProgressBar; its look comes only from a theme style
    /// keyed to this type.
    /// </summary>
    public class FastVoltageMeter : ProgressBar
    {
        static FastVoltageMeter()
        {
            //This OverrideMetadata call tells the system that this type wants to provide a style that is different than its base class
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FastVoltageMeter), new FrameworkPropertyMetadata(typeof(FastVoltageMeter)));
        }
    }
}
