/*
 * Code-behind for the clip limiter view, derived from BaseLimiterProcessingBlockView so it shares
 * that base's behaviour; the constructor only loads the XAML-defined content.
 */
using DalroVio.Controls;
using DalroVio.Controls.AttachedProperties.Generic;
using System.Windows;
using DalroVio.Windows;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Entities.AutoTests;
using System.Windows.Controls;
using DalroVio.Audio.Common.Windows.Views;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>Interaction logic for FlexaClipLimiterView.xaml</summary>
    public partial class FlexaClipLimiterView : BaseLimiterProcessingBlockView
		{
        #region Construction...
        public FlexaClipLimiterView()
            {
            this.InitializeComponent();
            }
        #endregion
		}
}
