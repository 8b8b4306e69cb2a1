/*
 * Code-behind for a WPF user control whose constructor just loads the layout declared in its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Extensions.SpeakersLibrary.ViewModels.Options;

namespace DalroVio.Audio.Extensions.SpeakersLibrary.Views.Options
{
    /// <summary>
    /// Logica di interazione per LibraryPathsOptionItem.xaml
    /// </summary>
    public partial class LibraryPathsOptionItem : UserControl
    {
        public LibraryPathsOptionItem()
        {
            // Builds the control's elements from the XAML; without this call the control would
            // show nothing.
            InitializeComponent();
        }
    }
}
