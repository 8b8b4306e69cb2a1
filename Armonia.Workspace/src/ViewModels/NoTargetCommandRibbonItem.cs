using Armonia.UI.Ribbon;
using Armonia.UI.ViewModels.Ribbon;
using System;
using System.Windows.Input;

namespace Armonia.Workspace.ViewModels
{
	/// <summary>
	/// A <see cref="CommandRibbonItem"/> that doesn't need a target.
	/// </summary>
	public class NoTargetCommandRibbonItem : CommandRibbonItem
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NoTargetCommandRibbonItem"/> class.
		/// </summary>
		/// <param name="command">An <see cref="ICommand"/>.</param>
		/// <param name="parameter">The optional parameter passed to the command.</param>
		/// <param name="targetCallback">The function that retrieves the command target.</param>
		/// <param name="guid">The <see cref="IRibbonItem.Guid"/>.</param>
		public NoTargetCommandRibbonItem(ICommand command, object parameter = null, Func<object> targetCallback = null, Guid? guid = null) : base(command, parameter, targetCallback, guid)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NoTargetCommandRibbonItem"/> class.
		/// </summary>
		/// <param name="command">An <see cref="ICommand"/>.</param>
		/// <param name="parameter">The optional parameter passed to the command.</param>
		/// <param name="targetReference">The <see cref="WeakReference"/> that retrieves the target.</param>
		/// <param name="guid">The <see cref="IRibbonItem.Guid"/>.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="targetReference"/> is <see langword="null"/>.</exception>
		public NoTargetCommandRibbonItem(ICommand command, object parameter = null, WeakReference targetReference = null, Guid? guid = null) : base(command, parameter, targetReference, guid)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NoTargetCommandRibbonItem"/> class.
		/// </summary>
		/// <param name="command">An <see cref="ICommand"/>.</param>
		/// <param name="parameter">The command parameter.</param>
		/// <param name="target">The command target.</param>
		/// <param name="guid">The <see cref="IRibbonItem.Guid"/>.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="target"/> is <see langword="null"/>.</exception>
		public NoTargetCommandRibbonItem(ICommand command, object parameter = null, object target = null, Guid? guid = null) : base(command, parameter, target, guid)
		{
		}
	}
}
