/*
 * Chooses between the analog and digital trim templates, both assigned from XAML, using the
 * IsAnalog flag of a GainItem; any other item gets the base selection.
 */
using System.Windows.Controls;
using System.Windows;

namespace Armonia.Workspace.Views.Selectors
{
    public class TrimTemplateSelector : DataTemplateSelector
    {
        #region Public Properties

        public DataTemplate AnalogTrimDataTemplate
        {
            get;
            set;
        }

        public DataTemplate DigitalTrimDataTemplate
        {
            get;
            set;
        }

        #endregion

        #region Public Overriden Methods

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            ViewModels.RubberBand.Config.InputSub.GainItem _gainItem = item as ViewModels.RubberBand.Config.InputSub.GainItem;

            if (_gainItem == null)
                return base.SelectTemplate(item, container);

            // IsAnalog false selects the digital template. Either property returns null here if it
            // was never set.
            return !_gainItem.IsAnalog ? DigitalTrimDataTemplate : AnalogTrimDataTemplate;
        }
        #endregion
    }
}
