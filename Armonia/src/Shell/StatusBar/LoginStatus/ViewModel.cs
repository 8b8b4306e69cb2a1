namespace Armonia.Shell.StatusBar.LoginStatus
{
	using System;
	using System.ComponentModel.Composition;

	using Armonia.UI.ViewModels.StatusBar;

	using DalroVio.MVVM.Enums;

	/// <summary>
	/// Status bar item showing the signed-in user and offering the login. Exported under its concrete
	/// type because the status bar resolves it by that exact type.
	/// </summary>
	[Export(typeof(ViewModel))]
	public class ViewModel : LoginStatusBarItem
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ViewModel"/> class.
		/// </summary>
		public ViewModel()
			: base(new Guid("D0E03857-5636-42BD-93D2-1D6AAFF91FCC"))
		{
			this.DockSide = DockSide.Right;
		}
	}
}
