using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Models.Flexa.Base;
using DalroVio.Audio.Models.Flexa.ViewModels;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Represents the pre output processing line view
    /// </summary>
    public partial class PreOutputProcessingLineView : UserControl
    {
    }
}
