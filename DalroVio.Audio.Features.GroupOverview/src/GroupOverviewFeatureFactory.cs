using System;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Windows;
using DalroVio.Extensions;
using DalroVio.Plugins;

namespace DalroVio.Audio.Features.GroupOverview
{
    /// <summary>
    /// Generates the <see cref="GroupOverviewFeature"/> of the <see cref="AudioSystem"/>, the target the
    /// feature and its <see cref="GroupsOverviewControl"/> read the advanced groups from. The feature id
    /// is not given by the sources.
    /// </summary>
    public sealed class GroupOverviewFeatureFactory : FeatureFactory
    {
        #region Singleton

        public static GroupOverviewFeatureFactory Instance
        {
            get { return Instancer._Instance; }
        }

        private GroupOverviewFeatureFactory()
            : base(new Guid("03D05DC2-F178-4B98-AC20-C85EE8C4A1DA"))
        {
        }

        private static class Instancer
        {
            internal static readonly GroupOverviewFeatureFactory _Instance = new GroupOverviewFeatureFactory();
        }

        #endregion

        #region Properties

        public override Guid PluginGuid
        {
            get { return typeof(GroupOverviewPlugin).GetAttributeValue<PluginInformationAttribute, Guid>(attribute => attribute.Guid); }
        }

        public override string Name
        {
            get { return typeof(GroupOverviewPlugin).GetAttributeValue<PluginInformationAttribute, string>(attribute => attribute.Name); }
        }

        public override string Description
        {
            get { return typeof(GroupOverviewPlugin).GetAttributeValue<PluginInformationAttribute, string>(attribute => attribute.Description); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only the audio system gets the overview: the feature's Target is read as an AudioSystem.
        /// </summary>
        public override bool CanExtend(IFeatureable item)
        {
            return item is AudioSystem;
        }

        protected override Feature GenerateFeature(IFeatureable item)
        {
            return new GroupOverviewFeature(this);
        }

        #endregion
    }
}
