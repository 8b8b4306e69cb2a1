/*
 * Turns a workspace and an element from a multi-binding into a left offset using the workspace's
 * GenerateLeft, or zero when no workspace is bound. One shared instance is exposed through
 * Default, and conversion works one way only.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Armonia.Workspace.Views.Converters
{
	public class WorkspaceToLeftConverter : IMultiValueConverter
	{
		public static WorkspaceToLeftConverter Default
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
			// A value that is not a UIElement becomes null and is still passed to GenerateLeft.
			UIElement content = values[1] as UIElement;

			if (workspace != null)
			{
				return workspace.GenerateLeft(content);
			}

			return 0D;

		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		static class Instancer
		{
			internal static readonly WorkspaceToLeftConverter _Instance = new WorkspaceToLeftConverter();
		}
	}
}
