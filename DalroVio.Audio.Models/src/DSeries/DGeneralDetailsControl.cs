/*
 * Lets the user link the two channels of an amplifier's first module. While the link toggle is
 * checked, one handler listens to PropertyChanged on both channels' output attenuation components.
 * Unloaded removes these subscriptions when the control leaves the tree, and Loaded restores them
 * if the link is still on.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.DSeries
{
	public partial class DGeneralDetailsControl : UserControl, IComponentConnector
	{
		private bool m_PropagateOutputAttenuationChange;

		private bool m_ChannelsLinked;

		public DGeneralDetailsControl()
		{
			InitializeComponent();
			m_PropagateOutputAttenuationChange = true;
			Loaded += new RoutedEventHandler(OnLoaded);
			Unloaded += new RoutedEventHandler(OnUnloaded);
		}

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			DetachEvents();
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			if (m_ChannelsLinked)
			{
				DetachEvents();
				// Detaching first keeps the handler from being subscribed twice if the
				// subscriptions are still in place.
				AttachEvents();
			}
		}

		private void OnChannelLinkButtonChecked(object sender, RoutedEventArgs e)
		{
			m_ChannelsLinked = true;
			AttachEvents();
		}

		private void OnChannelLinkButtonUnchecked(object sender, RoutedEventArgs e)
		{
			m_ChannelsLinked = false;
			DetachEvents();
		}

		private void AttachEvents()
		{
			DAmplifier DAmplifier = DataContext as DAmplifier;
			if (DAmplifier != null)
			{
				// Requires the first module to have at least two channels, otherwise indexing
				// throws.
				DChannel dChannel = DAmplifier.Modules[0].Channels[0];
				DChannel dChannel2 = DAmplifier.Modules[0].Channels[1];
				((Component<double>)dChannel.OutputAttenuation).PropertyChanged += new PropertyChangedEventHandler(OnOutputAttenuationPropertyChanged);
				((Component<double>)dChannel2.OutputAttenuation).PropertyChanged += new PropertyChangedEventHandler(OnOutputAttenuationPropertyChanged);
			}
		}

		private void DetachEvents()
		{
			// Reads the current DataContext, so handlers are removed only from the amplifier bound
			// at the time of the call.
			DAmplifier DAmplifier = DataContext as DAmplifier;
			if (DAmplifier != null)
			{
				DChannel dChannel = DAmplifier.Modules[0].Channels[0];
				DChannel dChannel2 = DAmplifier.Modules[0].Channels[1];
				((Component<double>)dChannel.OutputAttenuation).PropertyChanged -= new PropertyChangedEventHandler(OnOutputAttenuationPropertyChanged);
				((Component<double>)dChannel2.OutputAttenuation).PropertyChanged -= new PropertyChangedEventHandler(OnOutputAttenuationPropertyChanged);
			}
		}
	}
}
