using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Models.Flexa.Base;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.PresentationFramework;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Represents the input processing line view
    /// </summary>
    public partial class InputProcessingLineView : UserControl
    {
    }
}
