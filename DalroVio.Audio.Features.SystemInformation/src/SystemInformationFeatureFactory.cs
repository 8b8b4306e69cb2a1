/*
 * Supplies one shared factory that gives audio systems a system information feature, accepting
 * only AudioSystem items and building each feature around this factory and the item.
 */
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Windows;
using DalroVio.Extensions;
using DalroVio.Plugins;
using System;

namespace DalroVio.Audio.Features.SystemInformation
{
    public class SystemInformationFeatureFactory : FeatureFactory
    {
        /// <summary>
        /// The single instance comes from the nested Instancer's static initializer, which the
        /// runtime runs once and thread-safely.
        /// </summary>
        public static SystemInformationFeatureFactory Instance
        {
            get
            {
                return Instancer._Instance;
            }
        }

        /// <summary>
        /// Read from the plugin class's attribute, so it is kept apart from the factory's own guid.
        /// </summary>
        public override Guid PluginGuid => typeof(SystemInformationFeaturePlugin).GetAttributeValue((PluginInformationAttribute attribute) => attribute.Guid);

        public SystemInformation SystemInformation { get; set; }

        public override string Name => "System information";

        public override string Description => "System information";

        private SystemInformationFeatureFactory() : base(new Guid("076E55AE-6B3E-4428-A687-DB4A256E0534"))
        {
        }

        public override bool CanExtend(IFeatureable item)
        {
            return item is AudioSystem;
        }

        protected override Feature GenerateFeature(IFeatureable item)
        {
            // The cast throws InvalidCastException for any item that CanExtend would reject.
            return new SystemInformationFeature(this, (AudioSystem)item);
        }

        private static class Instancer
        {
            internal static readonly SystemInformationFeatureFactory _Instance = new SystemInformationFeatureFactory();
        }
    }
}
