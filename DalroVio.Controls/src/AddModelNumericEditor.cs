/*
 * Swallows Enter key presses and passes any other key to the base preview-key handling.
 */
using System.Windows.Input;

namespace DalroVio.Controls;

public class AddModelNumericEditor : NumericEditor
{
	protected override void OnKeyDown(KeyEventArgs e)
	{
		if (e.Key == Key.Enter)
			return;

		base.OnPreviewKeyDown(e);
	}
}
