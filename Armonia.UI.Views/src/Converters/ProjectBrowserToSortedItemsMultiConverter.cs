using Armonia.UI.ViewModels.Enum;
using DalroVio.Audio.Windows.ViewModels;
using DalroVio.Audio.Projects.Cloud.Models;
using DalroVio.Extensions;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Armonia.UI.Views.Converters
{
    /// <summary>
    /// This converter will aggregate data for FileItems by multiple parameters
    /// possible values for sorting are name and time
    /// input is the list, sort mode, and Ascending flag
    /// output will be the sorted list
    /// </summary>
    public class ProjectBrowserToSortedItemsMultiConverter : IMultiValueConverter
    {
        #region Class members and Properties

        /// <summary>
        /// Converter instance implemented as a static singleton.
        /// </summary>
        public static ProjectBrowserToSortedItemsMultiConverter Default { get { return Instancer._Instance; } }

        #endregion Class members and Properties

        #region Constructors

        /// <summary>
        /// Class constructor.
        /// </summary>
        private ProjectBrowserToSortedItemsMultiConverter() : base()
        {
        }

        #endregion Constructors

        #region IMultiValueConverter

        // Converts to the Item input to the output where they Aggregated.
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // At least four values are required; the second value is never read.
            if (values.Length < 4)
                return Binding.DoNothing;
            // A missing or wrong-typed sort mode falls back to the enum's default value.
            SortableCloudProjects sortMode = (values[2] as SortableCloudProjects?).GetValueOrDefault();
            bool? sortASC = values[3] as bool?;

            if (!(values[0] is IEnumerable<CloudBaseItemViewModel> items))
                return Binding.DoNothing;

            // Folder ordering is fixed regardless of direction: the shared-with-me folder first,
            // the bin last, then folders before projects, and only then name or time.
            int SortAlgo(CloudBaseItemViewModel itemVm1, CloudBaseItemViewModel itemVm2)
            {
                BaseItem item1 = itemVm1.GetModel();
                BaseItem item2 = itemVm2.GetModel();
                // The bin and shared-with-me checks run before the folder/project split, so these
                // special folders are placed even though they may also be folders.
                if (item1 is BinFolder || item2 is SharedWithMeFolder)
                    return 1;
                if (item1 is SharedWithMeFolder || item2 is BinFolder)
                    return -1;
                if (item1 is Folder && item2 is Project)
                    return -1;
                if (item1 is Project && item2 is Folder)
                    return 1;
                switch (sortMode)
                {
                    case SortableCloudProjects.Name:
                        // A null or false direction sorts descending.
                        return (sortASC?.Equals(true)).GetValueOrDefault() ?
                                    string.Compare(item1.Name, item2.Name, StringComparison.OrdinalIgnoreCase) :
                                    string.Compare(item2.Name, item1.Name, StringComparison.OrdinalIgnoreCase);
                    case SortableCloudProjects.Time:
                        return (sortASC?.Equals(true)).GetValueOrDefault() ?
                                    item1.LastModifiedDateTime.CompareTo(item2.LastModifiedDateTime) :
                                    item2.LastModifiedDateTime.CompareTo(item1.LastModifiedDateTime);
                    // An unhandled sort mode treats every remaining pair as equal.
                    default: return 0;
                }
            }

            return items.AsSortedList(Comparer<CloudBaseItemViewModel>.Create(SortAlgo), false);
        }
        /// not implemented
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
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
            internal static readonly ProjectBrowserToSortedItemsMultiConverter _Instance = new ProjectBrowserToSortedItemsMultiConverter();
        }

        #endregion Instancer
    }
}
