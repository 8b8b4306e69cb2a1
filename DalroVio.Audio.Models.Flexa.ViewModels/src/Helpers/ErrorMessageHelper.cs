#region Using Directives

using System.Windows;

using Caliburn.Micro;

using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Globalization;
using DalroVio.MVVM.Windows.Interfaces;

#endregion Using Directives

namespace DalroVio.Audio.Models.Flexa.ViewModels.Helpers
{
	/// <summary>
	/// The error boxes the speaker and internal-routing screens (and the Flexa views plug-in) show
	/// when a speaker configuration cannot be applied or a name holds characters the device refuses.
	/// </summary>
	public static class ErrorMessageHelper
	{
		#region Public Methods

		/// <summary>
		/// The speaker layout cannot change while a speaker is assigned to a group or a zone.
		/// </summary>
		public static void ShowSpeakerLayoutChangeWhenInGroupErrorDialog()
		{
			showError(TextKeysFlexa.SpeakerAssignedToGroupOrZoneError, TextKeysFlexa.SpeakerAssignedToGroupOrZoneErrorTitle);
		}

		/// <summary>
		/// The speaker preset belongs to a manufacturer this device does not accept.
		/// </summary>
		public static void ShowInvalidManufacturerErrorDialog()
		{
			showError(TextKeysFlexa.SpeakerPresetManufacturerError, TextKeysFlexa.Error);
		}

		public static void ShowInvalidCharInBrandDialog()
		{
			showError(TextKeysFlexa.SpeakerInvalidCharacterBrand, TextKeysFlexa.Error);
		}

		public static void ShowInvalidCharInFamilyDialog()
		{
			showError(TextKeysFlexa.SpeakerInvalidCharacterFamily, TextKeysFlexa.Error);
		}

		public static void ShowInvalidCharInModelDialog()
		{
			showError(TextKeysFlexa.SpeakerInvalidCharacterModel, TextKeysFlexa.Error);
		}

		public static void ShowInvalidCharInApplicationDialog()
		{
			showError(TextKeysFlexa.SpeakerInvalidCharacterApplication, TextKeysFlexa.Error);
		}

		public static void ShowInvalidCharInWayDialog()
		{
			showError(TextKeysFlexa.SpeakerInvalidCharacterWay, TextKeysFlexa.Error);
		}

		#endregion Public Methods

		#region Private Methods

		private static void showError(TextKey message, TextKey title)
		{
			IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
				LocalizationManager.GetResource<string>(message),
				LocalizationManager.GetResource<string>(title),
				MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
		}

		#endregion Private Methods
	}
}
