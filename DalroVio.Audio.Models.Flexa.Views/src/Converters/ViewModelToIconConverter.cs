/*
 * Picks a tab icon from ImagesLibrary by testing a view model's runtime type against a fixed
 * sequence of view model classes. An unknown view model returns Binding.DoNothing, so the target
 * keeps its current image.
 */
using System;
using System.Windows.Data;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Images;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class ViewModelToIconConverter : IValueConverter
    {
        #region Properties

        public static ViewModelToIconConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region Constructors

        private ViewModelToIconConverter()
        {
        }
        #endregion

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The tests run in order and the first match wins. Because is also matches derived
            // types, a subclass of a listed class gets that class's icon unless an earlier test
            // matches first. BaseInternalRoutingViewModel, tested last, catches any of its
            // subclasses not matched above. A null value matches none and returns DoNothing.
            if(value is FlexaViewModel)
            {
                return ImagesLibrary.Scheme;
            }
            if(value is InputProcessingViewModel)
            {
                return ImagesLibrary.AdvEqTab;
            }
            if(value is InputSourceViewModel)
            {
                return ImagesLibrary.SourceSelectionTab;
            }
            if(value is MatrixControlViewModel)
            {
                return ImagesLibrary.MatrixTab;
            }
            if(value is OnBoardManagementViewModel)
            {
                return ImagesLibrary.SnapshotTab;
            }
            if(value is PreOutputProcessingViewModel)
            {
                return ImagesLibrary.SpeakerEqTab;
            }
            if(value is PresetLockingViewModel)
            {
                return ImagesLibrary.LockTab;
            }
            if(value is SpeakersViewModel)
            {
                return ImagesLibrary.WaysTab;
            }
            if(value is SystemInfoViewModel)
            {
                return ImagesLibrary.SpkConfigTab;
            }
            if(value is BaseInternalRoutingViewModel)
            {
                return ImagesLibrary.SpkConfig;
            }
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }
        #endregion

        #region Instancer

        private static class Instancer
        {
            internal static readonly ViewModelToIconConverter _Instance = new ViewModelToIconConverter();
        }
        #endregion
    }
}
