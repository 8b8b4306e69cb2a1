/*
 * WPF user control code-behind whose constructor runs no code of its own beyond the base
 * control's.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for SystemInfoAudioFileView.xaml.
    /// </summary>
    public partial class SystemInfoAudioFileView : UserControl
    {
        public SystemInfoAudioFileView()
        {
        }
    }
}
