using System.Windows.Controls;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Audio.Models.KDSPSeries;
using DalroVio.Audio.Windows;

namespace DalroVio.Audio.Features.GroupOverview
{
    /// <summary>
    /// Feature that exposes the group overview of an <see cref="AudioSystem"/>.
    /// </summary>
    public class GroupOverviewFeature : Feature
    {
        /// <summary>
        /// Both properties cast the base values, so this feature must be built by a
        /// GroupOverviewFeatureFactory and target an AudioSystem, or the getters throw.
        /// </summary>
        public new GroupOverviewFeatureFactory Factory
        {
            get { return (GroupOverviewFeatureFactory)base.Factory; }
        }
        
        public new AudioSystem Target
        {
            get { return (AudioSystem)(base.Target); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupOverviewFeature"/> class.
        /// </summary>
        /// <param name="factory">The GroupOverviewFeature factory.</param>
        public GroupOverviewFeature(GroupOverviewFeatureFactory factory)
            : base(factory)
        {

        }
    }
}
