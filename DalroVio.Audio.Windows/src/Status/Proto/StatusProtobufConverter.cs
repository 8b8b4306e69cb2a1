using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Entities.Status.Proto
{
    /// <summary>
    /// Converts the status trees of a project (block, entity and remote entity statuses) to the protobuf messages
    /// the .paw4 project files store, and back. A registry value of a type the messages have no case for throws
    /// <see cref="StatusConversionException"/>, carrying the path of the value in the tree.
    /// </summary>
    public static class StatusProtobufConverter
    {
        /// <summary>
        /// The layout of the entity messages this converter writes.
        /// </summary>
        public const int ENTITY_STATUS_VERSION = 1;

        #region To protobuf

        public static pbBlockStatus ToProtobuf(BaseStatus status)
        {
            var res = new pbBlockStatus { Id = status.Id ?? "" };
            if (status.Registry == null)
                return res;

            foreach (var item in status.Registry)
            {
                try
                {
                    res.Registry.Add(item.Key, toProtobufValue(item.Value));
                }
                catch (StatusConversionException ex)
                {
                    ex.PrependPathSegment(item.Key);
                    ex.PrependPathSegment("Registry");
                    throw;
                }
            }
            return res;
        }

        public static pbAudioEntityStatus ToProtobuf(AudioSystemStatusEntity status)
        {
            var res = new pbAudioEntityStatus
            {
                Version = ENTITY_STATUS_VERSION,
                Id = status.Id ?? "",
                Name = status.Name ?? "",
                ModelId = status.ModelId ?? "",
            };

            if (status.Status != null)
                res.Status = convertSegment("Status", () => ToProtobuf(status.Status));
            addBlockStatuses(res.ChildrenStatus, status.ChildrenStatus, "ChildrenStatus");
            addBlockStatuses(res.FeaturesStatus, status.FeaturesStatus, "FeaturesStatus");
            addPairs(res.Groups, status.Groups);
            addPairs(res.Speakers, status.Speakers);
            addPairs(res.Zones, status.Zones);
            addPairs(res.SubZones, status.SubZones);
            return res;
        }

        public static pbAudioRemoteEntityStatus ToProtobuf(AudioSystemStatusRemoteEntity status)
        {
            return new pbAudioRemoteEntityStatus
            {
                Version = ENTITY_STATUS_VERSION,
                Id = status.Id ?? "",
                Name = status.Name ?? "",
                UniqueId = status.UniqueId ?? "",
                ModelId = status.ModelId ?? "",
                CommunicationId = status.CommunicationId ?? "",
                ProtocolId = status.ProtocolId ?? "",
                LinkId = status.LinkId ?? "",
                RemoteableEntityId = status.RemoteableEntityId ?? "",
                EntityGuid = status.EntityGuid ?? "",
                EasySwapId = status.EasySwapId ?? "",
            };
        }

        private static void addBlockStatuses(List<pbBlockStatus> target, List<BaseStatus> source, string segment)
        {
            if (source == null)
                return;

            for (var i = 0; i < source.Count; i++)
            {
                var status = source[i];
                target.Add(convertSegment(segment + "[" + i + "]", () => ToProtobuf(status)));
            }
        }

        private static void addPairs(List<pbStringPair> target, List<Pair<string, string>> source)
        {
            if (source == null)
                return;

            target.AddRange(source.Select(p => new pbStringPair { First = p.First ?? "", Second = p.Second ?? "" }));
        }

        private static T convertSegment<T>(string segment, Func<T> convert)
        {
            try
            {
                return convert();
            }
            catch (StatusConversionException ex)
            {
                ex.PrependPathSegment(segment);
                throw;
            }
        }

        /// <summary>
        /// A null value is a message with no case; enums are stored as their numeric values, as the statuses read
        /// from the binary files hold them.
        /// </summary>
        private static pbValue toProtobufValue(object value)
        {
            switch (value)
            {
                case null:
                    return new pbValue();
                case string s:
                    return new pbValue { StringValue = s };
                case int i:
                    return new pbValue { Int32Value = i };
                case double d:
                    return new pbValue { DoubleValue = d };
                case bool b:
                    return new pbValue { BoolValue = b };
                case byte[] bytes:
                    return new pbValue { BytesValue = bytes };
                case BaseStatus status:
                    return new pbValue { BlockStatusValue = ToProtobuf(status) };
                case Enum e:
                    return toProtobufValue(e.ConvertToUnderlying());
            }

            var dictionary = toProtobufDictionary(value);
            if (dictionary != null)
                return new pbValue { DictionaryValue = dictionary };

            return toProtobufPoint(value)
                ?? throw new StatusConversionException("A value of type " + value.GetType().FullName + " has no protobuf form");
        }

        // Kept apart so that reading the other values loads no WPF type
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static pbValue toProtobufPoint(object value)
        {
            if (value is System.Windows.Point point)
                return new pbValue { PointValue = new pbPoint { X = point.X, Y = point.Y } };
            return null;
        }

        private static pbDictionary toProtobufDictionary(object value)
        {
            switch (value)
            {
                case Dictionary<string, object> d:
                    return new pbDictionary { StringValueDictionary = fill(new pbStringValueDictionary(), d, k => k, toProtobufValue, (t, k, v) => t.Items.Add(k, v)) };
                case Dictionary<string, string> d:
                    return new pbDictionary { StringStringDictionary = fill(new pbStringStringDictionary(), d, k => k, v => v ?? "", (t, k, v) => t.Items.Add(k, v)) };
                case Dictionary<string, BaseStatus> d:
                    return new pbDictionary { StringBlockStatusDictionary = fill(new pbStringBlockStatusDictionary(), d, k => k, ToProtobuf, (t, k, v) => t.Items.Add(k, v)) };
                case Dictionary<string, int> d:
                    return new pbDictionary { StringIntDictionary = fill(new pbStringInt32Dictionary(), d, k => k, v => v, (t, k, v) => t.Items.Add(k, v)) };
                case Dictionary<int, object> d:
                    return new pbDictionary { IntValueDictionary = fill(new pbInt32ValueDictionary(), d, k => k, toProtobufValue, (t, k, v) => t.Items.Add(k, v)) };
                case Dictionary<int, string> d:
                    return new pbDictionary { IntStringDictionary = fill(new pbInt32StringDictionary(), d, k => k, v => v ?? "", (t, k, v) => t.Items.Add(k, v)) };
                case Dictionary<int, BaseStatus> d:
                    return new pbDictionary { IntBlockStatusDictionary = fill(new pbInt32BlockStatusDictionary(), d, k => k, ToProtobuf, (t, k, v) => t.Items.Add(k, v)) };
                case Dictionary<int, int> d:
                    return new pbDictionary { IntIntDictionary = fill(new pbInt32Int32Dictionary(), d, k => k, v => v, (t, k, v) => t.Items.Add(k, v)) };
                case Dictionary<Guid, object> d:
                    return new pbDictionary { GuidValueDictionary = fill(new pbStringValueDictionary(), d, k => k.ToString(), toProtobufValue, (t, k, v) => t.Items.Add(k, v)) };
                case Dictionary<Guid, string> d:
                    return new pbDictionary { GuidStringDictionary = fill(new pbStringStringDictionary(), d, k => k.ToString(), v => v ?? "", (t, k, v) => t.Items.Add(k, v)) };
                case Dictionary<Guid, BaseStatus> d:
                    return new pbDictionary { GuidBlockStatusDictionary = fill(new pbStringBlockStatusDictionary(), d, k => k.ToString(), ToProtobuf, (t, k, v) => t.Items.Add(k, v)) };
                case Dictionary<Guid, int> d:
                    return new pbDictionary { GuidIntDictionary = fill(new pbStringInt32Dictionary(), d, k => k.ToString(), v => v, (t, k, v) => t.Items.Add(k, v)) };
            }
            return null;
        }

        #endregion

        #region To the status trees

        public static BaseStatus ToArmonia(pbBlockStatus status)
        {
            var res = new BaseStatus { Id = status.Id };
            foreach (var item in status.Registry)
            {
                try
                {
                    res.Registry.Add(item.Key, toArmoniaValue(item.Value));
                }
                catch (StatusConversionException ex)
                {
                    ex.PrependPathSegment(item.Key);
                    ex.PrependPathSegment("Registry");
                    throw;
                }
            }
            return res;
        }

        public static AudioSystemStatusEntity ToArmonia(pbAudioEntityStatus status)
        {
            var res = new AudioSystemStatusEntity
            {
                Id = status.Id,
                Name = status.Name,
                ModelId = status.ModelId,
                Status = status.Status == null ? null : convertSegment("Status", () => ToArmonia(status.Status)),
            };

            for (var i = 0; i < status.ChildrenStatus.Count; i++)
            {
                var child = status.ChildrenStatus[i];
                res.ChildrenStatus.Add(convertSegment("ChildrenStatus[" + i + "]", () => ToArmonia(child)));
            }
            for (var i = 0; i < status.FeaturesStatus.Count; i++)
            {
                var feature = status.FeaturesStatus[i];
                res.FeaturesStatus.Add(convertSegment("FeaturesStatus[" + i + "]", () => ToArmonia(feature)));
            }
            res.Groups.AddRange(status.Groups.Select(toPair));
            res.Speakers.AddRange(status.Speakers.Select(toPair));
            res.Zones.AddRange(status.Zones.Select(toPair));
            res.SubZones.AddRange(status.SubZones.Select(toPair));
            return res;
        }

        public static AudioSystemStatusRemoteEntity ToArmonia(pbAudioRemoteEntityStatus status)
        {
            return new AudioSystemStatusRemoteEntity
            {
                Id = status.Id,
                Name = status.Name,
                UniqueId = status.UniqueId,
                ModelId = status.ModelId,
                CommunicationId = status.CommunicationId,
                ProtocolId = status.ProtocolId,
                LinkId = status.LinkId,
                RemoteableEntityId = status.RemoteableEntityId,
                EntityGuid = status.EntityGuid,
                EasySwapId = status.EasySwapId,
            };
        }

        private static Pair<string, string> toPair(pbStringPair pair)
        {
            return new Pair<string, string>(pair.First, pair.Second);
        }

        private static object toArmoniaValue(pbValue value)
        {
            switch (value.ValueCase)
            {
                case pbValue.ValueOneofCase.None:
                    return null;
                case pbValue.ValueOneofCase.StringValue:
                    return value.StringValue;
                case pbValue.ValueOneofCase.Int32Value:
                    return value.Int32Value;
                case pbValue.ValueOneofCase.DoubleValue:
                    return value.DoubleValue;
                case pbValue.ValueOneofCase.BoolValue:
                    return value.BoolValue;
                case pbValue.ValueOneofCase.PointValue:
                    return toArmoniaPoint(value.PointValue);
                case pbValue.ValueOneofCase.DictionaryValue:
                    return toArmoniaDictionary(value.DictionaryValue);
                case pbValue.ValueOneofCase.BlockStatusValue:
                    return ToArmonia(value.BlockStatusValue);
                case pbValue.ValueOneofCase.BytesValue:
                    return value.BytesValue;
                default:
                    throw new StatusConversionException("Unknown value case " + (int)value.ValueCase);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static object toArmoniaPoint(pbPoint point)
        {
            return new System.Windows.Point(point.X, point.Y);
        }

        private static object toArmoniaDictionary(pbDictionary dictionary)
        {
            switch (dictionary.ItemsCase)
            {
                case pbDictionary.ItemsOneofCase.StringValueDictionary:
                    return fill(new Dictionary<string, object>(), dictionary.StringValueDictionary.Items, k => k, toArmoniaValue, (t, k, v) => t.Add(k, v));
                case pbDictionary.ItemsOneofCase.StringStringDictionary:
                    return fill(new Dictionary<string, string>(), dictionary.StringStringDictionary.Items, k => k, v => v, (t, k, v) => t.Add(k, v));
                case pbDictionary.ItemsOneofCase.StringBlockStatusDictionary:
                    return fill(new Dictionary<string, BaseStatus>(), dictionary.StringBlockStatusDictionary.Items, k => k, ToArmonia, (t, k, v) => t.Add(k, v));
                case pbDictionary.ItemsOneofCase.StringIntDictionary:
                    return fill(new Dictionary<string, int>(), dictionary.StringIntDictionary.Items, k => k, v => v, (t, k, v) => t.Add(k, v));
                case pbDictionary.ItemsOneofCase.IntValueDictionary:
                    return fill(new Dictionary<int, object>(), dictionary.IntValueDictionary.Items, k => k, toArmoniaValue, (t, k, v) => t.Add(k, v));
                case pbDictionary.ItemsOneofCase.IntStringDictionary:
                    return fill(new Dictionary<int, string>(), dictionary.IntStringDictionary.Items, k => k, v => v, (t, k, v) => t.Add(k, v));
                case pbDictionary.ItemsOneofCase.IntBlockStatusDictionary:
                    return fill(new Dictionary<int, BaseStatus>(), dictionary.IntBlockStatusDictionary.Items, k => k, ToArmonia, (t, k, v) => t.Add(k, v));
                case pbDictionary.ItemsOneofCase.IntIntDictionary:
                    return fill(new Dictionary<int, int>(), dictionary.IntIntDictionary.Items, k => k, v => v, (t, k, v) => t.Add(k, v));
                case pbDictionary.ItemsOneofCase.GuidValueDictionary:
                    return fill(new Dictionary<Guid, object>(), dictionary.GuidValueDictionary.Items, parseGuid, toArmoniaValue, (t, k, v) => t.Add(k, v));
                case pbDictionary.ItemsOneofCase.GuidStringDictionary:
                    return fill(new Dictionary<Guid, string>(), dictionary.GuidStringDictionary.Items, parseGuid, v => v, (t, k, v) => t.Add(k, v));
                case pbDictionary.ItemsOneofCase.GuidBlockStatusDictionary:
                    return fill(new Dictionary<Guid, BaseStatus>(), dictionary.GuidBlockStatusDictionary.Items, parseGuid, ToArmonia, (t, k, v) => t.Add(k, v));
                case pbDictionary.ItemsOneofCase.GuidIntDictionary:
                    return fill(new Dictionary<Guid, int>(), dictionary.GuidIntDictionary.Items, parseGuid, v => v, (t, k, v) => t.Add(k, v));
                default:
                    throw new StatusConversionException("Unknown dictionary case " + (int)dictionary.ItemsCase);
            }
        }

        private static Guid parseGuid(string key)
        {
            if (!Guid.TryParse(key, out var guid))
                throw new StatusConversionException("The key '" + key + "' is no GUID");
            return guid;
        }

        #endregion

        /// <summary>
        /// Converts each entry of <paramref name="source"/> into <paramref name="target"/>; a failed entry adds its
        /// key to the path of the exception.
        /// </summary>
        private static TTarget fill<TTarget, TSourceKey, TSourceValue, TKey, TValue>(TTarget target, IEnumerable<KeyValuePair<TSourceKey, TSourceValue>> source,
            Func<TSourceKey, TKey> convertKey, Func<TSourceValue, TValue> convertValue, Action<TTarget, TKey, TValue> add)
        {
            foreach (var item in source)
            {
                try
                {
                    add(target, convertKey(item.Key), convertValue(item.Value));
                }
                catch (StatusConversionException ex)
                {
                    ex.PrependPathSegment(item.Key.ToString());
                    throw;
                }
            }
            return target;
        }
    }
}
