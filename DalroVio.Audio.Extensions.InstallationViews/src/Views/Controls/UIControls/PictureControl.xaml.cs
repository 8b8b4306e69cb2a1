/*
 * Code-behind for an ImageControl-derived control defined in XAML; the constructor only loads that
 * markup through InitializeComponent.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Extensions.InstallationViews.Views.Controls.UIControls
{
    public partial class PictureControl : DalroVio.Controls.Designer.ImageControl
    {
        /// <summary>
        /// Initialize Component
        /// </summary>
        public PictureControl()
        {
            InitializeComponent();
        }
    }
}
