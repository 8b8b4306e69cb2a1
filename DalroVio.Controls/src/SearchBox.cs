using System.Windows.Controls;
using System.Windows.Input;

namespace DalroVio.Controls
{
    /// <summary>
    /// Text box for a search filter: its <see cref="TextBox.Text"/> is the filter. Escape clears it.
    /// </summary>
    public class SearchBox : TextBox
    {
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape && !string.IsNullOrEmpty(Text))
            {
                Clear();
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }
    }
}
