namespace Armonia.Shell.StatusBar.DownloadStatus
{
	using System;
	using System.ComponentModel.Composition;

	using Armonia.UI.ViewModels.StatusBar;

	using DalroVio.MVVM;
	using DalroVio.MVVM.Enums;

	using global::Caliburn.Micro;
	using Armonia.UI.Menu;


	/// <summary>
	/// Exported under its concrete type because the status bar resolves it by that exact type
	/// through IoC.
	/// </summary>
	[Export(typeof(ViewModel))]
	public class ViewModel : DownloadStatusBarItem
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ViewModel"/> class.
		/// </summary>
		public ViewModel()
			: base(new Guid("CECA06AF-87AB-40DD-94E2-FC467C778FCC"))
		{
			this.DockSide = DockSide.Right;

		}

	}
}
