using Armonia.UI.ViewModels.TemplateRecent;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Armonia.UI.Views.Converters
{
    /// <summary>
    /// This converter will aggregate data for FileItems by multiple parameters
    /// possible values for sorting are Installation, name, and time
    /// input is the list, sortableParameter, and Ascending flag
    /// output will be the sorted list
    /// </summary>
    public class FolderItemsToOrderedItemsMultiConverter : IMultiValueConverter
    {
        #region Class members and Properties

        /// <summary>
        /// Converter instance implemented as a static singleton.
        /// </summary>
        public static FolderItemsToOrderedItemsMultiConverter Default { get { return Instancer._Instance; } }

        #endregion Class members and Properties

        #region Constructors

        /// <summary>
        /// Class constructor.
        /// </summary>
        private FolderItemsToOrderedItemsMultiConverter() : base()
        {
        }

        #endregion Constructors

        #region IMultiValueConverter

        // Converts to the Item input to the output where they Aggregated.
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding must supply exactly six values; any other count leaves the target
            // unchanged rather than throwing.
            if (values == null || values.Length != 6)
                return Binding.DoNothing;

            // Only a sequence of BasePaw is sorted; anything else, including null, leaves the
            // target unchanged.
            if (!(values[0] is IEnumerable<BasePaw> items))
                return Binding.DoNothing;

            if (!(values[1] is Armonia.UI.ViewModels.Enum.SortableRecentColumns sortParameter))
                return Binding.DoNothing;

            // A missing or non-bool direction counts as false, so the list falls back to the
            // descending branch.
            var ascDir = (values[2] as bool?).GetValueOrDefault();

            var searchitem = values[3] as string;
            var isFiltered = (values[4] as bool?).GetValueOrDefault();
            // The filter applies only when the flag is true and the search text has a non-blank
            // character; otherwise every item is kept.
            if (isFiltered && !string.IsNullOrWhiteSpace(searchitem))
            {
                // Matching is case-insensitive on the same name used for sorting, so an item with
                // no project info is matched on its file name.
                items = items.Where(item => GetSername(item).Contains(searchitem, StringComparison.OrdinalIgnoreCase));
            }

            static bool GetIsInstallMode(BasePaw item) => item.ProjectInfo?.IsInstallationMode ?? false;
            // Falls back to the file name when there is no project info or its system name is
            // null, so sorting by name always has a key.
            static string GetSername(BasePaw item) => item.ProjectInfo?.SystemName ?? item.FileName;
            static DateTime GetTimeStamp(BasePaw item)
            {
                return item.DisplayTime;
            }

            // A sort column outside the three handled cases leaves the filtered sequence in its
            // original order.
            switch (sortParameter)
            {
                case ViewModels.Enum.SortableRecentColumns.Installation:
                    items = ascDir ?
                            items.OrderBy(GetIsInstallMode) :
                            items.OrderByDescending(GetIsInstallMode);
                    break;
                case ViewModels.Enum.SortableRecentColumns.Name:
                    items = ascDir ?
                            items.OrderBy(GetSername) :
                            items.OrderByDescending(GetSername);
                    break;
                case ViewModels.Enum.SortableRecentColumns.Time:
                    // The Time branch is inverted on purpose relative to the others: ascending
                    // yields newest first, descending yields oldest first.
                    items = ascDir ?
                            items.OrderByDescending<BasePaw, DateTime>(GetTimeStamp) :
                            items.OrderBy<BasePaw, DateTime>(GetTimeStamp);
                    break;

            }
            // Materialised here so the filter and sort run once, not again on every enumeration by
            // the view.
            return items.ToList();
        }
        /// not implemented
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
        #region Instancer

        /// <summary>
        /// This class provides a lazy-loaded singleton holder for this class.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// Singleton implementation instance.
            /// </summary>
            internal static readonly FolderItemsToOrderedItemsMultiConverter _Instance = new FolderItemsToOrderedItemsMultiConverter();
        }

        #endregion Instancer
    }
}
