/*
 * Code-behind for a Border-based control whose layout comes from XAML; the constructor only loads
 * that markup through InitializeComponent.
 */
using System.Windows.Controls;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls;

namespace DalroVio.Audio.Extensions.InstallationViews.Views.Controls.UIControls
{
    public partial class ZoneControl : Border
    {
        /// <summary>
        /// Initialize Component
        /// </summary>
        public ZoneControl()
        {
            InitializeComponent();
        }
    }
}
