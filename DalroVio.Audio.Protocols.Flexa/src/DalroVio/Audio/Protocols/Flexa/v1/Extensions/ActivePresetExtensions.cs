using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Flexa.Entities.Enums;
using Flexa.Protocol;
using Flexa.Protocol.Payloads.Configurations;

namespace DalroVio.Audio.Protocols.Flexa.v1.Extensions
{
    /// <summary>
    /// Readers of an active preset reply.
    /// </summary>
    public static class ActivePresetExtensions
    {
        /// <summary>
        /// The integer values of every entry named key, in the reply's order; an entry that
        /// carries no integer counts as 0.
        /// </summary>
        public static List<int> GetValuesOr0(this List<SpecialAction.KeyValue> list, string key)
        {
            return list.Where(x => x.key == key).Select(x => x.ShouldSerializei_value() ? x.i_value : 0).ToList();
        }

        /// <summary>
        /// A copy of the dictionary with its keys and values converted to the given types.
        /// </summary>
        public static Dictionary<TKey, TValue> ConvertValues<TKey, TValue>(this IDictionary source)
        {
            var result = new Dictionary<TKey, TValue>();
            foreach (DictionaryEntry entry in source)
            {
                result.Add((TKey)Convert.ChangeType(entry.Key, typeof(TKey)), (TValue)Convert.ChangeType(entry.Value, typeof(TValue)));
            }
            return result;
        }

        /// <summary>
        /// The hub's source selection for the device's number.
        /// </summary>
        public static HubSource ToHubSource(this int source)
        {
            return (HubSource)source;
        }

        /// <summary>
        /// The host's redundancy device for the device's standby configuration.
        /// </summary>
        public static AudinateDevice ToEntityAudinateDevice(this AudinateStandbyConfig config)
        {
            return (AudinateDevice)(int)config;
        }
    }
}
