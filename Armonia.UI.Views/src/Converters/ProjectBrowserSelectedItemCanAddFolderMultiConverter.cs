using DalroVio.Audio.Windows.ViewModels;
using DalroVio.Audio.Projects.Cloud.Models;
using DalroVio.Extensions;

using System;
using System.Globalization;
using System.Windows.Data;

namespace Armonia.UI.Views.Converters
{
    /// <summary>
    /// Multi value converter used to determine if a selected <seealso cref="CloudBaseItemViewModel">ProjectBrowser model</seealso> is valid to create folders.
    /// </summary>
    public class ProjectBrowserSelectedItemCanAddFolderMultiConverter : IMultiValueConverter
    {
        #region Class members and Properties

        /// <summary>
        /// Converter instance implemented as a static singleton.
        /// </summary>
        public static ProjectBrowserSelectedItemCanAddFolderMultiConverter Default { get { return Instancer._Instance; } }

        #endregion Class members and Properties

        #region Constructors

        /// <summary>
        /// Class constructor.
        /// </summary>
        private ProjectBrowserSelectedItemCanAddFolderMultiConverter() : base()
        {
        }

        #endregion Constructors

        #region IMultiValueConverter

        /// <inheritdoc/>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A folder can be created only when neither the item nor any of its ancestors is the
            // recycle bin or the shared-with-me folder.
            bool IsValid(BaseItem item)
            {
                //Check if item is FolderSharedWithMe or RecycledBin
                if(item is BinFolder || item is SharedWithMeFolder)
                    return false;
                //Continue to check if parent is valid recursively
                return item.Parent is null || IsValid(item.Parent);
            }

            // At least two values are needed; a null array would throw here.
            if (values.Length < 2)
                return Binding.DoNothing;

            // The selected item takes precedence; the folder in the second value is checked only
            // when nothing usable is selected.
            if (!(values[0] is CloudBaseItemViewModel cloudBaseItem))
            {
                if (!(values[1] is CloudFolderViewModel cloudFolderItem))
                    return Binding.DoNothing;
                else
                    return IsValid(cloudFolderItem.GetModel());
            }
            else
            {
                return IsValid(cloudBaseItem.GetModel());
            }
        }
        ///not implemented
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) { throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs"); }

        #endregion IMultiValueConverter

        #region Instancer

        /// <summary>
        /// This class provides a lazy-loaded singleton holder for this class.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// Singleton implementation instance.
            /// </summary>
            internal static readonly ProjectBrowserSelectedItemCanAddFolderMultiConverter _Instance = new ProjectBrowserSelectedItemCanAddFolderMultiConverter();
        }

        #endregion Instancer
    }
}
