using System;
using System.Windows;
using Armonia.UI.ViewModels.Localization;
using DalroVio.Globalization.Extensions;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.InWindowMessageBox;

namespace Armonia.UI.ViewModels.ProjectBrowser
{
	/// <summary>
	/// Asked in the project browser when an item is moved into a folder that already holds one of the
	/// same name: override it (the move goes on and the other is deleted) or cancel. A box closed
	/// without a choice answers Cancel.
	/// </summary>
	public class ProjectWithSameNameMsgBox : LocalizableScreen, IInWindowMessageBox<ProjectWithSameNameMsgBox.Option>
	{
		public enum Option
		{
			Cancel,
			OverrideAndMove,
		}

		public event EventHandler Closed;

		public ProjectWithSameNameMsgBox(string name)
		{
			Name = name;
			DisplayName = string.Format(TextKeysArmoniaVm.ProjectExistWarning.GetString(), name);
		}

		public string Name { get; }

		public Option Result { get; private set; } = Option.Cancel;

		public VerticalAlignment VerticalAlignment => VerticalAlignment.Center;

		public HorizontalAlignment HorizontalAlignment => HorizontalAlignment.Center;

		public void OverrideAndMove() => close(Option.OverrideAndMove);

		public void Cancel() => close(Option.Cancel);

		public void ForceClose() => close(Option.Cancel);

		private void close(Option result)
		{
			Result = result;
			Closed?.Invoke(this, EventArgs.Empty);
		}
	}
}
