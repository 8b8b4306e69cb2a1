using System;
using System.ComponentModel.Composition;
using Armonia.UI.Menu;
using Armonia.UI.ViewModels.StatusBar;
using global::Caliburn.Micro;
using DalroVio.MVVM;
using DalroVio.MVVM.Enums;

namespace Armonia.Shell.StatusBar.LanguageStatus
{
	/// <summary>
	/// Exported under its concrete type so the status bar can resolve it with IoC.Get.
	/// </summary>
	[Export(typeof(ViewModel))]
	public class ViewModel : LanguageStatusBarItem
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ViewModel"/> class.
		/// </summary>
		public ViewModel()
			: base(new Guid("2BF2F7E4-0514-4AD6-A54D-C4439779F48F"))
		{
			this.DockSide = DockSide.Right;
		}
	}
}
