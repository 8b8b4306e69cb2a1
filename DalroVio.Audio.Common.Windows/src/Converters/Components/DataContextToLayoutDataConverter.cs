/*
 * Builds a LayoutData for a view model's block by walking from the block to its main parent
 * container and then to that container's parent entity. The entity's Id, followed by a suffix,
 * forms the layout key, and the settings come from a parameter array. Any missing link or
 * incomplete parameter returns Binding.DoNothing, so the binding keeps its current value.
 */
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Controls.Layout;
using DalroVio.Entities;
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace DalroVio.Audio.Common.Windows.Converters.Components
{
	public class DataContextToLayoutDataConverter : IValueConverter
	{
		#region INSTANCING
		public static DataContextToLayoutDataConverter Default { get => Instancer._Instance; }
		private static class Instancer
		{ internal static readonly DataContextToLayoutDataConverter _Instance = new DataContextToLayoutDataConverter(); }
		#endregion

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			string parentKeyId = string.Empty;
			LayoutSettings layoutSettings = null;
			bool? showHeader = null;
			bool? showFooter = null;

			// The value must be null or a BaseViewModel for the cast to succeed; a null value or a
			// model that is not an IBlock stops here.
			if (((BaseViewModel?)value)?.Model is not IBlock block)
				return Binding.DoNothing;
			if (!(block.GetMainParentBlock() is IComponentContainer mainBlock))
				return Binding.DoNothing;
			if (!(mainBlock.Parent is IEntity parent))
				return Binding.DoNothing;
			// The parameter array is read as [key suffix, LayoutSettings, show header, show
			// footer], and a result needs the last three present with those types.
			if (!(parameter is Array prmss) || prmss.Length == 0)
				return Binding.DoNothing;
			// Appending to the empty string turns a missing or non-string first element into an
			// empty suffix rather than null; for example, the suffix "_Left" gives the entity Id
			// text followed by "_Left".
			parentKeyId += prmss.GetValue(0) as string;
			if (prmss.Length >= 2)
				layoutSettings = prmss.GetValue(1) as LayoutSettings;
			if (prmss.Length >= 3)
				showHeader = prmss.GetValue(2) as bool?;
			if (prmss.Length >= 4)
				showFooter = prmss.GetValue(3) as bool?;

			if (layoutSettings != null && showHeader != null && showFooter != null)
				return new LayoutData(parent.Id.ToString() + parentKeyId, layoutSettings, showHeader.Value, showFooter.Value, parent);

			return Binding.DoNothing;
		}
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException("Cannot convert back from LayoutData to Guid");
		}
	}
}
