using System.Windows;

namespace DalroVio.Controls
{
    /// <summary>
    /// The number entry part of a <see cref="FlatNumberBox"/>: a <see cref="NumericEditor"/> with its own look.
    /// </summary>
    public class NumberBox : NumericEditor
    {
        static NumberBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NumberBox), new FrameworkPropertyMetadata(typeof(NumberBox)));
        }
    }
}
