/*
 * Code-behind for a user control that loads its XAML content and, whenever its data context
 * changes, checks whether the new context is a DSP4Channel.
 */
using DalroVio.Entities.Components;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.DSP4.UI
{
	public partial class InputMetersControl : UserControl
	{
		public InputMetersControl()
		{
			this.InitializeComponent();
			DataContextChanged += InputMetersControl_DataContextChanged;
		}

		private void InputMetersControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var dsp4Channel = DataContext as DSP4Channel;
			if (dsp4Channel is null)
				return;
		}
	}
}
