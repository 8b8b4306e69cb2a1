/*
 * Picks the mute rubber-band template for the current selection list. A null or empty list gives
 * EmptyTemplate, and a list whose items all provide rubber-band mute gives SimpleMuteTemplate. A
 * list holding line-mute wrappers whose groupables cover every other muteable item gives
 * LineMutesTemplate, and anything else is a mismatch.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Entities.Grouping;
using DalroVio.Extensions;
using DalroVio.Entities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;

namespace Armonia.Workspace.TemplateSelectors
{
    public class MuteRubberBandTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EmptyTemplate { get; set; }
        public DataTemplate MismatchTemplate { get; set; }
        public DataTemplate LineMutesTemplate { get; set; }
        public DataTemplate SimpleMuteTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var list = item as IList<object>;
            if (list == null || list.Count == 0) return EmptyTemplate;

            // This is checked first, so a fully muteable selection never reaches the line-mute
            // test.
            if (list.AllOfType<IProvideRbMute>()) return SimpleMuteTemplate;

            if (list.OfType<LineMutesComponentsWrapper>().Any())
            {
                // Collects every groupable, single or from the collection, of all line-mute
                // wrappers in the selection, and keeps only those that provide rubber-band mute.
                var validRbMutes = (from ms in list.OfType<LineMutesComponentsWrapper>()
                                    from g in GetGroupables(ms)
                                    select g).OfType<IProvideRbMute>().ToList();

                // Groups, zones and sub-zones are ignored; if no muteable item remains, All is
                // true and LineMutesTemplate is still chosen.
                if (list.Where(x => !(x is IGroup ||
                                      x is IZone ||
                                      x is ISubZone)).OfType<IProvideRbMute>().All(x => validRbMutes.Contains(x))) return LineMutesTemplate;
            }

            return MismatchTemplate;
        }

        static IEnumerable<IGroupable> GetGroupables(LineMutesComponentsWrapper arg)
        {
            if (arg.Groupable != null) yield return arg.Groupable;

            if (arg.Groupables != null)
                foreach (var groupable in arg.Groupables)
                {
                    yield return groupable;
                }
        }
    }
}
