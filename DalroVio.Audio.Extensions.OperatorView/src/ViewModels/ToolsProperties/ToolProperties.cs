/*
 * Holds the collection of property editor elements shown for the current tools.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using DalroVio.MVVM.Windows;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolsProperties
{
    [Export]
    public class ToolProperties : LocalizableChild
    {
        public ObservableCollection<UIElement> Properties
        {
            get => m_properties;
            // The setter is private, so callers change the contents of the collection, never the
            // instance itself.
            private set
            {
                m_properties = value;
                NotifyOfPropertyChange(() => Properties);
            }
        }

        private ObservableCollection<UIElement> m_properties = new ObservableCollection<UIElement>();
    }
}
