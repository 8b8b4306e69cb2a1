using System.Windows.Controls;
using System.Windows.Input;

namespace DalroVio.Controls;

/// <summary>
/// An <see cref="Expander"/> that closes by itself: once opened, it collapses again when the mouse
/// leaves it (the details panels' overview header).
/// </summary>
public class AutoCloseableExpander : Expander
{
	protected override void OnMouseLeave(MouseEventArgs e)
	{
		base.OnMouseLeave(e);

		if (IsExpanded)
			IsExpanded = false;
	}
}
