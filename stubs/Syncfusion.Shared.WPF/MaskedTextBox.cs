// Stand-in for Syncfusion.Windows.Shared.MaskedTextBox: a text box for a typed code; its text is the value
// that a view model binds to.
using System.Windows.Controls;

namespace Syncfusion.Windows.Shared
{
    public class MaskedTextBox : TextBox
    {
    }
}
