/*
 * Code-behind for a Border-based control whose content is defined in XAML; this part adds no
 * members, and the constructor only loads the markup through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using DalroVio.Audio.Extensions.InstallationViews.Extensions;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls;

namespace DalroVio.Audio.Extensions.InstallationViews.Views.Controls.UIControls
{
    public partial class SpeakerControl : Border
    {
        /// <summary>
        /// Initialize Component
        /// </summary>
        public SpeakerControl()
        {
            InitializeComponent();
        }
    }
}
