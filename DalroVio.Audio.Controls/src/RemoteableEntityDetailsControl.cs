using System.Windows.Controls;

namespace DalroVio.Audio.Controls
{
	/// <summary>
	/// Base of the details panels that a device model plug-in shows for one remoteable entity
	/// (amplifier, processor): the derived XAML fills it with the model's tabs, and the entity
	/// arrives through DataContext, which the derived panels follow.
	/// </summary>
	public class RemoteableEntityDetailsControl : UserControl
	{
	}
}
