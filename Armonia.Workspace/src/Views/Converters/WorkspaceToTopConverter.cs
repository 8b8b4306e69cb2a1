/*
 * Turns a workspace and an element from a multi-binding into a top offset using the workspace's
 * GenerateTop, or zero when no workspace is bound. One shared instance is exposed through Default.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Armonia.Workspace.Views.Converters
{
	public class WorkspaceToTopConverter : IMultiValueConverter
	{
		public static WorkspaceToTopConverter Default
		{
			get
			{
				return Instancer._Instance;
			}
		}

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Bindings must supply the workspace first and the element second; fewer than two
			// values throws.
			Workspace workspace = values[0] as Workspace;
			UIElement content = values[1] as UIElement;

			if (workspace != null)
			{
				return workspace.GenerateTop(content);
			}

			return 0D;

		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			// Always throws, so any binding using this converter has to be one-way.
			throw new NotSupportedException();
		}

		static class Instancer
		{
			internal static readonly WorkspaceToTopConverter _Instance = new WorkspaceToTopConverter();
		}
	}
}
