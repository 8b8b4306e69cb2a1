/*
 * Maps a workspace entity to the margin above its base template (and, for racks, below it),
 * returning the first match in a fixed order of interface checks and one shared instance through
 * Default.
 */
using System;
using System.Globalization;
using System.Windows;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using ITouchPanelEntity = DalroVio.Audio.Windows.PhysicalEntities.ITouchPanelEntity;

namespace Armonia.Workspace.Views.Converters
{
    public class EntityToBaseWorkspaceTemplateMarginConverter
        : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Returns the single shared instance held by the nested Instancer class, since the private
        /// constructor stops other code from creating its own.
        /// </summary>
        public static EntityToBaseWorkspaceTemplateMarginConverter Default { get { return Instancer._Instance; } }

        private EntityToBaseWorkspaceTemplateMarginConverter() { }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Top offsets: 22 for groups, physical, touch panel and standalone view host items; 32
            // for zones; 22 top and 20 bottom for racks; zero otherwise.
            var tabSpacer = new Thickness(0, 22, 0, 0);
            var zoneSpacer = new Thickness(0, 32, 0, 0);
            var baseBodySpacer = new Thickness(0, 0, 0, 0);

            // Checked first, so a type that also implements IZone or IRack still gets the tab
            // spacing.
            if (value is IGroup || 
                value is IPhysicalEntity || 
                value is ITouchPanelEntity || 
                value is IViewHostStandaloneEntity ||
                value is ITouchPanelModel ||
                value is IViewHostStandaloneModel)
            {
                return tabSpacer;
            }
            // Zones are checked before racks, so a type that implements both IZone and IRack gets
            // the 32 top offset and no bottom margin.
            if (value is IZone) return zoneSpacer;
            else if (value is IRack) return new Thickness(0, 22, 0, 20);
            else return baseBodySpacer;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any binding that writes a value back through this converter throws here.
            throw new NotImplementedException("Not implemented");
        }

        private static class Instancer
        {
            internal static readonly EntityToBaseWorkspaceTemplateMarginConverter _Instance = new EntityToBaseWorkspaceTemplateMarginConverter();
        }
    }
}
