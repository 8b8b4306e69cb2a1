/*
 * Code-behind that only loads the XAML-defined output equalizer delay view.
 */
namespace DalroVio.Audio.Models.Adau.UI.Base
{
    public partial class OutputEqualizerDelayControl
	{
		/// <inheritdoc />
		public OutputEqualizerDelayControl()
		{
			this.InitializeComponent();
		}
	}
}
