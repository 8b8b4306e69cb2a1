using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Models.Ipal.UI.ViewModels;

namespace DalroVio.Audio.Models.Ipal.UI.Views
{
	/// <summary>
	/// Interaction logic for IpalMetersView.xaml
	/// </summary>
	public partial class IpalMetersView : UserControl
   {
        #region dependency properties

        /// <summary>
        ///     Identifies the show linked limiter threshold for the IpalMetersView control.
        /// </summary> 
        public static readonly DependencyProperty ShowLinkedLimiterThresholdProperty = DependencyProperty.Register(nameof(ShowLinkedLimiterThreshold), typeof(bool), typeof(IpalMetersView), new FrameworkPropertyMetadata(false));

        /// <summary>
        ///     Gets or sets if the linked limiter should be displayed
        /// </summary>
        public bool ShowLinkedLimiterThreshold { get => (bool)GetValue(ShowLinkedLimiterThresholdProperty); set => SetValue(ShowLinkedLimiterThresholdProperty, value); }
        #endregion

        /// <summary>
        /// Meter panel view. ShowLinkedLimiterThreshold defaults to false, so the limiter
        /// thresholds stay hidden unless the property is set.
        /// </summary>
        public IpalMetersView()
	   {
		  InitializeComponent();
         }
	}
}
