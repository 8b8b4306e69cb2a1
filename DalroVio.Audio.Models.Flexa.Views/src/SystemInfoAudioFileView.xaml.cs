using System.Windows.Controls;
using System.Windows.Media.TextFormatting;

namespace DalroVio.Audio.Models.Flexa.Views
{
    public partial class SystemInfoAudioFileView : UserControl
    {
    }

}
