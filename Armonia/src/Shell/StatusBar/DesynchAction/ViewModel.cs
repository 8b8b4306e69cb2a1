namespace Armonia.Shell.StatusBar.DesynchAction
{
	using System;
	using System.ComponentModel.Composition;

	using Armonia.UI.ViewModels.StatusBar;

	using DalroVio.MVVM.Enums;

	/// <summary>
	/// Status bar item telling the user what happens to a desynchronized device (the bootstrapper's
	/// ShowDesyncBehavior sets its message and shows or hides it). Exported under its concrete type
	/// because the status bar and the bootstrapper resolve it by that exact type.
	/// </summary>
	[Export(typeof(ViewModel))]
	public class ViewModel : DesyncActionStatusBarItem
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ViewModel"/> class.
		/// </summary>
		public ViewModel()
			: base(new Guid("AA2D9450-BA37-448C-AC34-D72A95FA5A07"))
		{
			this.DockSide = DockSide.Left;
		}
	}
}
