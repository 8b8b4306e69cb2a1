/*
 * Chooses the DataTemplate for an equalizer item. The item is unwrapped to its IEqualizer model,
 * one of two fixed resource keys is picked by the model's interface, and the template is looked up
 * from the container's resources.
 */
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Common.Windows.SourceEntities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Windows.Extensions;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Controls.Selectors
{
    public class EqualizerTemplateSelector : DataTemplateSelector
    {
        //**********************************************************************
        // Constants
        //**********************************************************************
        #region [.constants.]
        public const string DYNAMIC_EQ_KEY = "DATA_DYNAMIC_EQ";
        public const string STATIC_EQ_KEY = "DATA_STATIC_EQ";
        #endregion
        private static EqualizerTemplateSelector m_instance;
        /// <summary>
        /// Created on first read and then reused; the constructor is private, so this property is
        /// the only way to get an instance.
        /// </summary>
        public static EqualizerTemplateSelector Instance => m_instance ?? (m_instance = new EqualizerTemplateSelector());

        private EqualizerTemplateSelector()
        { 
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            IEqualizer model;
            // When we are moving/sorting items, the Drag&Drop logic will invoke templateselector with an @object that's not a model
            if (item is EqualizerViewModel itemVM)
                model = itemVM.Model;
            else model = item as IEqualizer;
            // Models that are user, source or zone equalizers get the static key. Every other
            // model falls to the dynamic key, including null from an item that is neither a view
            // model nor an IEqualizer.
            string templateResourceKeyName;
            if (model is IUserEq || model is ISourceEqualizer || model is IZoneEqualizer)
            {
                // choose static eq  ( NON LOOK UP )
                templateResourceKeyName = STATIC_EQ_KEY;
            }
            else
            {
                // choose dynamic eq (LOOK UP )
                templateResourceKeyName = DYNAMIC_EQ_KEY;
            }
            return container.TryFindResource<DataTemplate>(templateResourceKeyName);
        }
    }
}
