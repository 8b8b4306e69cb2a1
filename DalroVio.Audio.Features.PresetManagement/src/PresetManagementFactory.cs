/*
 * Supplies a single factory that decides whether an item gets preset management and, if so, builds
 * a PresetManagementFeature bound to that factory. Its plugin Guid comes from the attribute on
 * PresetManagementPlugin.
 */
using System;
using System.Linq;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Plugins;

namespace DalroVio.Audio.Features.PresetManagement
{
    public sealed class PresetManagementFactory : FeatureFactory
    {
        /// <summary>
        /// The one instance lives in the nested Instancer class, and the private constructor blocks
        /// any other.
        /// </summary>
        public static PresetManagementFactory Instance => PresetManagementFactory.Instancer._Instance;

        public override Guid PluginGuid => typeof(PresetManagementPlugin).GetAttributeValue<PluginInformationAttribute, Guid>(attribute => attribute.Guid);

        public override string Name => "Preset management";

        public override string Description => "Preset management";

        private PresetManagementFactory() : base(Guid.Parse("0802E7D4-A157-4099-AA7D-F43B20B6E0D1"))
        {
        }

        public override Boolean CanExtend(IFeatureable item)
        {
            if (item is null)
                return false;

            // Only preset-manageable items or KAmplifier devices qualify; items that are not
            // entities pass without a memory check.
            if (item is not Entities.Presets.IPresetManageable && item is not KAmplifier)
                return false;

            if (item is not IEntity entity)
                return true;

            // An entity needs an External or Internal memory slot holding at least one preset; a
            // device whose slots all hold zero presets is refused.
            return entity.Model.DeviceFamily.MemorySlots.Any(x => (x.MemoryType is MemoryTypeEnum.External or MemoryTypeEnum.Internal) && x.NumberOfPresets > 0);
        }

        protected override Feature GenerateFeature(IFeatureable item) => new PresetManagementFeature(this);

        private static class Instancer
        {
            internal static readonly PresetManagementFactory _Instance = new();
        }
    }
}
