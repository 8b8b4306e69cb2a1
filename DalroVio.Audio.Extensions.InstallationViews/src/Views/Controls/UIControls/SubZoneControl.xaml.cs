/*
 * Code-behind for a Border-based control whose look is defined in XAML; the constructor only loads
 * that markup through InitializeComponent.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls;

namespace DalroVio.Audio.Extensions.InstallationViews.Views.Controls.UIControls
{
    public partial class SubZoneControl : Border
    {
        /// <summary>
        /// Initialize Component
        /// </summary>
        public SubZoneControl()
        {
            InitializeComponent();
        }
    }
}
