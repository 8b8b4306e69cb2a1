using System.Windows;
using System.Windows.Controls.Primitives;

namespace DalroVio.Controls
{
    /// <summary>
    /// A toggle button drawn as a selectable card; checking it marks the card as the chosen option.
    /// </summary>
    public class CardSelectedButton : ToggleButton
    {
        static CardSelectedButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CardSelectedButton), new FrameworkPropertyMetadata(typeof(CardSelectedButton)));
        }
    }
}
