/*
 * Code-behind for a gain control; it only loads its XAML-defined content.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Adau.UI.Base
{
    /// <summary>
    /// Interaction logic for InputEqualizerGainControl.xaml
    /// </summary>
    public partial class InputEqualizerGainControl : UserControl
    {
        #region INSTANCE_CONSTRUCTORS

        /// <inheritdoc cref="InputEqualizerGainControl" />
        public InputEqualizerGainControl()
        {
            // Builds the elements declared in the matching XAML file.
            InitializeComponent();
        }

        #endregion INSTANCE_CONSTRUCTORS
    }
}
