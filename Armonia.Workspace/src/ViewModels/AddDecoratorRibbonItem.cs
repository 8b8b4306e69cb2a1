using Armonia.UI.ViewModels.Ribbon;
using Armonia.Workspace.Views;
using Caliburn.Micro;
using DalroVio.Controls.Designer;
using DalroVio.Windows;
using System;

namespace Armonia.Workspace.ViewModels
{
	/// <summary>
	/// A <see cref="CommandRibbonItem"/> that adds a <see cref="DecoratorControl"/> to the <see cref="Workspace"/>.
	/// </summary>
	public class AddDecoratorRibbonItem : CommandRibbonItem
	{
		/// <summary>
		/// Gets the <see cref="Type"/> of the <see cref="DecoratorControl"/> that will be added.
		/// </summary>
		public Type DecoratorType
		{
			// The cast throws InvalidCastException if Parameter holds anything other than a Type;
			// a null Parameter gives null.
			get { return (Type)Parameter; }
		}
	}
}
