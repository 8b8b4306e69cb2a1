/*
 * Chooses the global bar content from the current state: the design add and design zones states
 * map to their own templates, and anything else gets a mode-dependent template.
 */
using System.Windows;
using System.Windows.Controls;
using Armonia.Workspace.States.Design;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Audio.Entities.Interfaces;

namespace Armonia.Workspace.TemplateSelectors
{
    public class GlobalBarContentTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DesignAddTemplate { get; set; }
        public DataTemplate DesignZonesTemplate { get; set; }

        public DataTemplate GroupsTemplate { get; set; }
        public DataTemplate GlobalTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is DesignAdd) return DesignAddTemplate;
            if (item is DesignZones) return DesignZonesTemplate;

            // The project mode is fetched from the IoC container on every call; three-dimension
            // projects get GroupsTemplate and all other modes get GlobalTemplate.
            return Caliburn.Micro.IoC.Get<IProvideProjectMode>().ProjectMode == ProjectMode.ThreeDimentions ? GroupsTemplate : GlobalTemplate;
        }
    }
}
