/*
 * Lets the user re-measure the reference load impedance of channel one or two on the first module
 * of the KAmplifier in the data context. A measurement is started and, if it begins, a one-shot
 * timer stops it after the descriptor's computation delay.
 */
using DalroVio.Audio.Components;
using DalroVio.Audio.Components.Descriptors;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DalroVio.Audio.Models.KSeries
{
	/// <summary>
	/// Logica di interazione per KGeneralDetailsControl.xaml
	/// </summary>
	public partial class KGeneralDetailsControl : UserControl
	{
		public KGeneralDetailsControl()
		{
			this.InitializeComponent();
		}

		private void buttonRefreshReferenceImpedanceCh1_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			KAmplifier v = DataContext as KAmplifier;

			if (v != null)
			{
				// Expects at least one module with two channels of type KChannel; otherwise the
				// indexing or the cast throws.
				StartRefresh(((KChannel)v.Modules[0].Channels[0]).ReferenceLoadImpedance);
			}
		}

		private void buttonRefreshReferenceImpedanceCh2_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			KAmplifier v = DataContext as KAmplifier;

			if (v != null)
			{
				StartRefresh(((KChannel)v.Modules[0].Channels[1]).ReferenceLoadImpedance);
			}
		}

		private void StartRefresh(DalroVio.Entities.Components.Base.MeanComponent component)
		{
			// When StartComputation returns false no timer is created, so nothing is stopped
			// later.
			if (component.StartComputation())
			{
				EventHandler value = (object obj, EventArgs args) =>
				{
					((DispatcherTimer)obj).Stop();

					component.StopComputation(false);
				};

				new DispatcherTimer(ReferenceLoadImpedanceStateDescriptor.Instance.ComputationDelay, DispatcherPriority.Background, value, Dispatcher).Start();
			}
		}
	}
}
