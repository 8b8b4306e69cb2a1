#region Using Directives

using System.ComponentModel;

using DalroVio.Audio.Common.Windows.ViewModels;

#endregion Using Directives

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	/// <summary>
	/// One Dante transmit channel of the input source (InputSourceViewModel.DanteOuts), shown on
	/// the Dante routing screen: its transmit label is read from the device and sent back when the
	/// user renames it.
	/// </summary>
	public class DanteRouteViewModel : GenericProcessingBlockViewModel<DanteRoute>
	{
		#region Public Properties

		public string TxChannelName
		{
			get { return Model.Label.RemoteState; }
			set
			{
				if (value == Model.Label.RemoteState)
				{
					return;
				}

				Model.SetLabel(value);
			}
		}

		#endregion Public Properties

		#region Protected Methods

		protected override void OnModelAssigned()
		{
			base.OnModelAssigned();

			Model.Label.PropertyChanged -= Label_PropertyChanged;
			Model.Label.PropertyChanged += Label_PropertyChanged;
		}

		protected override void DisposeComponents()
		{
			if (Model != null)
			{
				Model.Label.PropertyChanged -= Label_PropertyChanged;
			}

			base.DisposeComponents();
		}

		#endregion Protected Methods

		#region Private Methods

		private void Label_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(Model.Label.RemoteState))
			{
				OnPropertyChanged(nameof(TxChannelName));
			}
		}

		#endregion Private Methods
	}
}
