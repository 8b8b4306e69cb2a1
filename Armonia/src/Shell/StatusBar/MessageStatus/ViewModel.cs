namespace Armonia.Shell.StatusBar.MessageStatus
{
	using System;
	using System.ComponentModel.Composition;

	using Armonia.UI.ViewModels.StatusBar;

	using DalroVio.MVVM;
	using DalroVio.MVVM.Enums;

	using global::Caliburn.Micro;
	using Armonia.UI.Menu;


	[Export(typeof(ViewModel))]
	public class ViewModel : MessageStatusBarItem
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ViewModel"/> class.
		/// </summary>
		public ViewModel()
			: base(new Guid("63D76B85-768D-43DF-8E5F-B9E2EE591BCB"))
		{
			// int.MaxValue is the largest priority an item can have, so no other item can exceed
			// it.
			this.Priority = int.MaxValue;
			this.DockSide = DockSide.Left;
		}
	}
}
