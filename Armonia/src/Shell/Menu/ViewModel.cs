namespace Armonia.Shell.Menu
{
	using System;
	using System.ComponentModel.Composition;

	using Armonia.UI.Menu;
	using Armonia.UI.ViewModels.Menu;

	using global::Caliburn.Micro;

	/// <summary>
	/// Exported as IMenu so MEF composition supplies this menu; the Guid identifies it.
	/// </summary>
	[Export(typeof(IMenu))]
	public class ViewModel : Menu
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ViewModel"/> class
		/// </summary>
		public ViewModel()
			: base(new Guid("7EB716B1-29F1-4241-9BCD-7807306F4C01"))
		{ }
	}
}
