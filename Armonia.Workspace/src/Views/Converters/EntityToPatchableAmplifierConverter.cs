/*
 * Lists the entities that a source channel may be patched to as amplifiers. Convert reads four
 * ordered inputs and an optional fifth: candidate entities, the workspace, the channel, a sharing
 * flag and filter text. It returns a lazy sequence. On enumeration it first maps every amplifier
 * id in the workspace to the signal source indices already patched to it. It then keeps each
 * candidate that passes the name filter, supports InstSys, accepts the channel's source format and
 * still has a free input of that format. When sharing is set, each kept entity must also offer
 * Dante or AES67 routing with Dante outputs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Armonia.Workspace.ViewModels;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common._Amplifier.Interfaces;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Enums;
using DalroVio.Entities.Interfaces;
using ISourceChannel = DalroVio.Audio.Entities.SourceEntities.ISourceChannel;
using ISourceEntity = DalroVio.Audio.Entities.SourceEntities.ISourceEntity;
using DalroVio.Audio.Entities.InstallSys;
 
namespace Armonia.Workspace.Views.Converters
{
    public class EntityToPatchableAmplifierConverter : System.Windows.Data.IMultiValueConverter
    {
        public static EntityToPatchableAmplifierConverter Default { get { return Instancer._Instance; } }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 4)
                return System.Windows.Data.Binding.DoNothing;

            var entities = values[0] as IEnumerable<IEntity>;
            if (entities == null)
                return System.Windows.Data.Binding.DoNothing;

            var workspace = values[1] as Armonia.Workspace.ViewModels.Workspace;
            if (workspace == null)
                return System.Windows.Data.Binding.DoNothing;

            var channel = values[2] as ISourceChannel;
            if (channel == null)
                return System.Windows.Data.Binding.DoNothing;

            bool sharing;
            // The flag is parsed from the text of values[3], so a bool or the string "True" both
            // work; any other text leaves sharing false.
            bool.TryParse(values[3].ToString(), out sharing);

            var filter = string.Empty;
            if (values.Length > 4)
            {
                // A fifth value that is not a string is ignored and the filter stays empty; a null
                // fifth value also means no filter.
                try
                {
                    filter = (string)values[4];
                }
                catch
                {
                }
            }


            // The result is an iterator, so the used-channel map is built when the binding
            // enumerates it, not during Convert.
            return getCurrentValidAmplifiers(entities, workspace, channel, filter, sharing);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private IEnumerable<IEntity> getCurrentValidAmplifiers(IEnumerable<IEntity> entities, Armonia.Workspace.ViewModels.Workspace workspace, ISourceChannel channel, string filter, bool sharing)
        {
            var usedAmplifiersChannel = getUsedAmplifiersChannel(workspace);
            foreach (var entity in entities)
                if (isValidEntity(entity, usedAmplifiersChannel, channel, filter))
                    if (!sharing || amplifierSupportsDanteOuts(entity))
                        yield return entity;
        }

        /// <summary>
        /// Example: channel A, index 0, associated with amplifiers g1 and g2, and channel B, index
        /// 1, associated with g1, give g1 → [0, 1] and g2 → [0].
        /// </summary>
        private Dictionary<Guid, List<Int32>> getUsedAmplifiersChannel(Armonia.Workspace.ViewModels.Workspace workspace)
        {
            // Only channels that have at least one associated amplifier are gathered.
            var channels = workspace.GetAllEntities().OfType<ISourceEntity>().ToList().SelectMany((ISourceEntity source) => source.Channels).Where((ISourceChannel channel) => channel.AssociatedAmplifiersId.Count > 0).ToDictionary((ISourceChannel k) => k, (ISourceChannel v) => v.AssociatedAmplifiersId);
            Dictionary<Guid, List<Int32>> dictionary = new Dictionary<Guid, List<Int32>>();
            foreach (ISourceChannel key in channels.Keys)
            {
                foreach (var id in key.AssociatedAmplifiersId)
                {
                    if (!dictionary.ContainsKey(id))
                        dictionary.Add(id, new List<int>());
                    dictionary[id].Add(key.AssociatedSignalSourceIndex);
                }
            }

            return dictionary;
        }

        private bool isValidEntity(IEntity entity, Dictionary<Guid, List<Int32>> usedAmplifiersChannel, ISourceChannel channel, string filter)
        {
            // Case-insensitive substring match; an entity with an empty name is not removed by the
            // filter.
            if (!string.IsNullOrEmpty(filter) && !string.IsNullOrEmpty(entity.Name) && !entity.Name.ToLowerInvariant().Contains(filter.ToLowerInvariant()))
                return false;

            var entityModel = entity.Model as ICanSupportInstSysModel;
            if (entityModel == null || !entityModel.SupportInstSys)
                return false;

            var source = channel.RootEntity;
            if (source == null)
                return false;

            // The input sources come from the entity itself, or else from its first child that
            // provides them.
            var sources = entity as IProvideInputSources ?? entity.FindChildren<IProvideInputSources>().FirstOrDefault();
            if (sources == null)
                return false;

            var sourceFormat = source.SourceFormat.EditableState;
            var ampl = entity as ICheckSupportForSources;
            // Only entities that implement ICheckSupportForSources are checked against the
            // source's format, channel type and channel count; others skip this test.
            if (ampl != null && !ampl.SupportSource(sourceFormat, source.SourceChannelsType.EditableState, source.ChannelQuantity.EditableState))
                return false;

            // Formats other than Analog, Aes3 and Usb fall through to false, as does a matching
            // format on an entity with no inputs of that kind.
            if (sourceFormat == SourceFormat.Analog)
            {
                if (sources.Sources.Any((ISignalSource s) => s is AnalogSignalSource))
                {
                    List<Int32> usedChannels;
                    // Kept when nothing uses the amplifier, when not all of its analog inputs are
                    // used, or when this channel's index is already among the used ones, so the
                    // current patch stays listed. Example: two analog inputs used as [0, 1]
                    // exclude a channel with index 3 but keep one with index 1.
                    return !usedAmplifiersChannel.TryGetValue(entity.Id, out usedChannels) || usedChannels.Count != sources.Sources.OfType<AnalogSignalSource>().Count() || usedChannels.Contains(channel.AssociatedSignalSourceIndex);
                }
            }
            else if (sourceFormat == SourceFormat.Aes3)
            {
                if (sources.Sources.Any((ISignalSource s) => s is AES3SignalSource))
                {
                    List<Int32> usedChannels;
                    return !usedAmplifiersChannel.TryGetValue(entity.Id, out usedChannels) || usedChannels.Count != sources.Sources.OfType<AES3SignalSource>().Count() || usedChannels.Contains(channel.AssociatedSignalSourceIndex);
                }
            }
            else if (sourceFormat == SourceFormat.Usb && sources.Sources.Any((ISignalSource s) => s is USBSignalSource))
            {
                List<Int32> usedChannels;
                return !usedAmplifiersChannel.TryGetValue(entity.Id, out usedChannels) || usedChannels.Count != sources.Sources.OfType<USBSignalSource>().Count() || usedChannels.Contains(channel.AssociatedSignalSourceIndex);
            }

            return false;
        }

        private static bool amplifierSupportsDanteOuts(IEntity entity)
        {
            // Both parts are required: a Dante or AES67 route model alone is not enough unless the
            // entity also provides Dante outputs.
            return (entity.Model is ISupportDanteRoute || entity.Model is ISupportAes67Route) && entity is IProvideDanteOuts;
        }

        private static class Instancer
        {
            internal static readonly EntityToPatchableAmplifierConverter _Instance = new EntityToPatchableAmplifierConverter();
        }
    }
}
