/*
 * Code-behind for a Border-based control defined in XAML; the constructor only loads that markup
 * through InitializeComponent.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace DalroVio.Audio.Extensions.InstallationViews.Views.Controls.UIControls
{
    public partial class SceneControl : Border
    {
        /// <summary>
        /// Initialize Component
        /// </summary>
        public SceneControl()
        {
            InitializeComponent();
        }
    }
}
